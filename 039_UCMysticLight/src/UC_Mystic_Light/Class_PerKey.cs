/*
 * Talks to one HID keyboard, found by vendor 0x1462 and product 0x1565 through HID_Basic, using
 * 64-byte feature reports: it reads firmware version and layout, picks keys, sets per-key lighting
 * effects and sync colours, switches modes and saves or cancels effects. It also builds lists that
 * pair per-key radio button names with hex key-index tags. Each exchange clears OutData, fills the
 * report ID, command byte and payload, calls SetFeature, then clears InData, puts 0x01 in its byte
 * 0 and calls GetFeature. The device handle is one static field shared by every instance: Init
 * opens it and CloseDevice closes and zeroes it. Most device methods open and close on their own,
 * but Set_SelectedKey and Set_StartAllSyncInit leave the handle open, while Set_KeyEffect and
 * Set_AllSyncRGB use the handle as they find it and then close it, so each pair must run in that
 * order. Layout, firmware version and effect settings are kept in static fields.
 */
namespace UC_Mystic_Light
{
    // Using.
    using PelravelHid;
    using System;
    using System.Collections.Generic;
    using System.Windows.Shapes;

    // ------------------------------------------------------------
    // [Class][Per-Key.].
    public class Class_PerKey
    {
        // ------------------------------------------------------------
        // [Variable][LED_Effect]
        public enum LED_Effect : byte
        {

            /// <summary>
            /// Effect codes as the device takes them in byte 2 of a key-setting report:
            /// Set_AllKeys_Effect_Off writes 0x06 (Off) directly and Set_AllSync_Rainbow converts
            /// Wave to 0x04. The numbering differs from Enum_ComboBox_LED_Style, where Disco is
            /// 0x05 and Off is 0x00, so a value of one enum cannot be cast to the other.
            /// </summary>
            Disco = 0x00,

            Steady = 0x01,

            Breath = 0x02,

            ColorCycle = 0x03,

            Wave = 0x04,

            Reactive = 0x05,

            Off = 0x06,
            
            Ripple = 0x07,
            
            Comet = 0x08,
        };

        // ------------------------------------------------------------
        // [Variable][LED_Mode]
        public enum LED_Mode : byte
        {

            /// <summary>
            /// Wave layout codes, written unchanged to byte 8 of a key-setting report;
            /// Set_AllSync_Rainbow sends Horizontal, which is 0x01.
            /// </summary>
            Circular = 0x00,

            Horizontal = 0x01,

            Vertical = 0x02,
        };

        // ------------------------------------------------------------
        // [Variable][LED_Direction]
        public enum LED_Direction : byte
        {

            /// <summary>
            /// Wave direction codes, written unchanged to byte 9 of a key-setting report;
            /// Set_AllSync_Rainbow sends Outward, which is 0x01.
            /// </summary>
            Inward = 0x00,

            Outward = 0x01,

        };

        // ------------------------------------------------------------
        // Public variables.

        // Device ID 
        public const string DeviceID = "VID_1462&PID_1565";

        // Device Init Data (APROM).
        private const ushort VID_APROM = 0x1462;
        /// <summary>
        /// Same hex digits as in the DeviceID string above; these numeric forms are what
        /// IsPerKeyConnected and Init pass to HID_Basic, along with two zero arguments.
        /// </summary>
        private const ushort PID_APROM = 0x1565;

        // [Variable][HID_CMD].
        private enum CMD : byte
        {
            /// <summary>
            /// Report ID 0x02 goes in byte 0 for the selection, key-setting, sync, save and cancel
            /// requests. GetLanguage sends byte1_GetLanguage under report ID 0x01 instead, and
            /// every reply in the class is read with 0x01 in byte 0.
            /// </summary>
            byte0_ReportID = 0x02,
            byte1_SelectedKey = 0x01,
            byte1_KeySetting = 0x02,
            byte1_StartAllSunc = 0x03,
            byte1_SetAllSyncRGB = 0x04,
            /// <summary>
            /// 0xA0 is also the command byte in KeyEffect_Save, but there it travels with report ID
            /// 0x02 rather than 0x01, so the two requests differ only in their report ID.
            /// </summary>
            byte1_GetLanguage = 0xA0,
        };

        // Output/Input report buffers.
        private byte[] OutData = new byte[0x40];
        /// <summary>
        /// Both buffers are 0x40 (64) bytes and belong to the instance. Every method clears and
        /// reuses them, so two calls on one instance from different threads would overwrite each
        /// other's bytes. All offsets written below must stay under 64.
        /// </summary>
        private byte[] InData = new byte[0x40];

        // Selected_Key Array
        public byte[]  Selected_Key = new byte[(int)0x20];

        // Device handle.
        private static IntPtr device = IntPtr.Zero;

        // [PerKey][Radio Button List][US]
        public static List<Path> PerKey_RadioButtonList_US = new List<Path>();
        // [PerKey][Radio Button List][JP]
        public static List<Path> PerKey_RadioButtonList_JP = new List<Path>();

