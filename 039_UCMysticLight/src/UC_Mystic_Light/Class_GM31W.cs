/*
 * Drives the LED lighting of a HID device that can appear under either of two product IDs, by
 * exchanging 65-byte reports through HID_Basic. Each command puts two command bytes at indexes 1
 * and 2, plus any parameters, into a shared buffer; it writes that buffer, reads the reply into
 * another shared buffer and accepts the reply once it echoes those two bytes. The public style
 * fields hold the lighting state: the SetLED_* methods fill them and SetStyle sends them, while
 * GetStyle and GetCurrentStyle fill them from replies. EnableRemoteControl opens the device
 * through Init and DisableRemoteControl closes it, so every style read or write runs between that
 * pair, with Save issued before the close. The interrupt and feedback methods use whatever handle
 * is already open.
 */
using PelravelHid;
using System;
using System.Threading;

namespace UC_Mystic_Light
{
    public class Class_GM31W
    {
        /// <summary>
        /// Both pairs share the vendor ID. Init and GetStatus try PID_GM31W first and fall back to
        /// PID_GM31W_1, and only the fallback leads to the GetMACNumber check.
        /// </summary>
        public const ushort VID_GM31W = 0x0DB0;
        public const ushort PID_GM31W = 0x0D3B;
        public const ushort VID_GM31W_1 = 0x0DB0;
        public const ushort PID_GM31W_1 = 0x0D3C;

        /// <summary>
        /// Style bytes are carried at index 5 of the 0x51 0x2B write and the 0x52 0x2B reply.
        /// SetStyle and GetStyle compare against Customize to decide whether the separate 0x91
        /// colour exchange runs.
        /// </summary>
        public enum LED_Style : byte
        {
            Steady = 0x00,
            Spectrum = 0x01,
            Breath = 0x02,
            Customize = 0x03,
            Off = 0xFE,
        }

        /// <summary>
        /// Handle returned by openMyDevice_Overlapped, where IntPtr.Zero means nothing is open.
        /// CloseDevice resets it to IntPtr.Zero only when the close call returns 1; otherwise the
        /// old handle is kept.
        /// </summary>
        public IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Request and reply buffers reused by every exchange. Index 0 is cleared and never set, so
        /// commands start at index 1. A value must be copied out of GetFeatureData before the next
        /// exchange overwrites it.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        private byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// A separate reply buffer for Get_DeviceFeedback, so polling for feedback leaves the last
        /// command reply in GetFeatureData intact.
        /// </summary>
        private byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// These fields are what SetStyle sends. A setter that does not take a value, such as the
        /// colours in SetLED_Spectrum, resends whatever the field last held, whether set earlier or
        /// read by GetStyle.
        /// </summary>
        public byte Style;
        public byte Color_R;
        public byte Color_G;
        public byte Color_B;
        public byte Speed;
        public byte Brightness;

        /// <summary>
        /// Returns true when either product ID is present. IsDevice3BConnect checks only PID_GM31W.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM31W, PID_GM31W, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GM31W, PID_GM31W_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }
        public bool IsDevice3BConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM31W, PID_GM31W, 0, 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Sets bMouseHotkey_Device true even when nothing opens. It then tries the primary product
        /// ID and, failing that, the second one. The F22 pop-window flag becomes true only when the
        /// second ID opens and GetMACNumber returns 0. It is cleared when the primary ID opens and
        /// left unchanged when neither opens.
        /// </summary>
        public bool Init()
        {

            MainData.main_window.bMouseHotkey_Device = true;
            device = HID_Basic.openMyDevice_Overlapped(VID_GM31W, PID_GM31W, 1, 0, 1);
            if (device == IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_GM31W, PID_GM31W_1, 1, 0, 1);
                if (device != IntPtr.Zero)
                {
                    // GetMACNumber runs on the handle just opened and overwrites both shared
                    // buffers.
                    if (GetMACNumber() == 0)
                    {
                        MainData.main_window.bMouseHotkey_F22_PopWindows = true;
                    }
                    else
                    {
                        MainData.main_window.bMouseHotkey_F22_PopWindows = false;
                    }
                }

            }
            else
            {
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;
            }

