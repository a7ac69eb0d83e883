using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_VERSA_WIRELESS_MLG_EDITION_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VERSA_WIRELESS_MLG_EDITION_Customize : UserControl
    {
        /// <summary>
        /// Static, so it is read from Class_VERSA_WIRELESS_MLG_EDITION.DeviceID once, when the
        /// class is first used. It serves both as the INI section name for every profile value read
        /// below and as the key matched against MainDevice in MainData.List_PartItem.
        /// </summary>
        public static string MainDeviceName = Class_VERSA_WIRELESS_MLG_EDITION.DeviceID;
        /// <summary>
        /// Builds the XAML tree and then tries to show the device picture; the panel's data is not
        /// loaded here but in UI_Loaded.
        /// </summary>
        public UC_Panel_VERSA_WIRELESS_MLG_EDITION_Customize()
        {
            // Must run before the image is assigned, because Image_Device only exists once the
            // XAML has been loaded.
            InitializeComponent();
            try
            {
                // BeginInit and EndInit bracket the property setup so the bitmap is decoded once,
                // with every setting in place, when EndInit runs.
                BitmapImage DeviceImage = new BitmapImage();
                DeviceImage.BeginInit();
                // OnLoad makes the whole file be read during EndInit, so the image does not keep
                // the PNG file open after loading.
                DeviceImage.CacheOption = BitmapCacheOption.OnLoad;
                // The folder is built under the 32-bit Program Files folder and combined with the
                // fixed PNG name; if the file is absent or the path is bad, EndInit throws and the
                // empty catch below leaves Image_Device with no source.
                DeviceImage.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\ExampleVendor Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Mouse", "VERSA_WIRELESS_MLG_EDITION_Customize.png"));
                DeviceImage.EndInit();
                // Reached only when loading succeeded; any exception above skips this assignment
                // and the constructor still completes normally.
                Image_Device.Source = DeviceImage;
            }
            catch
            {
            }
        }

        #region Variable

        /// <summary>
        /// Starts at 5 and is reassigned by Advanced_Style_UI_Default according to the selected
        /// zone's style index: 0 gives 0, 1 gives 4, 2 gives 1, 3 gives 5, 4 gives 6, 5 gives 2 and
        /// 6 gives 3.
        /// </summary>
        public byte VERSA_WIRELESS_MLG_EDITION_Effect = 5;
        public double Slider_Period = 1;
        public double Slider_WaveLenth = 1;
        public List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock> list_Color = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock>();
        public List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock> list_Color_Zone1 = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock>();
        public List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock> list_Color_Zone2 = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock>();
        public List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock> list_Color_Zone3 = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBlock>();

        #endregion
        #region enum
        /// <summary>
        /// The byte values Rainbow = 0 and Customized = 1 are compared with the Tag of the
        /// colour-setting radio buttons for the Reactive and Radar layouts, so those Tags must stay
        /// 0 and 1 for the matching to work.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow,
            Customized
        }
        #endregion

        #region Function
        #region UI_Loaded

        /// <summary>
        /// BeginInvoke queues the lambda and returns at once, so none of the setup has happened
        /// when this method returns; the steps run later on the UI thread in the order written.
        /// </summary>
        public void UI_Loaded()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    // Both calls go to the device object before the model is built, so
                    // Array_ColorBall_Advanced_Init starts with whatever state they leave behind.
                    Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetProfileStyle_Customize();
                    Multimedia.List_VERSA_WIRELESS_MLG_EDITION();
                    // Must come before ComboBox_Zone_Init and Advanced_Style_UI_Default, which
                    // both index the profile list this call rebuilds.
                    Array_ColorBall_Advanced_Init();
                    // Passes the main window's current part index, which ComboBox_Zone_Init uses
                    // to pick the style names for the combo boxes.
                    ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
                    // Apply and Cancel are enabled here; their visibility is handled separately in
                    // Advanced_Style_UI_Default.
                    MainData.main_window.Button_Apply.IsEnabled = true;
                    MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;
                    // Runs last so the layout reflects the zone styles that ComboBox_Zone_Init
                    // just copied from the device.
                    Advanced_Style_UI_Default();
                })
                );
        }
        #endregion
        #region Array_ColorBall

        /// <summary>
        /// Rebuilds List_Profile_Zone with three profile entries, each holding one ZoneItem per
        /// entry of List_Zone_Path, and each ZoneItem holding one StyleItem per style. Colours come
        /// partly from the device's LED_Custom_Group and partly from the INI file, depending on the
        /// style. If no part item matches MainDeviceName, nothing is cleared or rebuilt and the old
        /// list stays as it was.
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {

            // The file name follows the current profile, e.g. profile 2 gives "Profile_2.cfg";
            // this one file supplies the INI values for all three profile slots built below.
            Class_INI Profile_Data = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            // FindIndex returns -1 when no part item has this main device, which the check below
            // turns into a no-op.
            int IndexMainDevice = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            if (IndexMainDevice > -1 && IndexMainDevice < MainData.List_PartItem.Count)
            {
                // Cleared only after a matching part was found, so a failed lookup keeps the
                // previous model intact.
                Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone.Clear();
                // Remote control is enabled before the per-group reads in the loop and disabled
                // again after all three profiles are built.
                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);

                // Three profile slots, filled in order so that List_Profile_Zone[0] holds profile
                // 1, matching the CurrentProfileIndex - 1 lookups used elsewhere.
                for (int profileindex = 0; profileindex < 3; profileindex++)
                {
                    List<Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem> list_ZoneItem = new List<Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem>();
                    // The zone count comes from List_Zone_Path, the shapes painted at the end of
                    // each pass; the device group index profileindex * 3 + i assumes at most three
                    // zones per profile, e.g. profile slot 1 and zone 2 give group 5.
                    for (int i = 0; i < Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path.Count; i++)
                    {
                        // Called for the same group index that the style cases below read from
                        // LED_Custom_Group, so each zone's device data is requested just before it
                        // is used.
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetLED_Customize_Data((byte)(profileindex * 3 + i));
                        Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem m_ZoneItem = new Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem();
                        {
                            m_ZoneItem.Index = i;
                            m_ZoneItem.ShowName = "Zone" + (i + 1).ToString();
                            // A zone is selected when its index, as text, equals the stored
                            // "Cust_Selected_Zone_Index"; with no stored value the default "0"
                            // selects the first zone only. The match is a plain string comparison,
                            // so a value such as " 1" selects nothing.
                            m_ZoneItem.IsSelected = (Profile_Data.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString()) ? true : false;
                            // Defaults to 1 when the key is absent; a non-numeric stored value
                            // makes Convert.ToInt32 throw. For the current profile this value is
                            // later overwritten by ComboBox_Zone_Init with the style read from the
                            // device.
                            m_ZoneItem.StyleSelectedIndex = Convert.ToInt32(Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_StyleSelectedIndex", "1"));
                        }

                        // The outer check has already ensured IndexMainDevice is valid, so the
                        // style list is built for every zone.
                        if (IndexMainDevice > -1)
                        {
                            List<Class_VERSA_WIRELESS_MLG_EDITION.StyleItem> list_StyleItem = new List<Class_VERSA_WIRELESS_MLG_EDITION.StyleItem>();
                            // Builds Style.Count - 2 items and switches on j + 1, so list position
                            // j holds style case j + 1: position 0 Static, 1 Breathing, 2 Color
                            // cycle, 3 Wave, 4 Reactive, 5 Flashing, 6 Radar. These positions are
                            // the StyleSelectedIndex values used elsewhere. With Style.Count of 9,
                            // j runs 0 to 6 and exactly those seven items are made; positions past
                            // 6 would match no case and keep only the defaults below.
                            for (int j = 0; j < MainData.List_PartItem[IndexMainDevice].Style.Count - 2; j++)
                            {
                                Class_VERSA_WIRELESS_MLG_EDITION.StyleItem m_StyleItem = new Class_VERSA_WIRELESS_MLG_EDITION.StyleItem();
                                // Defaults kept by any field a case does not set: Static keeps
                                // LightSpeed 6, and every case except Radar keeps WaveLenth 1.5.
                                m_StyleItem.Brightness = 3;
                                m_StyleItem.LightSpeed = 6;
                                m_StyleItem.WaveLenth = 1.5;
                                switch ((j + 1))
                                {
                                    #region Off
                                    case 0:
                                        m_StyleItem.Style = EnumStyle.Off;
                                        break;
                                    #endregion
                                    #region Static
                                    // Static uses one colour ball; its RGB comes from the device's
                                    // SteadyData and only its on/off flag comes from the INI file.
                                    case 1:
                                        {
                                            m_StyleItem.Style = EnumStyle.NoAnimation;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            // Supplies the fallback INI string "255,0,126,True"
                                            // when the key is missing; only its fourth field
                                            // matters, because the colour itself is read from the
                                            // device.
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 126, ToggleButton = true });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Static = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                // The key is built per zone and ball, e.g. zone
                                                // index 0 and ball 0 give
                                                // "Zone1_Steady_Cust_Color1"; the stored value is
                                                // split on commas, and a value with fewer than four
                                                // fields makes the [3] index below throw.
                                                string[] StaticColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Steady_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].SteadyData.R;
                                                ColorTemp.G = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].SteadyData.G;
                                                ColorTemp.B = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].SteadyData.B;
                                                // Only the exact text "True" turns the ball on; any
                                                // other text, including "true", leaves it off.
                                                ColorTemp.ToggleButton = (StaticColor[3] == "True");
                                                list_Color_Static.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Static;
                                            // The first argument 1 is the Static case number; each
                                            // case passes its own number (2 to 7) to the device's
                                            // conversion helpers along with the raw value.
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(1, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].SteadyData.Brightness);
                                        }
                                        break;
                                    #endregion
                                    #region Breathing
                                    // Breathing uses four balls that all get the same RGB from the
                                    // device's BreathData; only the on/off flags differ, taken
                                    // from the INI file with these defaults.
                                    case 2:
                                        {
                                            m_StyleItem.Style = EnumStyle.Breath;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();

                                            // Only the first default colour depends on the zone:
                                            // red for zone 1, green for zone 2, blue for zone 3. A
                                            // zone past the third gets no defaults, so its ball
                                            // list stays empty.
                                            switch ((i + 1))
                                            {
                                                case 1:
                                                    {
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                        list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
                                                    }
                                                    break;
                                            }

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Breath = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                // Same key scheme with "_Breath_Cust_Color"; with
                                                // the defaults above the first two balls come out on
                                                // and the last two off unless the file says
                                                // otherwise.
                                                string[] BreathColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Breath_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].BreathData.R;
                                                ColorTemp.G = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].BreathData.G;
                                                ColorTemp.B = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].BreathData.B;
                                                ColorTemp.ToggleButton = (BreathColor[3] == "True");
                                                list_Color_Breath.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Breath;
                                            // Speed and brightness both come from the device's
                                            // BreathData, passed with case number 2.
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(2, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].BreathData.Speed);
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(2, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].BreathData.Brightness);
                                        }
                                        break;
                                    #endregion
                                    #region Color cycle
                                    // Color cycle is the first style whose colours come entirely
                                    // from the INI file: seven balls, six on by default and a
                                    // seventh off.
                                    case 3:
                                        {
                                            m_StyleItem.Style = EnumStyle.ColorCycle;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_ColorCycle = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                // With no stored value, e.g. ball 2 of zone 1, the
                                                // default string "255,255,0,True" is parsed, giving
                                                // yellow with the ball on.
                                                string[] ColorCycleColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_ColorCycle_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                // Convert.ToByte throws for text that is not a
                                                // number or lies outside 0 to 255, so a malformed
                                                // stored colour stops the whole rebuild.
                                                ColorTemp.R = Convert.ToByte(ColorCycleColor[0]);
                                                ColorTemp.G = Convert.ToByte(ColorCycleColor[1]);
                                                ColorTemp.B = Convert.ToByte(ColorCycleColor[2]);
                                                ColorTemp.ToggleButton = (ColorCycleColor[3] == "True");
                                                list_Color_ColorCycle.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_ColorCycle;
                                            // Only speed and brightness come from the device here;
                                            // the colours stay as read from the file.
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(3, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ColorCycleData.Speed);
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(3, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ColorCycleData.Brightness);

                                            break;
                                        }
                                    #endregion
                                    #region Wave
                                    // Wave follows the same pattern as Color cycle: seven colours
                                    // parsed from "_Wave_Cust_Color" keys, with speed and
                                    // brightness from the device's WaveData.
                                    case 4:
                                        {
                                            m_StyleItem.Style = EnumStyle.Wave;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Wave = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                string[] WaveColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Wave_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Convert.ToByte(WaveColor[0]);
                                                ColorTemp.G = Convert.ToByte(WaveColor[1]);
                                                ColorTemp.B = Convert.ToByte(WaveColor[2]);
                                                ColorTemp.ToggleButton = (WaveColor[3] == "True");
                                                list_Color_Wave.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Wave;
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(4, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].WaveData.Speed);
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(4, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].WaveData.Brightness);

                                            break;
                                        }
                                    #endregion
                                    #region Reactive
                                    // Reactive takes its RGB from the device's ReactiveData, so
                                    // all seven balls share one colour; the INI file only
                                    // contributes the on/off flags.
                                    case 5:
                                        {
                                            m_StyleItem.Style = EnumStyle.Reactive;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Reactive = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                string[] ReactiveColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Reactive_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.R;
                                                ColorTemp.G = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.G;
                                                ColorTemp.B = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.B;
                                                // When the device Dir equals 128 the stored flag is
                                                // used as is; for any other value it is inverted.
                                                // For example, a stored "True" gives on when Dir is
                                                // 128 and off when Dir is 0.
                                                if (Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.Dir == 128)
                                                    ColorTemp.ToggleButton = (ReactiveColor[3] == "True");
                                                else
                                                    ColorTemp.ToggleButton = (ReactiveColor[3] == "False");
                                                list_Color_Reactive.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Reactive;
                                            // Speed and brightness come from ReactiveData with
                                            // case number 5.
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(5, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.Speed);
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(5, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].ReactiveData.Brightness);
                                        }
                                        break;
                                    #endregion
                                    #region Flashing
                                    // Flashing (EnumStyle.Dance) reads all seven colours from
                                    // "_Dance_Cust_Color" keys, like Color cycle and Wave.
                                    case 6:
                                        {
                                            m_StyleItem.Style = EnumStyle.Dance;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Dance = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                string[] DanceColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Dance_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Convert.ToByte(DanceColor[0]);
                                                ColorTemp.G = Convert.ToByte(DanceColor[1]);
                                                ColorTemp.B = Convert.ToByte(DanceColor[2]);
                                                ColorTemp.ToggleButton = (DanceColor[3] == "True");
                                                list_Color_Dance.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Dance;
                                            // Speed and brightness come from the device's
                                            // DanceData with case number 6.
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(6, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].DanceData.Speed);
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(6, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].DanceData.Brightness);

                                            break;
                                        }
                                    #endregion
                                    #region Radar
                                    // Radar takes one shared RGB from the device's RadarData for
                                    // all seven balls and is the only style that also fills
                                    // WaveLenth.
                                    case 7:
                                        {
                                            m_StyleItem.Style = EnumStyle.Radar;
                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Default = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            list_Color_Default.Add(new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });

                                            List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB> list_Color_Radar = new List<Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB>();
                                            for (int k = 0; k < list_Color_Default.Count; k++)
                                            {
                                                string[] RaderColor = Profile_Data.IniReadValue(MainDeviceName, "Zone" + (i + 1) + "_Radar_Cust_Color" + (k + 1), list_Color_Default[k].R.ToString() + "," + list_Color_Default[k].G.ToString() + "," + list_Color_Default[k].B.ToString() + "," + ((list_Color_Default[k].ToggleButton) ? "True" : "False").ToString()).Split(',');
                                                Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB ColorTemp = new Class_VERSA_WIRELESS_MLG_EDITION.ColorBall_RGB();

                                                ColorTemp.R = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.R;
                                                ColorTemp.G = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.G;
                                                ColorTemp.B = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.B;
                                                // RadarData.RGB equal to 1 keeps the stored on/off
                                                // flag; any other value inverts it, the same rule
                                                // Reactive applies to Dir.
                                                if (Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.RGB == 1)
                                                    ColorTemp.ToggleButton = (RaderColor[3] == "True");
                                                else
                                                    ColorTemp.ToggleButton = (RaderColor[3] == "False");
                                                list_Color_Radar.Add(ColorTemp);
                                            }

                                            m_StyleItem.ColorBall_RGB = list_Color_Radar;
                                            m_StyleItem.Brightness = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchBrightnesstoInt(7, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.Brightness);
                                            m_StyleItem.LightSpeed = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchSpeedtoInt(7, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.Speed);
                                            // WaveLenth here comes from the device's fadeout value
                                            // through SwitchFadeOuttoInt, replacing the 1.5
                                            // default.
                                            m_StyleItem.WaveLenth = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchFadeOuttoInt(7, Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profileindex * 3 + i].RadarData.fadeout);
                                        }
                                        break;
                                        #endregion
                                }
                                // Appended in j order, so a StyleItem's list position is its
                                // combo-box style index.
                                list_StyleItem.Add(m_StyleItem);
                            }

                            // A zone only gets a style list inside this branch, and the fill below
                            // relies on it being set.
                            m_ZoneItem.List_StyleItem = list_StyleItem;
                        }

                        list_ZoneItem.Add(m_ZoneItem);
                        // Colours the zone shape with the first ball of its selected style at
                        // alpha 0x66 (102 of 255, roughly 40% opaque). The same shape is repainted
                        // on every profile pass, so after the loop it shows profile slot 3's data
                        // until SyncSettingtoUI repaints it. A StyleSelectedIndex outside the
                        // style list throws here.
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0x66, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].R, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        // A thickness of 0 hides the white stroke, so no zone appears outlined
                        // after loading.
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].StrokeThickness = 0;
                    }
                    // One entry per profile pass, giving three entries once the loop ends.
                    Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone.Add(list_ZoneItem);
                }
                // Closes the remote-control session opened before the loop, after the last group
                // read.
                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
            }
        }


        #endregion
        #region Advanced_Style_UI_Default

        /// <summary>
        /// Resets the main window to the advanced, per-zone layout and then shows the controls for
        /// the first zone marked IsSelected in the current profile. Every optional slider row is
        /// collapsed first, so each style case turns on only the rows it needs. It ends by
        /// repainting the zone shapes through SyncSettingtoUI.
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // ColorBall_Count is the index into the style's ColorBall_RGB list as colour balls are
            // styled, so it must be back at 0 before any ball is added below.
            MainData.main_window.ColorBall_Count = 0;
            // Both colour panels are emptied because the cases below re-add the shared main-window
            // controls they need; adding one still attached to a panel would fail.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Collapses the standard single-style panel so that only the advanced controls remain
            // visible.
            MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
            MainData.main_window.Button_Customize.Visibility = Visibility.Collapsed;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Collapsed;

            // Shows the split line, Apply and Cancel, the title and the advanced grid that the
            // per-zone controls live in.
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            // Fixed margin and height for the advanced layout; the Radar case shifts the inner
            // grid further afterwards.
            MainData.main_window.grid_PerKeySetting.Margin = new Thickness(367, 200, 0, 0);
            MainData.main_window.grid_PerKeySetting.Height = 800;
            MainData.main_window.grid_PerKeySetting_Advanced.Height = 800;
            // Resets margins that the Radar case changes, so another style does not inherit its
            // shifted layout.
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, 0, 0, 0);
            MainData.main_window.Canvas_ColorSetting_Advanced.Margin = new Thickness(0, 0, 0, 0);
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            Image_Device.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            // The trigger and background colour captions and the random-colour canvas start
            // hidden; only some cases show the random-colour canvas again.
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;

            // All slider and direction rows start collapsed, and each case below shows the rows it
            // uses.
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Collapsed;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;

            #region 客製化3區分
            // Shows the zone selector and zone combo boxes that UI_GoBack_Setting hides again.
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;

            // CurrentProfileIndex is 1-based, so profile 1 reads slot 0; a value of 0 would make
            // the index -1 and throw.
            for (int i = 0; i < Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem m_ZoneItem = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                // Only the first selected zone is handled, because the break at the end of this
                // block leaves the loop; with no zone selected, only the reset layout above
                // applies.
                if (m_ZoneItem.IsSelected)
                {
                    switch (m_ZoneItem.StyleSelectedIndex)
                    {
                        // Static: one colour ball and a brightness row. Effect code 0.
                        case 0:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 0;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                                //加入顏色
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                // The panel holds just the one check box here, so this runs once
                                // and moves ColorBall_Count from 0 to 1.
                                foreach (CheckBox c in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    // The selected style index is re-read from List_Profile_Zone;
                                    // it is the same object as m_ZoneItem, so this equals
                                    // m_ZoneItem.StyleSelectedIndex.
                                    byte R = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    byte G = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    byte B = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                    bool IsTrigger = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                    // An enabled ball is drawn fully opaque (0xFF); a disabled one
                                    // at alpha 0x26, about 15%, and with the disabled style.
                                    // TryFindResource returns null when the key is not found,
                                    // which clears the style.
                                    c.Background = new SolidColorBrush(Color.FromArgb((byte)((IsTrigger) ? 0xFF : 0x26), R, G, B));
                                    c.Style = (IsTrigger) ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    MainData.main_window.ColorBall_Count++;
                                }

                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                // The feedback value is reset before the slider range changes, and
                                // the stored brightness is applied only after the range is 1 to 5.
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;


                                // Reads item 0, the Static item, which is the style this case
                                // shows.
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[0].Brightness);

                                break;
                            }
                        // Breathing: one colour ball plus brightness and speed rows. Effect code
                        // 4.
                        case 1:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 4;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                //加入顏色
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                // Styles the single ball from the Breathing item's first colour,
                                // using the same on and off alpha as the Static case.
                                foreach (CheckBox c in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                {
                                    byte R = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                    byte G = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                    byte B = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                    bool IsTrigger = m_ZoneItem.List_StyleItem[Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i].StyleSelectedIndex].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;

                                    c.Background = new SolidColorBrush(Color.FromArgb((byte)((IsTrigger) ? 0xFF : 0x26), R, G, B));
                                    c.Style = (IsTrigger) ? TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style : TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    MainData.main_window.ColorBall_Count++;
                                }

                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[1].Brightness);

                                // The speed slider runs 1 to 15 and is labelled 1s to 15s, so each
                                // step shows as one second.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[1].LightSpeed);
                            }
                            break;
                        // Color cycle: no colour balls; the random-colour canvas replaces the
                        // colour canvas. Effect code 1.
                        case 2:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 1;
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;

                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[2].Brightness);
                                // Same 1 to 15 speed range as Breathing, here read from the Color
                                // cycle item at position 2.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[2].LightSpeed);
                            }
                            break;
                        // Wave: random-colour canvas plus brightness, speed and direction rows.
                        // Effect code 5.
                        case 3:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 5;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                Grid.SetRow(MainData.main_window.Grid_Direction_Advanced_Wave, 3);

                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;

                                MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;

                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[3].Brightness);
                                // The slider runs 1 to 6 while the labels read 2s to 12s, so each
                                // step spans two seconds on the labels.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[3].LightSpeed);

                                // The direction row shown above is collapsed again when the
                                // selected zone is the second zone (index 1).
                                if (i == 1)
                                    MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Collapsed;
                                // Checks the direction radio whose Tag equals the device's
                                // WaveData.Dir for this profile and zone; if no Tag matches, no
                                // radio is checked by this loop.
                                foreach (RadioButton r in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(r.Tag) == Convert.ToInt32(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].WaveData.Dir))
                                    {
                                        r.IsChecked = true;
                                    }
                                }
                            }
                            break;
                        // Reactive: a Rainbow/Customized radio pair, a rainbow image and one
                        // colour ball, plus brightness and speed rows. Effect code 6.
                        case 4:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 6;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                                //加入顏色
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                // ColorBall_Count is still 0 here, so the first ball's on/off flag
                                // decides the mode: on means Rainbow (0), off means Customized
                                // (1).
                                bool IsTrigger = m_ZoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int ColorIndex = 0;
                                if (IsTrigger)
                                    ColorIndex = ((int)Enum_RadioButton_ColorSetting.Rainbow);
                                else
                                    ColorIndex = ((int)Enum_RadioButton_ColorSetting.Customized);
                                // Only the radio whose Tag equals the chosen mode is checked, and
                                // only then is the colour ball styled, so the ball is styled once.
                                foreach (RadioButton r in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(r.Tag) == ColorIndex)
                                    {
                                        r.IsChecked = true;
                                        foreach (CheckBox c in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            byte R = m_ZoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte G = m_ZoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte B = m_ZoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            // In Rainbow mode the ball is dimmed to alpha 0x33 (51
                                            // of 255) and given the disabled style; in Customized
                                            // mode it is drawn fully opaque.
                                            if (Convert.ToInt32(r.Tag) == 0)
                                            {
                                                c.Background = new SolidColorBrush(Color.FromArgb((byte)0x33, R, G, B));
                                                c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                c.Background = new SolidColorBrush(Color.FromArgb(0xFF, R, G, B));
                                                c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[4].Brightness);
                                // Speed runs 1 to 8, labelled 1s to 8s.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[4].LightSpeed);
                            }
                            break;
                        // Flashing: random-colour canvas with brightness and speed rows. Effect
                        // code 2.
                        case 5:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 2;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);

                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;

                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[5].Brightness);
                                // Speed runs 1 to 5, labelled 1s to 5s.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[5].LightSpeed);
                            }
                            break;
                        // Radar: colour mode radios, brightness, speed, wave-length and direction
                        // rows. Effect code 3.
                        case 6:
                            {
                                VERSA_WIRELESS_MLG_EDITION_Effect = 3;
                                //位置設定
                                Grid.SetRow(MainData.main_window.Grid_Brightness_Advanced, 1);
                                Grid.SetRow(MainData.main_window.Grid_LightSpeed_Advanced, 2);
                                Grid.SetRow(MainData.main_window.Grid_WaveLenth_Advanced, 3);
                                Grid.SetRow(MainData.main_window.Grid_Direction_Advanced_Radar, 4);

                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;
                                // With four rows the inner grid moves up 80 and the colour canvas
                                // down 30; the reset near the top of the method undoes both for
                                // other styles.
                                MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0,-80,0,0);
                                MainData.main_window.Canvas_ColorSetting_Advanced.Margin = new Thickness(0,30,0,0);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                // Same mode choice as Reactive: the first ball's flag selects
                                // Rainbow when on and Customized when off.
                                bool IsTrigger = m_ZoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int ColorIndex = 0;
                                if (IsTrigger)
                                    ColorIndex = ((int)Enum_RadioButton_ColorSetting.Rainbow);
                                else
                                    ColorIndex = ((int)Enum_RadioButton_ColorSetting.Customized);
                                foreach (RadioButton r in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(r.Tag) == ColorIndex)
                                    {
                                        r.IsChecked = true;
                                        foreach (CheckBox c in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            byte R = m_ZoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                            byte G = m_ZoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                            byte B = m_ZoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;

                                            // Rainbow dims the ball to alpha 0x33 with the
                                            // disabled style; Customized shows it at full opacity.
                                            if (Convert.ToInt32(r.Tag) == 0)
                                            {
                                                c.Background = new SolidColorBrush(Color.FromArgb((byte)0x33, R, G, B));
                                                c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            else
                                            {
                                                c.Background = new SolidColorBrush(Color.FromArgb(0xFF, R, G, B));
                                                c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }
                                            MainData.main_window.ColorBall_Count++;
                                        }
                                    }
                                }
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[6].Brightness);
                                // Speed and wave length both run 1 to 3; speed is labelled Slow to
                                // Fast.
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "Slow";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "Fast";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;
                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;
                                // WaveLenth is a double truncated to int, so the 1.5 default would
                                // show as 1; for Radar it is replaced by the device fadeout value
                                // during the rebuild.
                                MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[6].WaveLenth);
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)m_ZoneItem.List_StyleItem[6].LightSpeed);
                                //閃爍特效沒有方向同時向外這個功能，GUI方向顯示預設
                                if (Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir == 3)
                                {
                                    // This writes 0 into the device group's in-memory RadarData,
                                    // not only into the UI, so later reads of this group see 0 in
                                    // place of 3.
                                    Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir = 0;
                                }
                                // As with Wave, the direction row is hidden for the second zone
                                // (index 1).
                                if (i == 1)
                                    MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Collapsed;
                                // Checks the Radar direction radio whose Tag equals RadarData.Dir,
                                // after any 3 has been turned into 0 above.
                                foreach (RadioButton r in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                                {
                                    if (Convert.ToInt32(r.Tag) == Convert.ToInt32(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i].RadarData.Dir))
                                    {
                                        r.IsChecked = true;
                                    }
                                }
                            }
                            break;
                        // Any other style index leaves only the reset layout and shows no
                        // style-specific rows.
                        default:
                            {
                                break;
                            }
                    }
                    // Stops after the first selected zone so that a second selected zone cannot
                    // overwrite the layout.
                    break;
                }
            }
            #endregion
            // Runs whether or not a zone was selected, repainting every zone shape of the current
            // profile.
            SyncSettingtoUI();
        }


        #endregion
        #region Advanced_Style_UI_GoBack

        /// <summary>
        /// Delegates to UI_GoBack_Setting.
        /// </summary>
        public void Advanced_Style_UI_GoBack()
        {
            UI_GoBack_Setting();
        }

        #endregion
        #region UI_GoBack_Setting

        /// <summary>
        /// Turns the visibility changes of Advanced_Style_UI_Default back: the standard style
        /// panel, palette and favourites reappear, and the advanced grid, Apply and Cancel, and the
        /// zone selectors are collapsed.
        /// </summary>
        public void UI_GoBack_Setting()
        {
            MainData.main_window.tbLED.Visibility = Visibility.Visible;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Visible;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Visible;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
            MainData.main_window.ColorPalette.Visibility = Visibility.Visible;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Visible;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Visible;
            MainData.main_window.Button_Customize.Visibility = Visibility.Visible;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Visible;
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Collapsed;
            MainData.main_window.Button_Apply.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;

            wrapPanel_Zone_SelectArea.Visibility = Visibility.Collapsed;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Collapsed;
        }

        #endregion
        #region ComboBox_Zone_Init

        /// <summary>
        /// Fills every combo box in the zone panel with the style names of part index, then sets
        /// each zone's selection and model style from the device. List_Profile_Zone must already
        /// hold the current profile with at least three zones.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            // Zone 1 becomes the checked zone radio each time the combo boxes are initialised.
            this.RadioButton_Zone1.IsChecked = true;
            // Called before the LED_Zone_*_Style values are read at the end of this method.
            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetCustomize();
            foreach (ComboBox combo in this.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
            {
                // Items are cleared first, so repeated calls do not duplicate entries.
                combo.Items.Clear();
                string StringTag = "";
                string StringResource = "";
                // Walks Style[0] to Style[Count - 2] and skips "Off"; e.g. with nine styles,
                // indexes 0 to 7 are checked and one fewer name is added if "Off" is among them.
                // Each combo box gets the same list.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    StringTag = MainData.List_PartItem[index].Style[i].ToString();
                    if (StringTag != "Off")
                    {
                        // Looks up the display text "StringStyle" + name in the entry's resources;
                        // a missing key gives null, which is still added as an item.
                        StringResource = (string)MainData.main_entry.TryFindResource("StringStyle" + StringTag);
                        combo.Items.Add(StringResource);
                    }
                }
            }

            // Zone 1 follows the device's left style, zone 2 the middle and zone 3 the right, and
            // each value is also copied into the model, replacing the style read from the INI
            // file.
            ComboBox_Style_Zone1.SelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Left_Style;
            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Left_Style;
            ComboBox_Style_Zone2.SelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Middle_Style;
            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Middle_Style;
            ComboBox_Style_Zone3.SelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Right_Style;
            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Right_Style;
        }

        #endregion
        #region ComboBox_Style_ZoneArea_GotFocus

        /// <summary>
        /// Focusing a zone's combo box checks the zone radio whose Uid matches the combo box's Uid,
        /// so the radio follows the combo box being edited.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            foreach (RadioButton r in this.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
            {
                if (r.Uid == combo.Uid)
                {
                    r.IsChecked = true;
                    break;
                }
            }
        }
        #endregion
        #region RadioButton_ZoneArea_Checked

        /// <summary>
        /// Updates IsSelected for every zone from the radios and rebuilds the layout when it
        /// reaches the checked radio. Zones after the checked one are cleared only after the
        /// rebuild, but earlier ones are already cleared and Advanced_Style_UI_Default stops at the
        /// first selected zone, so the checked zone is the one shown.
        /// </summary>
        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A profile index below 1 is treated as profile 1 here, unlike the other methods,
                // which use CurrentProfileIndex - 1 unchanged.
                int ProfileIndex = MainData.main_window.CurrentProfileIndex - 1;
                if (ProfileIndex < 0)
                    ProfileIndex = 0;

                foreach (RadioButton r in this.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                {
                    // Radio Uids are 1-based zone numbers, e.g. Uid "2" refers to zone index 1; a
                    // non-numeric Uid throws and is swallowed by the catch below.
                    int Index = Convert.ToInt32(r.Uid) - 1;

                    if (r.IsChecked == true)
                    {
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[ProfileIndex][Index].IsSelected = true;
                        int StyleIndex = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[ProfileIndex][Index].StyleSelectedIndex;
                        // Radar (6) and Wave (3) keep their device direction in the main window's
                        // current-index fields before the layout is rebuilt.
                        if (StyleIndex == 6)
                        {
                            MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[ProfileIndex * 3 + Index].RadarData.Dir;
                        }
                        else if (StyleIndex == 3)
                        {
                            MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[ProfileIndex * 3 + Index].WaveData.Dir;
                        }

                        Advanced_Style_UI_Default();
                    }
                    else
                    {
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[ProfileIndex][Index].IsSelected = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
        #region ComboBox_Style_ColorArea_Changed

        /// <summary>
        /// Handles a style change in a zone combo box: updates the model, rebuilds the layout and
        /// sends the new styles to the device.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // Acts only while the drop-down is open or the box has focus, so selections set from
            // code, such as those in ComboBox_Zone_Init, normally change neither the model nor the
            // device.
            if (combo.IsDropDownOpen || combo.IsFocused)
            {
                if (combo.SelectedIndex > -1)
                {
                    try
                    {
                        int ProfileIndex = MainData.main_window.CurrentProfileIndex - 1;
                        // The combo box's Uid is its 1-based zone number; it indexes the model and
                        // the device group at ProfileIndex * 3 + Index.
                        int Index = Convert.ToInt32(combo.Uid) - 1;

                        MainData.main_window.PerKey_UI_Lock();
                        // The model is updated before the layout rebuild and SetEffect, since both
                        // read StyleSelectedIndex from List_Profile_Zone.
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[ProfileIndex][Index].StyleSelectedIndex = combo.SelectedIndex;
                        int StyleIndex = combo.SelectedIndex;
                        if (StyleIndex == 6)
                        {
                            MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[ProfileIndex * 3 + Index].RadarData.Dir;
                        }
                        else if (StyleIndex == 3)
                        {
                            MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[ProfileIndex * 3 + Index].WaveData.Dir;
                        }
                        // The rebuild shows the first selected zone, which is this combo box's
                        // zone when its GotFocus handler has already checked the matching radio.
                        Advanced_Style_UI_Default();
                        // SetEffect is bracketed by EnableRemoteControl and DisableRemoteControl;
                        // any exception in this block is swallowed, leaving the UI as it was at
                        // that point.
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                        SetEffect();
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        #endregion
        #region Set_Effect

        /// <summary>
        /// Sends the style of all three zones of the current profile to the device and then
        /// repaints the zone shapes.
        /// </summary>
        public void SetEffect()
        {
            int StyleIndex1 = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex;
            int StyleIndex2 = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex;
            int StyleIndex3 = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex;
            // Each model index is turned into a device style value by CustomizeItemToStyle before
            // being cast to byte.
            StyleIndex1 = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(StyleIndex1);
            StyleIndex2 = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(StyleIndex2);
            StyleIndex3 = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(StyleIndex3);
            // The argument order is middle (zone 2), left (zone 1), right (zone 3), followed by
            // the profile's first group index, e.g. profile 2 gives (2 - 1) * 3 = 3.
            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetCustomize((byte)(StyleIndex2), (byte)(StyleIndex1), (byte)(StyleIndex3), (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            SyncSettingtoUI();
        }
        #endregion

        #region ComboBox_Style_ZoneArea_MouseLeftButtonDown

        private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        #endregion

        #region SyncSettingtoUI

        /// <summary>
        /// Repaints each zone shape of the current profile from its selected style: Reactive (4)
        /// and Radar (6) in Rainbow mode get a fixed red fill, and every other case gets the first
        /// colour ball at alpha 0x66.
        /// </summary>
        public void SyncSettingtoUI()
        {
            for (int i = 0; i < Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem m_ZoneItem = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                bool IsRainbow = false;
                // Only Reactive and Radar have the Rainbow/Customized choice, where the first
                // ball's flag being on means Rainbow.
                if (m_ZoneItem.StyleSelectedIndex == 4 || m_ZoneItem.StyleSelectedIndex == 6)
                {
                    if (m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                    {
                        // Alpha 102 is the same as 0x66, so the red fill has the same translucency
                        // as the normal colour fill.
                        Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
                        IsRainbow = true;
                    }
                }
                if (!IsRainbow)
                    Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0x66, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].R, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, m_ZoneItem.List_StyleItem[m_ZoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                // Stroke thickness 0 keeps the white outline hidden, as after the initial load.
                Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path[i].StrokeThickness = 0;
            }
        }
        #endregion
        #endregion


    }
}