        // [Variable][Enum_Perkey_KeyIndex]

        public enum Enum_Perkey_KeyIndex
        {
            /// <summary>
            /// Key indices that the list builders turn into hex Tag strings. Two names share a
            /// value: JP2 and Backslash_Up are both 0x31. The largest value is 0xF1 (Power), so
            /// each member fits the byte that Convert.ToByte makes of it, even though the enum's
            /// underlying type is int.
            /// </summary>
            Escape = 0x29,
            F1 = 0x3A,
            F2 = 0x3B,
            F3 = 0x3C,
            F4 = 0x3D,
            F5 = 0x3E,
            F6 = 0x3F,
            F7 = 0x40,
            F8 = 0x41,
            F9 = 0x42,
            F10 = 0x43,
            F11 = 0x44,
            F12 = 0x45,
            PrintScreen = 0x46,
            Insert = 0x49,
            Delete = 0x4C,
            Star = 0x55,
            KeypadSlash = 0x54,
            Power = 0xF1,
            UpArrow = 0x52,
            LeftArrow = 0x50,
            DownArrow = 0x51,
            RightArrow = 0x4F,
            KeypadPlus = 0x57,
            KeypadMinus = 0x56,
            NumLock = 0x53,
            Keypad7 = 0x5F,
            Keypad8 = 0x60,
            Keypad9 = 0x61,
            Keypad4 = 0x5C,
            Keypad5 = 0x5D,
            Keypad6 = 0x5E,
            Keypad1 = 0x59,
            Keypad2 = 0x5A,
            Keypad3 = 0x5B,
            Keypad0 = 0x62,
            Keypad_Dot = 0x63,
            Keypad_Enter = 0x58,
            GraveAccentAndTilde = 0x35,
            KB_1 = 0x1E,
            KB_2 = 0x1F,
            KB_3 = 0x20,
            KB_4 = 0x21,
            KB_5 = 0x22,
            KB_6 = 0x23,
            KB_7 = 0x24,
            KB_8 = 0x25,
            KB_9 = 0x26,
            KB_0 = 0x27,
            MinusAndUnderscore = 0x2D,
            EqualsAndPlus = 0x2E,
            Backspace = 0x2A,
            TAB = 0x2B,
            Q = 0x14,
            W = 0x1A,
            E = 0x08,
            R = 0x15,
            T = 0x17,
            Y = 0x1C,
            U = 0x18,
            I = 0x0C,
            O = 0x12,
            P = 0x13,
            BracketLeft = 0x2F,
            BracketRight = 0x30,
            Backslash_Up = 0x31,
            CapsLock = 0x39,
            A = 0x04,
            S = 0x16,
            D = 0x07,
            F = 0x09,
            G = 0x0A,
            H = 0x0B,
            J = 0x0D,
            K = 0x0E,
            L = 0x0F,
            SemicolonAndColon = 0x33,
            ApostropheAndDoubleQuote = 0x34,
            Enter = 0x28,
            LeftShift = 0xE1,
            Z = 0x1D,
            X = 0x1B,
            C = 0x06,
            V = 0x19,
            B = 0x05,
            N = 0x11,
            M = 0x10,
            CommaAndLessThan = 0x36,
            PeriodAndBiggerThan = 0x37,
            SlashAndQuestionMark = 0x38,
            RightShift = 0xE5,
            LeftCtrl = 0xE0,
            LeftGui = 0xE3,
            LeftAlt = 0xE2,
            Space = 0x2C,
            RightAlt = 0xE6,
            /// <summary>
            /// Backslash (0x64) is used only in the US list; the JP list has no entry with this
            /// value.
            /// </summary>
            Backslash = 0x64,
            RightCtrl = 0xE4,
            Fn = 0xF0,
            /// <summary>
            /// JP1 to JP6 appear only in KB_List_Init_JP. JP2 equals Backslash_Up, and the JP list
            /// fills its JP2 button from Backslash_Up, which gives the tag "31" either way.
            /// </summary>
            JP1 = 0x89,
            JP2 = 0x31,
            JP3 = 0x87,
            JP4 = 0x8B,
            JP5 = 0x8A,
            JP6 = 0x88,
        }

        // [Enum][Enum_Perkey_Music_Type].
        public enum Enum_PerKey_Music_Type : byte
        {
            Off = 0x00,
            On = 0x01,
        };

        // [Enum][Enum_LightSpeed].
        public enum Enum_LightSpeed : byte
        {
            Slow = 0x00,
            Medium = 0x01,
            Fast = 0x02,
        };

        // [Enum][Enum_ComboBox_LED_Style]
        public enum Enum_ComboBox_LED_Style : byte
        {
            /// <summary>
            /// Style numbering for the UI choice. It matches the first seven values of
            /// Enum_ComboBox_LED_Style_V6 but not LED_Effect, whose order is different.
            /// </summary>
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Disco = 0x05,
            Reactive = 0x06,
        }

