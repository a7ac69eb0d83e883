/*
 * Detects which of six supported HID lighting controllers is attached and then talks to it through
 * 64-byte feature reports, one report for each command. IsDeviceConnected must run first, because
 * it fixes the VID/PID pair that Init opens and the DeviceID string that List_Profile_Init uses as
 * the profile key. Most commands open the device, send a report, read one back and close it.
 * Set_SelectedKey and Set_StartAllSyncInit leave the handle open for a later Set_KeyEffect,
 * Set_KeyEffect_Off or Set_AllSyncRGB, which write without opening and then close.
 * List_Profile_Init builds the default style settings in DataCenter when no stored profile exists
 * for the detected device.
 */
using PelravelHid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The device handle is static, so every instance shares one open device, while each instance
    /// has its own OutData and InData buffers.
    /// </summary>
    public class Class_4Zone
    {
        #region DeviceID

        /// <summary>
        /// Each string matches the numeric VID/PID pair of the same suffix below. Whichever string
        /// IsDeviceConnected selects becomes the key for profile lookup and for per-device
        /// defaults.
        /// </summary>
        public const string DeviceID_1601 = "VID_1462&PID_1601";
        public const string DeviceID_1602 = "VID_0DB0&PID_1602";
        public const string DeviceID_1604 = "VID_0DB0&PID_1604";
        public const string DeviceID_1606 = "VID_0DB0&PID_1606";
        public const string DeviceID_1608 = "VID_0DB0&PID_1608";
        public const string DeviceID_2633 = "VID_0DB0&PID_2633";
        #endregion

        /// <summary>
        /// These numeric pairs are what the HID library is probed and opened with. The 1601 pair
        /// has a different vendor value from the other five.
        /// </summary>
        internal const ushort VID_APROM_1601 = 0x1462; 
        internal const ushort PID_APROM_1601 = 0x1601;
        internal const ushort VID_APROM_1602 = 0x0DB0;
        internal const ushort PID_APROM_1602 = 0x1602;
        internal const ushort VID_APROM_1604 = 0x0DB0;
        internal const ushort PID_APROM_1604 = 0x1604;
        internal const ushort VID_APROM_1606 = 0x0DB0;
        internal const ushort PID_APROM_1606 = 0x1606;
        internal const ushort VID_APROM_1608 = 0x0DB0;
        internal const ushort PID_APROM_1608 = 0x1608;
        internal const ushort VID_APROM_2633 = 0x0DB0;
        internal const ushort PID_APROM_2633 = 0x2633;


        #region BASIC
        // Basic Feature Report
        // byte 0: Report ID
        // byte 1: CMD

        private enum CMD : byte // byte1
        {
            /// <summary>
            /// Byte 0 holds the report ID: 1 for reads and basic requests, 2 for lighting writes.
            /// Byte 1 holds the command, so values shared between byte0_ and byte1_ members don't
            /// clash.
            /// </summary>
            byte0_Basic = 0x01, byte0_ReportID = 0x02,
            byte1_SelectedKey = 0x01, byte1_KeySetting = 0x02, byte1_StartAllSunc = 0x03, byte1_SetAllSyncRGB = 0x04,
            byte1_GetLanguage = 0xA0, byte1_SetBrightness = 0xB0, byte1_GetBrightness = 0xB1, byte1_ResetMCU = 0xFF
        }

        /// <summary>
        /// Set_KeyEffect packs a block as four consecutive bytes in the order Position, R, G, B.
        /// </summary>
        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Language stays Error until GetLanguage has run, and GetLanguage itself never stores
        /// Error.
        /// </summary>
        public enum EnumLanguage { Error = 0, US = 1, JP = 2 }

        /// <summary>
        /// Starts as the 1601 string and is replaced by the first model that IsDeviceConnected
        /// finds.
        /// </summary>
        public static string DeviceID = DeviceID_1601;

        /// <summary>
        /// IntPtr.Zero means no device is open; CloseDevice resets the handle to Zero only after a
        /// successful close.
        /// </summary>
        private static IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Init opens the device with this pair. Until IsDeviceConnected finds another model, it
        /// keeps the 1601 values.
        /// </summary>
        private static ushort VID_APROM = VID_APROM_1601;
        private static ushort PID_APROM = PID_APROM_1601;

        /// <summary>
        /// Both buffers are cleared and refilled before every request, and the full 64 bytes are
        /// always passed to SetFeature and GetFeature.
        /// </summary>
        byte[] OutData = new byte[64];
        byte[] InData = new byte[64];
        /// <summary>
        /// One byte per entry. Set_SelectedKey copies all 32 into report bytes 2 to 33, and
        /// Set_All_SelectedKey fills every entry with 0xFF.
        /// </summary>
        public static byte[] Selected_Key = new byte[32]; // Button LED
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// Probes the models in a fixed order and stops at the first with a count above zero, so if
        /// several are attached the earliest in the list wins. On a hit it also records that
        /// model's VID, PID and DeviceID.
        /// </summary>
        public static bool IsDeviceConnected()
        {
            int dev = 0;
            try 
            {
                // Each probe overwrites dev. With no match the method ends with the count from the
                // last probe, the 2633 pair.
                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_1601, PID_APROM_1601, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_1601;
                    PID_APROM = PID_APROM_1601;
                    DeviceID = DeviceID_1601;
                    return dev > 0;
                }

                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_1602, PID_APROM_1602, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_1602;
                    PID_APROM = PID_APROM_1602;
                    DeviceID = DeviceID_1602;
                    return dev > 0;
                }

                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_1604, PID_APROM_1604, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_1604;
                    PID_APROM = PID_APROM_1604;
                    DeviceID = DeviceID_1604;
                    return dev > 0;
                }

                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_1606, PID_APROM_1606, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_1606;
                    PID_APROM = PID_APROM_1606;
                    DeviceID = DeviceID_1606;
                    return dev > 0;
                }

                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_1608, PID_APROM_1608, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_1608;
                    PID_APROM = PID_APROM_1608;
                    DeviceID = DeviceID_1608;
                    return dev > 0;
                }

                dev = HID_Basic.IsDeviceConnect_Number(VID_APROM_2633, PID_APROM_2633, 0x00, 0x00);
                if (dev > 0)
                {
                    VID_APROM = VID_APROM_2633;
                    PID_APROM = PID_APROM_2633;
                    DeviceID = DeviceID_2633;
                    return dev > 0;
                }
            }
            catch (Exception) { }

            // If a probe throws, the exception is swallowed and the result uses whatever dev held
            // from the last probe that finished, 0 if none did; the stored VID/PID is left
            // unchanged.
            return dev > 0;
        }

        /// <summary>
        /// Opens the device chosen by IsDeviceConnected, using report ID 1, and stores the handle
        /// in the shared static field. It returns false when the library hands back IntPtr.Zero,
        /// but every caller shown ignores the result.
        /// </summary>
        private bool Init()
        {
            device = HID_Basic.openMyDevice(VID_APROM, PID_APROM, 0x00, 0x00, (byte)CMD.byte0_Basic);
            if(device != IntPtr.Zero)
                return true;
            return false;
        }

        /// <summary>
        /// Returns false with no open handle, when the library reports anything but 1, or on an
        /// exception. In those cases the handle field is kept as it was.
        /// </summary>
        private bool CloseDevice()
        {
            try
            {
                if (device == IntPtr.Zero) return false;
                int result = HID_Basic.CloseDevice(device);
                if (result == 1)
                {
                    device = IntPtr.Zero;
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0x91 with sub-byte 1 in report 1, then reads report 1 into InData. The
        /// reply is left in the buffer and not parsed here.
        /// </summary>
        private void Get_FWVer()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_Basic;
                OutData[1] = (byte)0x91;
                OutData[2] = (byte)0x01; //Get ver.

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch(Exception) { }

            CloseDevice();
        }

        /// <summary>
        /// Asks the device for its keyboard language in report 1 and reads byte 2 of the reply.
        /// Language ends up US in every case except a reply of 2.
        /// </summary>
        public void GetLanguage()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_Basic;
                OutData[1] = (byte)CMD.byte1_GetLanguage;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));

                // The byte is compared as an uppercase hex string, so 0x01 gives "1" and 0x02
                // gives "2". A value such as 0x10 gives "10" and falls to the US default.
                switch(InData[2].ToString("X"))
                {
                    case "1": Language = EnumLanguage.US; break;
                    case "2": Language = EnumLanguage.JP; break;
                    default: Language = EnumLanguage.US; break;
                }    
            }
            catch (Exception)
            {
                // A failure in the exchange also leaves the language set to US rather than Error.
                Language = EnumLanguage.US;
            }

            CloseDevice();
        }
        #endregion

        #region Button_4Zone
        /// <summary>
        /// Holds one entry per lighting zone, and its count decides how many per-zone combo
        /// settings List_Profile_Init creates.
        /// </summary>
        internal static List<KB_Button_4Zone> List_KB_Button_4Zone = new List<KB_Button_4Zone>();
        public static List<System.Windows.Shapes.Path> List_4Zone_Path = new List<System.Windows.Shapes.Path>();

        internal class KB_Button_4Zone
        {
            internal string Name { get; set; }
            internal string Tag { get; set; }
        }

        /// <summary>
        /// Rebuilds the four zone entries. Each Tag is the zero-based zone index as a string. Call
        /// this before List_Profile_Init, or the Customize defaults get no zones.
        /// </summary>
        public void List_KB_Button_Init()
        {
            List_KB_Button_4Zone.Clear();
            List_KB_Button_4Zone.Add(new KB_Button_4Zone { Name = "Path_Zone1", Tag = "0" });
            List_KB_Button_4Zone.Add(new KB_Button_4Zone { Name = "Path_Zone2", Tag = "1" });
            List_KB_Button_4Zone.Add(new KB_Button_4Zone { Name = "Path_Zone3", Tag = "2" });
            List_KB_Button_4Zone.Add(new KB_Button_4Zone { Name = "Path_Zone4", Tag = "3" });
        }

        /// <summary>
        /// Zero-based style codes in which Off is 0x05, unlike Enum_LED_Effect_CMD where Off is
        /// 0x00.
        /// </summary>
        public enum Enum_Button_LED_Style : byte
        {
            Steady = 0x00,
            Breath = 0x01,
            ColorCycle = 0x02,
            Wave = 0x03,
            Customize = 0x04,
            Off = 0x05
        }

        /// <summary>
        /// The member names must match EnumStyle names, because List_Profile_Init maps them with
        /// Enum.Parse. Their numeric order sets the item order in each combo, so index 2 is Breath.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03
        }

        public enum Enum_RadioButton_ColorSetting : int
        {
            Rainbow = 0x00,
            Customized = 0x01
        }

        public enum Enum_Direction : int
        {
            Up = 0x00,
            Down = 0x01,
            Left = 0x02,
            Right = 0x03
        }

        #endregion

        #region Profile
        /// <summary>
        /// Index, selection and style position for one zone, together with its list of style
        /// parameter sets.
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
        /// One style's parameter set, with fields matching the parameters of Set_KeyEffect.
        /// </summary>
        public class StyleItem
        {
            public EnumStyle Style { get; set; }

            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double Center_X { get; set; }
            public double Center_Y { get; set; }
            public double WaveLenth { get; set; }

            public byte WaveMode { get; set; }
            public byte WaveDirection { get; set; }

            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }

        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }

            public bool ToggleButton { get; set; }
        }

        public static List<List<ZoneItem>> List_Profile_4Zone = new List<List<ZoneItem>>();

        /// <summary>
        /// Fills DataCenter with default style settings for the detected device, but only when
        /// CheckProfile_noLoadProfile reports no stored profile for DeviceID. Any exception is
        /// caught and written to the error log, leaving whatever was built so far.
        /// </summary>
        public void List_Profile_Init()
        {
            try
            {
                // Ties DataCenter to the model picked by IsDeviceConnected, so that method should
                // run first.
                DataCenter.CurrentMainDeviceName = DeviceID;

                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                // A stored profile for this device skips all default building below.
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID))
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }

                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        // The selected style defaults to Wave's position in the part's style list;
                        // List.FindIndex gives -1 if Wave is absent.
                        DeviceSetting deviceSetting = new DeviceSetting()
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave), // Default Wave
                            StyleData = new List<StyleSetting>()
                        };

                        DataCenter.CurrentList_DeviceSetting.Add(deviceSetting);
                    }
                    else
                    {
                        // With an existing device setting, only the style index is reset and the
                        // style list replaced with a new empty one.
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave); // Default Wave
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }

                    #region StyleSetting
                    // Clear runs on whatever list is current, so the defaults below replace any
                    // earlier entries.
                    DataCenter.CurrentList_StyleSetting.Clear();
                    // StyleIndex follows the order of CurrentPartItem.Style, counting every style
                    // including ones with no defaults.
                    int iStyleIndex = 0;
                    foreach (EnumStyle Style in DataCenter.CurrentPartItem.Style)
                    {
                        StyleSetting styleSetting = new StyleSetting
                        {
                            StyleIndex = iStyleIndex,
                            Style = Style,
                            LEDEffect = true
                        };

                        // Each style gets its own default colors and speed. Off and any style not
                        // listed keep only the index, style and LEDEffect fields.
                        switch (Style)
                        {
                            case EnumStyle.Steady:
                                styleSetting.RGBMode = true;

                                List<ColorSetting> list_Color_Steady = new List<ColorSetting>
                                {
                                    new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = true }
                                };

                                // The loop copies each default into a new ColorSetting, so the
                                // stored settings don't share objects with the temporary lists.
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < list_Color_Steady.Count; i++)
                                {
                                    ColorSetting data_color = new ColorSetting
                                    {
                                        ColorR = list_Color_Steady[i].ColorR,
                                        ColorG = list_Color_Steady[i].ColorG,
                                        ColorB = list_Color_Steady[i].ColorB,
                                        ToggleButton = list_Color_Steady[i].ToggleButton
                                    };

                                    styleSetting.Color.Add(data_color);
                                }
                                break;
                            case EnumStyle.Breath:
                                styleSetting.RGBMode = true;

                                List<ColorSetting> list_Color_Breath = new List<ColorSetting>
                                {
                                    new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x80, ToggleButton = true },
                                    new ColorSetting() { ColorR = 0xFF, ColorG = 0xB9, ColorB = 0x0F, ToggleButton = true }
                                };

                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < list_Color_Breath.Count; i++)
                                {
                                    ColorSetting data_color = new ColorSetting
                                    {
                                        ColorR = list_Color_Breath[i].ColorR,
                                        ColorG = list_Color_Breath[i].ColorG,
                                        ColorB = list_Color_Breath[i].ColorB,
                                        ToggleButton = list_Color_Breath[i].ToggleButton
                                    };

                                    styleSetting.Color.Add(data_color);
                                }

                                // Breath has two default colors and speed 1.
                                styleSetting.Speed = 1;
                                break;
                            case EnumStyle.ColorCycle:
                                styleSetting.RGBMode = true;

                                styleSetting.Speed = 1;
                                break;
                            case EnumStyle.Wave:
                                styleSetting.RGBMode = true;

                                List<ColorSetting> list_Color = new List<ColorSetting>();
                                // The 1606 model gets its own four default wave colors; every
                                // other model uses the second table.
                                if (DeviceID == DeviceID_1606)
                                {
                                    list_Color = new List<ColorSetting>
                                    {
                                        new ColorSetting { ColorR = 0x80, ColorG = 0x00, ColorB = 0xFF, ToggleButton = true },
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0x80, ColorB = 0x00, ToggleButton = true },
                                        new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = true },
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0x40, ColorB = 0x40, ToggleButton = true }
                                    };
                                }
                                else
                                {
                                    list_Color = new List<ColorSetting>
                                    {
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00, ToggleButton = true },
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0x3C, ColorB = 0x3C, ToggleButton = true },
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0x96, ColorB = 0x96, ToggleButton = true },
                                        new ColorSetting { ColorR = 0xFF, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = true }
                                    };
                                }

                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < list_Color.Count; i++)
                                {
                                    ColorSetting data_color = new ColorSetting
                                    {
                                        ColorR = list_Color[i].ColorR,
                                        ColorG = list_Color[i].ColorG,
                                        ColorB = list_Color[i].ColorB,
                                        ToggleButton = list_Color[i].ToggleButton
                                    };

                                    styleSetting.Color.Add(data_color);
                                }

                                styleSetting.Speed = 1;
                                // Direction is stored as the raw value 2.
                                styleSetting.Direction = 2;
                                break;
                            // Customize starts with zone index 0, and the per-zone combo lists are
                            // built only when DataCenter has no existing combo list.
                            case EnumStyle.Customize:
                                styleSetting.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    // ComboBox
                                    ZoneIndex = 0
                                    };

                                if (DataCenter.CurrentList_Cust_Style_ComboBox == null)
                                {
                                    styleSetting.Device_Customized_Setting.List_Cust_Style_ComboBox = new List<Cust_Style_ComboBox>();
                                    // Builds one combo per entry in List_KB_Button_4Zone, which
                                    // gives four after List_KB_Button_Init.
                                    for (int iCombo = 0; iCombo < List_KB_Button_4Zone.Count; iCombo++)
                                    {
                                        // Selected index 2 points at the Breath item, because the
                                        // items follow Enum_ComboBox_LED_Style order: Off, Steady,
                                        // Breath, ColorCycle.
                                        var cb = new Cust_Style_ComboBox
                                        {
                                            Cust_StyleSelectedIndex = 2,
                                            List_StyleItem = new List<Customized_StyleItem>()
                                        };

                                        // Enum.GetValues returns the members sorted by value, so
                                        // each combo gets four items in the same order.
                                        foreach (Enum_ComboBox_LED_Style Cus_Style in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                        {
                                            var item = new Customized_StyleItem();
                                            // Maps by name. A name missing from EnumStyle makes
                                            // Enum.Parse throw, which aborts the whole method into
                                            // the logging catch.
                                            item.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), Cus_Style.ToString());

                                            switch (item.Style)
                                            {
                                                case EnumStyle.Steady: // Color
                                                    List<ColorSetting> zone_Color_Steady = new List<ColorSetting>
                                                    {
                                                        new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = true }
                                                    };

                                                    List<ColorSetting> Color_Temp = new List<ColorSetting>();
                                                    for (int i = 0; i < zone_Color_Steady.Count; i++)
                                                    {
                                                        ColorSetting data_color = new ColorSetting();
                                                        data_color.ColorR = Convert.ToByte(zone_Color_Steady[i].ColorR);
                                                        data_color.ColorG = Convert.ToByte(zone_Color_Steady[i].ColorG);
                                                        data_color.ColorB = Convert.ToByte(zone_Color_Steady[i].ColorB);
                                                        data_color.ToggleButton = zone_Color_Steady[i].ToggleButton;
                                                        Color_Temp.Add(data_color);
                                                    }
                                                    item.ColorBall_RGB = Color_Temp;
                                                    break;
                                                case EnumStyle.Breath:
                                                    List<ColorSetting> zone_Color_Breath = new List<ColorSetting>();
                                                    // Each zone gets four Breath colors, of which only
                                                    // the first two are toggled on. Only the first color
                                                    // differs by zone, and zones 0 and 3 use identical
                                                    // data.
                                                    switch (iCombo)
                                                    {
                                                        case 0:
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0xB9, ColorB = 0x0F, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            break;
                                                        case 1:
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x00, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0xB9, ColorB = 0x0F, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            break;
                                                        case 2:
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0x00, ColorB = 0xFF, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0xB9, ColorB = 0x0F, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            break;
                                                        case 3:
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0xFF, ColorG = 0xB9, ColorB = 0x0F, ToggleButton = true });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            zone_Color_Breath.Add(new ColorSetting { ColorR = 0x00, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false });
                                                            break;
                                                    }                                                    

                                                    List<ColorSetting> b_Temp = new List<ColorSetting>();
                                                    for (int i = 0; i < zone_Color_Breath.Count; i++)
                                                    {
                                                        ColorSetting data_color = new ColorSetting();
                                                        data_color.ColorR = Convert.ToByte(zone_Color_Breath[i].ColorR);
                                                        data_color.ColorG = Convert.ToByte(zone_Color_Breath[i].ColorG);
                                                        data_color.ColorB = Convert.ToByte(zone_Color_Breath[i].ColorB);
                                                        data_color.ToggleButton = zone_Color_Breath[i].ToggleButton;
                                                        b_Temp.Add(data_color);
                                                    }
                                                    item.ColorBall_RGB = b_Temp;
                                                    // LightSpeed 6 is set for Breath and ColorCycle
                                                    // items only; Steady and Off items keep the default
                                                    // of 0.
                                                    item.LightSpeed = 6;
                                                    break;
                                                case EnumStyle.ColorCycle:
                                                    // Seven cycle colors, the last toggled off.
                                                    List<ColorSetting> list_Color_Cycle = new List<ColorSetting>()
                                                    {
                                                        new ColorSetting() { ColorR = 0xFF, ColorG = 0, ColorB = 0, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0xFF, ColorG = 0xFF, ColorB = 0, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0, ColorG = 0xFF, ColorB = 0, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 0xFF, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0xFF, ColorG = 0, ColorB = 0xFF, ToggleButton = true },
                                                        new ColorSetting() { ColorR = 0, ColorG = 0xFF, ColorB = 0xFF, ToggleButton = false }
                                                    };

                                                    List<ColorSetting> c_Temp = new List<ColorSetting>();
                                                    for (int i = 0; i < list_Color_Cycle.Count; i++)
                                                    {
                                                        ColorSetting data_color = new ColorSetting();
                                                        data_color.ColorR = Convert.ToByte(list_Color_Cycle[i].ColorR);
                                                        data_color.ColorG = Convert.ToByte(list_Color_Cycle[i].ColorG);
                                                        data_color.ColorB = Convert.ToByte(list_Color_Cycle[i].ColorB);
                                                        data_color.ToggleButton = list_Color_Cycle[i].ToggleButton;
                                                        c_Temp.Add(data_color);
                                                    }
                                                    item.ColorBall_RGB = c_Temp;
                                                    item.LightSpeed = 6;
                                                    break;
                                                // The Off item carries no colors, so its
                                                // ColorBall_RGB stays unset.
                                                case EnumStyle.Off:
                                                    break;
                                            }

                                            cb.List_StyleItem.Add(item);
                                        }

                                        styleSetting.Device_Customized_Setting.List_Cust_Style_ComboBox.Add(cb);
                                    }
                                }
                                break;
                            case EnumStyle.Off:
                                break;
                            default:
                                break;
                        }

                        // The setting is appended even for styles with no defaults, so the list
                        // length equals the part's style count.
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);

                        iStyleIndex += 1;
                    }
                    #endregion
                }
            } 
            catch (Exception ex)
            {
                // The log line is built from the source file name in frame 0 of a new stack trace,
                // the method name and the full exception text.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion

        #region SelectedKey
        /// <summary>
        /// Marks every one of the 32 selection bytes with 0xFF and sends them. This leaves the
        /// device open for the next effect command.
        /// </summary>
        public void Set_All_SelectedKey()
        {
            Array.Clear(Selected_Key, 0, Selected_Key.Length);

            for (int i = 0; i < 32; i++)
            {
                Selected_Key[i] = 0xFF;
            }

            // Set_SelectedKey opens the device and doesn't close it.
            Set_SelectedKey();
        }

        /// <summary>
        /// Opens the device, sends the selection in report 2 with command 1 and reads report 1
        /// back. It leaves the handle open, so Set_KeyEffect or Set_KeyEffect_Off, which never call
        /// Init, can follow and close it.
        /// </summary>
        public void Set_SelectedKey()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_SelectedKey;
                // The 32 selection bytes fill report bytes 2 to 33, after the report ID and the
                // command.
                Array.Copy(Selected_Key, 0, OutData, 2, Selected_Key.Length);

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            } 
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// These values go into byte 2 of the key-setting report, so 0x00 turns the effect off, as
        /// Set_KeyEffect_Off sends.
        /// </summary>
        public enum Enum_LED_Effect_CMD : byte
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04
        }

        public enum Enum_LightSpeed : byte
        {
            Slow = 0x00,
            Medium = 0x01,
            Fast = 0x02
        }

        /// <summary>
        /// Written as byte 8 of the key-setting report.
        /// </summary>
        public enum Enum_LED_Mode_CMD : byte
        {
            Circular = 0x00,
            Horizontal = 0x01,
            Vertical = 0x02
        }

        /// <summary>
        /// Written as byte 9 of the key-setting report.
        /// </summary>
        public enum Enum_LED_Direction_CMD : byte
        {
            Inward = 0x00,
            Outward = 0x01
        }

        public enum Enum_Direction_InOut : byte
        {
            Inward = 0x00,
            Outward = 0x01
        }


        /// <summary>
        /// Builds a key-setting report and writes it to the handle opened earlier, normally by
        /// Set_SelectedKey, then reads report 1 and closes. Without an open handle the write goes
        /// to IntPtr.Zero, and any exception is swallowed, but the device is still closed.
        /// </summary>
        public void Set_KeyEffect(byte PerKey_Effect, double Slider_Period, double Point_Key_Center_X, double Point_Key_Center_Y, double Slider_WaveLength, byte WaveMode, byte WaveDirection, List<ColorBlock> list_Color)
        {
            try 
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = PerKey_Effect;
                // The period is rounded to one decimal, scaled by 100 and split little-endian: 5
                // becomes 500 = 0x01F4, so byte 3 is 0xF4 and byte 4 is 0x01.
                OutData[3] = (byte)(((UInt16)(Math.Round(Slider_Period, 1) * 100)) & 0xff); //Period (LowByte)
                OutData[4] = (byte)((((UInt16)(Math.Round(Slider_Period, 1) * 100)) >> 8) & 0xff); //Period (HighByte)
                // The centre coordinates are cast straight to byte, which drops any fraction: 2.7
                // becomes 2.
                OutData[5] = (byte)Point_Key_Center_X; 
                OutData[6] = (byte)Point_Key_Center_Y; 
                // The wavelength is rounded to one decimal and scaled by 10, so 1.5 is sent as 15.
                OutData[7] = (byte)(Math.Round(Slider_WaveLength, 1) * 10);
                OutData[8] = WaveMode;
                OutData[9] = WaveDirection;

                // Block i occupies bytes 10+4i to 13+4i, so four blocks fill bytes 10 to 25. The
                // buffer holds at most 13 blocks; a 14th indexes past byte 63, throws, and the
                // report is never sent.
                for (int i = 0; i < list_Color.Count; i++)
                {
                    OutData[10 + (i * 4)] = list_Color[i].Position;
                    OutData[11 + (i * 4)] = list_Color[i].R;
                    OutData[12 + (i * 4)] = list_Color[i].G;
                    OutData[13 + (i * 4)] = list_Color[i].B;
                }

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }

        /// <summary>
        /// Sends effect code 0 in report 2 to the keys already selected. Like Set_KeyEffect, it
        /// needs a handle left open by an earlier call, and it closes that handle.
        /// </summary>
        public void Set_KeyEffect_Off()
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = 0x00;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }

        /// <summary>
        /// Selects every key first, which opens the device, then sends effect 0 and closes.
        /// </summary>
        public void Set_AllKeys_Effect_Off()
        {
            Set_All_SelectedKey();
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_KeySetting;
                OutData[2] = 0x00;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }

        /// <summary>
        /// Sends the start-sync command in report 2 and leaves the handle open, so Set_AllSyncRGB
        /// can follow and send colors.
        /// </summary>
        public void Set_StartAllSyncInit()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_StartAllSunc;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Repeats one RGB triple four times in bytes 2 to 13; for example, i = 3 writes bytes 11,
        /// 12 and 13. It uses the handle left open by Set_StartAllSyncInit and then closes it.
        /// </summary>
        public void Set_AllSyncRGB(byte R, byte G, byte B)
        {
            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_SetAllSyncRGB;
                for (int i = 0; i < 4; i++)
                {
                    OutData[2 + (3 * i)] = R;
                    OutData[3 + (3 * i)] = G;
                    OutData[4 + (3 * i)] = B;
                }

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }


        #region Custom Style
        /// <summary>
        /// Selects every key, which opens the device, then sends a Wave effect through
        /// Set_KeyEffect, which closes it.
        /// </summary>
        public void Set_AllSync_Rainbow()
        {
            Set_All_SelectedKey();

            List<ColorBlock> list_Color_4Leds = new List<ColorBlock>();
            list_Color_4Leds.Clear();
            // Four color stops at positions 0, 33, 67 and 100. The first and last stops carry the
            // same RGB bytes.
            list_Color_4Leds.Insert(0, new ColorBlock { Position = 0, R = 0xFF, G = 0x00, B = 0x00 });
            list_Color_4Leds.Insert(1, new ColorBlock { Position = 33, R = 0x00, G = 0xFF, B = 0x00 });
            list_Color_4Leds.Insert(2, new ColorBlock { Position = 67, R = 0x00, G = 0x00, B = 0xFF });
            list_Color_4Leds.Insert(3, new ColorBlock { Position = 100, R = 0xFF, G = 0x00, B = 0x00 });

            // Sends Wave with period 5 (bytes 0xF4, 0x01), centre 0,0, wavelength 15, mode
            // Horizontal (1) and direction Outward (1).
            Set_KeyEffect((byte)Enum_LED_Effect_CMD.Wave, 5, 0, 0, 1.5, (byte)Enum_LED_Mode_CMD.Horizontal, (byte)Enum_LED_Direction_CMD.Outward, list_Color_4Leds);
        }
        #endregion

        #region Save & Cancel
        /// <summary>
        /// Opens the device, sends a two-byte command in report 2 with byte 1 taken from the CMD
        /// member used here, reads report 1 back and closes.
        /// </summary>
        public void KeyEffect_Save()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_GetLanguage;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }

        /// <summary>
        /// Follows the same open, send, read and close cycle as KeyEffect_Save, with a different
        /// byte 1.
        /// </summary>
        public void KeyEffect_Cancel()
        {
            Init();

            try
            {
                Array.Clear(OutData, 0, OutData.Length);
                OutData[0] = (byte)CMD.byte0_ReportID;
                OutData[1] = (byte)CMD.byte1_SetBrightness;

                HID_Basic.SetFeature(device, OutData, Convert.ToUInt64(OutData.Length));

                Array.Clear(InData, 0, InData.Length);
                InData[0] = (byte)CMD.byte0_Basic;
                HID_Basic.GetFeature(device, InData, Convert.ToUInt64(InData.Length));
            }
            catch (Exception) { }

            CloseDevice();
        }
        #endregion
    }
}
