/*
 * Drives the LED lighting of a HID device with a single product ID, using the same command bytes
 * and report offsets as Class_GM31W but through the non-overlapped HID_Basic read and write calls,
 * with a 10 ms pause per attempt. Most command loops stop after 11 attempts and sit inside
 * try/catch blocks that discard any exception, so a failure leaves the fields with their last
 * values. EnableRemoteControl and DisableRemoteControl here neither open nor close the device.
 * GetCurrentStyle and GetStyle open and close it themselves, while SetStyle, the SetLED_* methods,
 * AutoCloseLED, GetVersion and the interrupt methods expect the handle to be open already.
 */
using PelravelHid;
using System;

namespace UC_Mystic_Light
{
    public class Class_GM41
    {
        /// <summary>
        /// Init opens only this product ID, using openMyDevice_Read rather than the overlapped
        /// open.
        /// </summary>
        private const int VID_GM41 = 0x0DB0;
        private const int PID_GM41 = 0x0D41;

        /// <summary>
        /// The byte placed at index 5 of the 0x51 0x2B write and read from index 5 of the 0x52 0x2B
        /// reply. Customize selects the extra 0x91 colour exchange.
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
        /// Set by Init. CloseDevice resets it to IntPtr.Zero only when the close call returns 1.
        /// </summary>
        public IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Shared buffers reused by every exchange, with index 0 cleared and never set. The loops
        /// here clear only the request buffer, so GetFeatureData is not reset between attempts and
        /// holds the previous reply until a read overwrites it.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        private byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// A separate reply buffer for Get_DeviceFeedback, so polling leaves the last command reply
        /// in GetFeatureData.
        /// </summary>
        private byte[] GetFeedbackData = new byte[65];
        private byte[] GroupData = new byte[65];

        /// <summary>
        /// These fields are what SetStyle sends. Values a setter does not take are resent as they
        /// last stood.
        /// </summary>
        public byte Style;
        public byte Color_R;
        public byte Color_G;
        public byte Color_B;
        public byte Speed;
        public byte Brightness;

