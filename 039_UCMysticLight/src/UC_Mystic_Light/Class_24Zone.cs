/*
 * Drives a USB HID lighting controller with 24 zones by exchanging 64-byte feature reports through
 * HID_Basic. IsDeviceConnected probes two VID/PID pairs and stores the one it finds in static
 * fields, which Init later uses to open the handle. Each command method clears OutData, writes a
 * report ID and command byte plus its arguments, sends them with SetFeature, then reads a reply
 * into InData. Most methods open and close the device themselves. Set_SelectedKey, however, leaves
 * the handle open, and Set_KeyEffect and Set_KeyEffect_Off use it without opening it, so a zone
 * selection must come right before an effect call.
 */
using System;
using System.Collections.Generic;
using PelravelHid;
using System.Windows;

namespace UC_Mystic_Light
{
    public class Class_24Zone
    {
        /// <summary>
        /// Text form of the first supported device; IsDeviceConnected copies it into DeviceID when
        /// the matching numeric pair answers.
        /// </summary>
        public const string DeviceID_1603 = @"VID_1462&PID_1603";
        public const string DeviceID_1607 = @"VID_0DB0&PID_1607";

        /// <summary>
        /// Report ID and command bytes for the feature reports: byte 0 of OutData carries the
        /// report ID and byte 1 the command.
        /// </summary>
        enum CMD : byte
        {
            byte0_ReportID = 0x02,
            byte1_SelectedKey = 0x01,
            byte1_KeySetting = 0x02,
            byte1_StartAllSunc = 0x03,
            byte1_SetAllSyncRGB = 0x04,
            byte1_GetLanguage = 0xa0,
            byte1_ResetMCU = 0xff,
        }

        /// <summary>
        /// Set by IsDeviceConnected to the text form of whichever device was found. If neither
        /// device is found, it keeps its earlier value.
        /// </summary>
        public static string DeviceID = Class_24Zone.DeviceID_1603;
        /// <summary>
        /// One HID handle shared by every instance, because it is static. Init overwrites it, and
        /// CloseDevice resets it to IntPtr.Zero only after a successful close.
        /// </summary>
        static IntPtr device = IntPtr.Zero;
        /// <summary>
        /// 5218 and 5635 equal 0x1462 and 0x1603, the same values as in DeviceID_1603; keep the two
        /// forms in step.
        /// </summary>
        internal const ushort VID_APROM_1603 = 5218;
        internal const ushort PID_APROM_1603 = 5635;
        /// <summary>
        /// 3504 and 5639 equal 0x0DB0 and 0x1607, matching DeviceID_1607.
        /// </summary>
        internal const ushort VID_APROM_1607 = 3504;
        internal const ushort PID_APROM_1607 = 5639;
        /// <summary>
        /// The pair Init actually opens. It defaults to the 1603 device until IsDeviceConnected
        /// finds one of the two.
        /// </summary>
        internal static ushort VID_APROM = VID_APROM_1603;
        internal static ushort PID_APROM = PID_APROM_1603;
        /// <summary>
        /// Per-instance send and receive buffers, reused by every command, so two calls on one
        /// instance must not overlap.
        /// </summary>
        byte[] OutData = new byte[64];
        byte[] InData = new byte[64];

        /// <summary>
        /// Returns true when either device is attached, trying the 1603 pair before the 1607 pair.
        /// On the first hit it switches VID_APROM, PID_APROM and DeviceID to that device. Any
        /// exception from HID_Basic counts as not connected.
        /// </summary>
        public static bool IsDeviceConnected()
        {
            int NumOfDevices = 0;

            try
            {
                NumOfDevices = HID_Basic.IsDeviceConnect_Number(VID_APROM_1603, PID_APROM_1603, 0, 0);

                if (NumOfDevices > 0)
                {
                    VID_APROM = VID_APROM_1603;
                    PID_APROM = PID_APROM_1603;
                    Class_24Zone.DeviceID = Class_24Zone.DeviceID_1603;
                    return NumOfDevices > 0;
                }

                NumOfDevices = HID_Basic.IsDeviceConnect_Number(VID_APROM_1607, PID_APROM_1607, 0, 0);

                if (NumOfDevices > 0)
                {
                    VID_APROM = VID_APROM_1607;
                    PID_APROM = PID_APROM_1607;
                    Class_24Zone.DeviceID = Class_24Zone.DeviceID_1607;
                    return NumOfDevices > 0;
                }
            }
            catch (Exception ex) { return false; }

            return NumOfDevices > 0;
        }
        // ----------------------------------------------