        // [Enum][Enum_Direction]
        public enum Enum_Direction : byte
        {
            Up = 0x00,
            Down = 0x01,
            Left = 0x02,
            Right = 0x03,
        };

        // [Enum][Enum_LED_Auto]
        public enum Enum_LED_Auto : byte
        {
            Interactive = 0x00,
            Auto = 0x01,
        };

        // [Enum][EnumLanguage]
        public enum EnumLanguage
        {
            /// <summary>
            /// GetLanguage maps the device's reply onto US or JP. Error is only the starting value
            /// of Language, because every path inside GetLanguage's try assigns US or JP.
            /// </summary>
            Error = 0x00,
            US = 0x01,
            JP = 0x02,
        }

        // [Enum][Enum_ComboBox_LED_Style_V6]
        public enum Enum_ComboBox_LED_Style_V6 : byte
        {
            /// <summary>
            /// Extends Enum_ComboBox_LED_Style with Ripple 0x07 and Comet 0x08 and keeps the first
            /// seven values the same. PerKey_KeySetting.LEDStyle uses this type. Ripple and Comet
            /// share their numbers with LED_Effect, but the members above them do not.
            /// </summary>
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Disco = 0x05,
            Reactive = 0x06,
            Ripple = 0x07,
            Comet = 0x08,
        }

        // "Language" is initialized as "Error" and thus it needs to be set to "US" as the default option.
        public static EnumLanguage Language = EnumLanguage.Error;

        // [Variable][FW_Version]

        public static byte FW_Version = 0x00;

        // [Variable][PerKey_Effect]

        public static byte PerKey_Effect = 0x00;

        // [Variable][Slider_Period]
        // This is set to a silly value to avoid enforcing a specific default effect speed value.
        public static double Slider_Period = -1;

        // [Variable][PerKey_KeyCenter_X_Value]
        public static double PerKey_KeyCenter_X_Value = 0x32;

        // [Variable][PerKey_KeyCenter_Y_Value]
        public static double PerKey_KeyCenter_Y_Value = 0x32;

        // [Variable][PerKey_WaveLenth]
        public static double PerKey_WaveLenth = 0x01;

        // [Variable][PerKey_WaveMode_Value]
        public static byte PerKey_WaveMode_Value = 0x01;

        // [Variable][PerKey_WaveDirection_Value]
        public static byte PerKey_WaveDirection_Value = 0x00;

        // [Variable][Key_Selected]
        internal class Perkey_KB_Button
        {

            // Name
            internal string Name { get; set; }

            // Tag
            internal string Tag { get; set; }
        }

        // [Variable][List_Perkey_KB_Button_US]
        internal static List<Perkey_KB_Button> List_Perkey_KB_Button_US = new List<Perkey_KB_Button>();

        // [Variable][List_Perkey_KB_Button_JP]
        internal static List<Perkey_KB_Button> List_Perkey_KB_Button_JP = new List<Perkey_KB_Button>();

        // [Class][PerKey_ProfileClass]
        public class PerKey_ProfileClass
        {
            /// <summary>
            /// Nothing in this class creates the list, so in List_Profile_PerKey ProfileData stays
            /// null until a caller assigns it.
            /// </summary>
            public List<ProfileSetting> ProfileData { get; set; }
        }

        // [Class][PerKey_KeySetting].
        public class PerKey_KeySetting
        {
            /// <summary>
            /// Plain auto-properties with no range checks. ColorBall_RGB starts null because
            /// nothing here creates its list, and Group and index start at 0.
            /// </summary>
            public int index { get; set; }
            public byte KeyIndex { get; set; }
            public bool isKeySelected { get; set; }
            public Enum_ComboBox_LED_Style_V6 LEDStyle { get; set; }
            public double CurrentSpeed { get; set; }
            public double Center_X { get; set; }
            public double Center_Y { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }
            public byte WaveDirection { get; set; }
            public List<ColorSetting> ColorBall_RGB { get; set; }
            public int Group { get; set; }
        }

        // [Struct][ColorBlock]
        public struct ColorBlock
        {
            /// <summary>
            /// One stop of a colour table. Set_KeyEffect writes the four fields in this order
            /// (Position, then R, G, B) into four consecutive report bytes. Set_AllSync_Rainbow
            /// uses positions from 0 to 100.
            /// </summary>
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        };

        // [Variable][List_Profile_PerKey]
        public static PerKey_ProfileClass List_Profile_PerKey = new PerKey_ProfileClass();