        /// <summary>
        /// Returns whether the open call gave a non-zero handle.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_GM41, PID_GM41, 1, 0, 1);
            if (device != IntPtr.Zero)
            {
                return true;
            }
            else
            {
                return false;
            }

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
        /// Makes up to 501 exchanges, because nCount must exceed 500 before the break, with 10 ms
        /// of sleep each, so about 5 s of pauses before it gives up. It does not open the device,
        /// so Init must run first.
        /// </summary>
        public void GetVersion()
        {
            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 500)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x12) && (GetFeatureData[2] == 0x20)));
                // Five reply bytes are taken as characters in the form a.bc.de, and OldVersion
                // keeps the last two. Both strings are static and shared by all instances.
                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Sends 0x41 0x80 on the current handle. nCount is incremented after each attempt and the
        /// loop breaks once it passes 10, so there are at most 11 exchanges; after the eleventh
        /// miss nCount is 11. It does not call Init.
        /// </summary>
        public void EnableRemoteControl()
        {
            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x80)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }


        }
        /// <summary>
        /// Sends 0x41 0x00 with the same 11-attempt cap and leaves the handle open. Callers that
        /// opened it close it themselves.
        /// </summary>
        public void DisableRemoteControl()
        {
            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x00)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Opens, enables, reads Style from index 10 of the 0x40 0x63 reply, disables and closes.
        /// Style is read outside the try block, so after an exception it takes whatever the buffer
        /// still held.
        /// </summary>
        public void GetCurrentStyle()
        {
            Init();
            EnableRemoteControl();

            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x40;
                    SetFeatureData[2] = 0x63;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x40) && (GetFeatureData[2] == 0x63)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            Style = GetFeatureData[10];


            DisableRemoteControl();
            CloseDevice();
        }

        /// <summary>
        /// Opens and closes the device around the query. The parameter shadows the Style field: the
        /// Customize test uses the requested value, while this.Style receives the reported one.
        /// </summary>
        public void GetStyle(byte Style)
        {
            int nCount = 0;
            Init();
            EnableRemoteControl();

            try
            {
                nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x2B;
                    SetFeatureData[5] = Style;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x2B)));

                // These fields are assigned inside the try block, so an exception during the query
                // leaves their earlier values.
                this.Style = GetFeatureData[5];
                this.Speed = GetFeatureData[6];
                this.Brightness = GetFeatureData[10];

                // Customize colours come from a second 0x52 0x91 reply at indexes 5 to 7. Other
                // styles take indexes 11 to 13 from the first reply.
                if (Style == (byte)LED_Style.Customize)
                {
                    nCount = 0;
                    do
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x91;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                        System.Threading.Thread.Sleep(10);
                        ++nCount;
                        if (nCount > 10)
                        {
                            break;
                        }
                    }
                    while (!((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x91)));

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
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            DisableRemoteControl();
            CloseDevice();
        }

        /// <summary>
        /// Sends the colour (Customize only), the full parameter packet and the 0x51 0x28 style
        /// packet, each capped at 11 attempts. Unlike GetStyle it does not open or close the
        /// device. bSave false skips Save, and DisableRemoteControl runs either way.
        /// </summary>
        private void SetStyle(bool bSave = true)
        {
            int nCount = 0;
            EnableRemoteControl();

            try
            {
                if (Style == (byte)LED_Style.Customize)
                {
                    nCount = 0;
                    do
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x51;
                        SetFeatureData[2] = 0x91;
                        SetFeatureData[5] = Color_R;
                        SetFeatureData[6] = Color_G;
                        SetFeatureData[7] = Color_B;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                        System.Threading.Thread.Sleep(10);
                        ++nCount;
                        if (nCount > 10)
                        {
                            break;
                        }
                    }
                    while (!((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x91)));
                }

                nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x2B;
                    SetFeatureData[5] = Style;
                    SetFeatureData[6] = Speed;
                    SetFeatureData[10] = Brightness;
                    SetFeatureData[11] = Color_R;
                    SetFeatureData[12] = Color_G;
                    SetFeatureData[13] = Color_B;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x2B) && (GetFeatureData[5] == Style)));
                nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x28;
                    SetFeatureData[5] = Style;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x28) && (GetFeatureData[5] == Style)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }


            // Save sits outside the try block, so it still runs after an exception in the
            // exchanges above.
            if (bSave == true)
            {
                Save();
            }
            DisableRemoteControl();
        }
        /// <summary>
        /// Only this setter passes bSave through. Speed is not set, so the previous value is sent.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B, bool bSave = true)
        {
            Style = (byte)LED_Style.Steady;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle(bSave);
        }
        /// <summary>
        /// Colours are not set, so the previous Color fields go out in the packet.
        /// </summary>
        public void SetLED_Spectrum(byte Speed, byte Brightness)
        {
            Style = (byte)LED_Style.Spectrum;
            this.Speed = Speed;
            this.Brightness = Brightness;

            SetStyle(true);
        }
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = (byte)LED_Style.Breath;
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle(true);
        }
        public void SetLED_Customize(byte Brightness, byte R, byte G, byte B)
        {
            Style = (byte)LED_Style.Customize;
            this.Brightness = Brightness;
            Color_R = R;
            Color_G = G;
            Color_B = B;

            SetStyle(true);
        }
        /// <summary>
        /// Only Style changes; the other fields are resent unchanged.
        /// </summary>
        public void SetLED_Off()
        {
            Style = (byte)LED_Style.Off;

            SetStyle(true);
        }

        /// <summary>
        /// Writes Enable, Hour and minute at indexes 5 to 7 with the 11-attempt cap, then always
        /// saves and disables. The handle must already be open.
        /// </summary>
        public void AutoCloseLED(byte Enable, byte Hour, byte minute)
        {
            EnableRemoteControl();
            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x90;
                    SetFeatureData[5] = Enable;
                    SetFeatureData[6] = Hour;
                    SetFeatureData[7] = minute;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x90) && (GetFeatureData[5] == Enable)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            Save();
            DisableRemoteControl();
        }

        /// <summary>
        /// Sends 0x50 0x55 with the same cap. Exceptions are discarded, so the caller gets no sign
        /// of a failure.
        /// </summary>
        public void Save()
        {
            try
            {
                int nCount = 0;
                do
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x50;
                    SetFeatureData[2] = 0x55;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
                    System.Threading.Thread.Sleep(10);
                    ++nCount;
                    if (nCount > 10)
                    {
                        break;
                    }
                }
                while (!((GetFeatureData[1] == 0x50) && (GetFeatureData[2] == 0x55)));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// A single exchange with no pause: an all-zero request, the reply read into
        /// GetFeedbackData, and ClrInterrupt when index 2 is 0x20.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            Array.Clear(GetFeedbackData, 0, 65);
            Array.Clear(SetFeatureData, 0, 65);

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
            HID_Basic.ReadDeviceInput(device, GetFeedbackData, (ulong)GetFeedbackData.Length);
            if (GetFeedbackData[2] == 0x20)
            {
                ClrInterrupt();
            }
            //role[2]=0x20 代表MB操作按鍵 要軟體自行更改燈光
        }

        /// <summary>
        /// Sends one 0x42 packet after clearing and does not check the reply, unlike the looping
        /// version in Class_GM31W.
        /// </summary>
        public void OnInterrupt()
        {
            ClrInterrupt();

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[8] = 1;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
        }

        /// <summary>
        /// Set true by every ClrInterrupt call; nothing in this class sets it false.
        /// </summary>
        public bool bLEDChange = true;
        /// <summary>
        /// Sends one 0x42 0x10 packet with index 8 set to 1 and ignores the reply.
        /// </summary>
        public void ClrInterrupt()
        {
            bLEDChange = true;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[2] = 0x10;
            SetFeatureData[8] = 1;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, (ulong)SetFeatureData.Length);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, (ulong)GetFeatureData.Length);
        }
    }
}
