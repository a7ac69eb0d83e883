/*
 * Builds the first-run lighting profile for a device that can be reached either by its wired ID or
 * by a wireless ID, and picks which of the two is current. DeviceID checks a simulation string in
 * the registry, and IsDongle is derived from it. List_Profile_Init uses DeviceID as the device
 * name and profile key, and when no profile exists it fills DataCenter's shared lists with one
 * StyleSetting per entry of DataCenter.CurrentPartItem.Style, giving Steady, Breath and ColorCycle
 * their own defaults. Exceptions inside it are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UC_Mystic_Light
{
    public class Class_VERSA_300_WIRELESS_8K : HID_Base
    {
        /// <summary>
        /// Re-evaluated on every read: if the LED/SSimulationData registry string contains
        /// DeviceID_Wired the wired ID is returned, otherwise the wireless one, so an empty string
        /// selects wireless.
        /// </summary>
        internal static string DeviceID
        {
            get
            {
                bool flag = MainData.GetRegKey("LED", "SSimulationData").IndexOf(Class_VERSA_300_WIRELESS_8K.DeviceID_Wired) > -1;
                string result;
                if (flag)
                {
                    result = Class_VERSA_300_WIRELESS_8K.DeviceID_Wired;
                }
                else
                {
                    result = Class_VERSA_300_WIRELESS_8K.DeviceID_Wireless;
                }
                return result;
            }
        }

        /// <summary>
        /// Instance flag, false by default; no member of this class sets it.
        /// </summary>
        public bool IsCharging;

        /// <summary>
        /// True exactly when DeviceID resolves to DeviceID_Wireless, which is every case where the
        /// simulation string lacks DeviceID_Wired.
        /// </summary>
        public static bool IsDongle
        {
            get
            {
                bool flag = Class_VERSA_300_WIRELESS_8K.DeviceID == Class_VERSA_300_WIRELESS_8K.DeviceID_Wireless;
                return flag;
            }
        }

        /// <summary>
        /// 如果是第一次開啟軟體的基本設定項目
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                DataCenter.CurrentMainDeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID;
                bool flag = DataCenter.CurrentProfileFunction == null;
                if (flag)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }
                bool flag2 = DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(Class_VERSA_300_WIRELESS_8K.DeviceID);
                if (!flag2)
                {
                    bool flag3 = DataCenter.CurrentList_DeviceSetting == null;
                    if (flag3)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }
                    // A new DeviceSetting carries only DeviceName here, and none is added when a
                    // current DeviceSetting already exists.
                    bool flag4 = DataCenter.CurrentDeviceSetting == null;
                    if (flag4)
                    {
                        DeviceSetting hasdata = new DeviceSetting
                        {
                            DeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(hasdata);
                    }
                    // These two lines run whether or not a DeviceSetting was just added, so the
                    // style list is always rebuilt from empty and the current style points at
                    // ColorCycle; FindIndex gives -1 if ColorCycle is not in the list.
                    DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex((EnumStyle x) => x == EnumStyle.ColorCycle);
                    DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    int j = 0;
                    foreach (EnumStyle val in DataCenter.CurrentPartItem.Style)
                    {
                        // Each style starts with LEDEffect on, Brightness 3 and StyleIndex equal
                        // to its position; for Style [Off, Steady, ColorCycle] the indexes are 0,
                        // 1, 2 and CurrentStyleIndex becomes 2.
                        StyleSetting styleSetting = new StyleSetting
                        {
                            StyleIndex = j,
                            Style = val,
                            LEDEffect = true,
                            Brightness = 3
                        };
                        switch (val)
                        {
                            case EnumStyle.Steady:
                            {
                                styleSetting.RGBMode = false;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                break;
                            }
                            case EnumStyle.Breath:
                            {
                                styleSetting.RGBMode = false;
                                // Steady and Breath both get one color entry R=0xff, G=0, B=0
                                // copied into a fresh list, with RGBMode off; only Breath also
                                // gets Speed 2.
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                break;
                            }
                            // ColorCycle gets no color list, only RGBMode on and Speed 2. Off and
                            // any style without a case, such as Wave or Radar, keep just the base
                            // values.
                            case EnumStyle.ColorCycle:
                                styleSetting.RGBMode = true;
                                styleSetting.Speed = 2;
                                break;
                            case EnumStyle.Off:
                                break;
                        }
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the source file name from the current stack frame, the method name and the
                // full exception text; a missing file name gives an empty start to the message.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        internal static string MKTName = "VERSA_300_WIRELESS_8K";

        public static string FW_Version = string.Empty;

        /// <summary>
        /// Starts at byte.MaxValue (255); no member of this class updates it.
        /// </summary>
        public byte Battery_cur = byte.MaxValue;

        public int Timesleep = 10;

        internal const string DeviceID_Wired = "VID_0DB0&PID_8BA3";

        internal const string DeviceID_Wireless = "VID_0DB0&PID_E77E";

        /// <summary>
        /// ushort vendor and product pairs for the two connection IDs; both vendor values are
        /// equal.
        /// </summary>
        public const ushort VID_Device = 3504;

        public const ushort PID_Device = 35747;

        public const ushort VID_Device_Dongle = 3504;

        public const ushort PID_Device_Dongle = 59262;

        /// <summary>
        /// These three start as empty strings; no member of this class assigns them.
        /// </summary>
        public static string MouseVersion = "";

        public static string DongleVersion = "";

        public static string ModelType = "";

        /// <summary>
        /// Underlying type byte, numbered from Off = 0 to Radar = 7 in declaration order.
        /// List_Profile_Init does not read it; its defaults come from CurrentPartItem.Style
        /// instead.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off,
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Reactive,
            Dance,
            Radar
        }
    }
}
