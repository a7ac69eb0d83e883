/*
 * Drives the lighting of a 26-zone keyboard through USB HID feature reports, and seeds the default
 * lighting profile for that keyboard. Most device methods open the shared static handle through
 * Init, clear and fill the reused 64-byte OutData buffer, and send it with SetFeature. Each buffer
 * holds a report ID, a command byte and a payload. The method then reads a reply into InData with
 * GetFeature and closes the handle. The key-effect path is split: Set_SelectedKey opens the device
 * and leaves it open, and Set_KeyEffect and Set_KeyEffect_Off send on that open handle and then
 * close it, so a key selection must come first. List_KB_Button_Init fills the static zone list
 * that List_Profile_Init turns into per-zone Customize defaults, so it must run first for those
 * defaults to exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PelravelHid;

namespace UC_Mystic_Light
{

    /// <summary>
    /// Each instance owns its report buffers and its key mask. The device handle, language, zone
    /// list and default parameters are static, so all instances share them, and two instances
    /// working at once would use one handle.
    /// </summary>
    public class Class_26Zone
    {
        /// <summary>
        /// The vendor and product IDs in this string match the numeric constants below: 3504 is
        /// 0x0DB0 and 5637 is 0x1605, the values passed to the HID library when counting and
        /// opening devices.
        /// </summary>
        internal const string DeviceID_1605 = "VID_0DB0&PID_1605";
        internal const ushort VID_APROM_1605 = 3504;
        internal const ushort PID_APROM_1605 = 5637;
        /// <summary>
        /// Static, not const. List_Profile_Init uses it both as the current main device name and as
        /// the key for the profile check and the new DeviceSetting.
        /// </summary>
        internal static string DeviceID = DeviceID_1605;

        /// <summary>
        /// Byte values for the first two bytes of every lighting report: byte 0 is the report ID
        /// and byte 1 selects the command. byte0_ReportID and byte1_KeySetting share the value
        /// 0x02, but this private enum uses each only in its own byte position.
        /// </summary>
        private enum CMD : byte
        {
            byte0_ReportID = 0x02,
            byte1_SelectedKey = 0x01,
            byte1_KeySetting = 0x02,

            byte1_StartAllSunc = 0x03,
            byte1_SetAllSyncRGB = 0x04,

            // Get 功能指令
            byte1_GetLanguage = 0xA0,

            // Reset Function
            byte1_ResetMCU = 0xFF
        }

        /// <summary>
        /// The effect code written to byte 2 of the key-setting report by Set_KeyEffect.
        /// Set_KeyEffect_Off sends Off (0x00) the same way, with every other payload byte left
        /// zero.
        /// </summary>
        public enum Enum_LED_Effect_CMD : byte
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Dance = 0x05,
            Wheel = 0x06,
            BouncyBall = 0x07
        }

        /// <summary>
        /// Each of the values 0x00 and 0x01 has two names, so a byte converted back to this enum
        /// cannot show which name was meant. Only the number reaches the device; for example,
        /// Rainbow becomes the WaveMode byte 1 in Set_AllSync_Rainbow.
        /// </summary>
        public enum Enum_LED_Mode_CMD : byte
        {
            CustomizedColor = 0x00,
            Rainbow = 0x01,
            FullScreen = 0x01,
            PartScreen = 0x00
        }

        /// <summary>
        /// Inward and Clockwise share 0x00, and Outward and Counterclockwise share 0x01. Callers
        /// convert a member to a byte and pass it as the WaveMode or WaveDirection argument of
        /// Set_KeyEffect.
        /// </summary>
        public enum Enum_LED_Direction_CMD : byte
        {
            Inward = 0x00,
            Outward = 0x01,
            Clockwise = 0x00,
            Counterclockwise = 0x01
        }

        /// <summary>
        /// One stop of a colour gradient. Set_KeyEffect writes its fields as four consecutive bytes
        /// in the order Position, R, G, B, and Set_AllSync_Rainbow spreads its stops over positions
        /// 0 to 100.
        /// </summary>
        public class ColorBall
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// A keyboard zone entry. List_Profile_Init converts Uid with Convert.ToByte and
        /// Convert.ToInt32, so Uid must be a whole number from 0 to 255 written as text.
        /// </summary>
        internal class KB_Button
        {
            internal string Name { get; set; }
            internal string Uid { get; set; }
        }

        /// <summary>
        /// Empty until List_KB_Button_Init adds its 26 entries. While it is empty, the Customize
        /// defaults built by List_Profile_Init get no per-zone key settings.
        /// </summary>
        internal static List<KB_Button> List_KB_Button_26Zone = new List<KB_Button>();

        /// <summary>
        /// Static HID handle shared by every instance; IntPtr.Zero means no device is open. Init
        /// replaces it with whatever the open call returns, and CloseDevice resets it to zero only
        /// when the library reports success.
        /// </summary>
        private static nint device = IntPtr.Zero;
        /// <summary>
        /// Reused for every command and cleared before each use, so bytes from a longer earlier
        /// report, such as colour stops from Set_KeyEffect, never carry over into a shorter one.
        /// </summary>
        private byte[] OutData = new byte[64];  //foe send a data to the device
        /// <summary>
        /// Reply buffer. Byte 0 is set to 0x01 before each read to name the report to fetch, and
        /// GetLanguage reads the language code from byte 2.
        /// </summary>
        private byte[] InData = new byte[64];   //for get the data from device
        /// <summary>
        /// GetLanguage maps the device reply onto US or JP. Error is only the starting value of the
        /// static field, before the first GetLanguage call.
        /// </summary>
        public enum EnumLanguage : int
        {
            Error = 0,
            US = 1,
            JP = 2,
        }
        /// <summary>
        /// Every path through GetLanguage, including a failed exchange, leaves US or JP here.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;// 1=US ; 2=JP ; 0=Error ; For Add V2.0.0.0
        /// <summary>
        /// List_Profile_Init walks these six names in order and parses each one into EnumStyle by
        /// name. Every name here must therefore also exist in EnumStyle, or the parse throws and
        /// profile setup stops at that point.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Dance = 5
        }
        /// <summary>
        /// Adds Wheel, BouncyBall and Customize (8) to the combo-box styles. List_Profile_Init
        /// stores the Wave value, 4, as the default selected index of the customized setting.
        /// </summary>
        public enum Enum_RadioButton_LED_Style : int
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
        /// Stored as an int in StyleSetting.Speed: Medium is saved as 1 and Fast as 2.
        /// </summary>
        public enum Enum_LightSpeed : byte
        {
            Slow = 0,
            Medium = 1,
            Fast = 2
        }
        public enum Enum_RadioButton_ColorSetting : int
        {
            Rainbow = 0,
            Customized = 1
        }
        /// <summary>
        /// Stored as an int in StyleSetting.Direction. The Wave style defaults to Left (2) and the
        /// Wheel style to Clockwise (4).
        /// </summary>
        public enum Enum_Direction : int
        {
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
            Clockwise = 4,
            Counterclockwise = 5
        }

        /// <summary>
        /// Default effect and key-effect parameters, held in static fields so that every instance
        /// reads and writes the same values.
        /// </summary>
        public static Enum_LED_Effect_CMD LED_Effect_CMD = Enum_LED_Effect_CMD.Dance;
        //Keyファンクションのパラメータ Default 初期値
        public static double LightSpeed_Value = 1.0;
        public static double KeyCenter_X_Value = 0.0, KeyCenter_Y_Value = 0.0;
        public static double WaveLenth_Value = 1.0;
        public static byte WaveMode_Value = 1;
        public static byte WaveDirection_Value = 1;
        /// <summary>
        /// Gradient stop lists in the ColorBall layout that Set_KeyEffect expects. There is one
        /// general list and nine per-zone lists, and all of them start empty.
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
        /// 32-byte mask that Set_SelectedKey sends in bytes 2 to 33 of its report.
        /// Set_All_SelectedKey sets every byte to 0xFF before sending it.
        /// </summary>
        public byte[] Selected_Key = new byte[32];
        //USB裝置的連線檢查
        public bool IsDeviceConnected()
        {
            // Counts attached devices that match the vendor and product IDs. An exception from the
            // library is treated the same as finding no device.
            int deviceCount = 0;
            try
            {
                deviceCount = HID_Basic.IsDeviceConnect_Number(VID_APROM_1605, PID_APROM_1605, 0, 0);
            }
            catch (Exception)
            {
                return false;
            }

            return (deviceCount > 0) ? true : false;
        }

        /// <summary>
        /// Opens the device into the shared handle and reports success when the handle is non-zero.
        /// Callers in this class ignore the result and go on to build and send their reports.
        /// </summary>
        private bool Init()
        {
            try
            {
                device = HID_Basic.openMyDevice(VID_APROM_1605, PID_APROM_1605, 0, 0, 1);
            }
            catch (Exception)
            {
                return false;
            }

            return (device != IntPtr.Zero) ? true : false;
        }

        /// <summary>
        /// Returns false when nothing is open or when the library call does not return 1. Only a
        /// return of 1 clears the handle, so after a failed close the handle keeps its old value.
        /// </summary>
        private bool CloseDevice()
        {
            try
            {
                if (device == IntPtr.Zero) { return false; }
                if (HID_Basic.CloseDevice(device) == 1)
                {
                    device = IntPtr.Zero;
                    return true;
                }
                else { return false; }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes report ID 0x01 with command 0x91 and parameter 0x01, the same report ID that
        /// GetLanguage uses. It then reads report 0x01 back into InData and closes the device.
        /// </summary>
        private void Get_FWVer()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = 0x01;//ReportID
                OutData[1] = 0x91;//CommandID
                OutData[2] = 0x01;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }

        //Get For Select Device Language Protocol V2.0.0.0
        public void GetLanguage()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                // Language requests go out under report ID 0x01, not the 0x02 that the lighting
                // commands use.
                OutData[0] = 0x01;//ReportID
                OutData[1] = 0xA0;//CommandID
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);

                // Byte 2 is compared as hex text. A code of 1 gives "1" and US, and 2 gives "2"
                // and JP. Any other code falls back to US, for example 0, or 0x12, which formats
                // as "12".
                switch (InData[2].ToString("X"))
                {
                    case "1":
                        Language = EnumLanguage.US;
                        break;
                    case "2":
                        Language = EnumLanguage.JP;
                        break;
                    default:
                        Language = EnumLanguage.US;
                        break;
                }

            }
            catch (Exception)
            {
                // A failed exchange also sets US, so Language is never left at Error once this
                // method has run.
                Language = EnumLanguage.US;//Error
            }

            CloseDevice();
        }

        /// <summary>
        /// Reads the language first, then rebuilds the zone list from scratch. Clearing the list
        /// first keeps repeated calls at exactly 26 entries instead of appending duplicates.
        /// </summary>
        public void List_KB_Button_Init()
        {
            GetLanguage();
            List_KB_Button_26Zone.Clear();
            // Uid holds the zone number as text, from 1 to 26. List_Profile_Init converts it to
            // KeyIndex and uses 13 as the point where the default wave direction changes.
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone1", Uid = "1" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone2", Uid = "2" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone3", Uid = "3" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone4", Uid = "4" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone5", Uid = "5" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone6", Uid = "6" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone7", Uid = "7" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone8", Uid = "8" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone9", Uid = "9" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone10", Uid = "10" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone11", Uid = "11" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone12", Uid = "12" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone13", Uid = "13" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone14", Uid = "14" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone15", Uid = "15" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone16", Uid = "16" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone17", Uid = "17" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone18", Uid = "18" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone19", Uid = "19" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone20", Uid = "20" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone21", Uid = "21" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone22", Uid = "22" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone23", Uid = "23" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone24", Uid = "24" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone25", Uid = "25" });
            List_KB_Button_26Zone.Add(new KB_Button { Name = "Path_Zone26", Uid = "26" });
        }

        /// <summary>
        /// Selects every key by setting all 32 mask bytes to 0xFF, then sends the mask through
        /// Set_SelectedKey. The handle stays open afterwards for the effect command that must
        /// follow.
        /// </summary>
        public void Set_All_SelectedKey()
        {
            Array.Clear(Selected_Key, 0, Selected_Key.Length);
            for (int Index = 0; Index < 32; Index++)
            {
                Selected_Key[Index] = 0xFF;
            }
            Set_SelectedKey();
        }
        /// <summary>
        /// Sends the key mask in report 0x02 with command 0x01 and reads the reply. It opens the
        /// device but does not close it, because Set_KeyEffect and Set_KeyEffect_Off send on that
        /// open handle and close it themselves. A mask must therefore be sent right before either
        /// of them.
        /// </summary>
        public void Set_SelectedKey()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_SelectedKey;  //CommandID
                // The mask bytes land at offsets 2 to 33 of the 64-byte report. The rest of the
                // report stays zero from the clear above.
                Array.Copy(Selected_Key, 0, OutData, 2, Selected_Key.Length);
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
        }

        /// <summary>
        /// 设置 26区键盘 灯效
        /// </summary>
        /// <param name="KeyEffect">Off或 灯效类型</param>
        /// <param name="LightSpeed">速度 0.1 ~ 10.0</param>
        /// <param name="Key_CenterPoint_X">X轴起点</param>
        /// <param name="Key_CenterPoint_Y">Y轴起点</param>
        /// <param name="WaveLength">起点扩散波长 0.1 ~ 10.0</param>
        /// <param name="WaveMode">Inward or Outward</param>
        /// <param name="WaveDirection">仅柱形灯效Clockwise/Counterclockwise</param>
        /// <param name="List_Color">多色渐变表</param>
        public void Set_KeyEffect(Enum_LED_Effect_CMD KeyEffect, double LightSpeed, double Key_CenterPoint_X, double Key_CenterPoint_Y, double WaveLength, byte WaveMode, byte WaveDirection, List<ColorBall> List_Color)
        {
            // Does not call Init. It writes to whatever handle Set_SelectedKey left open, and it
            // closes that handle at the end whether or not the send succeeded.
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_KeySetting;  //CommandID
                OutData[2] = (byte)KeyEffect;
                // Speed is rounded to one decimal, scaled by 100 and sent as two bytes, low byte
                // first. For example, 5.0 gives 500 = 0x01F4, so byte 3 is 0xF4 and byte 4 is
                // 0x01. The documented range of 0.1 to 10.0 maps to 10 to 1000.
                OutData[3] = (byte)((ushort)(Math.Round(LightSpeed, 1) * 100) & 0xFF); // 2Byte Speed
                OutData[4] = (byte)(((ushort)(Math.Round(LightSpeed, 1) * 100) >> 8) & 0xFF);// 2Byte Speed
                // The centre coordinates are cast straight to bytes, which drops any fraction, so
                // 3.7 is sent as 3.
                OutData[5] = (byte)Key_CenterPoint_X;// X
                OutData[6] = (byte)Key_CenterPoint_Y;// Y
                // Wave length is rounded to one decimal and scaled by 10 into a single byte, so
                // 1.0 is sent as 10 and 10.0 as 100.
                OutData[7] = (byte)(Math.Round(WaveLength, 1) * 10);// Wave Length 起点扩散波长
                OutData[8] = WaveMode;
                OutData[9] = WaveDirection; // 0=Clockwise, 1=Counterclockwise (圆柱形灯效, 非此类灯效WaveDirection固定设置为1 不生效)

                // Each stop takes four bytes starting at offset 10, so stop i begins at 10 + 4i,
                // and the 13th stop ends at byte 61. A 14th stop would index past byte 63 and
                // throw, and the catch swallows that before anything is sent. An empty list sends
                // no stops, and unused slots stay zero.
                for (int i = 0; i < List_Color.Count; i++)
                {
                    OutData[10 + (i * 4)] = List_Color[i].Position;
                    OutData[11 + (i * 4)] = List_Color[i].R;
                    OutData[12 + (i * 4)] = List_Color[i].G;
                    OutData[13 + (i * 4)] = List_Color[i].B;
                }
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }
        /// <summary>
        /// Sends the Off effect code with every other payload byte zero. Like Set_KeyEffect, it
        /// does not open the device and expects Set_SelectedKey to have run just before it.
        /// </summary>
        public void Set_KeyEffect_Off()
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_KeySetting;  //CommandID
                OutData[2] = (byte)Enum_LED_Effect_CMD.Off;
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }
        /// <summary>
        /// Selects all keys and then switches them off, in this order so that the off command goes
        /// out on the handle the selection left open.
        /// </summary>
        public void Set_All_KeyEffect_Off()
        {
            Set_All_SelectedKey();
            Set_KeyEffect_Off();
        }

        /// <summary>
        /// Sends command 0x03 under report 0x02 with no payload, reads the reply and closes the
        /// device.
        /// </summary>
        public void Set_StartAllSyncInit()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_StartAllSunc;  //CommandID
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }

        /// <summary>
        /// 设置整个键盘的灯光颜色
        /// </summary>
        /// <param name="R">红:0~255</param>
        /// <param name="G">绿:0~255</param>
        /// <param name="B">蓝:0~255</param>
        public void Set_AllSyncRGB(byte R, byte G, byte B)
        {
            // Unlike the key-effect path, this method opens its own handle and does not send a key
            // mask first. It sends one colour for the whole keyboard in bytes 2 to 4 after command
            // 0x04.
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_SetAllSyncRGB;  //CommandID
                OutData[2] = (byte)R;//R
                OutData[3] = (byte)G;//G
                OutData[4] = (byte)B;//B  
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
        /// Selects every key, then sends a Wave effect with a seven-stop gradient. The settings are
        /// speed 5.0 (bytes 0xF4, 0x01), centre 0,0, wave length 1.0 (byte 10), and mode Rainbow
        /// and direction Outward, both of value 1.
        /// </summary>
        public void Set_AllSync_Rainbow()
        {
            Set_All_SelectedKey();
            List<ColorBall> List_ColorBall = new List<ColorBall>();
            // The stops run from position 0 to 100 and begin and end with the same colour,
            // 255,0,0. Seven stops fill bytes 10 to 37 of the report.
            List_ColorBall.Insert(0, new ColorBall { Position = 0, R = 255, G = 0, B = 0 });
            List_ColorBall.Insert(1, new ColorBall { Position = 16, R = 255, G = 255, B = 0 });
            List_ColorBall.Insert(2, new ColorBall { Position = 32, R = 0, G = 255, B = 0 });
            List_ColorBall.Insert(3, new ColorBall { Position = 48, R = 0, G = 255, B = 255 });
            List_ColorBall.Insert(4, new ColorBall { Position = 64, R = 0, G = 0, B = 255 });
            List_ColorBall.Insert(5, new ColorBall { Position = 80, R = 255, G = 0, B = 255 });
            List_ColorBall.Insert(6, new ColorBall { Position = 100, R = 255, G = 0, B = 0 });
            Set_KeyEffect(Enum_LED_Effect_CMD.Wave, 5.0, 0, 0, 1.0, Convert.ToByte(Enum_LED_Mode_CMD.Rainbow), Convert.ToByte(Enum_LED_Direction_CMD.Outward), List_ColorBall);
        }

        /// <summary>
        /// Sends report 0x02 with the command byte named byte1_GetLanguage (0xA0) and no payload,
        /// then reads the reply and closes the device.
        /// </summary>
        public void KeyEffect_Save()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = (byte)CMD.byte1_GetLanguage;  //CommandID
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }
        /// <summary>
        /// Sends report 0x02 with the literal command byte 0xB0 and no payload, then reads the
        /// reply and closes the device.
        /// </summary>
        public void KeyEffect_Cancel()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;//ReportID
                OutData[1] = 0xB0;  //CommandID
                HID_Basic.SetFeature(device, OutData, (ulong)OutData.Length);

                Array.Clear(InData, 0, InData.Length);
                InData[0] = 0x01;
                HID_Basic.GetFeature(device, InData, (ulong)InData.Length);
            }
            catch { }
            CloseDevice();
        }

        // 依需求选择预估 数量 来源;
        //1.默认123 2.关联DefaultDataCenter 3.关联Profile已存数据
        public static void List_Profile_Init()
        {
            // Everything runs inside one try, so an exception at any point is logged and ends
            // setup, keeping any entries already added. Defaults are built only when
            // CheckProfile_noLoadProfile returns false for this device. Otherwise the method only
            // records the device name and makes sure a ProfileFunction exists.
            try
            {
                DataCenter.CurrentMainDeviceName = DeviceID;
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID))
                {
                    // Creates the device-setting list on first use so that the new DeviceSetting
                    // below can be added to it.
                    if (DataCenter.CurrentList_DeviceSetting == null) { DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>(); }

                    //设备预设初始状态 写入Profile.ini
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        // With no current device setting, a new entry is added whose selected
                        // style is the position of Dance in CurrentPartItem.Style. FindIndex gives
                        // -1 if Dance is not in that list.
                        DeviceSetting item_DeviceSetting = new DeviceSetting
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Dance),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(item_DeviceSetting);
                    }
                    else
                    {
                        // With a current device setting, the same Dance position becomes the
                        // current style index. The style list is replaced with an empty one before
                        // the defaults are added.
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Dance);
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }

                    /*
                     * 26区键盘设置;
                     * 参数设定和126区键盘类似;
                     */
                    int Index = 0;
                    // One StyleSetting is created for each style the part offers, in the same
                    // order, and each has LEDEffect set. Styles that no case below handles keep
                    // only StyleIndex, Style and LEDEffect.
                    foreach (var v in DataCenter.CurrentPartItem.Style)
                    {
                        StyleSetting item_StyleSetting = new StyleSetting
                        {
                            StyleIndex = Index,
                            Style = v,
                            LEDEffect = true
                        };

                        switch (v)
                        {
                            //Index 0
                            case EnumStyle.Steady:
                                // Steady gets a single colour, 0,255,255, with ToggleButton set,
                                // and no speed or direction.
                                item_StyleSetting.RGBMode = true;
                                List<ColorSetting> List_SteadyColor = new List<ColorSetting>
                                {
                                    new ColorSetting {ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true}
                                };

                                item_StyleSetting.Color = new List<ColorSetting>();
                                // Each template entry is rebuilt as a new ColorSetting from its
                                // four fields before being added. The other styles below follow
                                // the same pattern.
                                for (int i = 0; i < List_SteadyColor.Count; i++)
                                {
                                    ColorSetting temp = new ColorSetting
                                    {
                                        ColorR = List_SteadyColor[i].ColorR,
                                        ColorG = List_SteadyColor[i].ColorG,
                                        ColorB = List_SteadyColor[i].ColorB,
                                        ToggleButton = List_SteadyColor[i].ToggleButton
                                    };
                                    item_StyleSetting.Color.Add(temp);
                                }
                                break;
                            //Index 1
                            case EnumStyle.Breath:
                                {
                                    // Breath gets two colours with ToggleButton set, and Medium
                                    // speed, stored as 1.
                                    item_StyleSetting.RGBMode = true;
                                    List<ColorSetting> List_BreathColor = new List<ColorSetting>
                                    {
                                        new ColorSetting {ColorR = 0, ColorG = 255, ColorB = 128, ToggleButton = true},
                                        new ColorSetting {ColorR = 255, ColorG = 185, ColorB = 15, ToggleButton = true}
                                    };

                                    item_StyleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < List_BreathColor.Count; i++)
                                    {
                                        ColorSetting temp = new ColorSetting
                                        {
                                            ColorR = List_BreathColor[i].ColorR,
                                            ColorG = List_BreathColor[i].ColorG,
                                            ColorB = List_BreathColor[i].ColorB,
                                            ToggleButton = List_BreathColor[i].ToggleButton
                                        };
                                        item_StyleSetting.Color.Add(temp);
                                    }
                                    item_StyleSetting.Speed = (int)Enum_LightSpeed.Medium;
                                    break;
                                }
                            //Index 2
                            case EnumStyle.ColorCycle:
                                {
                                    // ColorCycle gets three colours with ToggleButton set, and
                                    // Medium speed.
                                    item_StyleSetting.RGBMode = true;
                                    List<ColorSetting> List_ColorCycleColor = new List<ColorSetting>
                                    {
                                        new ColorSetting {ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true},
                                        new ColorSetting {ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true},
                                        new ColorSetting {ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true}
                                    };

                                    item_StyleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < List_ColorCycleColor.Count; i++)
                                    {
                                        ColorSetting temp = new ColorSetting
                                        {
                                            ColorR = List_ColorCycleColor[i].ColorR,
                                            ColorG = List_ColorCycleColor[i].ColorG,
                                            ColorB = List_ColorCycleColor[i].ColorB,
                                            ToggleButton = List_ColorCycleColor[i].ToggleButton
                                        };
                                        item_StyleSetting.Color.Add(temp);
                                    }
                                    item_StyleSetting.Speed = (int)Enum_LightSpeed.Medium;
                                    break;
                                }
                            //Index 3
                            case EnumStyle.Wave:
                                {
                                    // Wave gets five colours, the last two 0,0,0, all with
                                    // ToggleButton set. It also gets Medium speed and the Left
                                    // direction, stored as 2.
                                    item_StyleSetting.RGBMode = true;
                                    List<ColorSetting> List_WaveColor = new List<ColorSetting>
                                    {
                                        new(){ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true},
                                        new(){ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true},
                                        new(){ColorR = 150, ColorG = 150, ColorB = 255, ToggleButton = true},
                                        new(){ColorR = 0, ColorG = 0, ColorB = 0, ToggleButton = true},
                                        new(){ColorR = 0, ColorG = 0, ColorB = 0, ToggleButton = true}
                                    };

                                    item_StyleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < List_WaveColor.Count; i++)
                                    {
                                        ColorSetting temp = new ColorSetting
                                        {
                                            ColorR = List_WaveColor[i].ColorR,
                                            ColorG = List_WaveColor[i].ColorG,
                                            ColorB = List_WaveColor[i].ColorB,
                                            ToggleButton = List_WaveColor[i].ToggleButton
                                        };
                                        item_StyleSetting.Color.Add(temp);
                                    }
                                    item_StyleSetting.Speed = (int)Enum_LightSpeed.Medium;
                                    item_StyleSetting.Direction = (int)Enum_Direction.Left;
                                    break;
                                }
                            //Index 4
                            case EnumStyle.Dance:
                                // Dance sets only Speed, to Fast (2). No colours and no RGBMode
                                // are set for it.
                                item_StyleSetting.Speed = (int)Enum_LightSpeed.Fast;
                                break;
                            //Index 5
                            case EnumStyle.Wheel:
                                {
                                    // Wheel gets three colours, Medium speed and the Clockwise
                                    // direction, stored as 4.
                                    item_StyleSetting.RGBMode = true;
                                    List<ColorSetting> List_WheelColor = new List<ColorSetting>
                                    {
                                        new(){ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true},
                                        new(){ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true},
                                        new(){ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true}
                                    };

                                    item_StyleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < List_WheelColor.Count; i++)
                                    {
                                        ColorSetting temp = new ColorSetting
                                        {
                                            ColorR = List_WheelColor[i].ColorR,
                                            ColorG = List_WheelColor[i].ColorG,
                                            ColorB = List_WheelColor[i].ColorB,
                                            ToggleButton = List_WheelColor[i].ToggleButton
                                        };
                                        item_StyleSetting.Color.Add(temp);
                                    }
                                    item_StyleSetting.Speed = (int)Enum_LightSpeed.Medium;
                                    item_StyleSetting.Direction = (int)Enum_Direction.Clockwise;
                                    break;
                                }
                            //Index 6
                            case EnumStyle.BouncyBall:
                                {
                                    // BouncyBall gets a single colour. Its speed and direction are
                                    // left at the StyleSetting defaults.
                                    item_StyleSetting.RGBMode = true;
                                    List<ColorSetting> List_BouncyBallColor = new List<ColorSetting>
                                    {
                                        new(){ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true}
                                    };

                                    item_StyleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < List_BouncyBallColor.Count; i++)
                                    {
                                        ColorSetting temp = new ColorSetting
                                        {
                                            ColorR = List_BouncyBallColor[i].ColorR,
                                            ColorG = List_BouncyBallColor[i].ColorG,
                                            ColorB = List_BouncyBallColor[i].ColorB,
                                            ToggleButton = List_BouncyBallColor[i].ToggleButton
                                        };
                                        item_StyleSetting.Color.Add(temp);
                                    }
                                    break;
                                }
                            //Index 7
                            case EnumStyle.Customize:
                                // Customize gets its own per-zone key settings and a set of
                                // per-style templates. Its selected style index is Wave, value 4.
                                item_StyleSetting.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    Cust_StyleSelectedIndex = (int)Enum_RadioButton_LED_Style.Wave,
                                    List_KeySetting = new List<Class_KeySetting>(),
                                    List_StyleItem = new List<Class_StyleItem>()
                                };
                                // Adds one key setting per entry of List_KB_Button_26Zone, so this
                                // block adds none if List_KB_Button_Init has not run.
                                for (int i = 0; i < List_KB_Button_26Zone.Count; i++)
                                {
                                    // Every zone starts as a Wave at speed 4.0, with centre 0,0,
                                    // wave length 1.0, mode 1 and direction 1. Of its seven
                                    // colours, all have ToggleButton true except the last.
                                    Class_KeySetting item_Class_KeySetting = new Class_KeySetting
                                    {
                                        index = i,
                                        KeyIndex = Convert.ToByte(List_KB_Button_26Zone[i].Uid),
                                        LEDStyle = EnumStyle.Wave,
                                        LightSpeed = 4.0,
                                        Center_X = 0.0,
                                        Center_Y = 0.0,
                                        WaveLenth = 1.0,
                                        WaveMode = 1,
                                        WaveDirection = 1,
                                        Group = 0,
                                        ColorBall_RGB = new List<ColorSetting>
                                        {
                                            new(){ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true},
                                            new(){ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true},
                                            new(){ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true},
                                            new(){ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true},
                                            new(){ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true},
                                            new(){ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true},
                                            new(){ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false},
                                        }
                                    };

                                    // 26区键盘特殊设定 Zone13-26
                                    if (Convert.ToInt32(List_KB_Button_26Zone[i].Uid) >= 13)
                                    {
                                        // Uid "12" keeps direction 1 and Uid "13" gets 0, which
                                        // splits the 26 zones into two runs of 13 with opposite
                                        // default directions.
                                        item_Class_KeySetting.WaveDirection = 0;
                                    }

                                    item_StyleSetting.Device_Customized_Setting.List_KeySetting.Add(item_Class_KeySetting);
                                }

                                // Builds one style template for each Enum_ComboBox_LED_Style
                                // value, in enum order from Off through Dance, parsing each name
                                // into EnumStyle.
                                foreach (Enum_ComboBox_LED_Style _enumStyle in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                {
                                    Class_StyleItem item_StyleItem = new Class_StyleItem();
                                    item_StyleItem.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), _enumStyle.ToString());
                                    switch (item_StyleItem.Style)
                                    {
                                        //Index 0
                                        case EnumStyle.Off:
                                            // Off carries no colours or parameters.
                                            item_StyleItem.Style = EnumStyle.Off;
                                            break;
                                        //Index 1
                                        case EnumStyle.Steady:
                                            // The Steady template has one colour, 255,255,255,
                                            // with ToggleButton set.
                                            List<ColorSetting> list_steady_color = new List<ColorSetting>
                                            {
                                                new ColorSetting {ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true}
                                            };
                                            List<ColorSetting> list_steady_color_result = new List<ColorSetting>();
                                            // Convert.ToByte succeeds here because every template
                                            // colour component is within 0 to 255.
                                            for (int i = 0; i < list_steady_color.Count; i++)
                                            {
                                                ColorSetting item_ColorSetting = new ColorSetting
                                                {
                                                    ColorR = Convert.ToByte(list_steady_color[i].ColorR),
                                                    ColorG = Convert.ToByte(list_steady_color[i].ColorG),
                                                    ColorB = Convert.ToByte(list_steady_color[i].ColorB),
                                                    ToggleButton = list_steady_color[i].ToggleButton
                                                };
                                                list_steady_color_result.Add(item_ColorSetting);
                                            }
                                            item_StyleItem.ColorBall_RGB = list_steady_color_result;
                                            break;
                                        //Index 2
                                        case EnumStyle.Breath:
                                            {
                                                // The Breath template has four colours, only the
                                                // first two with ToggleButton true, and LightSpeed
                                                // 8.
                                                List<ColorSetting> list_breath_color = new List<ColorSetting>
                                                {
                                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 255, ColorG = 185, ColorB = 15, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                                };
                                                List<ColorSetting> list_breath_color_result = new List<ColorSetting>();
                                                for (int i = 0; i < list_breath_color.Count; i++)
                                                {
                                                    ColorSetting item_ColorSetting = new ColorSetting
                                                    {
                                                        ColorR = Convert.ToByte(list_breath_color[i].ColorR),
                                                        ColorG = Convert.ToByte(list_breath_color[i].ColorG),
                                                        ColorB = Convert.ToByte(list_breath_color[i].ColorB),
                                                        ToggleButton = list_breath_color[i].ToggleButton
                                                    };
                                                    list_breath_color_result.Add(item_ColorSetting);
                                                }
                                                item_StyleItem.ColorBall_RGB = list_breath_color_result;
                                                item_StyleItem.LightSpeed = 8;
                                                break;
                                            }
                                        //Index 3
                                        case EnumStyle.ColorCycle:
                                            {
                                                item_StyleItem.Style = EnumStyle.ColorCycle;
                                                // The ColorCycle template has seven colours, the
                                                // last with ToggleButton false, and LightSpeed 8.
                                                List<ColorSetting> list_colorcycle_color = new List<ColorSetting>
                                                {
                                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false }
                                                };
                                                List<ColorSetting> list_colorcycle_color_result = new List<ColorSetting>();
                                                for (int i = 0; i < list_colorcycle_color.Count; i++)
                                                {
                                                    ColorSetting item_ColorSetting = new ColorSetting
                                                    {
                                                        ColorR = Convert.ToByte(list_colorcycle_color[i].ColorR),
                                                        ColorG = Convert.ToByte(list_colorcycle_color[i].ColorG),
                                                        ColorB = Convert.ToByte(list_colorcycle_color[i].ColorB),
                                                        ToggleButton = list_colorcycle_color[i].ToggleButton
                                                    };
                                                    list_colorcycle_color_result.Add(item_ColorSetting);
                                                }
                                                item_StyleItem.ColorBall_RGB = list_colorcycle_color_result;
                                                item_StyleItem.LightSpeed = 8;
                                                break;
                                            }
                                        //Index 4
                                        case EnumStyle.Wave:
                                            {
                                                item_StyleItem.Style = EnumStyle.Wave;
                                                // The Wave template uses the same seven colours as
                                                // ColorCycle, with LightSpeed 4.0, wave length 1.0,
                                                // mode 0 and direction 1. The per-zone key settings
                                                // above use mode 1 instead.
                                                List<ColorSetting> list_wave_color = new List<ColorSetting>
                                                {
                                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true },
                                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = false}
                                                };
                                                List<ColorSetting> list_wave_color_result = new List<ColorSetting>();
                                                for (int i = 0; i < list_wave_color.Count; i++)
                                                {
                                                    ColorSetting item_ColorSetting = new ColorSetting
                                                    {
                                                        ColorR = Convert.ToByte(list_wave_color[i].ColorR),
                                                        ColorG = Convert.ToByte(list_wave_color[i].ColorG),
                                                        ColorB = Convert.ToByte(list_wave_color[i].ColorB),
                                                        ToggleButton = list_wave_color[i].ToggleButton
                                                    };
                                                    list_wave_color_result.Add(item_ColorSetting);
                                                }
                                                item_StyleItem.ColorBall_RGB = list_wave_color_result;
                                                item_StyleItem.LightSpeed = 4.0;
                                                item_StyleItem.WaveLenth = 1.0;
                                                item_StyleItem.WaveMode = 0;
                                                item_StyleItem.WaveDirection = 1;
                                                break;
                                            }
                                        //Index 5
                                        case EnumStyle.Dance:
                                            // The Dance template sets only LightSpeed, to 1.
                                            item_StyleItem.Style = EnumStyle.Dance;
                                            item_StyleItem.LightSpeed = 1;
                                            break;
                                    }
                                    item_StyleSetting.Device_Customized_Setting.List_StyleItem.Add(item_StyleItem);
                                }
                                break;
                            // Off adds nothing beyond the base fields set when the StyleSetting
                            // was created.
                            case EnumStyle.Off:
                                break;
                        }

                        /* 以上依 casae 对初始参数 赋值; 填入 List_StyleSetting */
                        DataCenter.CurrentList_StyleSetting.Add(item_StyleSetting);
                        // Index advances for every style, whether a case handled it or not, so
                        // StyleIndex always equals the style's position in CurrentPartItem.Style.
                        Index++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the file name from the current stack frame, the method name and the full
                // exception text. The exception is not rethrown, so callers cannot tell that setup
                // ended early.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