        // ------------------------------------------------------------
        // [Function][IsPerKeyConnected]
        public static bool IsPerKeyConnected()
        {
            // Does not touch the static device field or open a handle. The result is true only
            // when the number HID_Basic returns for this VID and PID is above zero.
            if (HID_Basic.IsDeviceConnect_Number(VID_APROM, PID_APROM, 0x00, 0x00) > 0)
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        // ------------------------------------------------------------
        // [Function][Init]
        private bool Init()
        {
            // Open device (APROM).
            device = HID_Basic.openMyDevice(VID_APROM, PID_APROM, 0x00, 0x00, 0x01);

            // Device connected.
            if (device != IntPtr.Zero)
            {
                // Reached when openMyDevice gave a non-zero handle. That handle replaced the
                // static one without any earlier handle being closed first, so one left open by
                // Set_SelectedKey or Set_StartAllSyncInit is overwritten by the next Init. Every
                // caller in this class discards this result.
                return (true);
            }
            // Device isn't connected.
            else
            {
                return (false);
            }
        }

        // ------------------------------------------------------------
        // [Function][CloseDevice]
        private bool CloseDevice()
        {
            // Returns true only when a handle was stored and HID_Basic.CloseDevice returned 0x01.
            // Only that path zeroes the static handle.
            try
            {
                // Device isn't connected.
                if (device == IntPtr.Zero)
                {
                    // Nothing is stored, so a second CloseDevice right after a successful one
                    // returns false without calling HID_Basic.
                    return (false);
                }

                // Close the device.
                int ret = HID_Basic.CloseDevice(device);

                // Confirm if closing the device succeeded.
                if (ret == 0x01)
                {
                    // Clear the open device handle.
                    // NOTES: Otherwise, false hits are to occur in the following confirmation process.
                    device = IntPtr.Zero;

                    return (true);
                }

                // Any return code other than 0x01 keeps the handle stored, so the next Init
                // overwrites it.
                return (false);
            }
            catch (Exception)
            {
                // An exception from the close call becomes false, and the handle stays stored as
                // it was.
                return (false);
            }
        }

        // ------------------------------------------------------------
        // [Function][Get_FWVer]
        public void Get_FWVer()
        {
            // Opens its own handle and ignores Init's result. The close at the end runs even if
            // the exchange throws, because the empty catch below swallows the exception first.
            Init();

            try
            {
                // Initialize
                Array.Clear(OutData, 0x00, OutData.Length);

                // 1. Write CMD the device.
                OutData[0x00] = 0x01;//Report ID = 1
                // Report 0x01 carrying bytes 0x91 and 0x01. The version is taken from the
                // GetFeature reply that follows, not from this write.
                OutData[0x01] = 0x91;
                OutData[0x02] = 0x01;

                // SetFeature gets the full 64-byte length even though only three bytes are set;
                // the rest are zero from the clear.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 2. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);
                // The report ID goes into byte 0 before GetFeature so the read names the report it
                // asks for. The other 63 bytes are zero from the clear above.
                InData[0x00] = 0x01;

                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

                // Only byte 4 of the reply is kept, in the static FW_Version shared by every
                // instance. If any step throws, FW_Version keeps its earlier value, which is 0x00
                // at start-up.
                FW_Version = InData[0x04];
            }
            catch (Exception)
            {

            }

            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][GetLanguage]
        public void GetLanguage()
        {
            // Init runs before the try, so an exception while opening is not caught here and
            // Language stays unchanged.
            Init();
            try
            {
                // Initialize
                Array.Clear(OutData, 0x00, OutData.Length);

                // Report ID
                OutData[0] = 0x01;

                // Command
                OutData[1] = (byte)CMD.byte1_GetLanguage;

                // 1. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 2. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0] = 0x01;

                // The reply overwrites InData, and only byte 2 of it is used below.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

                // Byte 2 is formatted in upper-case hex without padding, so 0x01 gives "1" and
                // 0x02 gives "2". 0x12 gives "12" and 0x00 gives "0", and both fall to default.
                // The string match picks the same cases as comparing the byte to 1 and 2.
                switch (InData[2].ToString("X"))
                {
                    case "1":
                        Language = EnumLanguage.US;
                        break;
                    case "2":
                        Language = EnumLanguage.JP;
                        break;
                    // Any other reply, including an all-zero one, falls back to US.
                    default:
                        Language = EnumLanguage.US;
                        break;
                }
            }
            catch (Exception)
            {
                // A failed exchange also falls back to US, so KB_List_Init then builds the US
                // list.
                Language = EnumLanguage.US;
            }

            // Close the device.
            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][KB_List_Init]
        public void KB_List_Init()
        {
            // GetLanguage opens and closes the handle and sets the static Language, which then
            // picks exactly one list to rebuild. The other list keeps whatever it held before.
            GetLanguage();

            if (Language == EnumLanguage.JP)
            {
                KB_List_Init_JP();
            }
            else
            {
                KB_List_Init_US();
            }
        }

        /// <summary>
        /// Builds both lists without asking the keyboard for its layout: the per-key panel's keys
        /// (US and JP) take their Tags from them when they are made.
        /// </summary>
        internal void KB_List_Init_All()
        {
            // Each builder clears its own list first, so calling this again replaces both lists
            // rather than doubling them.
            KB_List_Init_US();
            KB_List_Init_JP();
        }

        /// <summary>
        /// Rebuilds the US list with 99 entries. The order of the Add calls is the list order, and
        /// each Tag is the key index in upper-case hex with no leading zero.
        /// </summary>
        private void KB_List_Init_US()
        {
            // The list is static and shared by all instances; clearing it first keeps repeated
            // calls from adding duplicates.
            List_Perkey_KB_Button_US.Clear();
            // Escape is 0x29, so its Tag is "29".
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Escape", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Escape).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F1).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F2).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F3).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F4).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F5).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F6).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F7).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F8).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F9).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F10", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F10).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F11", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F11).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F12", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F12).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_PrintScreen", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.PrintScreen).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Insert", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Insert).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Delete", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Delete).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Star", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Star).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_KeypadSlash", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadSlash).ToString("X") });
            // Power is 0xF1, the largest index, giving "F1".
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Power", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Power).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_UpArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.UpArrow).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_LeftArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftArrow).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_DownArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.DownArrow).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_RightArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightArrow).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_KeypadPlus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadPlus).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_KeypadMinus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadMinus).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_NumLock", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.NumLock).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad7).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad8).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad9).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad4).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad5).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad6).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad1).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad2).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad3).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad0", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad0).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad_Dot", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad_Dot).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Keypad_Enter", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad_Enter).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_GraveAccentAndTilde", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.GraveAccentAndTilde).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_1).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_2).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_3).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_4).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_5).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_6).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_7).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_8).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_9).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_0", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_0).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_MinusAndUnderscore", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.MinusAndUnderscore).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_EqualsAndPlus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.EqualsAndPlus).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Backspace", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Backspace).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Tab", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.TAB).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Q", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Q).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_W", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.W).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_E", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.E).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_R", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.R).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_T", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.T).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Y", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Y).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_U", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.U).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_I", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.I).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_O", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.O).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_P", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.P).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_BracketLeft", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.BracketLeft).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_BracketRight", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.BracketRight).ToString("X") });
            // Backslash_Up is 0x31, so its Tag is "31"; the JP list gives the same tag to its JP2
            // button.
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Backslash_Up", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Backslash_Up).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_CapsLock", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.CapsLock).ToString("X") });
            // A is 0x04, and ToString("X") drops leading zeros, so this Tag is "4", not "04". Any
            // code that compares a Tag with a hex string must use the same unpadded form.
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_A", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.A).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_S", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.S).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_D", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.D).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_F", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_G", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.G).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_H", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.H).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_J", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.J).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_K", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.K).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_L", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.L).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_SemicolonAndColon", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.SemicolonAndColon).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_ApostropheAndDoubleQuote", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.ApostropheAndDoubleQuote).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Enter", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Enter).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_LeftShift", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftShift).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Z", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Z).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_X", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.X).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_C", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.C).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_V", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.V).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_B", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.B).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_N", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.N).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_M", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.M).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_CommaAndLessThan", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.CommaAndLessThan).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_PeriodAndBiggerThan", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.PeriodAndBiggerThan).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_SlashAndQuestionMark", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.SlashAndQuestionMark).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_RightShift", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightShift).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_LeftCtrl", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftCtrl).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_LeftGui", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftGui).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_LeftAlt", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftAlt).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Space", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Space).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_RightAlt", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightAlt).ToString("X") });
            // Backslash is 0x64, so its Tag is "64"; no JP entry carries this tag.
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Backslash", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Backslash).ToString("X") });
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_RightCtrl", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightCtrl).ToString("X") });
            // Fn is 0xF0 and gives "F0"; it is the last US entry, after RightCtrl.
            List_Perkey_KB_Button_US.Add(new Perkey_KB_Button { Name = @"RadioButton_US_Fn", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Fn).ToString("X") });
        }

        /// <summary>
        /// Builds the JP list with 103 entries against the US list's 99. It adds JP1, JP3, JP4, JP5
        /// and JP6, leaves out Backslash, and places Enter right after BracketRight, where the US
        /// list has Backslash_Up.
        /// </summary>
        private void KB_List_Init_JP()
        {
            // Cleared first, like the US list, so a rebuild does not append a second copy to the
            // static list.
            List_Perkey_KB_Button_JP.Clear();
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Escape", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Escape).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F1).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F2).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F3).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F4).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F5).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F6).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F7).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F8).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F9).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F10", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F10).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F11", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F11).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F12", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F12).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_PrintScreen", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.PrintScreen).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Insert", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Insert).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Delete", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Delete).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Star", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Star).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_KeypadSlash", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadSlash).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Power", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Power).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_UpArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.UpArrow).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_LeftArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftArrow).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_DownArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.DownArrow).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_RightArrow", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightArrow).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_KeypadPlus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadPlus).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_KeypadMinus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KeypadMinus).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_NumLock", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.NumLock).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad7).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad8).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad9).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad4).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad5).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad6).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad1).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad2).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad3).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad0", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad0).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad_Dot", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad_Dot).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Keypad_Enter", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Keypad_Enter).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_GraveAccentAndTilde", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.GraveAccentAndTilde).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_1).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_2).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_3).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_4).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_5).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_6).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_7", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_7).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_8", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_8).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_9", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_9).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_0", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.KB_0).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_MinusAndUnderscore", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.MinusAndUnderscore).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_EqualsAndPlus", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.EqualsAndPlus).ToString("X") });
            // JP1 sits between EqualsAndPlus and Backspace, with Tag "89".
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP1", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.JP1).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Backspace", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Backspace).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Tab", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.TAB).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Q", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Q).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_W", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.W).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_E", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.E).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_R", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.R).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_T", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.T).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Y", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Y).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_U", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.U).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_I", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.I).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_O", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.O).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_P", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.P).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_BracketLeft", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.BracketLeft).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_BracketRight", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.BracketRight).ToString("X") });
            // Enter comes here, after BracketRight, instead of after ApostropheAndDoubleQuote as
            // in the US list; its tag is still "28".
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Enter", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Enter).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_CapsLock", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.CapsLock).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_A", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.A).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_S", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.S).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_D", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.D).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_F", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.F).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_G", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.G).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_H", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.H).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_J", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.J).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_K", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.K).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_L", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.L).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_SemicolonAndColon", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.SemicolonAndColon).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_ApostropheAndDoubleQuote", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.ApostropheAndDoubleQuote).ToString("X") });
            // The JP2 button takes Backslash_Up's value 0x31, which is also JP2's own value, so
            // its Tag is "31".
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP2", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Backslash_Up).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_LeftShift", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftShift).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Z", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Z).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_X", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.X).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_C", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.C).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_V", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.V).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_B", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.B).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_N", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.N).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_M", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.M).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_CommaAndLessThan", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.CommaAndLessThan).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_PeriodAndBiggerThan", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.PeriodAndBiggerThan).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_SlashAndQuestionMark", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.SlashAndQuestionMark).ToString("X") });
            // JP3 (0x87, Tag "87") comes between SlashAndQuestionMark and RightShift.
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP3", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.JP3).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_RightShift", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightShift).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_LeftCtrl", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftCtrl).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_LeftGui", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftGui).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_LeftAlt", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.LeftAlt).ToString("X") });
            // JP4 and JP5 sit on either side of Space, with JP6 right after JP5; their tags are
            // "8B", "8A" and "88".
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP4", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.JP4).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Space", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Space).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP5", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.JP5).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_JP6", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.JP6).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_RightAlt", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightAlt).ToString("X") });
            // RightCtrl follows RightAlt directly here, with no Backslash entry between them as in
            // the US list.
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_RightCtrl", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.RightCtrl).ToString("X") });
            List_Perkey_KB_Button_JP.Add(new Perkey_KB_Button { Name = @"RadioButton_JP_Fn", Tag = Convert.ToByte(Enum_Perkey_KeyIndex.Fn).ToString("X") });
        }

        // ------------------------------------------------------------
        // [Function][Set_All_SelectedKey]
        public void Set_All_SelectedKey()
        {
            // 1. Initialize
            Array.Clear(Selected_Key, 0x00, Selected_Key.Length);

            // The loop bound 0x20 equals the length of Selected_Key, so bytes 0 to 31 all become
            // 0xFF before Set_SelectedKey sends them.
            for (int i = 0; i < 0x20; i++)
            {
                Selected_Key[i] = 0xff;
            }

            // 2. Set Selected_Key settings to the device
            Set_SelectedKey();
        }

        // ------------------------------------------------------------
        // [Function][Set_SelectedKey]
        public void Set_SelectedKey()
        {
            // 1. Init the device
            Init();

            // Init's result is ignored, and nothing here closes the handle. It stays in the static
            // field for the next call, such as Set_KeyEffect or the Off report in
            // Set_AllKeys_Effect_Off, which send without opening and then close. The 32 bytes of
            // the public Selected_Key land at OutData offsets 2 to 33.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // CMD (1 byte)
                OutData[0x01] = (byte)CMD.byte1_SelectedKey;

                // Set Selected_Key Array.
                Array.Copy(Selected_Key, 0x00, OutData, 0x02, Selected_Key.Length);

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is read into InData and not examined, so the caller gets no sign of
                // whether the selection was accepted.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }
        }

        // ------------------------------------------------------------
        // [Function][Set_KeyEffect]
        public void Set_KeyEffect(byte PerKey_Effect,//byte4
                                 double Slider_Period,//byte5-6
                                 double Point_Key_Center_X,//byte7
                                 double Point_Key_Center_Y,//byte8
                                 double Slider_WaveLength,//byte9
                                 byte WaveMode,
                                 byte WaveDirection,
                                 List<ColorBlock> list_Color)
        {
            // Sends over the handle already stored, with no Init, so it must follow a call that
            // leaves the handle open, as Set_AllSync_Rainbow does with Set_All_SelectedKey. The
            // parameters PerKey_Effect and Slider_Period hide the static fields of the same names,
            // so those statics are not read here. Offsets are array indices: effect at 2, period
            // at 3 and 4, centre at 5 and 6, wave length at 7, mode at 8, direction at 9.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // CMD (1 byte)
                OutData[0x01] = (byte)CMD.byte1_KeySetting;

                // ------------------------------------------------------------

                OutData[0x02] = PerKey_Effect;

                // The period is rounded to one decimal, multiplied by 100 and truncated to ushort,
                // with the low byte at offset 3 and the high byte at offset 4. A period of 5 gives
                // 500 = 0x01F4, so byte 3 is 0xF4 and byte 4 is 0x01. 2.5 gives 250, so 0xFA and
                // 0x00.
                OutData[0x03] = (byte)((ushort)(Math.Round(Slider_Period, 1) * 100) & 0xff);
                OutData[0x04] = (byte)((ushort)(Math.Round(Slider_Period, 1) * 100) >> 8);

                // The centre coordinates are cast straight to byte, which drops any fraction, so
                // 50.7 becomes 50 (0x32, the start value of PerKey_KeyCenter_X_Value).
                OutData[0x05] = (byte)Point_Key_Center_X;
                OutData[0x06] = (byte)Point_Key_Center_Y;
                // The wave length is rounded to one decimal and scaled by 10: 1 gives 10 and 1.5
                // gives 15, then the result is cast to byte.
                OutData[0x07] = (byte)((Math.Round(Slider_WaveLength, 1) * 10));

                // Mode and direction pass through unchanged; for Horizontal and Outward both bytes
                // are 0x01.
                OutData[0x08] = WaveMode;
                OutData[0x09] = WaveDirection;

                // List_Color Parse
                for (int i = 0; i < list_Color.Count; i++)
                {
                    // Block i fills offsets 10+4i to 13+4i, so block 0 uses 10 to 13 and the
                    // seventh rainbow block uses 34 to 37. In 64 bytes, 13 blocks fit, the 13th
                    // ending at 61. A 14th block would start at 62, and its write to 64 throws.
                    // The catch then drops the whole report before SetFeature, and the handle is
                    // still closed after the try.
                    OutData[0x0a + i * 4] = list_Color[i].Position;
                    OutData[0x0b + i * 4] = list_Color[i].R;
                    OutData[0x0c + i * 4] = list_Color[i].G;
                    OutData[0x0d + i * 4] = list_Color[i].B;
                }

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is not examined. CloseDevice runs after the try whether or not the
                // exchange threw, so a later Set_KeyEffect needs a fresh open first.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }

            // Close the device.
            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][Set_AllKeys_Effect_Off]
        public void Set_AllKeys_Effect_Off()
        {
            // 1. Set Selected All Key
            Set_All_SelectedKey();

            // Set_All_SelectedKey sends the all-0xFF selection and leaves the handle open. This
            // report goes out over that same handle, so no Init is needed here, and CloseDevice
            // releases it at the end.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // CMD (1 byte)
                OutData[0x01] = (byte)CMD.byte1_KeySetting;

                // ------------------------------------------------------------

                OutData[0x02] = 0x06;//led_effect             -> Off

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // Only byte 2 is set after the command, so bytes 3 onward stay zero from the
                // clear. Period, centre, wave fields and colour table are all sent as zero.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }

            // Close the device.
            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][Set_DynamicLight_Off]

        public void Set_DynamicLight_Off()
        {
            // 1. Init the device
            Init();

            // Uses report ID 0x16 with byte 1 as the switch: 0x01 here and 0x00 in
            // Set_DynamicLight_On. No other byte is set. It opens and closes its own handle.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.
                //Report ID
                OutData[0x00] = 0x16;

                //CMD (1 byte)
                OutData[0x01] = 0x01;//Disable

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is read under report ID 0x01, not 0x16, and is not examined.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }

            // 6. Close the device.
            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][Set_DynamicLight_On]
        public void Set_DynamicLight_On()
        {
            // 1. Init the device
            Init();

            // Same report as Set_DynamicLight_Off with byte 1 equal to 0x00. The clear has already
            // zeroed it, and the explicit assignment below writes the same value.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                //Report ID
                OutData[0x00] = 0x16;

                //CMD (1 byte)
                OutData[0x01] = 0x00;//Enable

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is read and discarded; the caller gets no result either way.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch (Exception)
            {

            }

            // 6. Close the device.
            CloseDevice();

        }

        // ------------------------------------------------------------
        // [Function][Set_StartAllSyncInit]
        public void Set_StartAllSyncInit()
        {
            // 1. Init the device
            Init();

            // Opens the handle and, like Set_SelectedKey, leaves it open. Set_AllSyncRGB sends
            // without Init and then closes, so it must come after this call.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // CMD (1 byte)
                OutData[0x01] = (byte)CMD.byte1_StartAllSunc;

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // Command 0x03 carries no payload; bytes 2 onward are zero, and the reply is not
                // examined.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch (Exception)
            {

            }

        }

        // ------------------------------------------------------------
        // [Function][Set_AllSyncRGB]
        public void Set_AllSyncRGB(byte R, byte G, byte B)
        {
            // Uses the handle as it stands, normally the one left by Set_StartAllSyncInit. After a
            // successful close the stored handle is zero, so sending another colour needs the
            // handle opened again first.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // CMD (1 byte)
                OutData[0x01] = (byte)CMD.byte1_SetAllSyncRGB;

                // ------------------------------------------------------------

                OutData[0x02] = R;
                // R, G and B go to offsets 2, 3 and 4 after command 0x04, in that order, and the
                // rest of the report stays zero.
                OutData[0x03] = G;
                OutData[0x04] = B;

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is not examined; the close after the try runs even if SetFeature or
                // GetFeature threw.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }

            // Close the device.
            CloseDevice();
        }

        // ------------------------------------------------------------
        // [Function][Set_AllSync_Rainbow]
        public void Set_AllSync_Rainbow()
        {
            // 1. Set Selected All Key
            Set_All_SelectedKey();

            // 2. Color table (Position, R, G, B).
            List<ColorBlock> List_Color = new List<ColorBlock>();
            // Seven stops: red at 0, yellow 16, green 32, cyan 48, blue 64, magenta 80 and red
            // again at 100, so the first and last stops are both pure red. Inserting at indices 0
            // to 6 in turn on an empty list gives the same order as Add. These stops fill offsets
            // 10 to 37 of the key-setting report.
            List_Color.Clear();
            List_Color.Insert(0, new ColorBlock { Position = 0, R = 255, G = 0, B = 0 });
            List_Color.Insert(1, new ColorBlock { Position = 16, R = 255, G = 255, B = 0 });
            List_Color.Insert(2, new ColorBlock { Position = 32, R = 0, G = 255, B = 0 });
            List_Color.Insert(3, new ColorBlock { Position = 48, R = 0, G = 255, B = 255 });
            List_Color.Insert(4, new ColorBlock { Position = 64, R = 0, G = 0, B = 255 });
            List_Color.Insert(5, new ColorBlock { Position = 80, R = 255, G = 0, B = 255 });
            List_Color.Insert(6, new ColorBlock { Position = 100, R = 255, G = 0, B = 0 });

            // 3. Set "Wave, Horizontal, Outward".
            Set_KeyEffect(Convert.ToByte(LED_Effect.Wave),//led_effect
                                       5,//period
                                       0,//effect_ball_x_y_coordinate
                                       0,//effect_ball_x_y_coordinate
                                       1,//Wave_Len
                                       Convert.ToByte(LED_Mode.Horizontal),//Wave_mode
                                       Convert.ToByte(LED_Direction.Outward),//Wave_direction
                                       List_Color);//To_LED_Table
        }

        // ------------------------------------------------------------
        // [Function][KeyEffect_Save]
        public void KeyEffect_Save()
        {
            // 1. Init the device
            Init();

            // Opens its own handle and closes it afterwards. It sends report 0x02 with command
            // 0xA0 and nothing more.
            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                // GetLanguage sends the same 0xA0 under report ID 0x01; here the report ID is
                // 0x02.
                OutData[0x01] = 0xA0;//QUICK_KB_ITEM = QUICK_CMD_SET_PER_KEY_EFFECT_FLAG = 0XA0,

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch (Exception)
            {

            }

            // Outside the try, so the handle is released even when the exchange throws.
            CloseDevice();

        }

        // ------------------------------------------------------------
        // [Function][PerKey_Cancel_KeyEffect]
        public void PerKey_Cancel_KeyEffect()
        {
            // Same shape as KeyEffect_Save but with command 0xB0. Both open and close their own
            // handle and send nothing beyond the command byte.
            Init();

            try
            {
                // 2. Initialize the CMD.
                Array.Clear(OutData, 0x00, OutData.Length);

                // 3. Set the CMD.

                // Report ID
                OutData[0x00] = (byte)CMD.byte0_ReportID;

                OutData[0x01] = 0xB0;//QUICK_KB_ITEM = QUICK_CMD_SET_PER_KEY_CANCEL_EFFECT = 0XB0,

                // 4. Write CMD the device.
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                // 5. Read CMD from the device.
                Array.Clear(InData, 0x00, InData.Length);

                // Report ID
                InData[0x00] = 0x01;

                // The reply is not examined, so the caller learns nothing of whether the cancel
                // took effect.
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

            }
            catch (Exception)
            {

            }

            // Close the device.
            CloseDevice();

        }

    }
}
