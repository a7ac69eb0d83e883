/*
 * Talks to one USB HID keyboard with a fixed vendor and product ID over 65-byte reports, to read
 * and set its lighting effects, firmware version and per-key colors. Init opens the handle and
 * reads the layout language. Each request is built in one shared buffer, and the reply lands in a
 * second shared buffer that the read paths check for an echoed header. Effect settings are
 * read-modify-write: a 65-byte page is fetched into a static cache, a few bytes are changed, the
 * page is written back, and then the effect number is written and a save command follows. The
 * per-key colors are spread over pages 5 to 12 and gathered into one 428-byte array, which the
 * layout table chosen by Language indexes.
 */
using PelravelHid;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Page caches, Version, OldVersion, Language and the key tables are static, so every instance
    /// shares them. The device handle, the two report buffers and the Current* values belong to
    /// each instance.
    /// </summary>
    public class Class_GK50ELITE_TKL
    {

        /// <summary>
        /// Each value is the style byte that SetStyle sends in byte 5 and that GetStyle reads back
        /// from reply byte 5. The case numbers in GetLEDData and GetRGBColor are these same
        /// numbers, so renumbering a member changes what is sent and read.
        /// </summary>
        public enum LED_Style : byte
        {
            CustomOverLap = 0,
            Steady = 1,
            Breath = 2,
            Wave = 3,
            Radar = 4,
            RadarSwirl = 5,
            WhirlpoolFix = 6,
            Whirlpool = 7,
            Horizon = 8,
            Ripple = 9,
            Reactive = 10,
            Customize = 11,
            Off = 12

        }

        /// <summary>
        /// Stays an empty string until ReadFWVersion gets a matching reply; it is then three parts
        /// joined by dots.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";

        /// <summary>
        /// Pages 0 to 12 each cache the whole 65-byte reply that GetPages received for that page
        /// number, header bytes included. The Set methods edit a cached page in place and send the
        /// same array back as the write report.
        /// </summary>
        public static byte[] Page_0 = new byte[65];
        public static byte[] Page_1 = new byte[65];
        public static byte[] Page_2 = new byte[65];
        public static byte[] Page_3 = new byte[65];
        public static byte[] Page_4 = new byte[65];
        public static byte[] Page_5 = new byte[65];

        public static byte[] Page_6 = new byte[65];
        public static byte[] Page_7 = new byte[65];
        public static byte[] Page_8 = new byte[65];
        public static byte[] Page_9 = new byte[65];
        public static byte[] Page_10 = new byte[65];
        public static byte[] Page_11 = new byte[65];
        public static byte[] Page_12 = new byte[65];
        /// <summary>
        /// 428 bytes is 8 bytes from the tail of page 5 plus 60 bytes from each of pages 6 to 12 (8
        /// + 7 × 60). Column 1 of each layout table is an offset into this array.
        /// </summary>
        public static byte[] Page_Customize = new byte[428];

        public static List<Path> GK50_RadioButtonList_US = new List<Path>();
        public static int GK50LP_US_Number = 0;
        public static int GK50LP_US_Number_Checked = 0;

        public static List<Path> GK50_RadioButtonList_EU = new List<Path>();
        public static int GK50LP_EU_Number = 0;
        public static int GK50LP_EU_Number_Checked = 0;

        public static List<Path> GK50_RadioButtonList_JP = new List<Path>();
        public static int GK50LP_JP_Number = 0;
        public static int GK50LP_JP_Number_Checked = 0;

        /// <summary>
        /// Used only by Init to find the device.
        /// </summary>
        const int VID_GK50 = 0x0DB0;
        const int PID_GK50 = 0x0B5D;
        /// <summary>
        /// Every request is built here after Array.Clear, and every reply is read into
        /// GetFeatureData. Both buffers are reused by each call, so calls on one instance must not
        /// run at the same time.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        byte[] GetFeatureData = new byte[65];

        /// <summary>
        /// IntPtr.Zero means no device is open; Init sets it and a successful CloseDevice resets
        /// it.
        /// </summary>
        public IntPtr device = IntPtr.Zero;


        public enum EnumLanguage
        {
            Error,
            US,
            EU,
            JP,
            KR,
        }
        /// <summary>
        /// Stays Error until GetLanguage runs. After that it is never Error, because unknown codes
        /// map to US.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// Filled by GetLEDData and GetRGBColor from the cached pages and replies. CurrentR starts
        /// at 0xFF and the other fields start at zero, so a style whose case sets no color keeps
        /// these defaults.
        /// </summary>
        public byte CurrentR = 0xFF;
        public byte CurrentG;
        public byte CurrentB;
        public byte CurrentStyle;
        public byte CurrentDirection;
        public byte CurrentSpeed;
        public byte CurrentFadeOutSpeed;
        public byte CurrentBrightness;
        public byte CurrentRGBColor;

        /// <summary>
        /// Sends 0x12 0x00 and reads one reply with the overlapped HID calls. Unlike the other
        /// queries, it does not check that the reply echoes the request before using byte 25.
        /// </summary>
        public void GetLanguage()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            // Reply byte 25 selects the layout: 0x01 gives US, 0x02 EU, 0x03 JP and 0x05 KR. Any
            // other value, 0x04 included, falls to US.
            switch (GetFeatureData[25])
            {
                case 0x01:
                    Language = EnumLanguage.US;
                    break;

                case 0x02:
                    Language = EnumLanguage.EU;
                    break;

                case 0x03:
                    Language = EnumLanguage.JP;
                    break;

                case 0x05:
                    Language = EnumLanguage.KR;
                    break;

                default:
                    Language = EnumLanguage.US;
                    break;
            }
        }

        /// <summary>
        /// Opens the device by VID_GK50 and PID_GK50 and, only on success, runs GetLanguage so that
        /// Language is set before any customize call. It returns false and leaves device at
        /// IntPtr.Zero when opening fails.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_GK50, PID_GK50, 1,0,1);
            if (device != IntPtr.Zero)
            {
                GetLanguage();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Clears device only when HID_Basic.CloseDevice returns 1. Any other result keeps the
        /// handle and returns false.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Requests 0x12 0x20 and repeats the request every 10 ms until reply bytes 1 and 2 echo
        /// 0x12 and 0x20. There is no retry limit, so the call blocks until such a reply arrives.
        /// </summary>
        public void ReadFWVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
            }
            // Each version digit is one reply byte turned into a char. For example, reply bytes
            // 11, 15, 17, 21 and 23 holding the characters '1', '0', '2', '0' and '5' give Version
            // "1.02.05" and OldVersion "05".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            // The handle is closed here, so Init must be called again before any other request on
            // this instance.
            CloseDevice();
        }

        /// <summary>
        /// Sends 0x41 with 0x80 in byte 2. The reply is read into GetFeatureData but is not
        /// checked.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Same command as EnableRemoteControl but with 0x00 in byte 2. The reply is again read and
        /// not checked.
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }
        /// <summary>
        /// Reads the active style with 0x52 0x28 and then refreshes the Current* fields for that
        /// style. Each call to GetLEDData and GetRGBColor makes its own device requests.
        /// </summary>
        public void GetStyle()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x28;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Retries every 5 ms until the reply echoes 0x52 0x28, so a late reply from an earlier
            // command is not taken as the style. There is no retry limit.
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x28)
            {
                System.Threading.Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x28;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
            // Byte 5 must be copied before the next two calls, because they overwrite
            // GetFeatureData with their own replies.
            CurrentStyle = GetFeatureData[5];
            GetLEDData(CurrentStyle);
            GetRGBColor(CurrentStyle);

        }
        
        /// <summary>
        /// Fetches the page or pages that hold the given style's settings and copies fixed offsets
        /// into the Current* fields. A style with no case, such as 12 (Off), leaves every field
        /// unchanged. The offsets read here differ from the ones the matching setter writes: Steady
        /// reads bytes 41 to 44, while SetSteady writes bytes 49 to 52. Changing one set of offsets
        /// therefore does not move the other.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                // CustomOverLap has only a brightness, read from byte 40, which SetCustomOverLap
                // also writes.
                case 0:
                    GetPages(0);
                    CurrentBrightness = Page_0[40];
                    break;
                case 1:
                    GetPages(1);
                    CurrentR = Page_1[41];
                    CurrentG = Page_1[42];
                    CurrentB = Page_1[43];
                    CurrentBrightness = Page_1[44];
                    break;
                // Breath spans two pages: its color and brightness come from the end of page 1 and
                // its speed from byte 7 of page 2, so two page requests are made.
                case 2:
                    GetPages(1);
                    CurrentR = Page_1[61];
                    CurrentG = Page_1[62];
                    CurrentB = Page_1[63];
                    CurrentBrightness = Page_1[64];
                    GetPages(2);
                    CurrentSpeed = Page_2[7];
                    break;
                // Wave reads its RGB flag from page byte 29 here; GetRGBColor has no case for
                // style 3 and does not change it.
                case 3:
                    GetPages(2);
                    CurrentR = Page_2[25];
                    CurrentG = Page_2[26];
                    CurrentB = Page_2[27];
                    CurrentBrightness = Page_2[28];
                    CurrentRGBColor = Page_2[29];
                    CurrentDirection = Page_2[30];
                    CurrentSpeed = Page_2[21];
                    break;
                case 4:
                    GetPages(2);
                    CurrentR = Page_2[49];
                    CurrentG = Page_2[50];
                    CurrentB = Page_2[51];
                    CurrentBrightness = Page_2[52];
                    CurrentDirection = Page_2[54];
                    CurrentFadeOutSpeed = Page_2[55];
                    CurrentSpeed = Page_2[45];
                    break;
                case 5:
                    GetPages(3);
                    CurrentR = Page_3[13];
                    CurrentG = Page_3[14];
                    CurrentB = Page_3[15];
                    CurrentBrightness = Page_3[16];
                    CurrentDirection = Page_3[18];
                    CurrentFadeOutSpeed = Page_3[19];
                    CurrentSpeed = Page_3[9];
                    break;
                case 6:
                    GetPages(3);
                    CurrentBrightness = Page_3[44];
                    CurrentDirection = Page_3[47];
                    CurrentSpeed = Page_3[37];
                    break;
                case 7:
                    GetPages(4);
                    CurrentBrightness = Page_4[12];
                    CurrentDirection = Page_4[15];
                    CurrentSpeed = Page_4[5];
                    break;
                case 8:
                    GetPages(4);
                    CurrentR = Page_4[37];
                    CurrentG = Page_4[38];
                    CurrentB = Page_4[39];
                    CurrentBrightness = Page_4[40];
                    CurrentDirection = Page_4[42];
                    CurrentFadeOutSpeed = Page_4[43];
                    CurrentSpeed = Page_4[33];
                    break;
                // Ripple also spans two pages: color, brightness and speed come from page 4, and
                // direction and fade-out speed come from page 5.
                case 9:
                    GetPages(4);
                    CurrentR = Page_4[61];
                    CurrentG = Page_4[62];
                    CurrentB = Page_4[63];
                    CurrentBrightness = Page_4[64];
                    CurrentSpeed = Page_4[57];
                    GetPages(5);
                    CurrentDirection = Page_5[6];
                    CurrentFadeOutSpeed = Page_5[11];
                    break;
                case 10:
                    GetPages(5);
                    CurrentR = Page_5[25];
                    CurrentG = Page_5[26];
                    CurrentB = Page_5[27];
                    CurrentBrightness = Page_5[28];
                    CurrentDirection = Page_5[34];
                    CurrentSpeed = Page_5[21];
                    break;
                // Customize keeps its colors per key in Page_Customize, so only brightness is read
                // here. The single color is then set to red (0xFF, 0x00, 0x00).
                case 11:
                    GetPages(5);
                    CurrentBrightness = Page_5[52];
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;

            }
        }
        
        /// <summary>
        /// Fetches one page with 0x56 0x20 and the page number in byte 3. It retries every 5 ms
        /// until bytes 1 to 3 echo that request, because a stale reply from another page must not
        /// be cached under this one. After about 100 retries it gives up and caches the last reply.
        /// Page numbers above 12 are read but not cached.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x56;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = PageNumber;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Counts retries only. The loop breaks when the count reaches 101, so at most 102
            // requests are sent, with about 505 ms of 5 ms sleeps in between.
            int CMDCount = 0;
            while (GetFeatureData[1] != 0x56 || GetFeatureData[2] != 0x20 || GetFeatureData[3] != PageNumber)
            {
                System.Threading.Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x56;
                SetFeatureData[2] = 0x20;
                SetFeatureData[3] = PageNumber;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }
            // The whole 65-byte reply, header included, is copied into the page cache. Setters
            // depend on this: they send the cached page back as the write report.
            switch (PageNumber)
            {
                case 0:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_0[Count] = GetFeatureData[Count];
                    }
                    break;
                case 1:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_1[Count] = GetFeatureData[Count];
                    }
                    break;
                case 2:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_2[Count] = GetFeatureData[Count];
                    }
                    break;
                case 3:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_3[Count] = GetFeatureData[Count];
                    }
                    break;
                case 4:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_4[Count] = GetFeatureData[Count];
                    }
                    break;
                case 5:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_5[Count] = GetFeatureData[Count];
                    }
                    break;

                case 6:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_6[Count] = GetFeatureData[Count];
                    }
                    break;

                case 7:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_7[Count] = GetFeatureData[Count];
                    }
                    break;


                case 8:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_8[Count] = GetFeatureData[Count];
                    }
                    break;

                case 9:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_9[Count] = GetFeatureData[Count];
                    }
                    break;

                case 10:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_10[Count] = GetFeatureData[Count];
                    }
                    break;

                case 11:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_11[Count] = GetFeatureData[Count];
                    }
                    break;

                case 12:
                    for (int Count = 0; Count < 65; Count++)
                    {
                        Page_12[Count] = GetFeatureData[Count];
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Only styles 2, 4, 5, 8, 9 and 10 have a separate RGB flag on the device. For them the
        /// flag is queried with 0x52 0x92 and the style in byte 3. Any other style leaves
        /// CurrentRGBColor as it was.
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            switch (Style)
            {
                case 2:
                case 4:
                case 5:
                case 8:
                case 9:
                case 10:
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x92;
                    SetFeatureData[3] = Style;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    // Byte 3 must also echo the style, so a reply for another style is rejected.
                    // It retries every 10 ms with no retry limit.
                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x92 || GetFeatureData[3] != Style)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x92;
                        SetFeatureData[3] = Style;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        System.Threading.Thread.Sleep(10);
                    }
                    // Reply byte 5 holds the flag in the same encoding that SetRGBColor writes: 0
                    // when bRGBColor was true and 1 when it was false.
                    CurrentRGBColor = GetFeatureData[5];
                    break;
            }
        }

        /// <summary>
        /// Both branches send 0x51 0x92 with the style in byte 3. They differ only in byte 5, which
        /// is 0 for true and 1 for false (for example, SetRadar with RGBColor false sends 0x01).
        /// The reply is not checked.
        /// </summary>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            if (bRGBColor)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                SetFeatureData[5] = 0x01;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
        }

        /// <summary>
        /// Writes the style into byte 5 of a 0x51 0x28 request and then saves. Each effect setter
        /// ends here, so the page write always comes before the style change and the save.
        /// </summary>
        public void SetStyle(byte Style)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x28;
            SetFeatureData[5] = Style;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }
        /// <summary>
        /// Sends 0x50 0x55 and reads one reply without checking it. SetStyle calls it after every
        /// style change.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Writes the brightness to both byte 16 and byte 40 of page 0. GetLEDData reads it back
        /// from byte 40.
        /// </summary>
        public void SetCustomOverLap(byte Brightness)
        {
            GetPages(0);
            // The cached page still holds the reply header: byte 1 is 0x56 and byte 3 is the page
            // number. Only byte 2 changes, from 0x20 to 0x21, so the same array becomes the write
            // request for that page.
            Page_0[2] = 0x21;
            Page_0[16] = Brightness;
            Page_0[40] = Brightness;
            HID_Basic.WriteDeviceOutput(device, Page_0, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.CustomOverLap));
        }

        /// <summary>
        /// Fetches page 1 first, so every byte this method does not set goes back to the device
        /// unchanged.
        /// </summary>
        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            GetPages(1);
            Page_1[2] = 0x21;
            Page_1[49] = R;
            Page_1[50] = G;
            Page_1[51] = B;
            Page_1[52] = Brightness;
            HID_Basic.WriteDeviceOutput(device, Page_1, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Steady));
        }

        /// <summary>
        /// The RGB flag for Breath is set by its own command before the page is fetched, because
        /// that flag is not kept in page 2.
        /// </summary>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Breath), RGBColor);

            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[9] = R;
            Page_2[10] = G;
            Page_2[11] = B;
            Page_2[12] = Brightness;
            Page_2[15] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Breath));
        }

        /// <summary>
        /// Wave has no separate RGB flag command. Its flag is page byte 37, set to 0 when RGBColor
        /// is true and 1 when it is false, which matches SetRGBColor's encoding. Speed is written
        /// at byte 29, ahead of the color bytes.
        /// </summary>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[33] = R;
            Page_2[34] = G;
            Page_2[35] = B;
            Page_2[36] = Brightness;
            if (RGBColor)
            {
                Page_2[37] = 0;
            }
            else
            {
                Page_2[37] = 1;
            }
            Page_2[38] = Direction;
            Page_2[29] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Wave));
        }

        /// <summary>
        /// Speed goes to byte 53, four bytes before the color at 57 to 60. Direction and fade-out
        /// speed go to 62 and 63, and byte 61 is left as read.
        /// </summary>
        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Radar), RGBColor);

            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[57] = R;
            Page_2[58] = G;
            Page_2[59] = B;
            Page_2[60] = Brightness;
            Page_2[62] = Direction;
            Page_2[63] = FadeOutSpeed;
            Page_2[53] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Radar));
        }

        /// <summary>
        /// Same layout as SetRadar, moved to page 3: speed 17, color 21 to 24, direction 26 and
        /// fade-out speed 27.
        /// </summary>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.RadarSwirl), RGBColor);

            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[21] = R;
            Page_3[22] = G;
            Page_3[23] = B;
            Page_3[24] = Brightness;
            Page_3[26] = Direction;
            Page_3[27] = FadeOutSpeed;
            Page_3[17] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.RadarSwirl));
        }

        /// <summary>
        /// Takes no color and no RGB flag. It writes only brightness, direction and speed into page
        /// 3.
        /// </summary>
        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[52] = Brightness;
            Page_3[55] = Direction;
            Page_3[45] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.WhirlpoolFix));
        }

        /// <summary>
        /// Like SetWhirlpoolFix, but on page 4 at bytes 13, 20 and 23.
        /// </summary>
        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(4);
            Page_4[2] = 0x21;
            Page_4[20] = Brightness;
            Page_4[23] = Direction;
            Page_4[13] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Whirlpool));
        }

        /// <summary>
        /// Same shape as SetRadar, on page 4: speed 41, color 45 to 48, direction 50 and fade-out
        /// speed 51.
        /// </summary>
        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Horizon), RGBColor);

            GetPages(4);
            Page_4[2] = 0x21;
            Page_4[45] = R;
            Page_4[46] = G;
            Page_4[47] = B;
            Page_4[48] = Brightness;
            Page_4[50] = Direction;
            Page_4[51] = FadeOutSpeed;
            Page_4[41] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Horizon));
        }

        /// <summary>
        /// The only setter with two fade-out bytes, written to adjacent bytes 19 and 20. Speed goes
        /// to byte 5, the first data byte after the page header.
        /// </summary>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Ripple), RGBColor);

            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[9] = R;
            Page_5[10] = G;
            Page_5[11] = B;
            Page_5[12] = Brightness;
            Page_5[14] = Direction;
            Page_5[19] = FadeOutSpeed1;
            Page_5[20] = FadeOutSpeed2;
            Page_5[5] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Ripple));
        }

        /// <summary>
        /// Page 5 is shared with Ripple, but Reactive writes at bytes 29 to 42, so Ripple's bytes 5
        /// to 20 go back unchanged.
        /// </summary>
        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Reactive), RGBColor);


            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[33] = R;
            Page_5[34] = G;
            Page_5[35] = B;
            Page_5[36] = Brightness;
            Page_5[42] = Direction;
            Page_5[29] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Reactive));

        }


       

        /// <summary>
        /// Fetches pages 5 to 12 in order and joins their data bytes into Page_Customize. It then
        /// copies three bytes per key from that array into columns 2 to 4 of the table for the
        /// current Language. CurrentBrightness is also refreshed from page 5 byte 52.
        /// </summary>
        public void GetCustomize()
        {
            uint keyindex = 0;
            GetPages(5);//P5
            CurrentBrightness = Page_5[52];
            // Page_Customize bytes 0 to 7 come from page 5 bytes 57 to 64. For example, i = 52
            // copies Page_5[57] to Page_Customize[0].
            for (int i = 52; i < 60; i++)
            {
                Page_Customize[i - 52] = Page_5[i + 5];//P5 next parameters
            }
            // Each following page gives 60 data bytes, bytes 5 to 64. Page n goes to
            // Page_Customize starting at 8 + 60 × (n − 6), so page 6 starts at 8 and page 12 at
            // 368.
            GetPages(6);//P6-p2
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 8] = Page_6[i + 5];//p6 next parameters
            }
            GetPages(7);//P7-p3
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 60 + 8] = Page_7[i + 5];//p7 next parameters
            }
            GetPages(8);//p8-p4
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 120 + 8] = Page_8[i + 5];//p8 next parameters
            }
            GetPages(9);//p9-p5
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 180 + 8] = Page_9[i + 5];//p9 next parameters
            }
            GetPages(10);//p10-p6
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 240 + 8] = Page_10[i + 5];//p10 next parameters
            }
            GetPages(11);//p11-p7
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 300 + 8] = Page_11[i + 5];//p11 next parameters
            }
            GetPages(12); //p12-p8
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i + 360 + 8] = Page_12[i + 5];//p12 next parameters
            }

            // KR uses the US table. Each loop bound equals the row count of its table: 0x57 (87)
            // rows for US, 0x58 (88) for EU and 0x5C (92) for JP.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < 0x57; i++)
                {
                    // Column 1 is the start offset, and the three bytes from there go to columns
                    // 2, 3 and 4. For example, the US row with offset 0x24 (36) gets
                    // Page_Customize[36], [37] and [38].
                    keyindex = GK50ELITE_TKL_US[i, 1];
                    GK50ELITE_TKL_US[i, 2] = Page_Customize[keyindex];
                    GK50ELITE_TKL_US[i, 3] = Page_Customize[keyindex + 1];
                    GK50ELITE_TKL_US[i, 4] = Page_Customize[keyindex + 2];
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 0x58; i++)
                {
                    keyindex = GK50LP_EU[i, 1];
                    GK50LP_EU[i, 2] = Page_Customize[keyindex];
                    GK50LP_EU[i, 3] = Page_Customize[keyindex + 1];
                    GK50LP_EU[i, 4] = Page_Customize[keyindex + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 0x5C; i++)
                {
                    keyindex = GK50LP_JP[i, 1];
                    GK50LP_JP[i, 2] = Page_Customize[keyindex];
                    GK50LP_JP[i, 3] = Page_Customize[keyindex + 1];
                    GK50LP_JP[i, 4] = Page_Customize[keyindex + 2];
                }
            }
            else
            {
                // Only reached while Language is still Error, meaning GetLanguage never ran. The
                // US table is then used.
                for (uint i = 0; i < 0x57; i++)
                {
                    keyindex = GK50ELITE_TKL_US[i, 1];
                    GK50ELITE_TKL_US[i, 2] = Page_Customize[keyindex];
                    GK50ELITE_TKL_US[i, 3] = Page_Customize[keyindex + 1];
                    GK50ELITE_TKL_US[i, 4] = Page_Customize[keyindex + 2];
                }
            }
        }

        /// <summary>
        /// Sends the per-key colors and brightness back. It does not fetch pages first, so Page_5
        /// to Page_12 must already hold device pages, normally from GetCustomize. Any bytes this
        /// method does not set are sent as they sit in those arrays.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            uint keyindex = 0;
            // Marks cached page 5 for writing and puts the brightness in byte 60.
            Page_5[2] = 0x21;
            Page_5[60] = Brightness;
            // Copies columns 2 to 4 of every row back to the three bytes at that row's offset.
            // Convert.ToByte throws OverflowException if a column holds more than 255. Any
            // Language other than US, KR, EU or JP, Error included, skips this step, and the array
            // is sent as it was.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {

                for (uint i = 0; i < 0x57; i++)
                {
                    keyindex = GK50ELITE_TKL_US[i, 1];
                    Page_Customize[keyindex] = Convert.ToByte(GK50ELITE_TKL_US[i, 2]);
                    Page_Customize[keyindex + 1] = Convert.ToByte(GK50ELITE_TKL_US[i, 3]);
                    Page_Customize[keyindex + 2] = Convert.ToByte(GK50ELITE_TKL_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {

                for (uint i = 0; i < 0x58; i++)
                {
                    keyindex = GK50LP_EU[i, 1];
                    Page_Customize[keyindex] = Convert.ToByte(GK50LP_EU[i, 2]);
                    Page_Customize[keyindex + 1] = Convert.ToByte(GK50LP_EU[i, 3]);
                    Page_Customize[keyindex + 2] = Convert.ToByte(GK50LP_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {

                for (uint i = 0; i < 0x5C; i++)
                {
                    keyindex = GK50LP_JP[i, 1];
                    Page_Customize[keyindex] = Convert.ToByte(GK50LP_JP[i, 2]);
                    Page_Customize[keyindex + 1] = Convert.ToByte(GK50LP_JP[i, 3]);
                    Page_Customize[keyindex + 2] = Convert.ToByte(GK50LP_JP[i, 4]);
                }

            }

            // Each of pages 6 to 12 takes 60 consecutive bytes of Page_Customize starting at 60 ×
            // (page − 6) into its bytes 5 to 64. For example, page 9 takes bytes 180 to 239.
            Page_6[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_6[i + 5] = Page_Customize[i];
            }
            Page_7[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_7[i + 5] = Page_Customize[60 + i];
            }
            Page_8[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_8[i + 5] = Page_Customize[120 + i];
            }
            Page_9[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_9[i + 5] = Page_Customize[180 + i];
            }
            Page_10[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_10[i + 5] = Page_Customize[240 + i];
            }
            Page_11[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_11[i + 5] = Page_Customize[300 + i];
            }
            Page_12[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_12[i + 5] = Page_Customize[360 + i];
            }

            // Pages are written in order 5 to 12, each followed by one unchecked reply read. The
            // style change and save come only after the last page.
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_6, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_7, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_8, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_9, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_10, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_11, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            HID_Basic.WriteDeviceOutput(device, Page_12, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Customize));
        }

        /// <summary>
        /// Sets style 12 (Off) and saves, without touching any page.
        /// </summary>
        public void SetOff()
        {
            SetStyle(Convert.ToByte(LED_Style.Off));
        }

        /// <summary>
        /// The letters run in steps of one from 0x04 (A) to 0x1D (Z), and the digits 1 to 0 from
        /// 0x1E to 0x27. The modifiers sit apart at 0xE0 to 0xE7.
        /// </summary>
        public enum GK50_KeyIndex : int
        {
            CLK_Escape = 0x29,
            CLK_F1 = 0x3A,
            CLK_F2 = 0x3B,
            CLK_F3 = 0x3C,
            CLK_F4 = 0x3D,
            CLK_F5 = 0x3E,
            CLK_F6 = 0x3F,
            CLK_F7 = 0x40,
            CLK_F8 = 0x41,
            CLK_F9 = 0x42,
            CLK_F10 = 0x43,
            CLK_F11 = 0x44,
            CLK_F12 = 0x45,
            CLK_GraveAccentAndTilde = 0x35,
            CLK_1 = 0x1E,
            CLK_2 = 0x1F,
            CLK_3 = 0x20,
            CLK_4 = 0x21,
            CLK_5 = 0x22,
            CLK_6 = 0x23,
            CLK_7 = 0x24,
            CLK_8 = 0x25,
            CLK_9 = 0x26,
            CLK_0 = 0x27,
            CLK_MinusAndUnderscore = 0x2D,
            CLK_EqualsAndPlus = 0x2E,
            CLK_Backspace = 0x2A,
            CLK_Tab = 0x2B,
            CLK_CapsLock = 0x39,
            CLK_LeftShift = 0xE1,
            CLK_LeftCtrl = 0xE0,
            CLK_LeftGui = 0xE3,
            CLK_LeftAlt = 0xE2,
            CLK_Enter = 0x28,
            CLK_RightShift = 0xE5,
            CLK_RightCtrl = 0xE4,
            CLK_RightAlt = 0xE6,
            CLK_Space = 0x2C,
            CLK_PrintScreen = 0x46,
            CLK_ScrollLock = 0x47,
            CLK_PauseBreak = 0x48,
            CLK_Insert = 0x49,
            CLK_Home = 0x4A,
            CLK_PageUp = 0x4B,
            CLK_Delete = 0x4C,
            CLK_End = 0x4D,
            CLK_PageDown = 0x4E,
            CLK_UpArrow = 0x52,
            CLK_DownArrow = 0x51,
            CLK_LeftArrow = 0x50,
            CLK_RightArrow = 0x4F,
            CLK_A = 0x04,
            CLK_B = 0x05,
            CLK_C = 0x06,
            CLK_D = 0x07,
            CLK_E = 0x08,
            CLK_F = 0x09,
            CLK_G = 0x0A,
            CLK_H = 0x0B,
            CLK_I = 0x0C,
            CLK_J = 0x0D,
            CLK_K = 0x0E,
            CLK_L = 0x0F,
            CLK_M = 0x10,
            CLK_N = 0x11,
            CLK_O = 0x12,
            CLK_P = 0x13,
            CLK_Q = 0x14,
            CLK_R = 0x15,
            CLK_S = 0x16,
            CLK_T = 0x17,
            CLK_U = 0x18,
            CLK_V = 0x19,
            CLK_W = 0x1A,
            CLK_X = 0x1B,
            CLK_Y = 0x1C,
            CLK_Z = 0x1D,
            CLK_BracketLeft = 0x2F,
            CLK_BracketRight = 0x30,
            CLK_SemicolonAndColon = 0x33,
            CLK_ApostropheAndDoubleQuote = 0x34,
            CLK_CommaAndLessThan = 0x36,
            CLK_PeriodAndBiggerThan = 0x37,
            CLK_SlashAndQuestionMark = 0x38,
            CLK_Backslash = 0x31,
            CLK_NumLock = 0x53,
            CLK_Keypad0 = 0x62,
            CLK_Keypad1 = 0x59,
            CLK_Keypad2 = 0x5A,
            CLK_Keypad3 = 0x5B,
            CLK_Keypad4 = 0x5C,
            CLK_Keypad5 = 0x5D,
            CLK_Keypad6 = 0x5E,
            CLK_Keypad7 = 0x5F,
            CLK_Keypad8 = 0x60,
            CLK_Keypad9 = 0x61,
            CLK_KeypadEnter = 0x58,
            CLK_KeypadPlus = 0x57,
            CLK_KeypadMinus = 0x56,
            CLK_KeypadAsterisk = 0x55,
            CLK_KeypadSlash = 0x54,
            CLK_KeypadComma = 0x63,
            CLK_RightGui = 0xE7

        }

        /// <summary>
        /// Every value is a multiple of 3, which fits the three bytes per key at each column-1
        /// offset. The largest, 0x189 (393), still fits in Page_Customize, since 393 + 2 = 395 is
        /// below 428.
        /// </summary>
        public enum GK50_LEDKeyIndex : int
        {
            CLK_ESC = 0x00,
            CLK_TILDE = 0x03,
            CLK_TAB = 0x06,
            CLK_CAP = 0x09,
            CLK_L_SHIFT = 0x0C,
            CLK_L_CTRL = 0x0F,
            CLK_1 = 0x15,
            CLK_Q = 0x18,
            CLK_A = 0x1B,
            CLK_L_WIN = 0x21,
            CLK_F1 = 0x24,
            CLK_2 = 0x27,
            CLK_W = 0x2A,
            CLK_S = 0x2D,
            CLK_Z = 0x30,
            CLK_L_ALT = 0x33,
            CLK_F2 = 0x36,
            CLK_3 = 0x39,
            CLK_E = 0x3C,
            CLK_D = 0x3F,
            CLK_X = 0x42,
            CLK_F3 = 0x48,
            CLK_4 = 0x4B,
            CLK_R = 0x4E,
            CLK_F = 0x51,
            CLK_C = 0x54,
            CLK_F4 = 0x5A,
            CLK_5 = 0x5D,
            CLK_T = 0x60,
            CLK_G = 0x63,
            CLK_V = 0x66,
            CLK_6 = 0x6F,
            CLK_Y = 0x72,
            CLK_H = 0x75,
            CLK_B = 0x78,
            CLK_SPACE = 0x7B,
            CLK_F5 = 0x7E,
            CLK_7 = 0x81,
            CLK_U = 0x84,
            CLK_J = 0x87,
            CLK_N = 0x8A,
            CLK_F6 = 0x90,
            CLK_8 = 0x93,
            CLK_I = 0x96,
            CLK_K = 0x99,
            CLK_M = 0x9C,
            CLK_F7 = 0xA2,
            CLK_9 = 0xA5,
            CLK_O = 0xA8,
            CLK_L = 0xAB,
            CLK_COMMA = 0xAE,
            CLK_F8 = 0xB4,
            CLK_0 = 0xB7,
            CLK_P = 0xBA,
            CLK_SEMICOLON = 0xBD,
            CLK_DOT = 0xC0,
            CLK_R_ALT = 0xC3,
            CLK_F9 = 0xC6,
            CLK_NEG = 0xC9,
            CLK_L_BRACKETS = 0xCC,
            CLK_APOSTROPHE = 0xCF,
            CLK_SLASH = 0xD2,
            CLK_F10 = 0xD8,
            CLK_EQUATION = 0xDB,
            CLK_R_BRACKETS = 0xDE,
            CLK_R_WIN = 0xE7,
            CLK_F11 = 0xEA,
            CLK_R_SHIFT = 0xF6,
            CLK_FN0 = 0xF9,
            CLK_F12 = 0xFC,
            CLK_BACKSPACE = 0xFF,
            CLK_BACKSLASH = 0x102,
            CLK_ENTER = 0x105,
            CLK_R_CTRL = 0x10B,
            CLK_PRINT = 0x10E,
            CLK_INSERT = 0x111,
            CLK_DEL = 0x114,
            CLK_L_ARROW = 0x11D,
            CLK_SCROLL = 0x120,
            CLK_HOME = 0x123,
            CLK_END = 0x126,
            CLK_UP_ARROW = 0x12C,
            CLK_DN_ARROW = 0x12F,
            CLK_PAUSE = 0x132,
            CLK_PGUP = 0x135,
            CLK_PGDN = 0x138,
            CLK_R_ARROW = 0x141,
            CLK_L_NUM = 0x144,
            CLK_NUM_LOCK = 0x147,
            CLK_NUM_7 = 0x14A,
            CLK_NUM_4 = 0x14D,
            CLK_NUM_1 = 0x150,
            CLK_NUM_0 = 0x153,
            CLK_L_CAP = 0x156,
            CLK_NUM_DIV = 0x159,
            CLK_NUM_8 = 0x15C,
            CLK_NUM_5 = 0x15F,
            CLK_NUM_2 = 0x162,
            CLK_L_SCR = 0x168,
            CLK_NUM_STAR = 0x16B,
            CLK_NUM_9 = 0x16E,
            CLK_NUM_6 = 0x171,
            CLK_NUM_3 = 0x174,
            CLK_NUM_DOT = 0x177,
            CLK_NUM_NEG = 0x17D,
            CLK_NUM_PLUS = 0x180,
            CLK_NUM_ENTER = 0x189,
            CLK_CODE42 = 0xF3,
            CLK_CODE45 = 0x1E,
            CLK_CODE14 = 0xED,
            CLK_CODE56 = 0xE4,
            CLK_CODE131 = 0x45,
            CLK_CODE132 = 0xB1,
            CLK_CODE133 = 0xD5
        }
        /// <summary>
        /// Typed as byte, so every entry must fit 0 to 255. Its column-1 values begin with 0x29 and
        /// end with 0xE7, both of which are also GK50_KeyIndex values.
        /// </summary>
        public static byte[,] GK50_US = new byte[,]{//Keycap,Color Int
        {0x00,0x29,0,0,0,0},
        {0x00,0x3A,0,0,0,0},
        {0x00,0x3B,0,0,0,0},
        {0x00,0x3C,0,0,0,0},
        {0x00,0x3D,0,0,0,0},
        {0x00,0x3E,0,0,0,0},
        {0x00,0x3F,0,0,0,0},
        {0x00,0x40,0,0,0,0},
        {0x00,0x41,0,0,0,0},
        {0x00,0x42,0,0,0,0},
        {0x00,0x43,0,0,0,0},
        {0x00,0x44,0,0,0,0},
        {0x00,0x45,0,0,0,0},
        {0x00,0x46,0,0,0,0},
        {0x00,0x47,0,0,0,0},
        {0x00,0x48,0,0,0,0},
        {0x00,0x35,0,0,0,0},
        {0x00,0x1E,0,0,0,0},
        {0x00,0x1F,0,0,0,0},
        {0x00,0x20,0,0,0,0},
        {0x00,0x21,0,0,0,0},
        {0x00,0x22,0,0,0,0},
        {0x00,0x23,0,0,0,0},
        {0x00,0x24,0,0,0,0},
        {0x00,0x25,0,0,0,0},
        {0x00,0x26,0,0,0,0},
        {0x00,0x27,0,0,0,0},
        {0x00,0x2D,0,0,0,0},
        {0x00,0x2E,0,0,0,0},
        {0x00,0x2A,0,0,0,0},
        {0x00,0x49,0,0,0,0},
        {0x00,0x4A,0,0,0,0},
        {0x00,0x4B,0,0,0,0},
        {0x00,0x2B,0,0,0,0},
        {0x00,0x14,0,0,0,0},
        {0x00,0x1A,0,0,0,0},
        {0x00,0x08,0,0,0,0},
        {0x00,0x15,0,0,0,0},
        {0x00,0x17,0,0,0,0},
        {0x00,0x1C,0,0,0,0},
        {0x00,0x18,0,0,0,0},
        {0x00,0x0C,0,0,0,0},
        {0x00,0x12,0,0,0,0},
        {0x00,0x13,0,0,0,0},
        {0x00,0x2F,0,0,0,0},
        {0x00,0x30,0,0,0,0},
        {0x00,0x31,0,0,0,0},
        {0x00,0x4C,0,0,0,0},
        {0x00,0x4D,0,0,0,0},
        {0x00,0x4E,0,0,0,0},
        {0x00,0x39,0,0,0,0},
        {0x00,0x04,0,0,0,0},
        {0x00,0x16,0,0,0,0},
        {0x00,0x07,0,0,0,0},
        {0x00,0x09,0,0,0,0},
        {0x00,0x0A,0,0,0,0},
        {0x00,0x0B,0,0,0,0},
        {0x00,0x0D,0,0,0,0},
        {0x00,0x0E,0,0,0,0},
        {0x00,0x0F,0,0,0,0},
        {0x00,0x33,0,0,0,0},
        {0x00,0x34,0,0,0,0},
        {0x00,0xE1,0,0,0,0},
        {0x00,0x1D,0,0,0,0},
        {0x00,0x1B,0,0,0,0},
        {0x00,0x06,0,0,0,0},
        {0x00,0x19,0,0,0,0},
        {0x00,0x05,0,0,0,0},
        {0x00,0x11,0,0,0,0},
        {0x00,0x10,0,0,0,0},
        {0x00,0x36,0,0,0,0},
        {0x00,0x37,0,0,0,0},
        {0x00,0x38,0,0,0,0},
        {0x00,0xE5,0,0,0,0},
        {0x00,0x52,0,0,0,0},
        {0x00,0xE0,0,0,0,0},
        {0x00,0xE3,0,0,0,0},
        {0x00,0xE2,0,0,0,0},
        {0x00,0x2C,0,0,0,0},
        {0x00,0xE6,0,0,0,0},
        {0x00,0xE4,0,0,0,0},
        {0x00,0x50,0,0,0,0},
        {0x00,0x51,0,0,0,0},
        {0x00,0x4F,0,0,0,0},
        {0x00,0x53,0,0,0,0},
        {0x00,0x54,0,0,0,0},
        {0x00,0x55,0,0,0,0},
        {0x00,0x56,0,0,0,0},
        {0x00,0x5F,0,0,0,0},
        {0x00,0x60,0,0,0,0},
        {0x00,0x61,0,0,0,0},
        {0x00,0x57,0,0,0,0},
        {0x00,0x5C,0,0,0,0},
        {0x00,0x5D,0,0,0,0},
        {0x00,0x5E,0,0,0,0},
        {0x00,0x59,0,0,0,0},
        {0x00,0x5A,0,0,0,0},
        {0x00,0x5B,0,0,0,0},
        {0x00,0x58,0,0,0,0},
        {0x00,0x62,0,0,0,0},
        {0x00,0x63,0,0,0,0},
        {0x00,0x28,0,0,0,0},
        {0x00,0xE7,0,0,0,0},
    };

        /// <summary>
        /// The table for US and KR, and also the one used while Language is Error. Column 1 is the
        /// Page_Customize offset, and columns 2 to 4 take the three bytes found there. The 87 rows
        /// match the 0x57 loop bound, and the largest offset is 0x141 (321), so 323 is the highest
        /// byte touched. A row added here needs the loop bounds in GetCustomize and SetCustomize
        /// raised to match.
        /// </summary>
        public static uint[,] GK50ELITE_TKL_US = new uint[,]{//LEDKeyCode,Color/Toggle_Index,R,G,B,Color_Int
        {0x00,0x00,0,0,0,0},
        {0x00,0x24,0,0,0,0},
        {0x00,0x36,0,0,0,0},
        {0x00,0x48,0,0,0,0},
        {0x00,0x5A,0,0,0,0},
        {0x00,0x7E,0,0,0,0},
        {0x00,0x90,0,0,0,0},
        {0x00,0xA2,0,0,0,0},
        {0x00,0xB4,0,0,0,0},
        {0x00,0xC6,0,0,0,0},
        {0x00,0xD8,0,0,0,0},
        {0x00,0xEA,0,0,0,0},
        {0x00,0xFC,0,0,0,0},
        {0x00,0x10E,0,0,0,0},
        {0x00,0x120,0,0,0,0},
        {0x00,0x132,0,0,0,0},
        {0x00,0x111,0,0,0,0},
        {0x00,0x123,0,0,0,0},
        {0x00,0x135,0,0,0,0},
        {0x00,0x114,0,0,0,0},
        {0x00,0x126,0,0,0,0},
        {0x00,0x138,0,0,0,0},
        {0x00,0x12C,0,0,0,0},
        {0x00,0x11D,0,0,0,0},
        {0x00,0x12F,0,0,0,0},
        {0x00,0x141,0,0,0,0},
        {0x00,0x03,0,0,0,0},
        {0x00,0x15,0,0,0,0},
        {0x00,0x27,0,0,0,0},
        {0x00,0x39,0,0,0,0},
        {0x00,0x4B,0,0,0,0},
        {0x00,0x5D,0,0,0,0},
        {0x00,0x6F,0,0,0,0},
        {0x00,0x81,0,0,0,0},
        {0x00,0x93,0,0,0,0},
        {0x00,0xA5,0,0,0,0},
        {0x00,0xB7,0,0,0,0},
        {0x00,0xC9,0,0,0,0},
        {0x00,0xDB,0,0,0,0},
        {0x00,0xFF,0,0,0,0},
        {0x00,0x06,0,0,0,0},
        {0x00,0x18,0,0,0,0},
        {0x00,0x2A,0,0,0,0},
        {0x00,0x3C,0,0,0,0},
        {0x00,0x4E,0,0,0,0},
        {0x00,0x60,0,0,0,0},
        {0x00,0x72,0,0,0,0},
        {0x00,0x84,0,0,0,0},
        {0x00,0x96,0,0,0,0},
        {0x00,0xA8,0,0,0,0},
        {0x00,0xBA,0,0,0,0},
        {0x00,0xCC,0,0,0,0},
        {0x00,0xDE,0,0,0,0},
        {0x00,0x102,0,0,0,0},
        {0x00,0x09,0,0,0,0},
        {0x00,0x1B,0,0,0,0},
        {0x00,0x2D,0,0,0,0},
        {0x00,0x3F,0,0,0,0},
        {0x00,0x51,0,0,0,0},
        {0x00,0x63,0,0,0,0},
        {0x00,0x75,0,0,0,0},
        {0x00,0x87,0,0,0,0},
        {0x00,0x99,0,0,0,0},
        {0x00,0xAB,0,0,0,0},
        {0x00,0xBD,0,0,0,0},
        {0x00,0xCF,0,0,0,0},
        {0x00,0x105,0,0,0,0},
        {0x00,0x0C,0,0,0,0},
        {0x00,0x30,0,0,0,0},
        {0x00,0x42,0,0,0,0},
        {0x00,0x54,0,0,0,0},
        {0x00,0x66,0,0,0,0},
        {0x00,0x78,0,0,0,0},
        {0x00,0x8A,0,0,0,0},
        {0x00,0x9C,0,0,0,0},
        {0x00,0xAE,0,0,0,0},
        {0x00,0xC0,0,0,0,0},
        {0x00,0xD2,0,0,0,0},
        {0x00,0xF6,0,0,0,0},
        {0x00,0x0F,0,0,0,0},
        {0x00,0x21,0,0,0,0},
        {0x00,0x33,0,0,0,0},
        {0x00,0x7B,0,0,0,0},
        {0x00,0xC3,0,0,0,0},
        {0x00,0xE7,0,0,0,0},
        {0x00,0x10B,0,0,0,0},
        {0x00,0xF9,0,0,0,0},
    };

        /// <summary>
        /// The EU table has the US rows except offset 0x102, plus two more rows at 0x1E and 0xF3,
        /// which gives 88 rows. That count matches the 0x58 loop bound in GetCustomize and
        /// SetCustomize.
        /// </summary>
        public static uint[,] GK50LP_EU = new uint[,]{//LEDKeyCode,Color/Toggle_Index,R,G,B,Color_Int
        {0x00,0x00,0,0,0,0},
        {0x00,0x24,0,0,0,0},
        {0x00,0x36,0,0,0,0},
        {0x00,0x48,0,0,0,0},
        {0x00,0x5A,0,0,0,0},
        {0x00,0x7E,0,0,0,0},
        {0x00,0x90,0,0,0,0},
        {0x00,0xA2,0,0,0,0},
        {0x00,0xB4,0,0,0,0},
        {0x00,0xC6,0,0,0,0},
        {0x00,0xD8,0,0,0,0},
        {0x00,0xEA,0,0,0,0},
        {0x00,0xFC,0,0,0,0},
        {0x00,0x10E,0,0,0,0},
        {0x00,0x120,0,0,0,0},
        {0x00,0x132,0,0,0,0},
        {0x00,0x111,0,0,0,0},
        {0x00,0x123,0,0,0,0},
        {0x00,0x135,0,0,0,0},
        {0x00,0x114,0,0,0,0},
        {0x00,0x126,0,0,0,0},
        {0x00,0x138,0,0,0,0},
        {0x00,0x12C,0,0,0,0},
        {0x00,0x11D,0,0,0,0},
        {0x00,0x12F,0,0,0,0},
        {0x00,0x141,0,0,0,0},
        {0x00,0x03,0,0,0,0},
        {0x00,0x15,0,0,0,0},
        {0x00,0x27,0,0,0,0},
        {0x00,0x39,0,0,0,0},
        {0x00,0x4B,0,0,0,0},
        {0x00,0x5D,0,0,0,0},
        {0x00,0x6F,0,0,0,0},
        {0x00,0x81,0,0,0,0},
        {0x00,0x93,0,0,0,0},
        {0x00,0xA5,0,0,0,0},
        {0x00,0xB7,0,0,0,0},
        {0x00,0xC9,0,0,0,0},
        {0x00,0xDB,0,0,0,0},
        {0x00,0xFF,0,0,0,0},
        {0x00,0x06,0,0,0,0},
        {0x00,0x18,0,0,0,0},
        {0x00,0x2A,0,0,0,0},
        {0x00,0x3C,0,0,0,0},
        {0x00,0x4E,0,0,0,0},
        {0x00,0x60,0,0,0,0},
        {0x00,0x72,0,0,0,0},
        {0x00,0x84,0,0,0,0},
        {0x00,0x96,0,0,0,0},
        {0x00,0xA8,0,0,0,0},
        {0x00,0xBA,0,0,0,0},
        {0x00,0xCC,0,0,0,0},
        {0x00,0xDE,0,0,0,0},
        {0x00,0x09,0,0,0,0},
        {0x00,0x1B,0,0,0,0},
        {0x00,0x2D,0,0,0,0},
        {0x00,0x3F,0,0,0,0},
        {0x00,0x51,0,0,0,0},
        {0x00,0x63,0,0,0,0},
        {0x00,0x75,0,0,0,0},
        {0x00,0x87,0,0,0,0},
        {0x00,0x99,0,0,0,0},
        {0x00,0xAB,0,0,0,0},
        {0x00,0xBD,0,0,0,0},
        {0x00,0xCF,0,0,0,0},
        {0x00,0x105,0,0,0,0},
        {0x00,0x0C,0,0,0,0},
        {0x00,0x30,0,0,0,0},
        {0x00,0x42,0,0,0,0},
        {0x00,0x54,0,0,0,0},
        {0x00,0x66,0,0,0,0},
        {0x00,0x78,0,0,0,0},
        {0x00,0x8A,0,0,0,0},
        {0x00,0x9C,0,0,0,0},
        {0x00,0xAE,0,0,0,0},
        {0x00,0xC0,0,0,0,0},
        {0x00,0xD2,0,0,0,0},
        {0x00,0xF6,0,0,0,0},
        {0x00,0x0F,0,0,0,0},
        {0x00,0x21,0,0,0,0},
        {0x00,0x33,0,0,0,0},
        {0x00,0x7B,0,0,0,0},
        {0x00,0xC3,0,0,0,0},
        {0x00,0xE7,0,0,0,0},
        {0x00,0x10B,0,0,0,0},
        {0x00,0xF9,0,0,0,0},
        {0x00,0x1E,0,0,0,0},
        {0x00,0xF3,0,0,0,0},
    };

        /// <summary>
        /// The JP table has the US rows except offset 0x102. It then adds six rows: 0xED, 0x102,
        /// 0xE4, 0x45, 0xB1 and 0xD5, which gives 92 rows. That count matches the 0x5C loop bound
        /// in GetCustomize and SetCustomize.
        /// </summary>
        public static uint[,] GK50LP_JP = new uint[,]{//LEDKeyCode,Color/Toggle_Index,R,G,B,Color_Int
        {0x00,0x00,0,0,0,0},
        {0x00,0x24,0,0,0,0},
        {0x00,0x36,0,0,0,0},
        {0x00,0x48,0,0,0,0},
        {0x00,0x5A,0,0,0,0},
        {0x00,0x7E,0,0,0,0},
        {0x00,0x90,0,0,0,0},
        {0x00,0xA2,0,0,0,0},
        {0x00,0xB4,0,0,0,0},
        {0x00,0xC6,0,0,0,0},
        {0x00,0xD8,0,0,0,0},
        {0x00,0xEA,0,0,0,0},
        {0x00,0xFC,0,0,0,0},
        {0x00,0x10E,0,0,0,0},
        {0x00,0x120,0,0,0,0},
        {0x00,0x132,0,0,0,0},
        {0x00,0x111,0,0,0,0},
        {0x00,0x123,0,0,0,0},
        {0x00,0x135,0,0,0,0},
        {0x00,0x114,0,0,0,0},
        {0x00,0x126,0,0,0,0},
        {0x00,0x138,0,0,0,0},
        {0x00,0x12C,0,0,0,0},
        {0x00,0x11D,0,0,0,0},
        {0x00,0x12F,0,0,0,0},
        {0x00,0x141,0,0,0,0},
        {0x00,0x03,0,0,0,0},
        {0x00,0x15,0,0,0,0},
        {0x00,0x27,0,0,0,0},
        {0x00,0x39,0,0,0,0},
        {0x00,0x4B,0,0,0,0},
        {0x00,0x5D,0,0,0,0},
        {0x00,0x6F,0,0,0,0},
        {0x00,0x81,0,0,0,0},
        {0x00,0x93,0,0,0,0},
        {0x00,0xA5,0,0,0,0},
        {0x00,0xB7,0,0,0,0},
        {0x00,0xC9,0,0,0,0},
        {0x00,0xDB,0,0,0,0},
        {0x00,0xFF,0,0,0,0},
        {0x00,0x06,0,0,0,0},
        {0x00,0x18,0,0,0,0},
        {0x00,0x2A,0,0,0,0},
        {0x00,0x3C,0,0,0,0},
        {0x00,0x4E,0,0,0,0},
        {0x00,0x60,0,0,0,0},
        {0x00,0x72,0,0,0,0},
        {0x00,0x84,0,0,0,0},
        {0x00,0x96,0,0,0,0},
        {0x00,0xA8,0,0,0,0},
        {0x00,0xBA,0,0,0,0},
        {0x00,0xCC,0,0,0,0},
        {0x00,0xDE,0,0,0,0},
        {0x00,0x09,0,0,0,0},
        {0x00,0x1B,0,0,0,0},
        {0x00,0x2D,0,0,0,0},
        {0x00,0x3F,0,0,0,0},
        {0x00,0x51,0,0,0,0},
        {0x00,0x63,0,0,0,0},
        {0x00,0x75,0,0,0,0},
        {0x00,0x87,0,0,0,0},
        {0x00,0x99,0,0,0,0},
        {0x00,0xAB,0,0,0,0},
        {0x00,0xBD,0,0,0,0},
        {0x00,0xCF,0,0,0,0},
        {0x00,0x105,0,0,0,0},
        {0x00,0x0C,0,0,0,0},
        {0x00,0x30,0,0,0,0},
        {0x00,0x42,0,0,0,0},
        {0x00,0x54,0,0,0,0},
        {0x00,0x66,0,0,0,0},
        {0x00,0x78,0,0,0,0},
        {0x00,0x8A,0,0,0,0},
        {0x00,0x9C,0,0,0,0},
        {0x00,0xAE,0,0,0,0},
        {0x00,0xC0,0,0,0,0},
        {0x00,0xD2,0,0,0,0},
        {0x00,0xF6,0,0,0,0},
        {0x00,0x0F,0,0,0,0},
        {0x00,0x21,0,0,0,0},
        {0x00,0x33,0,0,0,0},
        {0x00,0x7B,0,0,0,0},
        {0x00,0xC3,0,0,0,0},
        {0x00,0xE7,0,0,0,0},
        {0x00,0x10B,0,0,0,0},
        {0x00,0xF9,0,0,0,0},
        {0x00,0xED,0,0,0,0},
        {0x00,0x102,0,0,0,0},
        {0x00,0xE4,0,0,0,0},
        {0x00,0x45,0,0,0,0},
        {0x00,0xB1,0,0,0,0},
        {0x00,0xD5,0,0,0,0},
    };

    }
}
