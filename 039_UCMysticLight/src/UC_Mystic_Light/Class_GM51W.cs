using PelravelHid;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Instance state covers the effect parameters and per-zone customize data, while the device
    /// handle, version strings and zone collections are static and so shared across instances.
    /// </summary>
    public class Class_GM51W
    {
        /// <summary>
        /// Outgoing report buffer, reused by every command; index 0 is never assigned in this
        /// class, so it stays 0 after each Array.Clear and the command bytes start at index 1.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer for the read that follows each write; the retry loops test indices 1 and 2
        /// of it for the echoed command and then read parameters from index 5 on.
        /// </summary>
        private byte[] GetFeatureData = new byte[65];

        /// <summary>
        /// Static, so all instances talk through one handle; IntPtr.Zero means nothing is open.
        /// CloseDevice resets it to zero only when the close call returns 1, and Init overwrites it
        /// with the result of the open attempts.
        /// </summary>
        private static IntPtr device = IntPtr.Zero;

        private byte[] OutData = new byte[65];
        private byte[] InData = new byte[65];
        /// <summary>
        /// Set by GetVersion to a string built from five reply characters in the form "a.bc.de";
        /// OldVersion keeps only the last two characters.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";
        /// <summary>
        /// The id pair tried first by Init, IsDeviceConnect and IsDevice5BConnect; PID_GM51W_1
        /// below is the fallback product id, paired with the same VID_GM51W value.
        /// </summary>
        private const UInt16 VID_GM51W = 0xdb0, PID_GM51W = 0xd5b;
        public byte[] Selected_Key = new byte[32];


        /// <summary>
        /// VID_GM51W_1 has the same value as VID_GM51W; the shown code uses only PID_GM51W_1 from
        /// this pair, as the second id tried by IsDeviceConnect and Init.
        /// </summary>
        public const UInt16 VID_GM51W_1 = 0xdb0, PID_GM51W_1 = 0xd5c;
        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Sentinel -1 means InitStyleData has not yet taken a snapshot; ReSetProfileStyle reads
        /// the device on the first call and restores from InitData on later calls once this holds a
        /// style byte.
        /// </summary>
        public int init_Style = -1;
        /// <summary>
        /// These values are the style byte the device sends and receives at report index 5; Off is
        /// 0xFE, which is the 254 that SwitchStyleToItem and SwitchItemToStyle map to item 0.
        /// </summary>
        public enum LED_Effect : byte
        {
            Steady = 0,
            ColorCycle = 1,
            Dance = 2,
            Radar = 3,
            Breath = 4,
            Wave = 5,
            Reactive = 6,
            Customize = 7,
            Off = 0xFE
        }
        /// <summary>
        /// Item numbering used by the UI list; it matches the item side of SwitchStyleToItem and
        /// SwitchItemToStyle, for example Breath is item 2 here and style byte 4 in LED_Effect.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Reactive = 5,
            Dance = 6,
            Radar = 7
        }
        /// <summary>
        /// Holds an LED_Effect byte, not an item number; SetSpeed, SetBrightness, SetFadeOut and
        /// SetColor switch on it, so it must be set before those are called.
        /// </summary>
        public byte Style;
        /// <summary>
        /// Starts at 0xff with green and blue at 0, so before any device read or profile load the
        /// colour fields describe full red.
        /// </summary>
        public byte Color_R = 0xff;
        public byte Color_G;
        public byte Color_B;
        /// <summary>
        /// Colour-mode byte sent at report index 9; SetColor and GetProfileStyle set it to 0 for a
        /// fixed colour, 1 for the multicolour mode, or 8 for the multicolour mode when the style
        /// is Reactive.
        /// </summary>
        public byte Color_RGB;
        /// <summary>
        /// Input flag read only by SetColor to choose the Color_RGB value (and, for Reactive, the
        /// Direction value).
        /// </summary>
        public bool bColorRGB;
        public byte Speed;
        public byte FadeOutSpeed;
        public byte Brightness;
        public byte Direction;
        /// <summary>
        /// The zone style bytes most recently passed to SetCustomize; they record what was written,
        /// not what the device confirmed.
        /// </summary>
        public byte LED_Zone_Middle;
        public byte LED_Zone_Left;
        public byte LED_Zone_Right;

        /// <summary>
        /// Zone styles captured by SetProfileStyle_Customize (0 each when no saved zone data
        /// exists) and resent by ReSetCustomize.
        /// </summary>
        public byte LED_Zone_Middle_init;
        public byte LED_Zone_Left_init;
        public byte LED_Zone_Right_init;

        /// <summary>
        /// Filled by GetCustomize after converting the device bytes with CustomizeStyleToItem.
        /// </summary>
        public byte LED_Zone_Middle_Style;
        public byte LED_Zone_Left_Style;
        public byte LED_Zone_Right_Style;

        /// <summary>
        /// Twelve slots that start as null; SetProfileStyle_Customize fills every slot, so any
        /// method that indexes this array by group needs that call first, and the group byte must
        /// be below 12. Slots 9, 10 and 11 hold the middle, left and right zone data that
        /// ReSetCustomize sends.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];
        /// <summary>
        /// Snapshot of the effect parameters taken by InitStyleData on the first ReSetProfileStyle
        /// without profile data; later calls copy these values back instead of asking the device
        /// again.
        /// </summary>
        public LED_Style_CustomData InitData = new LED_Style_CustomData() { Speed = 0, Dir = 0, R = 0xff, G = 0xff, B = 0xff, RGB = 0, Brightness = 0xff, fadeout = 0 };
        /// <summary>
        /// Static lists shared by all instances; the shown methods of this class do not read or
        /// write List_Zone_Path or List_Profile_Zone, and List_ZoneData supplies the zone styles
        /// and zone data used by the customize methods.
        /// </summary>
        public static List<Path> List_Zone_Path = new List<Path>();
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        public static ZoneData List_ZoneData = new ZoneData();
        /// <summary>
        /// UI-facing description of one zone: its index, display name, selection state, the index
        /// of the chosen style and the list of per-style settings.
        /// </summary>
        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; }
            public List<StyleItem> List_StyleItem { get; set; }
        }

        /// <summary>
        /// Per-style settings held as UI values (doubles for brightness, speed and wave length)
        /// rather than the device bytes this class sends.
        /// </summary>
        public class StyleItem
        {
            public EnumStyle Style { get; set; }
            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }
            public byte Direction { get; set; }
            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }

        /// <summary>
        /// One colour entry with its RGB bytes and a toggle state.
        /// </summary>
        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public bool ToggleButton { get; set; }
        }

        /// <summary>
        /// Zone style bytes and per-zone effect data for the customize mode;
        /// SetProfileStyle_Customize treats a null Zone_Left_Data as "no saved zone data" and then
        /// zeroes all three zone styles.
        /// </summary>
        public class ZoneData
        {
            public byte Zone_Left { get; set; }
            public byte Zone_Middle { get; set; }
            public byte Zone_Right { get; set; }
            public LED_CustomData Zone_Left_Data { get; set; }
            public LED_CustomData Zone_Middle_Data { get; set; }
            public LED_CustomData Zone_Right_Data { get; set; }
        }
        /// <summary>
        /// One effect's eight parameter bytes; they mirror one eight-byte block of the group report
        /// built by SetLED_Customize_Data and parsed by GetLED_Customize_Data, in block order
        /// speed, direction, fade-out, colour mode, brightness, R, G, B.
        /// </summary>
        public class LED_Style_CustomData
        {
            public byte Speed;
            public byte Dir;
            public byte R;
            public byte G;
            public byte B;
            public byte RGB;
            public byte Brightness;
            public byte fadeout;
        }

        /// <summary>
        /// Default parameters for all seven non-off effects of one group; a fresh instance is what
        /// SetProfileStyle_Customize puts into each of the twelve group slots before copying saved
        /// zone data over slots 9 to 11.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData() { Speed = 0, Dir = 0, R = 0xff, G = 0x00, B = 0x7e, RGB = 0xff, Brightness = 0x99, fadeout = 0xff };
            public LED_Style_CustomData BreathData = new LED_Style_CustomData() { Speed = 0x67, Dir = 0, R = 0xff, G = 0x00, B = 0x00, RGB = 0xff, Brightness = 0xff, fadeout = 0x22 };
            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData() { Speed = 0x63, Dir = 0, R = 0xff, G = 0xff, B = 0xff, RGB = 0xff, Brightness = 0x4d, fadeout = 0xff };
            public LED_Style_CustomData WaveData = new LED_Style_CustomData() { Speed = 0x62, Dir = 0, R = 0xff, G = 0xff, B = 0xff, RGB = 0xff, Brightness = 0x4d, fadeout = 0x0a };
            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData() { Speed = 0x63, Dir = 0, R = 0xff, G = 0xff, B = 0xff, RGB = 0x08, Brightness = 0x99, fadeout = 0x04 };
            public LED_Style_CustomData DanceData = new LED_Style_CustomData() { Speed = 45, Dir = 0x80, R = 0xff, G = 0xff, B = 0xff, RGB = 0xff, Brightness = 0xff, fadeout = 10 };
            public LED_Style_CustomData RadarData = new LED_Style_CustomData() { Speed = 46, Dir = 0x03, R = 0xff, G = 0xff, B = 0xff, RGB = 1, Brightness = 0x4d, fadeout = 20 };

        }

        /// <summary>
        /// Returns true when either product id answers the connection check with 1; the primary id
        /// is tried first and the fallback id only when it does not match.
        /// </summary>
        public Boolean IsDeviceConnect()
        {
            if(PelravelHid.HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1)
            {
                return true;
            }

            if (PelravelHid.HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsDeviceConnect, this checks only the primary product id, so it returns false
        /// when only the fallback id is present.
        /// </summary>
        public Boolean IsDevice5BConnect()
        {
            if (PelravelHid.HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the shared handle, trying the primary id before the fallback; the main window's
        /// mouse-hotkey flag is set true before the attempt regardless of the outcome, and the F22
        /// pop-window flag is cleared only when the primary id opened. Returns false when neither
        /// id could be opened.
        /// </summary>
        public Boolean Init() //設備初始化
        {
            MainData.main_window.bMouseHotkey_Device = true;

            device = HID_Basic.openMyDevice_Overlapped(VID_GM51W, PID_GM51W, 1, 0, 1);

            // A zero handle here means the primary id failed, so the fallback id is tried; a
            // non-zero handle skips the fallback and takes the else branch instead.
            if (device == IntPtr.Zero)
                device = HID_Basic.openMyDevice_Overlapped(VID_GM51W, PID_GM51W_1, 1, 0, 1);
            else
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;

            if (device == IntPtr.Zero)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Opens the device, requests a four-byte value with command 0x0f/0x20, and if the reply is
        /// usable echoes those four bytes back with command 0x0f/0x29. Returns 0 on failure and
        /// non-zero otherwise, and always closes the handle at the end, which is why the retry
        /// loops that call it reopen the device with EnableRemoteControl right afterwards.
        /// </summary>
        public int GetMACNumber() //機器編號
        {
            // iError starts at 1 and is ANDed with each transfer result, so it stays non-zero only
            // if both the write and the read return odd values; for example results 1 and 1 give
            // 1, and results 1 and 0 give 0.
            int iError = 1;
            Init();
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x0f;
            SetFeatureData[2] = 0x20;

            iError = iError & HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            iError = iError & HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(10);

            // A reply whose bytes 5 to 8 are all zero is treated as failure even when both
            // transfers succeeded, so the follow-up command is not sent with an empty value.
            if (GetFeatureData[5] == 0x00 && GetFeatureData[6] == 0x00 && GetFeatureData[7] == 0x00 && GetFeatureData[8] == 0x00)
            {
                iError = 0;
            }

            // The follow-up copies reply bytes 5 to 8 into the same positions of a fresh 0x0f/0x29
            // command; its own transfer results are not folded into iError, so the return value
            // reflects only the first exchange and the zero check.
            if (iError != 0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x29;

                SetFeatureData[5] = GetFeatureData[5];
                SetFeatureData[6] = GetFeatureData[6];
                SetFeatureData[7] = GetFeatureData[7];
                SetFeatureData[8] = GetFeatureData[8];

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
            }
            // Closing here leaves device at IntPtr.Zero when the close succeeds, so any caller
            // that continues talking to the device must call Init or EnableRemoteControl again.
            CloseDevice();

            return iError;
        }
        /// <summary>
        /// Returns true and clears the static handle only when the close call returns 1; on any
        /// other result the old handle value is kept and false is returned.
        /// </summary>
        public Boolean CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the device, sends command 0x12/0x20 up to ten times until the reply echoes it,
        /// then builds the version strings from single reply bytes and closes the device. If no
        /// attempt is echoed, the strings are still built from whatever the last read left in
        /// GetFeatureData.
        /// </summary>
        public void GetVersion() //取得版本
        {
            Init();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                // The reply is accepted only when it echoes both command bytes; a reply to some
                // other command leaves the loop running.
                if (GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20)
                    break;
            }
            // Each used reply byte is turned into one character; for example bytes 11, 15, 17, 21
            // and 23 holding the characters '1', '0', '3', '1' and '2' give Version "1.03.12" and
            // OldVersion "12".
            Version = Convert.ToChar(GetFeatureData[11]) + "." + Convert.ToChar(GetFeatureData[15]) + Convert.ToChar(GetFeatureData[17]) + "." + Convert.ToChar(GetFeatureData[21]) + Convert.ToChar(GetFeatureData[23]);
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            CloseDevice();
        }



        /// <summary>
        /// Opens the device with Init and sends command 0x41/0x80 until it is echoed, up to ten
        /// tries; the handle stays open afterwards so the calls that follow can use it, and
        /// DisableRemoteControl is the matching call that closes it. Nothing is returned, so a
        /// caller cannot tell whether the echo arrived.
        /// </summary>
        public void EnableRemoteControl()     //取得遙控權限
        {
            Init();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x80)
                    return;
            }
        }

        /// <summary>
        /// Sends command 0x41/0x00 until echoed, up to ten tries, then closes the shared handle; it
        /// does not open the device itself, so it expects EnableRemoteControl (or Init) to have run
        /// before it.
        /// </summary>
        public void DisableRemoteControl()      //關閉遙控功能
        {

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                // 65 is the same value as 0x41, the byte EnableRemoteControl sends and this loop
                // checks for in the reply.
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0x00;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x00)
                    break;
            }
            CloseDevice();
        }

        /// <summary>
        /// Copies the current effect fields into InitData and the style byte into init_Style; once
        /// init_Style is no longer -1, ReSetProfileStyle restores from this snapshot instead of
        /// reading the device again.
        /// </summary>
        public void InitStyleData()
        {
            InitData.Speed = Speed;
            InitData.Dir = Direction;
            InitData.fadeout = FadeOutSpeed;
            InitData.RGB = Color_RGB;
            InitData.Brightness = Brightness;
            InitData.R = Color_R;
            InitData.G = Color_G;
            InitData.B = Color_B;

            init_Style = Style;
        }

        /// <summary>
        /// Sends only the style byte (command 0x51/0x28, style at index 5) without the speed,
        /// brightness or colour parameters, bracketed by EnableRemoteControl and
        /// DisableRemoteControl so the device is opened and closed around it.
        /// </summary>
        public void SetStyle()
        {
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                // A reply is accepted only when it echoes both command bytes and the same style
                // byte at index 5, so a reply carrying a different style triggers another try.
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;

                SetFeatureData[5] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == Style)
                    break;
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Asks the device for its active style with command 0x40/0x63 and stores reply byte 10 in
        /// Style; on a reply that does not echo the command it runs GetMACNumber and reopens the
        /// device before the next try.
        /// </summary>
        public void GetCurrentStyle()
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x40;
                SetFeatureData[2] = 0x63;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x40 && GetFeatureData[2] == 0x63)
                    break;
                else
                {
                    // GetMACNumber closes the shared handle, so EnableRemoteControl must follow it
                    // or the next write would go to a closed handle.
                    GetMACNumber();

                    EnableRemoteControl();
                }
            }
            // If none of the ten attempts was echoed, Style takes byte 10 from the last reply
            // buffer, which was cleared before that attempt's read.
            Style = GetFeatureData[10];


            DisableRemoteControl();
        }

        /// <summary>
        /// Requests the full parameter set of one style (command 0x52/0x2b, style at index 5) and
        /// copies reply bytes 5 to 13 into the effect fields in the same order SetIntoStyle writes
        /// them. The parameter shadows the Style field, which is why the field is written through
        /// this.
        /// </summary>
        public void GetStyle(byte Style)
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x2b;

                SetFeatureData[5] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x2b)
                    break;
                else
                {
                    GetMACNumber();

                    EnableRemoteControl();

                }
            }
            // Reply indices 5 to 13 map to style, speed, direction, fade-out, colour mode,
            // brightness, R, G and B; this is the layout SetIntoStyle sends at the same indices.
            this.Style = GetFeatureData[5];
            Speed = GetFeatureData[6];
            Direction = GetFeatureData[7];
            FadeOutSpeed = GetFeatureData[8];
            Color_RGB = GetFeatureData[9];
            Brightness = GetFeatureData[10];
            Color_R = GetFeatureData[11];
            Color_G = GetFeatureData[12];
            Color_B = GetFeatureData[13];

            DisableRemoteControl();
        }


        /// <summary>
        /// Fills the effect fields from UI values instead of the device: the speed and brightness
        /// indices come from the part item's Speed[1] and Brightness[1], fade-out and direction
        /// from Multimedia, and the RGB bytes from the part item's RGBValue. Nothing is sent;
        /// SetInitStyle does that afterwards.
        /// </summary>
        public void GetProfileStyle(int PartItem, Byte Style)
        {
            var UI_index_item = MainData.List_PartItem[PartItem].Speed[1];
            var UI_index_Bright = MainData.List_PartItem[PartItem].Brightness[1];
            var UI_index_out = Multimedia.GM51W_Fadeout;

            this.Style = Style;
            // Slider indices become device bytes through the Switch methods; for example Breath
            // (style 4) with speed index 2 gives 103, and any style other than Radar gets fade-out
            // 10 from SwitchInttoFadeOut.
            Speed = SwitchInttoSpeed(Style, UI_index_item);
            Direction = (byte)Multimedia.GM51W_Direction;
            FadeOutSpeed = SwitchInttoFadeOut(Style, UI_index_out);
            // The multicolour mode is 8 for Reactive (style 6) and 1 for every other style; a part
            // item without RGBMode gets 0, the fixed-colour mode, matching what SetColor chooses.
            if (MainData.List_PartItem[PartItem].RGBMode)
                Color_RGB = (byte)(Style == 6 ? 8 : 1);
            else
                Color_RGB = 0;
            // A style or index with no entry in SwitchInttoBright yields 0 here, which
            // SetIntoStyle later raises to 0x33 before sending.
            Brightness = SwitchInttoBright(Style, UI_index_Bright);
            Color_R = MainData.List_PartItem[PartItem].RGBValue[0];
            Color_G = MainData.List_PartItem[PartItem].RGBValue[1];
            Color_B = MainData.List_PartItem[PartItem].RGBValue[2];
        }

        /// <summary>
        /// Sends command 0x50/0x55 until it is echoed, waiting 100 ms per attempt instead of the 10
        /// ms used elsewhere; it does not open or close the device, so it needs the handle already
        /// open, as SetIntoCustomize provides when called with bSave.
        /// </summary>
        public void Save() //存起來
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(100);
                Console.WriteLine("0D5B Save");

                if (GetFeatureData[1] == 0x50 && GetFeatureData[2] == 0x55)
                    break;
            }
        }
        /// <summary>
        /// Pushes the full parameter set in two phases: first command 0x51/0x2b with the style and
        /// all nine parameter bytes, then command 0x51/0x28 with only the style byte, each retried
        /// up to ten times until the style is echoed. The whole sequence runs between
        /// EnableRemoteControl and DisableRemoteControl, so the handle is closed when it returns.
        /// </summary>
        public void SetIntoStyle(byte style)
        {
            EnableRemoteControl();
            //取得遙控權限

            if (Brightness == 0)
                Brightness = 0x33;

            // A brightness of 0 has already been raised to 0x33 at this point; for example
            // SetLED_Steady(0, 255, 0, 0) sends style 0 at index 5, colour mode 0xff at index 9,
            // brightness 0x33 at index 10 and 0xff, 0, 0 as R, G, B.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x2b;

                SetFeatureData[5] = style;
                SetFeatureData[6] = Speed;
                SetFeatureData[7] = Direction;
                SetFeatureData[8] = FadeOutSpeed;
                SetFeatureData[9] = Color_RGB;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x2b && GetFeatureData[5] == style)
                    break;
            }


            // The second phase repeats the style alone with the command SetStyle uses; both phases
            // check the echoed style at index 5 before moving on.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;

                SetFeatureData[5] = style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == style)
                    break;
            }

            // Style is taken from the last reply of the second phase; if that phase never got an
            // echo, this is byte 5 of the buffer cleared before the final attempt.
            Style = GetFeatureData[5];

            //還原遙控
            DisableRemoteControl();
        }

        /// <summary>
        /// Uses SetStyle rather than SetIntoStyle, so only the Off style byte (0xFE) is sent and
        /// the stored speed, brightness and colour fields are left as they were.
        /// </summary>
        public void SetLED_Off()
        {
            Style = Convert.ToByte(LED_Effect.Off);
            SetStyle();
        }
        /// <summary>
        /// Each SetLED_ method stores its arguments into the shared effect fields, adds the fixed
        /// values that effect needs, and hands off to SetIntoStyle; here the colour mode is forced
        /// to 0xff and speed, direction and fade-out keep their previous values.
        /// </summary>
        public void SetLED_Steady(Byte Brightness, Byte R, Byte G, Byte B)
        {
            Style = Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Fade-out is forced to 10 for this effect, the same value SetFadeOut assigns for
        /// ColorCycle.
        /// </summary>
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            FadeOutSpeed = 10;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Direction comes from the caller here, unlike Breath and ColorCycle, which keep whatever
        /// Direction already held.
        /// </summary>
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Fade-out is fixed at 16, and the RGBColor byte also decides the direction: 1 or 8 give
        /// 0x80 and any other value gives 0, the same pairing SetColor applies for Reactive.
        /// </summary>
        public void SetLED_Reactive(byte Speed, byte RGBColor, Byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            FadeOutSpeed = 16;

            if (RGBColor == 1 || RGBColor == 8)
                Direction = 0x80;
            else
                Direction = 0x00;

            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Dance takes no colour arguments; it sets colour mode 0xff, direction 0x80 and fade-out
        /// 10 and sends whatever R, G and B the fields already hold.
        /// </summary>
        public void SetLED_Dance(byte Speed, byte Brightness)
        {
            Style = Convert.ToByte(LED_Effect.Dance);
            Color_RGB = 0xff;
            this.Speed = Speed;
            Direction = 0x80;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            SetIntoStyle(Style);
        }



        /// <summary>
        /// Radar is the only SetLED_ method that takes the fade-out and colour mode from the
        /// caller; SetInitStyle passes the stored FadeOutSpeed and Color_RGB fields here.
        /// </summary>
        public void SetLED_Radar(byte Speed, byte Dir, Byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Radar);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = fadeout;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }



        /// <summary>
        /// Re-applies a style to the device from the values already stored in the fields by
        /// dispatching to the matching SetLED_ method, so the fields must be filled first, as
        /// ReSetProfileStyle does. Styles with no case, such as a byte outside LED_Effect, send
        /// nothing.
        /// </summary>
        public void SetInitStyle(byte Style)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Off:
                    SetLED_Off();
                    break;
                case (byte)LED_Effect.Steady:
                    SetLED_Steady(Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Breath:
                    SetLED_Breath(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.ColorCycle:
                    SetLED_ColorCycle(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Wave:
                    SetLED_Wave(Speed, Direction, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Reactive:
                    SetLED_Reactive(Speed, Color_RGB, Brightness, Color_R, Color_G, Color_B);
                    break;
                case (byte)LED_Effect.Dance:
                    SetLED_Dance(Speed, Brightness);
                    break;
                case (byte)LED_Effect.Radar:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;
                // The customize path needs the handle open because SetCustomize and
                // SetIntoCustomize do not open it; the group byte is three times the zero-based
                // profile number, so profile 2 gives group 3, which SetCustomize expands to groups
                // 3, 4 and 5 for left, middle and right.
                case (byte)LED_Effect.Customize:

                    EnableRemoteControl();
                    SetCustomize(List_ZoneData.Zone_Middle,
                                    List_ZoneData.Zone_Left,
                                    List_ZoneData.Zone_Right,
                                    (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
                    SetIntoCustomize();
                    DisableRemoteControl();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a 1 to 3 speed index to the device speed byte for the current Style; indices
        /// outside 1 to 3 and styles with no case (Steady, Off, Customize) leave Speed unchanged.
        /// For Dance, index 2 gives 45.
        /// </summary>
        public void SetSpeed(int Speed)
        {
            switch (this.Style)
            {
                case (byte)LED_Effect.Dance:

                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 36;
                            break;
                        case 2:
                            this.Speed = 45;
                            break;
                        case 3:
                            this.Speed = 54;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 97;
                            break;
                        case 2:
                            this.Speed = 99;
                            break;
                        case 3:
                            this.Speed = 101;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 99;
                            break;
                        case 2:
                            this.Speed = 103;
                            break;
                        case 3:
                            this.Speed = 111;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:

                    switch (Speed)
                    {
                        case 1:

                            this.Speed = 96;
                            break;
                        case 2:

                            this.Speed = 99;
                            break;
                        case 3:

                            this.Speed = 102;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:

                    switch (Speed)
                    {
                        case 1:

                            this.Speed = 96;
                            break;
                        case 2:

                            this.Speed = 98;
                            break;
                        case 3:

                            this.Speed = 100;
                            break;
                        default:
                            break;
                    }
                    break;


                // Radar speed depends on the fade-out slider in the main window as well as the
                // speed index: fade slider 3 with speed index 2 gives 54, and a fade slider value
                // outside 1 to 3 leaves Speed unchanged.
                case (byte)LED_Effect.Radar:
                    switch (Convert.ToInt32(MainData.main_window.Slider_FadeOut._slider.Value))
                    {
                        case 1:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 36;
                                    break;
                                case 2:
                                    this.Speed = 42;
                                    break;
                                case 3:
                                    this.Speed = 52;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 40;
                                    break;
                                case 2:
                                    this.Speed = 46;
                                    break;
                                case 3:
                                    this.Speed = 50;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 3:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 48;
                                    break;
                                case 2:
                                    this.Speed = 54;
                                    break;
                                case 3:
                                    this.Speed = 60;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Steady:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a 1 to 5 brightness index to a device byte; Steady, Dance, Breath and Reactive use
        /// steps of 0x33 up to 0xFF, while ColorCycle, Radar and Wave use a lower range ending at
        /// 0x80. Index 3 therefore gives 0x99 for Breath but 0x4c for Wave, and indices outside 1
        /// to 5 leave Brightness unchanged.
        /// </summary>
        public void SetBrightness(int Brightness)
        {
            switch (this.Style)
            {
                case (byte)LED_Effect.Steady:
                case (byte)LED_Effect.Dance:
                case (byte)LED_Effect.Breath:
                case (byte)LED_Effect.Reactive:
                    switch (Brightness)
                    {
                        case 1:
                            this.Brightness = 0x33;
                            break;
                        case 2:
                            this.Brightness = 0x66;
                            break;
                        case 3:
                            this.Brightness = 0x99;
                            break;
                        case 4:
                            this.Brightness = 0xCC;
                            break;
                        case 5:
                            this.Brightness = 0xFF;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:
                case (byte)LED_Effect.Radar:
                case (byte)LED_Effect.Wave:
                    switch (Brightness)
                    {
                        case 1:
                            this.Brightness = 0x1a;
                            break;
                        case 2:
                            this.Brightness = 0x33;
                            break;
                        case 3:
                            this.Brightness = 0x4c;
                            break;
                        case 4:
                            this.Brightness = 0x6a;
                            break;
                        case 5:
                            this.Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a 1 to 3 fade-out index to the device fade-out byte for the current Style; Reactive
        /// counts up (4, 8, 16) while Dance counts down (0x40, 0x20, 0x10), and the effects without
        /// a fade-out setting are all given 10.
        /// </summary>
        public void SetFadeOut(int FadeOut)
        {
            switch (this.Style)
            {
                case (byte)LED_Effect.Reactive:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 4;
                            break;
                        case 2:
                            FadeOutSpeed = 8;
                            break;
                        case 3:
                            FadeOutSpeed = 16;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 0x40;
                            break;
                        case 2:
                            FadeOutSpeed = 0x20;
                            break;
                        case 3:
                            FadeOutSpeed = 0x10;
                            break;
                        default:
                            break;
                    }
                    break;
                // For Radar, changing the fade-out also rewrites Speed from the speed slider,
                // because the Radar speed byte depends on both; for example fade-out index 2 with
                // speed slider 3 gives FadeOutSpeed 20 and Speed 40.
                case (byte)LED_Effect.Radar:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 30;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 52;
                                    break;
                                case 2:
                                    Speed = 42;
                                    break;
                                case 3:
                                    Speed = 36;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            FadeOutSpeed = 20;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 50;
                                    break;
                                case 2:
                                    Speed = 46;
                                    break;
                                case 3:
                                    Speed = 40;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 3:
                            FadeOutSpeed = 10;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 60;
                                    break;
                                case 2:
                                    Speed = 54;
                                    break;
                                case 3:
                                    Speed = 48;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // These effects ignore the index and always get fade-out 10, including Off.
                case (byte)LED_Effect.Wave:
                case (byte)LED_Effect.Steady:
                case (byte)LED_Effect.Breath:
                case (byte)LED_Effect.ColorCycle:
                case (byte)LED_Effect.Off:
                    FadeOutSpeed = 10;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Sets the colour bytes and derives the colour-mode byte from bColorRGB: with the flag
        /// set, Reactive gets mode 8 and direction 0x80 while every other style gets mode 1; with
        /// it cleared, the mode is 0 and Reactive's direction is reset to 0. Nothing is sent to the
        /// device.
        /// </summary>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB)
        {
            if (bColorRGB)
            {
                if (Style == (int)LED_Effect.Reactive)
                {
                    Color_RGB = 8;
                    Direction = 0x80;
                }
                else
                    Color_RGB = 1;
            }
            else
            {
                if (Style == (int)LED_Effect.Reactive)
                {
                    Color_RGB = 0;
                    Direction = 0;
                }
                else
                    Color_RGB = 0;
            }
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }


        /// <summary>
        /// Brings the device in line with the current profile: it finds this device's part item and
        /// profile entry, then fills the effect fields either from the device, from the InitData
        /// snapshot, or from the saved profile style, and finally sends them with SetInitStyle. Any
        /// exception is caught and only logged, so a failure leaves the device with whatever was
        /// last sent.
        /// </summary>
        public void ReSetProfileStyle()//初始化設定LED
        {
            try
            {
                int StyleIndex = -1;
                int Style_Select_Index = -1;
                int DeviceIndex = -1;
                int PartItemIndex = -1;

                // The part item is found by its MainDevice string; without a match (-1) the method
                // returns before touching the device.
                PartItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D5B");

                // Profile index 0 returns early; every other index is used one-based, so profile n
                // reads ProfileData[n - 1].
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;

                if (PartItemIndex == -1)
                    return;

                // A profile with no DeviceData list is treated the same as a list without this
                // device, both leading to DeviceIndex -1.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    DeviceIndex = -1;
                else
                    DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals("VID_0DB0&PID_0D5B"));

                // Without saved data for this device the fields come from the hardware the first
                // time and from the InitData snapshot afterwards.
                if (DeviceIndex.Equals(-1))
                {
                    if (init_Style == -1)
                    {
                        // GetCurrentStyle fills Style, GetStyle then reads that style's
                        // parameters, and InitStyleData snapshots the result; this order matters
                        // because each step reads what the previous one stored.
                        GetCurrentStyle();
                        GetStyle(Style);
                        InitStyleData();
                    }
                    else
                    {
                        // Restores the snapshot taken on the first pass, so switching back to a
                        // profile without device data re-applies the parameters the device had
                        // when first read.
                        Speed = InitData.Speed;
                        Direction = InitData.Dir;
                        FadeOutSpeed = InitData.fadeout;
                        Color_RGB = InitData.RGB;
                        Brightness = InitData.Brightness;
                        Color_R = InitData.R;
                        Color_G = InitData.G;
                        Color_B = InitData.B;
                        Style = (byte)init_Style;
                        DataCenter.bModified_PerKey = false;
                    }
                }
                else
                {
                    // StyleSelectIndex is an item number, matched against StyleData entries by
                    // StyleIndex and later converted with SwitchItemToStyle; for example item 2
                    // becomes style byte 4, Breath.
                    Style_Select_Index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
                    StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(Style_Select_Index));

                    // A selected style with no stored StyleData falls back to reading the device's
                    // current style and parameters, without taking a snapshot.
                    if (StyleIndex.Equals(-1))
                    {
                        GetCurrentStyle();
                        GetStyle(Style);
                    }
                    else
                    {
                        // LoadProfileData runs before GetProfileStyle, which reads the part item's
                        // speed, brightness, RGB mode and colour values and the fade-out and
                        // direction held in Multimedia.
                        MainData.main_window.profileFunction.LoadProfileData(PartItemIndex, MainData.main_window.CurrentProfileIndex - 1, DeviceIndex, StyleIndex);
                        Style = SwitchItemToStyle((byte)Style_Select_Index);
                        GetProfileStyle(PartItemIndex, Style);

                        // The per-key UI is locked when the profile index stored under
                        // CurrentProfileIndex_PerKey in ProfileInfo.cfg is set (not the "-1"
                        // default) and differs from the current profile.
                        Class_INI ini =  new Class_INI("ProfileInfo.cfg");

                        if (MainData.main_window.CurrentProfileIndex.ToString() != ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") 
                            && ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1" 
                            && MainData.main_window.CurrentProfileIndex != 0) 
                        { 
                            MainData.main_window.PerKey_UI_Lock();
                        } 
                    }
                }
                // Every branch that reaches here has filled Style and the parameter fields, so
                // SetInitStyle can send them, including the customize path for style 7.
                SetInitStyle(Style);
            }
            catch
            {
                MainData.LogMessage.WriteErrLog("-GM51W ReSetProfileStyle Fail");
            }
        }


        /// <summary>
        /// Switches the device to the customize style (7) with command 0x51/0x28 and optionally
        /// saves afterwards; it neither opens nor closes the handle, so the caller brackets it with
        /// EnableRemoteControl and DisableRemoteControl as SetInitStyle does.
        /// </summary>
        public void SetIntoCustomize(Boolean bSave = false)
        {

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;

                SetFeatureData[5] = 0x7;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                // Unlike SetStyle, only the two command bytes are checked here, not the echoed
                // style byte.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28)
                    break;
                else
                {
                    // A non-echoed reply triggers GetMACNumber, which closes the handle, and
                    // EnableRemoteControl reopens it before the next try.
                    GetMACNumber();
                    EnableRemoteControl();
                }
            }
            // Save runs only after the retry loop, on the handle that loop left open.
            if (bSave == true)
                Save();
        }

        /// <summary>
        /// Assigns a style to each of the three zones and points each zone at a data group: the
        /// middle zone uses Group + 1, the left zone Group and the right zone Group + 2, with the
        /// left and right pairs each repeated four times. It is sent once with no echo check, and
        /// the zone fields record the arguments even if the device did not accept them.
        /// </summary>
        public void SetCustomize(byte middle, byte left, byte right, byte Group)
        {
            Array.Clear(SetFeatureData, 0, 65);  //重設buffer
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x91;
            // Byte 3 is 0xff in this zone-assignment report, whereas SetLED_Customize_Data and
            // GetLED_Customize_Data put a group number there.
            SetFeatureData[3] = 0xff;

            SetFeatureData[5] = middle;
            // For group 3 (profile 2) this writes 4 here, 3 into indices 8, 10, 12 and 14, and 5
            // into indices 16, 18, 20 and 22; a group of 254 or 255 would wrap around in the byte
            // casts.
            SetFeatureData[6] = (byte)(Group + 1);

            SetFeatureData[7] = left;
            SetFeatureData[8] = Group;
            SetFeatureData[9] = left;
            SetFeatureData[10] = Group;
            SetFeatureData[11] = left;
            SetFeatureData[12] = Group;
            SetFeatureData[13] = left;
            SetFeatureData[14] = Group;

            SetFeatureData[15] = right;
            SetFeatureData[16] = (byte)(Group + 2);
            SetFeatureData[17] = right;
            SetFeatureData[18] = (byte)(Group + 2);
            SetFeatureData[19] = right;
            SetFeatureData[20] = (byte)(Group + 2);
            SetFeatureData[21] = right;
            SetFeatureData[22] = (byte)(Group + 2);

            LED_Zone_Middle = middle;
            LED_Zone_Left = left;
            LED_Zone_Right = right;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the zone-assignment report (command 0x52/0x91 with 0xff at index 3) and converts
        /// the middle, left and right style bytes at indices 5, 7 and 15, the first entry of each
        /// zone in the layout SetCustomize writes. Its retry loop waits only after the loop ends,
        /// not between attempts.
        /// </summary>
        public void GetCustomize()
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = 0xff;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x91)
                    break;
                else
                {
                    GetMACNumber();
                    EnableRemoteControl();
                }
            }
            // CustomizeStyleToItem takes an LED_Effect value and returns the 0 to 6 customize
            // code, so these fields hold codes in that numbering.
            LED_Zone_Middle_Style = CustomizeStyleToItem(GetFeatureData[5]);
            LED_Zone_Left_Style = CustomizeStyleToItem(GetFeatureData[7]);
            LED_Zone_Right_Style = CustomizeStyleToItem(GetFeatureData[15]);

            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();
        }

        /// <summary>
        /// Writes all seven effect blocks of one group in a single report: group number at index 3
        /// and eight-byte blocks starting at index 5 for Steady, ColorCycle, Dance, Radar, Breath,
        /// Wave and Reactive, in that order. It expects the handle open, retries until the command
        /// is echoed, and leaves the loop before the 10 ms wait once it is.
        /// </summary>
        public void SetLED_Customize_Data(byte Group, LED_CustomData data)
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);  //重設buffer

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x91;

                SetFeatureData[3] = Group;

                // Several slots are fixed constants rather than stored values, so only the written
                // fields of each LED_Style_CustomData reach the device; for example Dance always
                // sends direction 128 and fade-out 10, and Reactive always sends fade-out 4 at
                // index 55.
                SetFeatureData[5] = 0;
                SetFeatureData[6] = 0;
                SetFeatureData[7] = 255;
                SetFeatureData[8] = 255;

                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;

                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0;
                SetFeatureData[15] = 255;
                SetFeatureData[16] = 255;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = 255;
                SetFeatureData[19] = 255;
                SetFeatureData[20] = 255;

                SetFeatureData[21] = data.DanceData.Speed;
                SetFeatureData[22] = 128;
                SetFeatureData[23] = 10;
                SetFeatureData[24] = 255;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = 255;
                SetFeatureData[27] = 255;
                SetFeatureData[28] = 255;

                // The Radar block is the only one besides Reactive that sends all eight stored
                // parameters, including the colour-mode byte at index 32.
                SetFeatureData[29] = data.RadarData.Speed;
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;

                SetFeatureData[37] = data.BreathData.Speed;
                SetFeatureData[38] = 0;
                SetFeatureData[39] = 34;
                SetFeatureData[40] = 255;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;

                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                SetFeatureData[48] = 255;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0;
                SetFeatureData[51] = 0;
                SetFeatureData[52] = 0;

                SetFeatureData[53] = data.ReactiveData.Speed;
                SetFeatureData[54] = data.ReactiveData.Dir;
                SetFeatureData[55] = 4;
                SetFeatureData[56] = data.ReactiveData.RGB;
                SetFeatureData[57] = data.ReactiveData.Brightness;
                SetFeatureData[58] = data.ReactiveData.R;
                SetFeatureData[59] = data.ReactiveData.G;
                SetFeatureData[60] = data.ReactiveData.B;


                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x91)
                    break;

                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Reads one group's report once, without retry or echo check, and copies each eight-byte
        /// block back into LED_Custom_Group[Group] in the layout SetLED_Customize_Data writes. The
        /// slot must already exist (after SetProfileStyle_Customize) and Group must be below 12,
        /// and the handle must be open.
        /// </summary>
        public void GetLED_Customize_Data(byte Group)
        {
            Array.Clear(SetFeatureData, 0, 65);  //重設buffer

            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x91;

            SetFeatureData[3] = Group;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(10);

            LED_Custom_Group[Group].SteadyData.Speed = GetFeatureData[5];
            LED_Custom_Group[Group].SteadyData.Dir = GetFeatureData[6];
            LED_Custom_Group[Group].SteadyData.fadeout = GetFeatureData[7];
            // Index 8, the colour-mode slot of the Steady block, is skipped; the same block offset
            // is read into RGB only for Radar and Reactive.
            LED_Custom_Group[Group].SteadyData.Brightness = GetFeatureData[9];
            LED_Custom_Group[Group].SteadyData.R = GetFeatureData[10];
            LED_Custom_Group[Group].SteadyData.G = GetFeatureData[11];
            LED_Custom_Group[Group].SteadyData.B = GetFeatureData[12];

            LED_Custom_Group[Group].ColorCycleData.Speed = GetFeatureData[13];
            LED_Custom_Group[Group].ColorCycleData.Dir = GetFeatureData[14];
            LED_Custom_Group[Group].ColorCycleData.fadeout = GetFeatureData[15];
            LED_Custom_Group[Group].ColorCycleData.Brightness = GetFeatureData[17];
            LED_Custom_Group[Group].ColorCycleData.R = GetFeatureData[18];
            LED_Custom_Group[Group].ColorCycleData.G = GetFeatureData[19];
            LED_Custom_Group[Group].ColorCycleData.B = GetFeatureData[20];

            LED_Custom_Group[Group].DanceData.Speed = GetFeatureData[21];
            LED_Custom_Group[Group].DanceData.Dir = GetFeatureData[22];
            LED_Custom_Group[Group].DanceData.fadeout = GetFeatureData[23];
            LED_Custom_Group[Group].DanceData.Brightness = GetFeatureData[25];
            LED_Custom_Group[Group].DanceData.R = GetFeatureData[26];
            LED_Custom_Group[Group].DanceData.G = GetFeatureData[27];
            LED_Custom_Group[Group].DanceData.B = GetFeatureData[28];

            LED_Custom_Group[Group].RadarData.Speed = GetFeatureData[29];
            LED_Custom_Group[Group].RadarData.Dir = GetFeatureData[30];
            LED_Custom_Group[Group].RadarData.fadeout = GetFeatureData[31];
            LED_Custom_Group[Group].RadarData.RGB = GetFeatureData[32];
            LED_Custom_Group[Group].RadarData.Brightness = GetFeatureData[33];
            LED_Custom_Group[Group].RadarData.R = GetFeatureData[34];
            LED_Custom_Group[Group].RadarData.G = GetFeatureData[35];
            LED_Custom_Group[Group].RadarData.B = GetFeatureData[36];

            LED_Custom_Group[Group].BreathData.Speed = GetFeatureData[37];
            LED_Custom_Group[Group].BreathData.Dir = GetFeatureData[38];
            LED_Custom_Group[Group].BreathData.fadeout = GetFeatureData[39];
            LED_Custom_Group[Group].BreathData.Brightness = GetFeatureData[41];
            LED_Custom_Group[Group].BreathData.R = GetFeatureData[42];
            LED_Custom_Group[Group].BreathData.G = GetFeatureData[43];
            LED_Custom_Group[Group].BreathData.B = GetFeatureData[44];

            LED_Custom_Group[Group].WaveData.Speed = GetFeatureData[45];
            LED_Custom_Group[Group].WaveData.Dir = GetFeatureData[46];
            LED_Custom_Group[Group].WaveData.fadeout = GetFeatureData[47];
            LED_Custom_Group[Group].WaveData.Brightness = GetFeatureData[49];
            LED_Custom_Group[Group].WaveData.R = GetFeatureData[50];
            LED_Custom_Group[Group].WaveData.G = GetFeatureData[51];
            LED_Custom_Group[Group].WaveData.B = GetFeatureData[52];

            LED_Custom_Group[Group].ReactiveData.Speed = GetFeatureData[53];
            LED_Custom_Group[Group].ReactiveData.Dir = GetFeatureData[54];
            LED_Custom_Group[Group].ReactiveData.fadeout = GetFeatureData[55];
            LED_Custom_Group[Group].ReactiveData.RGB = GetFeatureData[56];
            LED_Custom_Group[Group].ReactiveData.Brightness = GetFeatureData[57];
            LED_Custom_Group[Group].ReactiveData.R = GetFeatureData[58];
            LED_Custom_Group[Group].ReactiveData.G = GetFeatureData[59];
            LED_Custom_Group[Group].ReactiveData.B = GetFeatureData[60];

        }
        /// <summary>
        /// Stores a colour for one group's effect without sending it; only Steady, Breath, Reactive
        /// and Radar take a colour, and other styles are ignored. The RGB flag goes into Reactive's
        /// direction byte (128 or 0) but into Radar's colour-mode byte (1 or 0).
        /// </summary>
        public void SetLED_Customize_Color_Data(byte Group , int style , byte R , byte G , byte B,Boolean b_RGB)
        {
            switch (style)
            {
                   case (byte)LED_Effect.Steady:
                    LED_Custom_Group[Group].SteadyData.R = R;
                    LED_Custom_Group[Group].SteadyData.G = G;
                    LED_Custom_Group[Group].SteadyData.B = B;

                    break;
                case (byte)LED_Effect.Breath:
                    LED_Custom_Group[Group].BreathData.R = R;
                    LED_Custom_Group[Group].BreathData.G = G;
                    LED_Custom_Group[Group].BreathData.B = B;

                    break;
                case (byte)LED_Effect.Reactive:
                    LED_Custom_Group[Group].ReactiveData.R = R;
                    LED_Custom_Group[Group].ReactiveData.G = G;
                    LED_Custom_Group[Group].ReactiveData.B = B;

                    if (b_RGB == true)
                        LED_Custom_Group[Group].ReactiveData.Dir = 128;
                    else
                        LED_Custom_Group[Group].ReactiveData.Dir = 0;

                    break;
                case (byte)LED_Effect.Radar:
                    LED_Custom_Group[Group].RadarData.R = R;
                    LED_Custom_Group[Group].RadarData.G = G;
                    LED_Custom_Group[Group].RadarData.B = B;

                    if (b_RGB == true)
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                    else
                        LED_Custom_Group[Group].RadarData.RGB = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates only the multicolour flag of Radar or Reactive in one group, using the same byte
        /// and values as SetLED_Customize_Color_Data but leaving the colour bytes untouched.
        /// </summary>
        public void SetLED_Customize_RGB_Data(byte Group, int style , Boolean b_RGB)
        {

            switch (style)
            {
                case (byte)LED_Effect.Radar:
                    if (b_RGB == true)
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                    else
                        LED_Custom_Group[Group].RadarData.RGB = 0;
                    break;
                case (byte)LED_Effect.Reactive:
                    if (b_RGB == true)
                        LED_Custom_Group[Group].ReactiveData.Dir = 128;
                    else
                        LED_Custom_Group[Group].ReactiveData.Dir = 0;

                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Maps a 1 to 3 fade-out index to the Radar fade-out byte (30, 20, 10) of one group;
        /// SwitchFadeOuttoInt with the Customize style maps these bytes back to the same indices.
        /// </summary>
        public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut)
        {
            switch (FadeOut)
            {
                case 1:
                    LED_Custom_Group[Group].RadarData.fadeout = 30;
                    break;
                case 2:
                    LED_Custom_Group[Group].RadarData.fadeout = 20;
                    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.fadeout = 10;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a speed index to one group's speed byte per style, with a different index range per
        /// style (1 to 5 for Dance, 1 to 15 for Breath and ColorCycle, 1 to 6 for Wave, 1 to 8 for
        /// Reactive, 1 to 3 for Radar). Out-of-range indices change nothing.
        /// </summary>
        public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Dance:
                    switch (Speed)
                    {
                        case 5:
                            LED_Custom_Group[Group].DanceData.Speed = 64;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Speed = 50;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Speed = 36;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Speed = 22;
                            break;
                        case 1:
                            LED_Custom_Group[Group].DanceData.Speed = 8;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Speed)
                    {
                        case 15:
                            LED_Custom_Group[Group].BreathData.Speed = 126;
                            break;
                        case 14:
                            LED_Custom_Group[Group].BreathData.Speed = 124;
                            break;
                        case 13:
                            LED_Custom_Group[Group].BreathData.Speed = 122;
                            break;
                        case 12:
                            LED_Custom_Group[Group].BreathData.Speed = 120;
                            break;
                        case 11:
                            LED_Custom_Group[Group].BreathData.Speed = 118;
                            break;
                        case 10:
                            LED_Custom_Group[Group].BreathData.Speed = 116;
                            break;
                        case 9:
                            LED_Custom_Group[Group].BreathData.Speed = 114;
                            break;
                        case 8:
                            LED_Custom_Group[Group].BreathData.Speed = 112;
                            break;
                        case 7:
                            LED_Custom_Group[Group].BreathData.Speed = 110;
                            break;
                        case 6:
                            LED_Custom_Group[Group].BreathData.Speed = 108;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Speed = 106;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Speed = 104;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Speed = 102;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Speed = 100;
                            break;
                        case 1:
                            LED_Custom_Group[Group].BreathData.Speed = 98;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:
                    switch (Speed)
                    {
                        case 15:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 65;
                            break;
                        case 14:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 64;
                            break;
                        case 13:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 63;
                            break;
                        case 12:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 62;
                            break;
                        case 11:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 61;
                            break;
                        case 10:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 60;
                            break;
                        case 9:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 59;
                            break;
                        case 8:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 58;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 57;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 55;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 53;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 46;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 41;
                            break;
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 36;
                            break;
                        default:
                            break;
                    }
                    break;
                // Wave also resets its fade-out to 10 whenever a valid speed index is given.
                case (byte)LED_Effect.Wave:
                    switch (Speed)
                    {
                        case 6:
                            LED_Custom_Group[Group].WaveData.Speed = 102;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Speed = 101;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Speed = 100;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Speed = 99;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Speed = 98;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 1:
                            LED_Custom_Group[Group].WaveData.Speed = 97;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Speed)
                    {
                        case 8:
                            LED_Custom_Group[Group].ReactiveData.Speed = 136;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ReactiveData.Speed = 131;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ReactiveData.Speed = 126;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Speed = 121;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Speed = 116;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Speed = 111;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Speed = 106;
                            break;
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Speed = 101;
                            break;
                        default:
                            break;
                    }

                    break;
                // Radar's speed byte is chosen from the group's current fade-out, so
                // SetLED_Customize_FadeOut_Data should run first; for example fade-out 30 with
                // index 1 gives 52, and a fade-out other than 10, 20 or 30 leaves the speed
                // unchanged.
                case (byte)LED_Effect.Radar:
                    switch (LED_Custom_Group[Group].RadarData.fadeout)
                    {
                        case 10:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 60;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 54;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 48;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 20:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 50;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 46;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 40;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 30:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 52;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 42;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 36;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a 1 to 5 brightness index to one group's brightness byte; Steady, Breath, Dance and
        /// Reactive start at 0x34, and ColorCycle, Wave and Radar use the lower range ending at
        /// 0x80. Unknown styles and indices change nothing.
        /// </summary>
        public void SetLED_Customize_Brightness_Data(byte Group, int Brightness, int Style)
        {
            switch (Style)
            {
                case (byte)LED_Effect.Steady:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].SteadyData.Brightness = 0x34;
                            break;
                        case 2:
                            LED_Custom_Group[Group].SteadyData.Brightness = 0x66;
                            break;
                        case 3:
                            LED_Custom_Group[Group].SteadyData.Brightness = 0x99;
                            break;
                        case 4:
                            LED_Custom_Group[Group].SteadyData.Brightness = 0xcc;
                            break;
                        case 5:
                            LED_Custom_Group[Group].SteadyData.Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Brightness = 0x34;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Brightness = 0x66;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Brightness = 0x99;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Brightness = 0xcc;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Brightness = 0x34;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Brightness = 0x66;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Brightness = 0x99;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Brightness = 0xcc;
                            break;
                        case 5:
                            LED_Custom_Group[Group].DanceData.Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 0x34;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 0x66;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 0x99;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 0xcc;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 0x1a;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 0x33;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 0x4c;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 0x6a;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].WaveData.Brightness = 0x1a;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Brightness = 0x33;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Brightness = 0x4c;
                            break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Brightness = 0x6a;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].RadarData.Brightness = 0x1a;
                            break;
                        case 2:
                            LED_Custom_Group[Group].RadarData.Brightness = 0x33;
                            break;
                        case 3:
                            LED_Custom_Group[Group].RadarData.Brightness = 0x4c;
                            break;
                        case 4:
                            LED_Custom_Group[Group].RadarData.Brightness = 0x6a;
                            break;
                        case 5:
                            LED_Custom_Group[Group].RadarData.Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the group data held in slots 9, 10 and 11 into the three device groups of the
        /// current profile, then reassigns the zones with the initial zone styles; the group number
        /// is (profile - 1) * 3, so profile 3 writes groups 6, 7 and 8.
        /// </summary>
        public void ReSetCustomize() //初始化客製化設定
        {
            EnableRemoteControl();

            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3), LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 2), LED_Custom_Group[11]);
            SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            DisableRemoteControl();
        }

        /// <summary>
        /// Resets all twelve group slots to fresh defaults, then takes the zone styles and zone
        /// data from List_ZoneData when left-zone data exists, or zeroes the initial zone styles
        /// when it does not. Slots 9 to 11 then refer to the same LED_CustomData objects as
        /// List_ZoneData, so changes made through those slots also appear there.
        /// </summary>
        public void SetProfileStyle_Customize()
        {
            Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            for (int i = 0; i < 12; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }

            if (List_ZoneData.Zone_Left_Data == null)
            {
                LED_Zone_Middle_init = 0;
                LED_Zone_Left_init = 0;
                LED_Zone_Right_init = 0;
            }
            else
            {
                LED_Zone_Middle_init = List_ZoneData.Zone_Middle;
                LED_Zone_Left_init = List_ZoneData.Zone_Left;
                LED_Zone_Right_init = List_ZoneData.Zone_Right;

                LED_Custom_Group[9] = List_ZoneData.Zone_Middle_Data;
                LED_Custom_Group[10] = List_ZoneData.Zone_Left_Data;
                LED_Custom_Group[11] = List_ZoneData.Zone_Right_Data;
            }
        }

        /// <summary>
        /// Converts a fade-out byte back to a 1 to 3 UI index, defaulting to 1 for any style or
        /// byte without an entry; Reactive reads 64, 32 and 16 as 1, 2 and 3, and Customize reads
        /// Radar's 30, 20 and 10 the same way.
        /// </summary>
        public int SwitchFadeOuttoInt(byte style, byte FadeOut)
        {

            int index = 1;
            switch (style)
            {

                case (byte)LED_Effect.Reactive:                    
                    switch (FadeOut)
                    {
                        case 32:
                            index = 2;
                            break;
                        case 16:
                            index = 3;
                            break;
                        case 64:
                            index = 1;
                            break;
                    }                    
                    break;
                case (byte)LED_Effect.Customize:
                    switch (FadeOut)
                    {
                        case 20:
                            index = 2;
                            break;
                        case 10:
                            index = 3;
                            break;
                        case 30:
                            index = 1;
                            break;
                    }
                    break;
                default:
                    break;
            }
            return index;
        }
        /// <summary>
        /// Converts a speed byte back to a UI index, defaulting to 1 for anything unmatched;
        /// ColorCycle always returns 1. The Customize case folds the three Radar speed tables
        /// together, so 50, 52 and 60 are index 1 whichever fade-out produced them, and 46 gives 2.
        /// </summary>
        public int SwitchSpeedtoInt(byte style, byte Speed)
        {
            int index = 1;
            switch (style)
            {
                // Bytes 98 to 126 in steps of 2 map to indices 1 to 15 here, with 103 also treated
                // as index 3.
                case (byte)LED_Effect.Dance:
                    switch (Speed)
                    {
                        case 98:
                            index = 1;
                            break;
                        case 100:
                            index = 2;
                            break;
                        case 102:
                        case 103:
                            index = 3;
                            break;
                        case 104:
                            index = 4;
                            break;
                        case 106:
                            index = 5;
                            break;
                        case 108:
                            index = 6;
                            break;
                        case 110:
                            index = 7;
                            break;
                        case 112:
                            index = 8;
                            break;
                        case 114:
                            index = 9;
                            break;
                        case 116:
                            index = 10;
                            break;
                        case 118:
                            index = 11;
                            break;
                        case 120:
                            index = 12;
                            break;
                        case 122:
                            index = 13;
                            break;
                        case 124:
                            index = 14;
                            break;
                        case 126:
                            index = 15;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Customize:
                    switch (Speed)
                    {
                        case 50:
                        case 52:
                        case 60:
                            index = 1;
                            break;
                        case 42:
                        case 46:
                        case 54:
                            index = 2;
                            break;
                        case 36:
                        case 40:
                        case 48:
                            index = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (Speed)
                    {
                        case 97:
                            index = 1;
                            break;
                        case 98:
                            index = 2;
                            break;
                        case 99:
                            index = 3;
                            break;
                        case 100:
                            index = 4;
                            break;
                        case 101:
                            index = 5;
                            break;
                        case 102:
                            index = 6;
                            break;
                        default:
                            break;
                    }
                    break;
                // Reactive bytes 8, 22, 36, 50 and 64 map to 1 to 5, with 45 also accepted as 3.
                case (byte)LED_Effect.Reactive:
                    switch (Speed)
                    {
                        case 64:
                            index = 5;
                            break;
                        case 50:
                            index = 4;
                            break;
                        case 36:
                        case 45:
                            index = 3;
                            break;
                        case 22:
                            index = 2;
                            break;
                        case 8:
                            index = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                // Radar has a wide table: many bytes map to index 1, 41 and 46 to 2 and 3, and 51
                // to 65 map upward to 15, with 99 also read as 7.
                case (byte)LED_Effect.Radar:
                    switch (Speed)
                    {
                        case 42:
                        case 43:
                        case 44:
                        case 45:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 52:
                        case 54:
                        // C# has no octal literals, so 056 is the decimal value 56.
                        case 056:
                        case 36:
                            index = 1;
                            break;
                        case 41:
                            index = 2;
                            break;
                        case 46:
                            index = 3;
                            break;
                        case 51:
                            index = 4;
                            break;
                        case 53:
                            index = 5;
                            break;
                        case 55:
                            index = 6;
                            break;
                        case 57:
                        case 99:
                            index = 7;
                            break;
                        case 58:
                            index = 8;
                            break;
                        case 59:
                            index = 9;
                            break;
                        case 60:
                            index = 10;
                            break;
                        case 61:
                            index = 11;
                            break;
                        case 62:
                            index = 12;
                            break;
                        case 63:
                            index = 13;
                            break;
                        case 64:
                            index = 14;
                            break;
                        case 65:
                            index = 15;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:
                    break;
                // Wave bytes from 101 to 136 in steps of 5 map to indices 1 to 8.
                case (byte)LED_Effect.Wave:
                    switch (Speed)
                    {
                        case 101:
                            index = 1;
                            break;
                        case 106:
                            index = 2;
                            break;
                        case 111:
                            index = 3;
                            break;
                        case 116:
                            index = 4;
                            break;
                        case 121:
                            index = 5;
                            break;
                        case 126:
                            index = 6;
                            break;
                        case 131:
                            index = 7;
                            break;
                        case 136:
                            index = 8;
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
            return index;
        }

        /// <summary>
        /// Converts a brightness byte back to a 1 to 5 index, defaulting to 1, so Steady, which has
        /// no case, always gives 1. ColorCycle, Dance, Reactive and Wave use steps of 51, while
        /// Customize, Breath and Radar use 26, 51, 76 or 77, 106 and 128; Dance also reads 166 as
        /// 3.
        /// </summary>
        public int SwitchBrightnesstoInt(byte style, byte Brightness)
        {

            int index = 1;
            switch (style)
            {
                case (byte)LED_Effect.ColorCycle:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                        case 166:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Customize:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2;
                            break;
                        case 76:
                        case 77:
                            index = 3;
                            break;
                        case 106:
                            index = 4;
                            break;
                        case 128:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2;
                            break;
                        case 153:
                            index = 3;
                            break;
                        case 204:
                            index = 4;
                            break;
                        case 255:
                            index = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return index;
        }

        /// <summary>
        /// Converts a fade-out index to a byte; only Radar has a table (1 to 30, 2 to 20, 3 to 10),
        /// and every other style, or an unknown index, returns 10.
        /// </summary>
        public byte SwitchInttoFadeOut(byte style, int index)
        {
            byte FadeOut = 10;
            switch (style)
            {
                case (byte)LED_Effect.Radar:
                    switch (index)
                    {
                        case 1:
                            FadeOut = 30;
                            break;
                        case 2:
                            FadeOut = 20;
                            break;
                        case 3:
                            FadeOut = 10;
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
            return FadeOut;
        }
        /// <summary>
        /// Converts a speed index to a device byte for the given style, returning 0 for Steady,
        /// Off, Customize or an unmatched index. Breath, Reactive, Wave, ColorCycle and Dance each
        /// have a three-entry table, for example Dance index 1 gives 54.
        /// </summary>
        public byte SwitchInttoSpeed(byte style, int index)
        {

            byte Speed = 0;
            switch (style)
            {
                case (byte)LED_Effect.Breath:
                    switch (index)
                    {
                        case 1:
                            Speed = 111;
                            break;
                        case 2:
                            Speed = 103;
                            break;
                        case 3:
                            Speed = 99;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    // Radar's table is chosen by the fade-out index in Multimedia.GM51W_Fadeout,
                    // not by a parameter: fade-out index 2 with speed index 3 gives 40, and a
                    // fade-out index outside 1 to 3 leaves the result at 0.
                    switch (Multimedia.GM51W_Fadeout)
                    {
                        case 3:
                            switch (index)
                            {
                                case 1:
                                    Speed = 60;
                                    break;
                                case 2:
                                    Speed = 54;
                                    break;
                                case 3:
                                    Speed = 48;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            switch (index)
                            {
                                case 1:
                                    Speed = 50;
                                    break;
                                case 2:
                                    Speed = 46;
                                    break;
                                case 3:
                                    Speed = 40;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 1:
                            switch (index)
                            {
                                case 1:
                                    Speed = 52;
                                    break;
                                case 2:
                                    Speed = 42;
                                    break;
                                case 3:
                                    Speed = 36;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (index)
                    {
                        case 1:
                            Speed = 101;
                            break;
                        case 2:
                            Speed = 99;
                            break;
                        case 3:
                            Speed = 97;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:
                    switch (index)
                    {
                        case 1:
                            Speed = 100;
                            break;
                        case 2:
                            Speed = 98;
                            break;
                        case 3:
                            Speed = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.ColorCycle:
                    switch (index)
                    {
                        case 1:

                            Speed = 102;
                            break;
                        case 2:

                            Speed = 99;
                            break;
                        case 3:

                            Speed = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (index)
                    {
                        case 1:
                            Speed = 54;
                            break;
                        case 2:
                            Speed = 45;
                            break;
                        case 3:
                            Speed = 36;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return Speed;
        }

        /// <summary>
        /// Converts a 1 to 5 brightness index to a device byte, returning 0 for unknown styles or
        /// indices; Steady, Breath, Dance and Reactive use 0x33 to 0xff and ColorCycle, Radar and
        /// Wave use 0x1a to 0x80, where index 3 is 0x4d and index 4 is 0x66.
        /// </summary>
        public byte SwitchInttoBright(byte style, int index)
        {

            byte Brightness = 0;
            switch (style)
            {
                case (byte)LED_Effect.ColorCycle:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x1a;
                            break;
                        case 2:
                            Brightness = 0x33;
                            break;
                        case 3:
                            Brightness = 0x4d;
                            break;
                        case 4:
                            Brightness = 0x66;
                            break;
                        case 5:
                            Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Breath:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Dance:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Steady:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Radar:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x1a;
                            break;
                        case 2:
                            Brightness = 0x33;
                            break;
                        case 3:
                            Brightness = 0x4d;
                            break;
                        case 4:
                            Brightness = 0x66;
                            break;
                        case 5:
                            Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Wave:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x1a;
                            break;
                        case 2:
                            Brightness = 0x33;
                            break;
                        case 3:
                            Brightness = 0x4d;
                            break;
                        case 4:
                            Brightness = 0x66;
                            break;
                        case 5:
                            Brightness = 0x80;
                            break;
                        default:
                            break;
                    }
                    break;
                case (byte)LED_Effect.Reactive:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return Brightness;
        }

        public byte SwitchStyleToItem(byte style)
        {
            //Convert style to Item
            //style   Item
            //254 ___ 0   LED OFF
            //0 _____ 1   Steady
            //4 _____ 2   Breath
            //1 _____ 3   ColorCycle
            //5 _____ 4   Wave
            //6 _____ 5   Reactive
            //2 _____ 6   Dance
            //3 _____ 7   Radar

            switch (style)
            {
                // Any byte without a case, including 7 (Customize), is returned unchanged, so this
                // is not a full inverse of SwitchItemToStyle for item 8; for the listed values the
                // two round-trip, for example style 4 gives item 2 and item 2 gives style 4 again.
                case 254:   //Off
                    style = 0;
                    break;
                case 0:     //Steady
                    style = 1;
                    break;
                case 1:     //ColorCycle
                    style = 3;
                    break;
                case 2:     //Dance
                    style = 6;
                    break;
                case 3:     //Radar
                    style = 7;
                    break;
                case 4:     //Breath
                    style = 2;
                    break;
                case 5:     //Wave
                    style = 4;
                    break;
                case 6:     //Reactive
                    style = 5;
                    break;
                default:
                    break;
            }

            return style;
        }

        public byte SwitchItemToStyle(byte style)
        {
            //Convert Item to style
            //Item    style
            //0        254    LED OFF
            //1        0      Steady
            //2        4      Breath
            //3        1      ColorCycle
            //4        5      Wave
            //5        6      Reactive
            //6        2      Dance
            //7        3      Radar
            //8        7      Customize

            switch (style)
            {
                // Item 8 maps to style 7, Customize, which is the value SetInitStyle sends through
                // the customize path; unknown items are returned unchanged.
                case 0:     //Off
                    style = 254;
                    break;
                case 1:     //Steady
                    style = 0;
                    break;
                case 2:     //Breath
                    style = 4;
                    break;
                case 3:     //ColorCycle
                    style = 1;
                    break;
                case 4:     //Wave
                    style = 5;
                    break;
                case 5:     //Reactive
                    style = 6;
                    break;
                case 6:     //Dance
                    style = 2;
                    break;
                case 7:     //Radar
                    style = 3;
                    break;
                case 8:     //Customize
                    style = 7;
                    break;

                default:
                    break;
            }

            return style;
        }

        public int CustomizeItemToStyle(int style)
        {
            //Convert Customize to Item

            //5b91                      0d20
            //0 _____ 0   Steady
            //1 _____ 4   Breath
            //2 _____ 1   ColorCycle
            //3 _____ 5   Wave
            //4 _____ 6   Reactive
            //5 _____ 2   Dance
            //6 _____ 3   Radar

            switch (style)
            {
                // The inverse of CustomizeStyleToItem for codes 0 to 6: for example code 1 gives
                // LED_Effect 4 (Breath), and CustomizeStyleToItem(4) gives 1 again; other values
                // pass through unchanged.
                case 0:     //Steady
                    style = 0;
                    break;
                case 1:     //Breath
                    style = 4;
                    break;
                case 2:     //ColorCycle
                    style = 1;
                    break;
                case 3:     //Wave
                    style = 5;
                    break;
                case 4:     //Reactive
                    style = 6;
                    break;
                case 5:     //Dance
                    style = 2;
                    break;
                case 6:     //Radar
                    style = 3;
                    break;
                default:
                    break;
            }

            return style;
        }

        public byte CustomizeStyleToItem(byte style)
        {
            //Convert Item to Customize

            //5b91                      0d20
            //0 _____ 0   Steady
            //1 _____ 2   ColorCycle
            //2 _____ 5   Wave
            //3 _____ 6   Reactive
            //4 _____ 1   Breath
            //5 _____ 3   Radar
            //6 _____ 4   Dance

            switch (style)
            {
                // Takes an LED_Effect value and returns the customize code, as GetCustomize uses
                // it on the device's zone bytes; for example ColorCycle (1) gives 2 and Dance (2)
                // gives 5, while values above 6 are returned unchanged.
                case 0:     //Steady
                    style = 0;
                    break;
                case 1:     //ColorCycle
                    style = 2;
                    break;
                case 2:     //Wave
                    style = 5;
                    break;
                case 3:     //Reactive
                    style = 6;
                    break;
                case 4:     //Breath
                    style = 1;
                    break;
                case 5:     //Radar
                    style = 3;
                    break;
                case 6:     //Dance
                    style = 4;
                    break;
                default:
                    break;
            }

            return style;
        }


    }
}
