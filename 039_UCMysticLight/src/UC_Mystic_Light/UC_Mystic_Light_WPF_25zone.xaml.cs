/*
 * Drives a 25-zone keyboard lighting device through HID feature reports and builds its default
 * lighting profile. IsDeviceConnected works out which of two supported models is attached and
 * stores its VID, PID and ID string in statics that Init and List_Profile_Init read. Each command
 * fills the 64-byte OutData buffer with a report ID and a command byte, sends it with SetFeature,
 * then reads the reply into InData with GetFeature. All commands share one static device handle,
 * which Init opens and CloseDevice clears. Set_SelectedKey leaves that handle open and the effect
 * commands send through it and then close it, so a key selection has to come right before an
 * effect. List_Profile_Init fills the shared DataCenter profile with default settings for each
 * style, and its per-key defaults come from the list that List_KB_Button_Init builds.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using PelravelHid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    public class Class_25Zone
    {
        /// <summary>
        /// Device ID fragments for the two models. The one that matches the detected model is
        /// copied into DeviceID, which also becomes the profile device name.
        /// </summary>
        internal const string DeviceID_1801 = "VID_0DB0&PID_1801";
        internal const string DeviceID_2654 = "VID_0DB0&PID_2654";
        /// <summary>
        /// Numeric VID and PID for the same two models: 3504 is 0x0DB0, 6145 is 0x1801 and 9812 is
        /// 0x2654, matching the hex text in the ID strings above.
        /// </summary>
        internal const ushort VID_APROM_1801 = 3504;
        internal const ushort PID_APROM_1801 = 6145;
        internal const ushort VID_APROM_2654 = 3504;
        internal const ushort PID_APROM_2654 = 9812;

        /// <summary>
        /// Active model selection, which starts as the first model. IsDeviceConnected overwrites
        /// all three values together, and Init and List_Profile_Init read them. If detection has
        /// not run, the first model is assumed.
        /// </summary>
        internal static string DeviceID = DeviceID_1801;
        internal static ushort VID_APROM = VID_APROM_1801;
        internal static ushort PID_APROM = PID_APROM_1801;

        /// <summary>
        /// Static, so one handle is shared by every instance; IntPtr.Zero means nothing is open.
        /// Init overwrites it, and CloseDevice resets it only after a successful close.
        /// </summary>
        private static IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Per-instance 64-byte report buffers. Each command clears OutData and writes its bytes
        /// from index 0, then clears InData, sets its first byte to 0x01 and reads the reply into
        /// it.
        /// </summary>
        byte[] OutData = new byte[64];
        byte[] InData = new byte[64];
        public enum EnumLanguage
        {
            Error = 0,
            US = 1,
            JP = 2,
        }
        /// <summary>
        /// Starts as Error and is set by GetLanguage. Every path through GetLanguage leaves it as
        /// US or JP.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;


        /// <summary>
        /// Byte values for the command reports: byte 0 of every report built from this enum is
        /// report ID 0x02, and byte 1 selects the command.
        /// </summary>
        private enum CMD : byte
        {
            byte0_ReportID = 0x02,

            byte1_SelectedKey = 0x01,
            byte1_KeySetting = 0x02,
            byte1_StartAllSunc = 0x03,
            byte1_SetAllSyncRGB = 0x04,
            byte1_GetLanguage = 0xA0,

            byte1_ResetMCU = 0xFF,
        }
        /// <summary>
        /// Probes the first model, then the second. For the first one found, it copies that model's
        /// VID, PID and ID string into the active statics and returns true. If neither answers, the
        /// active statics keep their previous values and the result is false. An exception from a
        /// probe also gives false. The count returned by the HID layer only matters as being
        /// greater than zero.
        /// </summary>
        public static bool IsDeviceConnected()
        {
            int isdevice = 0;
            try
            {
                isdevice = HID_Basic.IsDeviceConnect_Number(VID_APROM_1801, PID_APROM_1801,0,0);
                if (isdevice > 0)
                {
                    VID_APROM = VID_APROM_1801;
                    PID_APROM = PID_APROM_1801;
                    DeviceID = DeviceID_1801;
                    return isdevice > 0;
                }
                isdevice = HID_Basic.IsDeviceConnect_Number(VID_APROM_2654, PID_APROM_2654,0,0);
                if (isdevice > 0)
                {
                    VID_APROM = VID_APROM_2654;
                    PID_APROM = PID_APROM_2654;
                    DeviceID = DeviceID_2654;
                    return isdevice > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return isdevice > 0;
        }
        /// <summary>
        /// Opens the active model into the shared static handle. It returns true only when a
        /// non-zero handle comes back, and false when opening throws.
        /// </summary>
        private bool Init()
        {
            try
            {
                device = HID_Basic.openMyDevice(VID_APROM, PID_APROM, 0, 0, 1);
            }
            catch (Exception)
            {
                return false;
            }
            return device != IntPtr.Zero;
        }

        /// <summary>
        /// Returns false when nothing is open or when the close call does not report 1. The handle
        /// is reset to zero only on a result of 1, so after a failed close the old handle stays
        /// stored.
        /// </summary>
        private bool CloseDevice()
        {
            try
            {
                if (device == IntPtr.Zero)
                    return false;
                if (HID_Basic.CloseDevice(device) == 1)
                {
                    device = IntPtr.Zero;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Opens the device, sends report 0x01 with the bytes 0x91 and 0x01, and reads the reply
        /// into InData, where it stays. Any exception is ignored and the device is closed in every
        /// case.
        /// </summary>
        private void Get_FWVer()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = 0x01;
                OutData[1] = 0x91;
                OutData[2] = 0x01;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {

            }

            CloseDevice();
        }
        /// <summary>
        /// Opens the device, sends report 0x01 with command byte 0xA0, and reads the layout code
        /// from byte 2 of the reply before closing the device.
        /// </summary>
        public void GetLanguage()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = 0x01;
                OutData[1] = 0xA0;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

                // The byte is formatted as uppercase hex text, so a value of 1 gives "1" (US) and
                // 2 gives "2" (JP). Any other value, such as 0x0A giving "A", falls back to US.
                switch (InData[2].ToString("X"))
                {
                    case "1": Language = EnumLanguage.US; break;
                    case "2": Language = EnumLanguage.JP; break;
                    default:
                        Language = EnumLanguage.US;
                        break;
                }
            }
            catch (Exception)
            {
                // A failed exchange still leaves a usable layout value instead of Error.
                Language = EnumLanguage.US;
            }

            CloseDevice();
        }
        /// <summary>
        /// Pairs a zone element name with its Uid text. List_Profile_Init converts the Uid to a
        /// byte key index and also compares it as a number.
        /// </summary>
        internal class KB_Button
        {
            internal string Name { get; set; }
            internal string Uid { get; set; }
        }
        /// <summary>
        /// Static, so every instance and the static List_Profile_Init see the same list.
        /// </summary>
        internal static List<KB_Button> List_KB_Button_25Zone = new List<KB_Button>();
        /// <summary>
        /// Reads the keyboard layout first, then rebuilds the shared list with 25 entries:
        /// Path_ZoneN with Uid N, for N from 1 to 25. Clearing the list first keeps repeated calls
        /// from adding duplicates. The Customize defaults in List_Profile_Init are built from this
        /// list, so this method should run before that one.
        /// </summary>
        public void List_KB_Button_Init()
        {
            GetLanguage();
            List_KB_Button_25Zone.Clear();
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone1", Uid = "1" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone2", Uid = "2" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone3", Uid = "3" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone4", Uid = "4" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone5", Uid = "5" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone6", Uid = "6" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone7", Uid = "7" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone8", Uid = "8" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone9", Uid = "9" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone10", Uid = "10" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone11", Uid = "11" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone12", Uid = "12" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone13", Uid = "13" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone14", Uid = "14" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone15", Uid = "15" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone16", Uid = "16" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone17", Uid = "17" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone18", Uid = "18" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone19", Uid = "19" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone20", Uid = "20" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone21", Uid = "21" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone22", Uid = "22" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone23", Uid = "23" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone24", Uid = "24" });
            List_KB_Button_25Zone.Add(new KB_Button() { Name = "Path_Zone25", Uid = "25" });
        }
        /// <summary>
        /// Selection mask that Set_SelectedKey copies unchanged into report bytes 2 to 33. Its 32
        /// bytes fit in the 64-byte report after the two header bytes.
        /// </summary>
        public byte[] Selected_Key = new byte[32];

        //0: UnSelect ,1: Select
        public void Set_All_SelectedKey()
        {
            // Fills the whole mask with 0xFF so every entry is selected, then sends it. The device
            // is left open for the effect command that follows.
            Array.Clear(Selected_Key, 0, Selected_Key.Length);
            for (int i = 0; i < 32; i++)
            {
                Selected_Key[i] = 0xFF;
            }
            Set_SelectedKey();
        }
        /// <summary>
        /// Opens the device, sends command 0x01 followed by the 32-byte mask, and reads the reply.
        /// The handle is not closed here: Set_KeyEffect and Set_KeyEffect_Off do not open one, so
        /// they send through this handle and close it afterwards.
        /// </summary>
        public void Set_SelectedKey()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_SelectedKey;
                Array.Copy(Selected_Key, 0, OutData, 2, Selected_Key.Length);
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Style choices for the customized mode. List_Profile_Init maps each one to EnumStyle by
        /// name, so every name here must also exist in EnumStyle. Otherwise the parse throws, and
        /// the profile setup stops and is only logged.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0x0,
            Steady = 0x1,
            Breath = 0x2,
            ColorCycle = 0x3,
            Wave = 0x4,
            Dance = 0x5
        }
        public enum Enum_Direction
        {
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
            Clockwise = 4,
            Counterclockwise = 5
        }
        public enum Enum_LightSpeed : byte
        {
            Slow = 0,
            Medium = 1,
            Fast = 2
        }
        public enum Enum_RadioButton_ColorSetting
        {
            Rainbow = 0,
            Customized = 1
        }
        public enum Enum_RadioButton_LED_Style
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Dance = 5,
            Wheel = 6,
            BouncyBall = 7,
            Customize = 8
        }
        /// <summary>
        /// Effect codes that Set_KeyEffect writes to report byte 2. Off (0) is the code
        /// Set_KeyEffect_Off sends.
        /// </summary>
        public enum Enum_LED_Effect_CMD : byte
        {
            Off = 0x0,
            Steady = 0x1,
            Breath = 0x2,
            ColorCycle = 0x3,
            Wave = 0x4,
            Dance = 0x5,
            Wheel = 0x6,
            BouncyBall = 0x7
        }
        /// <summary>
        /// Inward and Clockwise share 0, and Outward and Counterclockwise share 1, so both aliases
        /// give the same byte. ToString on one of these values may return either alias name.
        /// </summary>
        public enum Enum_LED_Direction_CMD : byte
        {
            Inward = 0x00,
            Outward = 0x01,
            Clockwise = 0x00,
            Counterclockwise = 0x01
        }
        /// <summary>
        /// CustomizedColor and PartScreen share 0, and Rainbow and FullScreen share 1.
        /// Set_AllSync_Rainbow sends Rainbow as wave mode byte 1.
        /// </summary>
        public enum Enum_LED_Mode_CMD : byte
        {
            CustomizedColor = 0x00,
            Rainbow = 0x01,
            FullScreen = 0x01,
            PartScreen = 0x00
        }
        public static Enum_LED_Effect_CMD LED_Effect_CMD = Enum_LED_Effect_CMD.Dance;
        public static double LightSpeed_Value = 1;
        public static double KeyCenter_X_Value = 0;
        public static double KeyCenter_Y_Value = 0;
        public static double WaveLenth_Value = 1;
        public static byte WaveMode_Value = 1;
        public static byte WaveDirection_Value = 1;
        /// <summary>
        /// One colour stop. Set_KeyEffect sends it as four bytes in the order Position, R, G, B.
        /// </summary>
        public class ColorBall
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }
        /// <summary>
        /// Set_AllSync_Rainbow declares a local list with the same name, so its stops never go into
        /// this static list.
        /// </summary>
        public static List<ColorBall> list_Color = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone1 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone2 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone3 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone4 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone5 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone6 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone7 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone8 = new List<ColorBall>();
        public static List<ColorBall> list_Color_Zone9 = new List<ColorBall>();

        /// <summary>
        /// Builds command 0x02 for the keys chosen by the preceding Set_SelectedKey. It sends
        /// through the handle that call left open and closes it at the end. Any exception,
        /// including one from building the report, is ignored, and the device is still closed.
        /// </summary>
        public void Set_KeyEffect(Enum_LED_Effect_CMD KeyEffect, double LightSpeed, double Key_CenterPoint_X, double Key_CenterPoint_Y, double WaveLength, byte WaveMode, byte WaveDirection, List<ColorBall> List_Color)
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = (byte)KeyEffect;
                // Speed is rounded to one decimal, multiplied by 100 and sent low byte first. For
                // example, 5 gives 500 = 0x01F4, so byte 3 is 0xF4 and byte 4 is 0x01. A speed of
                // 1.26 rounds to 1.3 and gives 130.
                OutData[3] = (byte)((ushort)(Math.Round(LightSpeed, 1) * 100) & 0xFF);
                OutData[4] = (byte)(((ushort)(Math.Round(LightSpeed, 1) * 100) >> 8) & 0xFF);
                // The centre coordinates are cast straight to bytes, so any fractional part is
                // dropped.
                OutData[5] = (byte)Key_CenterPoint_X;
                OutData[6] = (byte)Key_CenterPoint_Y;
                // Wave length is rounded to one decimal and multiplied by 10, so 1 gives 10 and
                // 2.5 gives 25.
                OutData[7] = (byte)(Math.Round(WaveLength, 1) * 10);
                OutData[8] = WaveMode;
                OutData[9] = WaveDirection;
                // Colour stops take four bytes each from byte 10: stop i fills bytes 10+4i to
                // 13+4i, so the report holds at most 13 stops. A 14th stop would index past byte
                // 63 and throw before SetFeature, so nothing would be sent. A null list also ends
                // in the catch.
                for (int i = 0; i < List_Color.Count; i++)
                {
                    OutData[10 + i * 4] = List_Color[i].Position;
                    OutData[11 + i * 4] = List_Color[i].R;
                    OutData[12 + i * 4] = List_Color[i].G;
                    OutData[13 + i * 4] = List_Color[i].B;
                }
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }
            CloseDevice();
        }
        /// <summary>
        /// Sends command 0x02 with effect byte Off and every other byte zero, through the handle
        /// left open by Set_SelectedKey, then closes the device.
        /// </summary>
        public void Set_KeyEffect_Off()
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = (byte)Enum_LED_Effect_CMD.Off;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }
            CloseDevice();
        }
        /// <summary>
        /// Selects every key and then turns the effect off. The order matters because the off
        /// command uses the handle that the selection opened.
        /// </summary>
        public void Set_All_KeyEffect_Off()
        {
            Set_All_SelectedKey();
            Set_KeyEffect_Off();
        }

        /// <summary>
        /// Sends command 0x03 with no payload, opening the device before the exchange and closing
        /// it after.
        /// </summary>
        public void Set_StartAllSyncInit()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_StartAllSunc;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }

            CloseDevice();
        }
        /// <summary>
        /// Sends command 0x04 with the colour in bytes 2 to 4 as R, G, B. It opens and closes its
        /// own handle, so it does not depend on a preceding selection call.
        /// </summary>
        public void Set_AllSyncRGB(byte R, byte G, byte B)
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_SetAllSyncRGB;
                OutData[2] = R;
                OutData[3] = G;
                OutData[4] = B;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch (Exception)
            {
            }
            CloseDevice();
        }


        /// <summary>
        /// Selects every key, then sends a Wave effect at speed 5 with centre (0,0), wave length 1,
        /// Rainbow mode and Outward direction. The seven stops run red, yellow, green, cyan, blue,
        /// magenta and back to red over positions 0 to 100, so the gradient starts and ends on the
        /// same colour. They fill report bytes 10 to 37.
        /// </summary>
        public void Set_AllSync_Rainbow()
        {
            Set_All_SelectedKey();

            List<ColorBall> list_Color = new List<ColorBall>();
            list_Color.Insert(0, new ColorBall() { Position = 0, R = 255, G = 0, B = 0 });
            list_Color.Insert(1, new ColorBall() { Position = 16, R = 255, G = 255, B = 0 });
            list_Color.Insert(2, new ColorBall() { Position = 32, R = 0, G = 255, B = 0 });
            list_Color.Insert(3, new ColorBall() { Position = 48, R = 0, G = 255, B = 255 });
            list_Color.Insert(4, new ColorBall() { Position = 64, R = 0, G = 0, B = 255 });
            list_Color.Insert(5, new ColorBall() { Position = 80, R = 255, G = 0, B = 255 });
            list_Color.Insert(6, new ColorBall() { Position = 100, R = 255, G = 0, B = 0 });
            Set_KeyEffect(Enum_LED_Effect_CMD.Wave, 5, 0, 0, 1, Convert.ToByte(Enum_LED_Mode_CMD.Rainbow), Convert.ToByte(Enum_LED_Direction_CMD.Outward), list_Color);
        }
        /// <summary>
        /// Opens the device, sends command byte 0xA0 under report 0x02 with no payload, reads the
        /// reply, and closes the device. KeyEffect_Cancel below does the same exchange with 0xB0.
        /// </summary>
        public void KeyEffect_Save()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = 0xA0;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }
            CloseDevice();
        }
        /// <summary>
        /// Same exchange as KeyEffect_Save, with command byte 0xB0.
        /// </summary>
        public void KeyEffect_Cancel()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = 0xB0;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);
                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch
            {
            }
            CloseDevice();
        }

        /// <summary>
        /// Sets the current main device name from the detected model's ID. Then, only when
        /// CheckProfile_noLoadProfile returns false for that ID, it fills DataCenter with default
        /// style settings. Everything runs inside one try block, so a failure partway through (for
        /// example a null CurrentPartItem) leaves the defaults partly built, and the failure is
        /// only logged.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                DataCenter.CurrentMainDeviceName = DeviceID;
                // Creates the profile helper on first use so the check below has an object to
                // call.
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID))
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }
                    // With no current device setting, this registers a new one whose selected
                    // style is Wheel's position in the part's style list. FindIndex gives -1 if
                    // Wheel is missing. The new setting's style data starts as an empty list.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {

                        DeviceSetting Device = new DeviceSetting
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wheel),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(Device);
                    }
                    else
                    {
                        // With a current device setting, this sets the style index to Dance's
                        // position and replaces the style list with an empty one before the
                        // defaults are added.
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Dance);
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }
                    // Adds one StyleSetting for each style in the part's list, in list order, with
                    // StyleIndex counting from 0 and the LED effect flag on. Styles with no case
                    // below, such as Off, keep only these common fields.
                    int styleIndex = 0;
                    foreach (EnumStyle item in DataCenter.CurrentPartItem.Style)
                    {
                        StyleSetting Zone = new StyleSetting();
                        Zone.StyleIndex = styleIndex;
                        Zone.Style = item;
                        Zone.LEDEffect = true;
                        switch (item)
                        {
                            case EnumStyle.Off:
                                break; 
                            // Each colour style copies its template into new ColorSetting objects,
                            // so each zone owns its own instances. Steady gets one cyan entry and
                            // no speed.
                            case EnumStyle.Steady:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_Steady_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_Steady_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_Steady_RGB[i].ColorR,
                                        ColorG = List_Steady_RGB[i].ColorG,
                                        ColorB = List_Steady_RGB[i].ColorB,
                                        ToggleButton = List_Steady_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                break;
                            // Breath gets two colours and speed 1.
                            case EnumStyle.Breath:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_Breath_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  128 , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  255 , ColorG =  185 , ColorB =  15  , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_Breath_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_Breath_RGB[i].ColorR,
                                        ColorG = List_Breath_RGB[i].ColorG,
                                        ColorB = List_Breath_RGB[i].ColorB,
                                        ToggleButton = List_Breath_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                Zone.Speed = 1;
                                break;
                            case EnumStyle.ColorCycle:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_ColorCycle_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  255   , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  0     , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255   , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_ColorCycle_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_ColorCycle_RGB[i].ColorR,
                                        ColorG = List_ColorCycle_RGB[i].ColorG,
                                        ColorB = List_ColorCycle_RGB[i].ColorB,
                                        ToggleButton = List_ColorCycle_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                Zone.Speed = 1;
                                break;
                            // Wave gets five entries, the last two black, with speed 1 and
                            // direction 2.
                            case EnumStyle.Wave:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_Wave_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  150 , ColorG =  150 , ColorB =  255 , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  0   , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  0   , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_Wave_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_Wave_RGB[i].ColorR,
                                        ColorG = List_Wave_RGB[i].ColorG,
                                        ColorB = List_Wave_RGB[i].ColorB,
                                        ToggleButton = List_Wave_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                Zone.Speed = 1;
                                Zone.Direction = 2;
                                break;
                            // Dance gets no colour list, only speed 2.
                            case EnumStyle.Dance:
                                Zone.Speed = 2;
                                break;
                            // Wheel gets three colours, speed 1 and direction 4.
                            case EnumStyle.Wheel:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_Wheel_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                                   new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_Wheel_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_Wheel_RGB[i].ColorR,
                                        ColorG = List_Wheel_RGB[i].ColorG,
                                        ColorB = List_Wheel_RGB[i].ColorB,
                                        ToggleButton = List_Wheel_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                Zone.Speed = 1;
                                Zone.Direction = 4;
                                break;
                            // Bouncy ball gets one cyan entry and no speed or direction.
                            case EnumStyle.BouncyBall:
                                Zone.RGBMode = true;
                                List<ColorSetting> List_BouncyBall_RGB = new List<ColorSetting>()
                                {
                                   new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                                };
                                Zone.Color = new List<ColorSetting>();
                                for (int i = 0; i < List_BouncyBall_RGB.Count; i++)
                                {
                                    ColorSetting color = new ColorSetting
                                    {
                                        ColorR = List_BouncyBall_RGB[i].ColorR,
                                        ColorG = List_BouncyBall_RGB[i].ColorG,
                                        ColorB = List_BouncyBall_RGB[i].ColorB,
                                        ToggleButton = List_BouncyBall_RGB[i].ToggleButton
                                    };
                                    Zone.Color.Add(color);
                                }
                                break;
                            // Customize builds per-key settings and a style menu instead of a
                            // colour list. Cust_StyleSelectedIndex 4 points at the fifth menu
                            // entry built below. The menu follows Enum_ComboBox_LED_Style order
                            // (Off, Steady, Breath, ColorCycle, Wave, Dance), so that entry is
                            // Wave.
                            case EnumStyle.Customize:
                                Zone.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    Cust_StyleSelectedIndex = 4,
                                    List_KeySetting = new List<Class_KeySetting>(),
                                    List_StyleItem = new List<Class_StyleItem>()
                                };
                                // Creates one key setting for each entry of List_KB_Button_25Zone,
                                // so if that list is empty no keys are created. Each key starts as
                                // a Wave at speed 4 with wave length 1 and mode 1. It has six
                                // active colours and a seventh entry that is turned off.
                                for (int i = 0; i < List_KB_Button_25Zone.Count; i++)
                                {
                                    Class_KeySetting Key = new Class_KeySetting
                                    {
                                        index = i,
                                        KeyIndex = Convert.ToByte(List_KB_Button_25Zone[i].Uid),
                                        LEDStyle = EnumStyle.Wave,
                                        LightSpeed = 4,
                                        Center_X = 0,
                                        Center_Y = 0,
                                        WaveLenth = 1,
                                        WaveMode = 1,
                                        WaveDirection = 1,
                                        Group = 0,
                                        ColorBall_RGB = new List<ColorSetting>()
                           {
                               new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                               new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                               new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                               new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                               new ColorSetting() {ColorR =  0   , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                               new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                               new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = false },
                           }
                                    };
                                    // The Uid is compared as a number: keys 12 to 25 get wave
                                    // direction 0, while keys 1 to 11 keep direction 1.
                                    if (Convert.ToInt32(List_KB_Button_25Zone[i].Uid) >= 12)
                                    {
                                        Key.WaveDirection = 0;
                                    }
                                    Zone.Device_Customized_Setting.List_KeySetting.Add(Key);
                                }
                                // Builds one style menu item for each Enum_ComboBox_LED_Style
                                // value, in ascending value order. Each value is mapped to
                                // EnumStyle by matching its name.
                                foreach (Enum_ComboBox_LED_Style item2 in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                {
                                    Class_StyleItem Style = new Class_StyleItem
                                    {
                                        Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), item2.ToString())
                                    };
                                    switch (Style.Style)
                                    {
                                        // Off gets no colours and no speed.
                                        case EnumStyle.Off:
                                            Style.Style = EnumStyle.Off;
                                            break;
                                        case EnumStyle.Steady:
                                            // Steady gets a single white entry.
                                            List<ColorSetting> List_Steady_RGB2 = new List<ColorSetting>()
                            {
                                new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                            };
                                            List<ColorSetting> List_Steady_RGB3 = new List<ColorSetting>();
                                            for (int n = 0; n < List_Steady_RGB2.Count; n++)
                                            {
                                                ColorSetting color2 = new ColorSetting
                                                {
                                                    ColorR = Convert.ToByte(List_Steady_RGB2[n].ColorR),
                                                    ColorG = Convert.ToByte(List_Steady_RGB2[n].ColorG),
                                                    ColorB = Convert.ToByte(List_Steady_RGB2[n].ColorB),
                                                    ToggleButton = List_Steady_RGB2[n].ToggleButton
                                                };
                                                List_Steady_RGB3.Add(color2);
                                            }
                                            Style.ColorBall_RGB = List_Steady_RGB3;
                                            break;
                                        case EnumStyle.Breath:
                                            // Breath gets four entries, two of them turned off,
                                            // and speed 8.
                                            List<ColorSetting> List_Breath_RGB2 = new List<ColorSetting>()
                            {
                                new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  255  , ToggleButton = true  },
                                new ColorSetting() {ColorR =  255 , ColorG =  185 , ColorB =  15   , ToggleButton = true  },
                                new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255  , ToggleButton = false  },
                                new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255  , ToggleButton = false  }
                            };
                                            List<ColorSetting> List_Breath_RGB3 = new List<ColorSetting>();
                                            for (int n = 0; n < List_Breath_RGB2.Count; n++)
                                            {
                                                ColorSetting color2 = new ColorSetting
                                                {
                                                    ColorR = Convert.ToByte(List_Breath_RGB2[n].ColorR),
                                                    ColorG = Convert.ToByte(List_Breath_RGB2[n].ColorG),
                                                    ColorB = Convert.ToByte(List_Breath_RGB2[n].ColorB),
                                                    ToggleButton = List_Breath_RGB2[n].ToggleButton
                                                };
                                                List_Breath_RGB3.Add(color2);
                                            }
                                            Style.ColorBall_RGB = List_Breath_RGB3;
                                            Style.LightSpeed = 8;
                                            break;
                                        // Color cycle gets six active colours from red round to
                                        // magenta, plus an inactive seventh entry, and speed 8.
                                        case EnumStyle.ColorCycle:
                                            Style.Style = EnumStyle.ColorCycle;
                                            List<ColorSetting> List_ColorCycle_RGB2 = new List<ColorSetting>()
                            {
                              new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = false },
                            };
                                            List<ColorSetting> List_ColorCycle_RGB3 = new List<ColorSetting>();
                                            for (int n = 0; n < List_ColorCycle_RGB2.Count; n++)
                                            {
                                                ColorSetting color2 = new ColorSetting
                                                {
                                                    ColorR = Convert.ToByte(List_ColorCycle_RGB2[n].ColorR),
                                                    ColorG = Convert.ToByte(List_ColorCycle_RGB2[n].ColorG),
                                                    ColorB = Convert.ToByte(List_ColorCycle_RGB2[n].ColorB),
                                                    ToggleButton = List_ColorCycle_RGB2[n].ToggleButton
                                                };
                                                List_ColorCycle_RGB3.Add(color2);
                                            }
                                            Style.ColorBall_RGB = List_ColorCycle_RGB3;
                                            Style.LightSpeed = 8;
                                            break;
                                        // Wave gets the same seven colours with speed 4, wave
                                        // length 1, mode 0 and direction 1. Mode 0 here differs
                                        // from the per-key defaults above, which use mode 1.
                                        case EnumStyle.Wave:
                                            Style.Style = EnumStyle.Wave;
                                            List<ColorSetting> List_Wave_RGB2 = new List<ColorSetting>()
                            {
                              new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  255 , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  0   , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  255 , ColorG =  0   , ColorB =  255 , ToggleButton = true  },
                              new ColorSetting() {ColorR =  0   , ColorG =  255 , ColorB =  255 , ToggleButton = false },
                            };
                                            List<ColorSetting> List_Wave_RGB3 = new List<ColorSetting>();
                                            for (int n = 0; n < List_Wave_RGB2.Count; n++)
                                            {
                                                ColorSetting color2 = new ColorSetting
                                                {
                                                    ColorR = Convert.ToByte(List_Wave_RGB2[n].ColorR),
                                                    ColorG = Convert.ToByte(List_Wave_RGB2[n].ColorG),
                                                    ColorB = Convert.ToByte(List_Wave_RGB2[n].ColorB),
                                                    ToggleButton = List_Wave_RGB2[n].ToggleButton
                                                };
                                                List_Wave_RGB3.Add(color2);
                                            }
                                            Style.ColorBall_RGB = List_Wave_RGB3;
                                            Style.LightSpeed = 4;
                                            Style.WaveLenth = 1;
                                            Style.WaveMode = 0;
                                            Style.WaveDirection = 1;
                                            break;
                                        // Dance gets no colours, only speed 1.
                                        case EnumStyle.Dance:
                                            Style.Style = EnumStyle.Dance;
                                            Style.LightSpeed = 1;
                                            break;
                                        default:
                                            break;
                                    }
                                    Zone.Device_Customized_Setting.List_StyleItem.Add(Style);
                                }
                                break;
                        }
                        // Every style, including Off, adds exactly one entry here.
                        DataCenter.CurrentList_StyleSetting.Add(Zone);

                        styleIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the source file name of the current frame, the method name and the full
                // exception text. StackTrace(true) is what allows a file name to be read at all,
                // and the name can still be null when no debug symbols are available.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