        #region Arrangement Device 
        private bool CloseDevice()
        {
            try
            {
                // With no open handle there is nothing to close, and false is returned without
                // calling HID_Basic.
                if (device == IntPtr.Zero) { return false; }

                // Only a return value of 1 counts as a successful close; otherwise the handle is
                // kept and false is returned.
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
            catch (Exception ex) { return false; }
        }



        private bool Init()
        {
            try
            {
                // Opens the pair last chosen by IsDeviceConnected and stores the handle in the
                // shared static field. A zero handle means the open failed.
                device = HID_Basic.openMyDevice((UInt16)VID_APROM, (UInt16)PID_APROM, 0x00, 0x00, 1);
            }
            catch (Exception ex)
            {
                return false;
            }

            if (device == IntPtr.Zero)
            {
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// Sends command 0x91 with argument 1 on report ID 1 and reads a reply into InData, which
        /// this method then leaves unused. Errors are ignored, and the device is closed afterwards.
        /// </summary>
        private void Get_FWVer()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = 1;
                OutData[1] = 0x91;
                OutData[2] = 1;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }

            CloseDevice();

        }
        #endregion

        /// <summary>
        /// Stays Error until GetLanguage runs; after that call it is always US or JP.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// Asks the device for its language with command 0xa0 on report ID 1 and decodes reply byte
        /// 2.
        /// </summary>
        public void GetLanguage()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = 1;
                OutData[1] = (byte)CMD.byte1_GetLanguage;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                // The read uses report ID 1 here and in every other method, even when the write
                // used report ID 2.
                InData[0] = 1;

                HID_Basic.GetFeature(device, InData, (uint)InData.Length);

                // The byte is compared as upper-case hex text. For example, 0x01 gives "1" (US)
                // and 0x02 gives "2" (JP), while 0x12 gives "12" and falls to the default.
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
            catch (Exception ex)
            {
                // A failed exchange also falls back to US, so callers never see Error after this
                // method.
                Language = EnumLanguage.US;
            }

            CloseDevice();
        }



        public enum EnumLanguage
        {
            Error, US, JP
        }

        internal class KB_Button_24Zone
        {
            internal string Name { get; set; }
            internal string Uid { get; set; }
        }

        /// <summary>
        /// Reads the language from the device, which opens and closes it, then rebuilds the shared
        /// list of 24 zone entries. Uid runs from "1" to "24" and Name follows the same number.
        /// </summary>
        public void List_KB_Button_Init()
        {
            GetLanguage();

            // Clearing first keeps repeated calls from adding a second set of 24 entries to the
            // static list.
            List_KB_Button_24Zone.Clear();

            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone1", Uid = "1" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone2", Uid = "2" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone3", Uid = "3" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone4", Uid = "4" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone5", Uid = "5" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone6", Uid = "6" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone7", Uid = "7" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone8", Uid = "8" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone9", Uid = "9" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone10", Uid = "10" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone11", Uid = "11" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone12", Uid = "12" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone13", Uid = "13" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone14", Uid = "14" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone15", Uid = "15" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone16", Uid = "16" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone17", Uid = "17" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone18", Uid = "18" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone19", Uid = "19" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone20", Uid = "20" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone21", Uid = "21" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone22", Uid = "22" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone23", Uid = "23" });
            List_KB_Button_24Zone.Add(new KB_Button_24Zone { Name = "Path_Zone24", Uid = "24" });
        }

        internal static List<KB_Button_24Zone> List_KB_Button_24Zone = new List<KB_Button_24Zone>();

        /// <summary>
        /// Zone selection mask of 32 bytes, copied into OutData bytes 2 to 33 by Set_SelectedKey.
        /// </summary>
        public byte[] Selected_Key = new byte[32];