            if (device != IntPtr.Zero)
            {
                return true;
            }
            return false;
        }
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }
        public static string Version = "";
        public static string OldVersion = "";
        /// <summary>
        /// Opens the device itself and closes it at the end, regardless of what was open before the
        /// call.
        /// </summary>
        public void GetVersion()
        {
            Init();

            // Makes up to 10 attempts and stops early once the reply echoes 0x12 0x20. After 10
            // misses the version is still parsed from the last reply read.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x12) && (GetFeatureData[2] == 0x20))
                {
                    break;
                }
            }

            // Each listed reply byte is taken as one character, giving a string of the form
            // a.bc.de. For example, bytes 11, 15, 17, 21 and 23 holding '1', '0', '2', '0', '5'
            // give "1.02.05" and OldVersion "05". Both fields are static, so all instances share
            // the last value read.
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();

            CloseDevice();
        }

        /// <summary>
        /// Opens the device through Init and sends 0x41 0x80. The handle stays open for the
        /// commands that follow until DisableRemoteControl closes it.
        /// </summary>
        public void EnableRemoteControl()
        {

            Init();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x80))
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Sends 0x41 0x00 on the current handle, then closes it, ending the session that
        /// EnableRemoteControl began.
        /// </summary>
        public void DisableRemoteControl()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x00))
                {
                    break;
                }
            }
            CloseDevice();
        }
        /// <summary>
        /// Reads only one byte, index 10 of the 0x40 0x63 reply, into Style. Speed, brightness and
        /// colours are left untouched.
        /// </summary>
        public void GetCurrentStyle()
        {

            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x40;
                SetFeatureData[2] = 0x63;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x40) && (GetFeatureData[2] == 0x63))
                {
                    break;
                }
            }

            Style = GetFeatureData[10];

            DisableRemoteControl();
        }
        /// <summary>
        /// The parameter Style shadows the field. The request and the Customize test below use the
        /// requested value, while this.Style receives what the device reports at index 5.
        /// </summary>
        public void GetStyle(byte Style)
        {

            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x2B;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x2B))
                {
                    break;
                }
            }

            // These offsets match the layout SetStyle writes in its 0x51 0x2B packet.
            this.Style = GetFeatureData[5];
            this.Speed = GetFeatureData[6];
            this.Brightness = GetFeatureData[10];

            // Customize colours come from a separate 0x52 0x91 reply at indexes 5 to 7. Other
            // styles take them from indexes 11 to 13 of the reply still held from the first query.
            if (Style == (byte)LED_Style.Customize)
            {
                for (int i = 0; i < 10; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x91;
                    HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    Thread.Sleep(2);
                    if ((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x91))
                    {
                        break;
                    }
                }

                Color_R = GetFeatureData[5];
                Color_G = GetFeatureData[6];
                Color_B = GetFeatureData[7];
            }
            else
            {
                Color_R = GetFeatureData[11];
                Color_G = GetFeatureData[12];
                Color_B = GetFeatureData[13];
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Sends the fields in three steps: the Customize colour (for that style only), then the
        /// full parameter packet, then a 0x51 0x28 packet carrying the style alone. Save must run
        /// before DisableRemoteControl, because the latter closes the handle.
        /// </summary>
        private void SetStyle()
        {

            EnableRemoteControl();

            if (Style == (byte)LED_Style.Customize)
            {
                for (int i = 0; i < 10; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x91;
                    SetFeatureData[5] = Color_R;
                    SetFeatureData[6] = Color_G;
                    SetFeatureData[7] = Color_B;
                    HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    Thread.Sleep(2);
                    if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x91))
                    {
                        break;
                    }
                }
            }
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x2B;
                SetFeatureData[5] = Style;
                SetFeatureData[6] = Speed;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                // Acceptance also requires the style byte echoed at index 5, so a reply carrying a
                // different style is retried.
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x2B) && (GetFeatureData[5] == Style))
                {
                    break;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x28) && (GetFeatureData[5] == Style))
                {
                    break;
                }
            }

            Save();
            DisableRemoteControl();
        }
        /// <summary>
        /// Speed is not set here, so the packet carries the Speed left from an earlier call or from
        /// GetStyle.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B)
        {
            Style = (byte)LED_Style.Steady;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle();
        }
        public void SetLED_Spectrum(byte Speed, byte Brightness)
        {
            Style = (byte)LED_Style.Spectrum;
            this.Speed = Speed;
            this.Brightness = Brightness;

            SetStyle();
        }
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = (byte)LED_Style.Breath;
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle();
        }
        public void SetLED_Customize(byte Brightness, byte R, byte G, byte B)
        {
            Style = (byte)LED_Style.Customize;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle();
        }
        /// <summary>
        /// Only Style changes; brightness, speed and colours are sent with their previous values.
        /// </summary>
        public void SetLED_Off()
        {
            Style = (byte)LED_Style.Off;

            SetStyle();
        }

        /// <summary>
        /// Writes Enable, Hour and minute at indexes 5 to 7, then saves and closes the same way
        /// SetStyle does.
        /// </summary>
        public void AutoCloseLED(byte Enable, byte Hour, byte minute)
        {
            EnableRemoteControl();

            // Like the bounded loops elsewhere, this loop stops after 10 attempts. It repeats until
            // the reply echoes 0x51 0x90 and the Enable value.
            int retry = 0;
            do
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x90;
                SetFeatureData[5] = Enable;
                SetFeatureData[6] = Hour;
                SetFeatureData[7] = minute;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
            }
            while (++retry < 10 && !((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x90) && (GetFeatureData[5] == Enable)));

            Save();
            DisableRemoteControl();
        }

        /// <summary>
        /// Sends 0x50 0x55 with up to 10 attempts. It neither opens nor closes the device, so
        /// callers run it while the handle from EnableRemoteControl is still open.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
                if ((GetFeatureData[1] == 0x50) && (GetFeatureData[2] == 0x55))
                {
                    break;
                }
            }

        }

        /// <summary>
        /// Sends an all-zero report with no command bytes and reads the reply into GetFeedbackData,
        /// with no retry. A value of 0x20 at index 2 leads to ClrInterrupt.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            Array.Clear(GetFeedbackData, 0, 65);
            Array.Clear(SetFeatureData, 0, 65);

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeedbackData, (ulong)GetFeedbackData.Length);
            Thread.Sleep(2);
            if (GetFeedbackData[2] == 0x20)
            {
                ClrInterrupt();
            }
            //role[2]=0x20 代表MB操作按鍵 要軟體自行更改燈光
        }

        /// <summary>
        /// Clears first, then repeats the 0x42 packet with index 8 set to 1 until reply index 1 is
        /// 0x42. This loop has no attempt limit, so it returns only once the device answers that
        /// way.
        /// </summary>
        public void OnInterrupt()
        {
            ClrInterrupt();
            do
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x42;
                SetFeatureData[8] = 1;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
            }
            while (GetFeatureData[1] != 0x42);
        }

        /// <summary>
        /// Set true by every ClrInterrupt call; nothing in this class sets it false.
        /// </summary>
        public bool bLEDChange = true;
        public void ClrInterrupt()
        {
            bLEDChange = true;
            // Repeats until the reply echoes both 0x42 and 0x10, with no attempt limit.
            do
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x42;
                SetFeatureData[2] = 0x10;
                SetFeatureData[8] = 1;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);
            }
            while ((GetFeatureData[1] != 0x42) || (GetFeatureData[2] != 0x10));
        }
        /// <summary>
        /// Opens the handle with the same fallback as Init but does not close it, then sends the
        /// 0x41 0x80 command once with no retry. A 0xFF 0xAA reply sets the F22 flag and returns
        /// false. Any other reply, including an all-zero buffer after a failed read, clears the
        /// flag and returns true.
        /// </summary>
        public bool GetStatus()
        {
            device = HID_Basic.openMyDevice_Overlapped(VID_GM31W, PID_GM31W, 1, 0, 1);
            if (device == IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_GM31W, PID_GM31W_1, 1, 0, 1);
            }
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
            Thread.Sleep(2);

            Console.WriteLine("0D3B GetStatus");
            if ((GetFeatureData[1] == 0xFF) && (GetFeatureData[2] == 0xAA))
            {
                MainData.main_window.bMouseHotkey_F22_PopWindows = true;
                return false;
            }
            else
            {
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;
                return true;
            }

        }

        /// <summary>
        /// Returns 1 or 0 and is used by Init to set the F22 flag. It works on the handle that is
        /// already open.
        /// </summary>
        public int GetMACNumber()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            // nRet starts at 1 and is ANDed with both HID call results, so a zero from either
            // clears it. For example, a write result of 1 and a read result of 0 give 1 & 1 & 0 =
            // 0.
            int nRet = 1;
            nRet &= HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
            nRet &= HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
            Thread.Sleep(10);
            // A 0xFF 0xAA reply returns 0 at once, skipping the follow-up write.
            if ((GetFeatureData[1] == 0xFF) && (GetFeatureData[2] == 0xAA))
            {
                nRet = 0;
                return nRet;
            }
            else
            {
                // Four zero bytes at indexes 5 to 8 also give 0.
                if (GetFeatureData[5].Equals((byte)0) && GetFeatureData[6].Equals((byte)0)
                    && GetFeatureData[7].Equals((byte)0) && GetFeatureData[8].Equals((byte)0))
                {
                    nRet = 0;
                }
            }
            // On success only, the four bytes are written back under 0x0F 0x29. That reply is read
            // into GetFeatureData but not checked.
            if (nRet != 0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;
                SetFeatureData[5] = GetFeatureData[5];
                SetFeatureData[6] = GetFeatureData[6];
                SetFeatureData[7] = GetFeatureData[7];
                SetFeatureData[8] = GetFeatureData[8];
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)SetFeatureData.Length);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)GetFeatureData.Length);
                Thread.Sleep(2);

            }
            return nRet;
        }
    }
}