        /// <summary>
        /// Marks every zone as selected by setting all 32 mask bytes to 0xff, then sends the mask.
        /// </summary>
        public void Set_All_SelectedKey()
        {
            Array.Clear(Selected_Key, 0, Selected_Key.Length);

            for (int i = 0; i < 32; i++)
            {
                Selected_Key[i] = 0xff;
            }

            Set_SelectedKey();
        }

        /// <summary>
        /// Opens the device and sends the selection mask on report ID 2, command 0x01. The handle
        /// is deliberately left open so that the next Set_KeyEffect or Set_KeyEffect_Off, which
        /// never calls Init, can use it and close it.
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

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Effect codes written to byte 2 of a key-setting report; Off is 0 and BouncyBall is 7.
        /// </summary>
        public enum Enum_LED_Effect_CMD : byte
        {
            Off,
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Dance,
            Wheel,
            BouncyBall,
        }

        /// <summary>
        /// Two names share each value: CustomizedColor and PartScreen are 0, Rainbow and FullScreen
        /// are 1.
        /// </summary>
        public enum Enum_LED_Mode_CMD : byte
        {
            CustomizedColor,
            Rainbow, FullScreen = 1,
            PartScreen = 0,
        }

        /// <summary>
        /// Two names share each value: Inward and Clockwise are 0, Outward and Counterclockwise are
        /// 1.
        /// </summary>
        public enum Enum_LED_Direction_CMD : byte
        {
            Inward, Clockwise = 0,
            Outward, Counterclockwise = 1,
        }

        /// <summary>
        /// One colour stop: a position byte followed by R, G and B, packed as four consecutive
        /// report bytes.
        /// </summary>
        public class ColorBall
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Static effect settings shared across instances. None of the methods here read them;
        /// Set_KeyEffect takes its values as arguments instead.
        /// </summary>
        public static Enum_LED_Effect_CMD LED_Effect_CMD = Enum_LED_Effect_CMD.Dance;
        public static double LightSpeed_Value = 1;
        public static double KeyCenter_X_Value = 0;
        public static double KeyCenter_Y_Value = 0;
        public static double WaveLenth_Value = 1;
        public static byte WaveMode_Value = 0x01;
        public static byte WaveDirection_Value = 0x01;

        /// <summary>
        /// Builds the key-setting report (report ID 2, command 0x02) on the handle that
        /// Set_SelectedKey left open. The method closes that handle at the end.
        /// </summary>
        public void Set_KeyEffect(Enum_LED_Effect_CMD KeyEffect, double LightSpeed, double Key_CenterPoint_X, double Key_CenterPoint_Y, double WaveLength, byte WaveMode, byte WaveDirection, List<ColorBall> List_Color)
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = (byte)KeyEffect;
                // Speed is rounded to one decimal place, multiplied by 100 and sent low byte first
                // in bytes 3 and 4. For example, 5 becomes 500 = 0x01F4, giving byte 3 = 0xF4 and
                // byte 4 = 0x01.
                OutData[3] = (byte)((UInt16)(Math.Round(LightSpeed, 1)*100) & 0x00ff);
                OutData[4] = (byte)((UInt16)(Math.Round(LightSpeed, 1)*100)>> 8 & 0x00ff);
                // The centre coordinates are cast straight to byte, so any fractional part is
                // dropped.
                OutData[5] = (byte)Key_CenterPoint_X;
                OutData[6] = (byte)Key_CenterPoint_Y;
                // Wavelength is sent in tenths in one byte; for example, 1 becomes 10.
                OutData[7] = (byte)(Math.Round(WaveLength, 1) * 10);
                OutData[8] = WaveMode;
                OutData[9] = WaveDirection;

                // Colour stops occupy 4 bytes each from byte 10 onward, so at most 13 fit in 64
                // bytes. A 14th stop indexes past byte 63 and throws before SetFeature; the catch
                // swallows this, so nothing is sent, though the device is still closed.
                for (int i = 0; i < List_Color.Count; i++)
                {
                    OutData[10 + (i * 4)] = List_Color[i].Position;
                    OutData[11 + (i * 4)] = List_Color[i].R;
                    OutData[12 + (i * 4)] = List_Color[i].G;
                    OutData[13 + (i * 4)] = List_Color[i].B;
                }

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }

            CloseDevice();
        }

        /// <summary>
        /// Sends effect Off with every other parameter left at zero, on the handle opened earlier
        /// by Set_SelectedKey, then closes it.
        /// </summary>
        public void Set_KeyEffect_Off()
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = (byte)Enum_LED_Effect_CMD.Off;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }

            CloseDevice();
        }

        /// <summary>
        /// Selects all zones, which opens the device, then turns their effect off, which closes it
        /// again. This pairs the two halves of the open/close sequence.
        /// </summary>
        public void Set_All_KeyEffect_Off()
        {
            Set_All_SelectedKey();
            Set_KeyEffect_Off();
        }

        /// <summary>
        /// Sends command 0x03 with no arguments, opening and closing the device around it.
        /// </summary>
        public void Set_StartAllSyncInit()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_StartAllSunc;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }
            CloseDevice();
        }

        /// <summary>
        /// Sends one colour as R, G, B in bytes 2 to 4 under command 0x04, opening and closing the
        /// device around it.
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

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch (Exception ex)
            {

            }

            CloseDevice();
        }

        /// <summary>
        /// Selects all zones, then applies a Wave effect across seven stops from position 0 to 100,
        /// with red at both ends so the gradient wraps. It uses speed 5, wavelength 1, mode 1 and
        /// direction 1.
        /// </summary>
        public void Set_AllSync_Rainbow()
        {
            Set_All_SelectedKey();

            List<ColorBall> list_temp = new List<ColorBall>();

            list_temp.Insert(0, new ColorBall { Position = 0, R = 255, G = 0, B = 0 });
            list_temp.Insert(1, new ColorBall { Position = 16, R = 255, G = 255, B = 0 });
            list_temp.Insert(2, new ColorBall { Position = 32, R = 0, G = 255, B = 0 });
            list_temp.Insert(3, new ColorBall { Position = 48, R = 0, G = 255, B = 255 });
            list_temp.Insert(4, new ColorBall { Position = 64, R = 0, G = 0, B = 255 });
            list_temp.Insert(5, new ColorBall { Position = 80, R = 255, G = 0, B = 255 });
            list_temp.Insert(6, new ColorBall { Position = 100, R = 255, G = 0, B = 0 });

            Set_KeyEffect(Enum_LED_Effect_CMD.Wave, 5, 0, 0, 1, Convert.ToByte(Enum_LED_Mode_CMD.Rainbow), Convert.ToByte(Enum_LED_Direction_CMD.Outward), list_temp);
        }

        #region KeyEffect_Save / KeyEffect_Cancel

        /// <summary>
        /// Click on the "Save" button to save the current setting 
        /// </summary>
        public void KeyEffect_Save()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = 0xa0;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }

            CloseDevice();
        }

        /// <summary>
        /// Click on the "Cancel" button to cancel the setting that you changed
        /// </summary>
        public void KeyEffect_Cancel()
        {
            Init();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);

                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = 0xb0;

                HID_Basic.SetFeature(device, OutData, (uint)OutData.Length);

                Array.Clear(InData, 0, InData.Length);

                InData[0] = 1;
                HID_Basic.GetFeature(device, InData, (uint)InData.Length);
            }
            catch
            {

            }

            CloseDevice();
        }


        /// <summary>
        /// Uses the same order as Enum_LED_Effect_CMD for values 0 to 7, and adds Customize as 8.
        /// </summary>
        public enum Enum_RadioButton_LED_Style
        {
            Off,
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Dance,
            Wheel,
            BouncyBall,
            Customize
        }

        /// <summary>
        /// The first six effect values, 0 to 5, from Off to Dance.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off,
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Dance
        }

        public enum Enum_LightSpeed : byte
        {
            Slow, Medium, Fast,
        }

        public enum Enum_RadioButton_ColorSetting
        {
            Rainbow, Customized,
        }

        public enum Enum_Direction
        {
            Up, Down, Left, Right, Clockwise, Counterclockwise,
        }

        /// <summary>
        /// Static colour-stop lists shared by all instances; nothing in these methods fills or
        /// reads them.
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

        #endregion

        #region Create Profile
        /// <summary>
        /// Create Profile
        /// </summary>
        public static List<ProfileSetting> List_Profile_24Zone = new List<ProfileSetting>();

        #endregion
    }
}
