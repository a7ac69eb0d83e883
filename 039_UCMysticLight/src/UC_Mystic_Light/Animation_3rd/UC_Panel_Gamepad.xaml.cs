/*
 * Drives the gamepad lighting page: it picks a lighting style, shows the matching colour, speed,
 * brightness and direction controls on the main window, and sends the result to the gamepad. The
 * saved style comes from the profile .cfg file and the MainData.List_PartItem entry; both paths
 * fill the shared Multimedia.Device_Gamepad.ledSetting before SetLedData, SetLedEffects or
 * SetLedCustomizeData sends it. Customize mode works on Class_Gamepad.List_Profile_Zone, indexed
 * by CurrentProfileIndex - 1. Array_ColorBall_Advanced_Init must build that list before any zone
 * method indexes it. bLoadUI tells the style Checked handler whether to replay stored zones or
 * read the zone combo boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_Gamepad.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Gamepad : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set to true by UI_Loaded just before it checks the saved style's radio button, and
        /// cleared afterwards. RadioButton_Style_Checked runs while it is still true, so it can
        /// tell a load-time check from a user click. On the customize path, true means the stored
        /// zone settings are replayed to the device; false means the zone styles are re-read from
        /// the combo boxes. The handler clears it on exit.
        /// </summary>
        public bool bLoadUI;
        /// <summary>
        /// Key that joins three stores: the entry in MainData.List_PartItem (matched on
        /// MainDevice), the section name read in the Profile_N.cfg file, and the name passed to the
        /// profile checks. A value missing from List_PartItem makes FindIndex return -1. The
        /// basic-style path then throws on List_PartItem[-1].
        /// </summary>
        public string MainDeviceName = "VID_0DB0&PID_DDD1";
        /// <summary>
        /// Basic style number, starting at 4. It is the switch key in Load_Style_UI_Default and
        /// goes to the device as ledSetting.style. RadioButton_Style_Checked writes it from a
        /// button Uid. When a saved profile exists, Load_Style_UI_Default overwrites it with the
        /// part entry's StyleSelectIndex.
        /// </summary>
        public int index_style = 4;

        /// <summary>
        /// Sets the gamepad picture first, then queues UI_Loaded. The style buttons are therefore
        /// checked only after the constructor returns and the dispatcher reaches the queued work.
        /// </summary>
        public UC_Panel_Gamepad()
        {
            InitializeComponent();
            try
            {
                BitmapImage ImageUri = new BitmapImage();
                ImageUri.BeginInit();
                // OnLoad makes WPF decode the whole file during EndInit and keep the pixels in
                // memory. The image file is not held open after the control is built.
                ImageUri.CacheOption = BitmapCacheOption.OnLoad;
                // Both branches use the same fixed folder under Program Files (x86). The UI
                // platform only chooses which of two PNG file names is loaded.
                if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.UT1_Pulsa)
                {
                    ImageUri.UriSource = new Uri(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Gamepad", "gamepad_stalker.png"));
                }
                else
                {
                    ImageUri.UriSource = new Uri(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Gamepad", "gamepad.png"));
                }
                ImageUri.EndInit();

                // If the file is missing or cannot be decoded, the empty catch below leaves
                // Gamepad_Image without a source. Construction still continues to UI_Loaded.
                Gamepad_Image.Source = ImageUri;
            }
            catch { }

            // Runs on every construction. Its own work is deferred through the dispatcher.
            UI_Loaded();
        }

        /// <summary>
        /// Restores the saved style when the page opens. It first applies the part entry's style
        /// through Load_Style_UI_Default. It then reads StyleSelectIndex from the profile file and
        /// checks the radio button with that Uid, which raises RadioButton_Style_Checked.
        /// </summary>
        public void UI_Loaded()
        {
            // BeginInvoke queues the lambda on the application dispatcher and returns at once. The
            // body runs after the calling code finishes, on the UI thread, where the main window's
            // controls may be touched.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Runs before the profile-index and device checks. The basic UI and a first
                    // LED command are therefore produced even when the method returns early below.
                    Load_Style_UI_Default();
                    // Must be true before IsChecked is set further down. That assignment raises
                    // the Checked handler synchronously, and the handler reads this flag during
                    // the call.
                    bLoadUI = true;
                    int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                    int current_style = 4;
                    // A profile index of 0 or less, or a device missing from List_PartItem, ends
                    // the method here. No style button is checked.
                    if (MainData.main_window.CurrentProfileIndex <= 0)
                        return;
                    if (index < 0)
                        return;

                    try
                    {
                        // Profile file name built from the index, for example CurrentProfileIndex
                        // 2 gives "Profile_2.cfg". The key is read from the MainDeviceName
                        // section.
                        Class_INI CC_line = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
                        // Both branches end with the same StyleSelectIndex read, defaulting to
                        // "4". The CheckProfile result only decides whether index is first looked
                        // up again in ProfileData[CurrentProfileIndex - 1]. A non-numeric stored
                        // value makes int.Parse throw; the catch logs it and current_style stays
                        // 4.
                        if (!MainData.main_window.profileFunction.CheckProfile(MainDeviceName, false))
                        {
                            current_style = int.Parse(CC_line.IniReadValue(MainDeviceName, "StyleSelectIndex", "4"));

                        }
                        else
                        {
                            index = MainData.main_window.profileFunction.profile.ProfileData[(MainData.main_window.CurrentProfileIndex - 1)].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDeviceName));
                            current_style = int.Parse(CC_line.IniReadValue(MainDeviceName, "StyleSelectIndex", "4"));

                        }
                    }
                    catch (Exception e) { MainData.LogMessage.WriteErrLog("UI_Loaded Gamepad 1:" + e.ToString()); }

                    // Matches the style number as text against each button's Uid, so style 2
                    // selects the button whose Uid is "2". An already checked button is left
                    // alone, so Checked is not raised twice. Otherwise setting IsChecked raises
                    // RadioButton_Style_Checked while bLoadUI is still true.
                    foreach (var item in Enumerable.OfType<RadioButton>(wrapPanel_RadioButton.Children))
                    {
                        if (current_style.ToString() == item.Uid)
                        {
                            if (item.IsChecked != false)
                                break;
                            item.IsChecked = true;
                            break;
                        }
                    }
                    // Cleared after the synchronous Checked handler has run. A later user click
                    // then takes the handler's combo-box path.
                    bLoadUI = false;
                }
                catch (Exception e)
                {
                    MainData.LogMessage.WriteErrLog("UI_Loaded Gamepad 2:" + e.ToString());
                }
            }));
        }

        /// <summary>
        /// Builds the customize-mode zone model in Class_Gamepad.List_Profile_Zone. Values come
        /// from the profile .cfg file, with the defaults below for missing keys. It also paints
        /// each zone outline in List_Zone_Path from the zone's saved style. It must run before any
        /// method indexes List_Profile_Zone[CurrentProfileIndex - 1].
        /// </summary>
        public void Array_ColorBall_Advanced_Init()
        {
            if (Multimedia.Device_Gamepad.ledSetting.ColorRGB == null)
                Multimedia.Device_Gamepad.ledSetting.ColorRGB = new List<Class_Gamepad.ColorSetting>();
            // A colour list of two or fewer entries is replaced by a fixed four-colour list.
            // SetLedCustomizeData reads up to ColorRGB[3]. The zone-copy loops in
            // RadioButton_Style_Checked run to ColorRGB.Count.
            if (Multimedia.Device_Gamepad.ledSetting.ColorRGB.Count <= 2)
            {
                Class_Gamepad.ColorSetting Color1 = new Class_Gamepad.ColorSetting { R = 255, G = 0, B = 0 };
                Class_Gamepad.ColorSetting Color2 = new Class_Gamepad.ColorSetting { R = 255, G = 255, B = 0 };
                Class_Gamepad.ColorSetting Color3 = new Class_Gamepad.ColorSetting { R = 0, G = 128, B = 0 };
                Class_Gamepad.ColorSetting Color4 = new Class_Gamepad.ColorSetting { R = 0, G = 255, B = 255 };
                Multimedia.Device_Gamepad.ledSetting.ColorRGB = new List<Class_Gamepad.ColorSetting>();
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color1);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color2);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color3);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color4);
            }

            // Same file-naming rule as UI_Loaded. With CurrentProfileIndex 0 it opens
            // "Profile_0.cfg", and missing keys fall back to the defaults given in each read.
            Class_INI CC_line = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // If the device is not in List_PartItem, List_Profile_Zone is neither cleared nor
            // rebuilt and keeps its earlier contents. Only the ColorRGB fix-up above and the
            // List_Profile1 step below still run.
            if (index > -1 && index < MainData.List_PartItem.Count)
            {
                // Rebuilt from scratch as three separate zone lists, one per j. Callers index them
                // with CurrentProfileIndex - 1, so they serve profiles 1 to 3. All three are read
                // from the same current profile file, so they start with equal values but are
                // distinct objects.
                Class_Gamepad.List_Profile_Zone.Clear();
                for (int j = 0; j < 3; j++)
                {
                    List<Class_Gamepad.ZoneItem> List_Zone = new List<Class_Gamepad.ZoneItem>();
                    for (int i = 0; i < Class_Gamepad.List_Zone_Path.Count; i++)
                    {
                        // Zone i is selected when Cust_Selected_Zone_Index equals i as text. Its
                        // default "0" selects the first zone. Its style index comes from
                        // "Zone{i+1}_StyleSelectedIndex" with default 0. Convert.ToInt32 throws on
                        // a non-numeric value, and this method does not catch it.
                        Class_Gamepad.ZoneItem zoneItem = new Class_Gamepad.ZoneItem()
                        {
                            Index = i,
                            ShowName = "Zone" + (i + 1).ToString(),
                            IsSelected = CC_line.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString() ? true : false,
                            StyleSelectedIndex = Convert.ToInt32(CC_line.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_StyleSelectedIndex", "0"))
                        };

                        if (index > -1)
                        {
                            List<Class_Gamepad.StyleItem> List_StyleItem = new List<Class_Gamepad.StyleItem>();
                            // Creates Style.Count - 2 style items. For example, a part with 6
                            // styles yields items j1 = 0..3, matched in the switch as style values
                            // 1..4. A j1 + 1 that hits no case still adds an item with brightness
                            // 5 and speed 3 but no colour list. Code that reads ColorBall_RGB[0]
                            // from such an item would fail.
                            for (int j1 = 0; j1 < MainData.List_PartItem[index].Style.Count - 2; j1++)
                            {
                                Class_Gamepad.StyleItem styleItem = new Class_Gamepad.StyleItem();
                                // Defaults shared by every style item. Each case below may restate
                                // them for its own style.
                                styleItem.Brightness = 5.0d;
                                styleItem.LightSpeed = 3.0d;
                                switch (j1 + 1)
                                {
                                    case (int)MAG.Base.Enum_LED_STYLE.Off:
                                        styleItem.Style = EnumStyle.Off;
                                        break;
                                    case (int)MAG.Base.Enum_LED_STYLE.NoAnimation:
                                        {
                                            styleItem.Style = EnumStyle.NoAnimation;
                                            // The no-animation style has a single default colour,
                                            // white with the rainbow toggle on. So only
                                            // "Zone{n}_Steady_Cust_Color1" is read for it.
                                            List<Class_Gamepad.ColorBall_RGB> default_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 255, B = 255, ToggleButton = true });
                                            List<Class_Gamepad.ColorBall_RGB> temp_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            for (int j2 = 0; j2 < default_color.Count; j2++)
                                            {
                                                // Each colour is stored as "R,G,B,Toggle". The
                                                // default string is built from the default colour,
                                                // for example "255,255,255,True". A stored value
                                                // with fewer than four comma fields throws an index
                                                // error. A channel outside 0–255 makes
                                                // Convert.ToByte throw. Any toggle text other than
                                                // exactly "True" reads as false.
                                                string[] temp_value = CC_line.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Steady_Cust_Color" + (j2 + 1).ToString(),
                                                    default_color[j2].R.ToString() + "," +
                                                    default_color[j2].G.ToString() + "," +
                                                    default_color[j2].B.ToString() + "," +
                                                    (default_color[j2].ToggleButton == true ? "True" : "False")).Split(',');
                                                Class_Gamepad.ColorBall_RGB color = new Class_Gamepad.ColorBall_RGB();
                                                color.R = Convert.ToByte(temp_value[0]);
                                                color.G = Convert.ToByte(temp_value[1]);
                                                color.B = Convert.ToByte(temp_value[2]);
                                                color.ToggleButton = temp_value[3] == "True" ? true : false;
                                                temp_color.Add(color);
                                            }
                                            styleItem.ColorBall_RGB = temp_color;
                                            styleItem.Brightness = 5.0d;
                                        }
                                        break;
                                    case (int)MAG.Base.Enum_LED_STYLE.BREATHING:
                                        {
                                            styleItem.Style = EnumStyle.Breath;
                                            List<Class_Gamepad.ColorBall_RGB> default_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            // Default breathing colours depend on the zone number.
                                            // Zones 1 and 2 both get the same four colours. A zone
                                            // numbered 3 or higher gets none, so no key is read
                                            // and its breathing item has an empty colour list.
                                            switch (i + 1)
                                            {
                                                case 1:
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 128, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                    break;
                                                case 2:
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 128, B = 0, ToggleButton = true });
                                                    default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                                    break;
                                            }
                                            List<Class_Gamepad.ColorBall_RGB> temp_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            for (int j2 = 0; j2 < default_color.Count; j2++)
                                            {
                                                // Keys such as "Zone1_Breath_Cust_Color3" hold the
                                                // third breathing colour of zone 1. They are read in
                                                // the same "R,G,B,Toggle" form as the steady colour.
                                                string[] temp_value = CC_line.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_Color" + (j2 + 1).ToString(),
                                                    default_color[j2].R.ToString() + "," +
                                                    default_color[j2].G.ToString() + "," +
                                                    default_color[j2].B.ToString() + "," +
                                                    (default_color[j2].ToggleButton == true ? "True" : "False")).Split(',');
                                                Class_Gamepad.ColorBall_RGB color = new Class_Gamepad.ColorBall_RGB();
                                                color.R = Convert.ToByte(temp_value[0]);
                                                color.G = Convert.ToByte(temp_value[1]);
                                                color.B = Convert.ToByte(temp_value[2]);
                                                color.ToggleButton = temp_value[3] == "True" ? true : false;
                                                temp_color.Add(color);
                                            }
                                            styleItem.ColorBall_RGB = temp_color;
                                            styleItem.LightSpeed = 3.0d;
                                            styleItem.Brightness = 5.0d;
                                        }
                                        break;
                                    case (int)MAG.Base.Enum_LED_STYLE.COLOR_CYCLE:
                                        {
                                            // Colour-cycle items carry the same four default
                                            // colours for every zone. They are read from
                                            // "Zone{n}_ColorCycle_Cust_Color1" to "Color4".
                                            styleItem.Style = EnumStyle.ColorCycle;
                                            List<Class_Gamepad.ColorBall_RGB> default_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true });
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 128, B = 0, ToggleButton = true });
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });

                                            List<Class_Gamepad.ColorBall_RGB> temp_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            for (int j2 = 0; j2 < default_color.Count; j2++)
                                            {
                                                string[] temp_value = CC_line.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_Color" + (j2 + 1).ToString(),
                                                    default_color[j2].R.ToString() + "," +
                                                    default_color[j2].G.ToString() + "," +
                                                    default_color[j2].B.ToString() + "," +
                                                    (default_color[j2].ToggleButton == true ? "True" : "False")).Split(',');
                                                Class_Gamepad.ColorBall_RGB color = new Class_Gamepad.ColorBall_RGB();
                                                color.R = Convert.ToByte(temp_value[0]);
                                                color.G = Convert.ToByte(temp_value[1]);
                                                color.B = Convert.ToByte(temp_value[2]);
                                                color.ToggleButton = temp_value[3] == "True" ? true : false;
                                                temp_color.Add(color);
                                            }
                                            styleItem.ColorBall_RGB = temp_color;
                                            styleItem.LightSpeed = 3.0d;
                                            styleItem.Brightness = 5.0d;
                                        }
                                        break;
                                    case (int)MAG.Base.Enum_LED_STYLE.WAVE:
                                        {
                                            // Wave items have two default colours and a Direction
                                            // of 1. Load_Advanced_Style_UI_Default later maps
                                            // Direction 1 to the direction button with Tag 0.
                                            styleItem.Style = EnumStyle.Wave;
                                            List<Class_Gamepad.ColorBall_RGB> default_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 35, B = 0, ToggleButton = true });
                                            default_color.Add(new Class_Gamepad.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });

                                            List<Class_Gamepad.ColorBall_RGB> temp_color = new List<Class_Gamepad.ColorBall_RGB>();
                                            for (int j2 = 0; j2 < default_color.Count; j2++)
                                            {
                                                string[] temp_value = CC_line.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Wave_Cust_Color" + (j2 + 1).ToString(),
                                                    default_color[j2].R.ToString() + "," +
                                                    default_color[j2].G.ToString() + "," +
                                                    default_color[j2].B.ToString() + "," +
                                                    (default_color[j2].ToggleButton == true ? "True" : "False")).Split(',');
                                                Class_Gamepad.ColorBall_RGB color = new Class_Gamepad.ColorBall_RGB();
                                                color.R = Convert.ToByte(temp_value[0]);
                                                color.G = Convert.ToByte(temp_value[1]);
                                                color.B = Convert.ToByte(temp_value[2]);
                                                color.ToggleButton = temp_value[3] == "True" ? true : false;
                                                temp_color.Add(color);
                                            }
                                            styleItem.ColorBall_RGB = temp_color;
                                            styleItem.LightSpeed = 3.0d;
                                            styleItem.Brightness = 5.0d;
                                            styleItem.Direction = 1;
                                        }
                                        break;
                                }
                                // Added in j1 order, so an item's position equals its style value
                                // minus one. Other methods rely on those fixed positions, for
                                // example List_StyleItem[3] for wave.
                                List_StyleItem.Add(styleItem);
                            }
                            zoneItem.List_StyleItem = List_StyleItem;
                        }
                        List_Zone.Add(zoneItem);
                        // Each zone's outline takes the first colour of its saved style at alpha
                        // 102. A saved StyleSelectedIndex of 4 (Off) has no entry in
                        // List_StyleItem, because that list only holds Style.Count - 2 items, so
                        // an Off zone is drawn fully transparent instead.
                        if (zoneItem.StyleSelectedIndex == (int)EnumStyle_Gamepad.Off)
                            Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        else
                            Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
                            zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        // The stroke is white, but its thickness of 0 means no outline is drawn;
                        // only the fill shows the zone's colour.
                        Class_Gamepad.List_Zone_Path[i].Stroke = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                        Class_Gamepad.List_Zone_Path[i].StrokeThickness = 0;
                    }
                    // One list per profile slot. After the j loop, List_Profile_Zone holds three
                    // lists, each with List_Zone_Path.Count zones.
                    Class_Gamepad.List_Profile_Zone.Add(List_Zone);
                }
            }

            // List_Profile1 and List_Profile2 are made only on the first call that finds
            // List_Profile1 null. They are deep copies of the zones just built, so later edits to
            // List_Profile_Zone do not change them, and later calls leave them alone.
            if (Class_Gamepad.List_Profile1 == null)
            {
                Class_Gamepad.List_Profile1 = new List<List<Class_Gamepad.ZoneItem>>();
                Class_Gamepad.List_Profile2 = new List<List<Class_Gamepad.ZoneItem>>();
                Class_Gamepad.List_Profile1 = Class_Gamepad.DeepCopy(Class_Gamepad.List_Profile_Zone);
                Class_Gamepad.List_Profile2 = Class_Gamepad.DeepCopy(Class_Gamepad.List_Profile_Zone);
            }
        }

        /// <summary>
        /// Puts the main window into basic per-key mode, chooses the style settings, and sends
        /// them. With no saved profile it writes defaults into the part entry, the registry and the
        /// profile. Otherwise it reads the part entry. It then shows the controls for index_style
        /// and sends SetLedData followed by SetLedEffects.
        /// </summary>
        public void Load_Style_UI_Default()
        {
            // Starting values, all replaced in one of the two branches below. Only the wave case
            // and the final send use DIRECTION.
            byte ColorR1 = 255, ColorG1 = 165, ColorB1 = 0, ColorR2 = 255, ColorG2 = 255, ColorB2 = 0, DIRECTION = 1;
            bool RGB = false;

            // A missing device gives -1, and List_PartItem[-1] below throws. UI_Loaded and
            // RadioButton_Style_Checked both wrap their calls in a try and log the error.
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int value_speed = 1, value_brightness = 5;

            #region UI Setting
            // Shows the basic per-key grid and hides the shared main-window panels that other
            // devices or modes use. Each style case below then turns back on only the grids it
            // needs.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;

            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;

            wrapPanel_Zone_SelectArea.Visibility = Visibility.Collapsed;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
            // TryFindResource returns null when the resource key is missing, and the as-cast keeps
            // it null. The label is then left empty rather than throwing.
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = this.TryFindResource("StringLabelLIGHTSPEED") as string;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            // Both colour panels are emptied because each case below adds the main window's shared
            // controls again. Adding an element that is already a child of the same panel makes
            // WPF throw.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            this.scrollViewer.Visibility = Visibility.Visible;
            this.Border_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;
            #endregion

            #region Initialize LedSettings
            // With no saved profile for the device, the defaults are set: rainbow on, speed 1,
            // brightness 5, orange and cyan as colours one and two, and direction 1. A fresh
            // LedSettingData replaces the shared one. The part entry, the registry and the profile
            // file are then written so the next load takes the other branch.
            if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName))
            {
                RGB = true;
                value_speed = 1;
                value_brightness = 5;
                ColorR1 = 255;
                ColorG1 = 165;
                ColorB1 = 0;
                ColorR2 = 0;
                ColorG2 = 255;
                ColorB2 = 255;
                DIRECTION = 1;
                Multimedia.Device_Gamepad.ledSetting = new Class_Gamepad.LedSettingData();
                Class_Gamepad.ColorSetting Color1 = new Class_Gamepad.ColorSetting { R = ColorR1, G = ColorG1, B = ColorB1 };
                Class_Gamepad.ColorSetting Color2 = new Class_Gamepad.ColorSetting { R = ColorR2, G = ColorG2, B = ColorB2 };
                Class_Gamepad.ColorSetting Color3 = new Class_Gamepad.ColorSetting { R = 0, G = 128, B = 0 };
                Class_Gamepad.ColorSetting Color4 = new Class_Gamepad.ColorSetting { R = 0, G = 255, B = 255 };
                Multimedia.Device_Gamepad.ledSetting.ColorRGB = new List<Class_Gamepad.ColorSetting>();
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color1);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color2);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color3);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color4);

                // Stores the current index_style, which is 4 unless a style button set it, as the
                // part's selected style.
                MainData.List_PartItem[index].StyleSelectIndex = index_style;
                // Six bytes in a fixed order: bytes 0–2 hold colour one and bytes 3–5 hold colour
                // two. The else branch reads them back in the same order.
                MainData.List_PartItem[index].RGBValue = new byte[6];
                MainData.List_PartItem[index].RGBValue[0] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].R;
                MainData.List_PartItem[index].RGBValue[1] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].G;
                MainData.List_PartItem[index].RGBValue[2] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].B;
                MainData.List_PartItem[index].RGBValue[3] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].R;
                MainData.List_PartItem[index].RGBValue[4] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].G;
                MainData.List_PartItem[index].RGBValue[5] = Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].B;
                // Copied from the fresh LedSettingData's own brightness, speed and RGBToggle
                // fields. The locals value_brightness, value_speed and RGB set above are what this
                // method sends at the end.
                MainData.List_PartItem[index].Brightness[1] = Multimedia.Device_Gamepad.ledSetting.brightness;
                MainData.List_PartItem[index].Speed[1] = Multimedia.Device_Gamepad.ledSetting.speed;
                MainData.List_PartItem[index].RGBMode = Multimedia.Device_Gamepad.ledSetting.RGBToggle;
                // Direction and colour two are also kept as registry strings under "LED". For
                // example, cyan writes "0", "255" and "255" to the R2, G2 and B2 values.
                MainData.SetRegKey("LED", "Gamepad DIRECTION", Multimedia.Device_Gamepad.ledSetting.direction.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "Gamepad R2", MainData.List_PartItem[index].RGBValue[3].ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "Gamepad G2", MainData.List_PartItem[index].RGBValue[4].ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "Gamepad B2", MainData.List_PartItem[index].RGBValue[5].ToString(), RegistryValueKind.String);
                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, false);
            }
            else
            {
                // A saved profile exists, so the values come from the part entry. Brightness and
                // speed are read from slot 1 of their arrays, as they are written in the default
                // branch.
                RGB = MainData.List_PartItem[index].RGBMode;
                value_speed = MainData.List_PartItem[index].Speed[1];
                value_brightness = MainData.List_PartItem[index].Brightness[1];
                ColorR1 = MainData.List_PartItem[index].RGBValue[0];
                ColorG1 = MainData.List_PartItem[index].RGBValue[1];
                ColorB1 = MainData.List_PartItem[index].RGBValue[2];
                // An RGBValue shorter than four bytes has no second colour, so orange is used for
                // it. For example, a three-byte array gives colour one from the array and colour
                // two 255,165,0.
                if (MainData.List_PartItem[index].RGBValue.Length < 4)
                {
                    ColorR2 = 255;
                    ColorG2 = 165;
                    ColorB2 = 0;
                }
                else
                {
                    ColorR2 = MainData.List_PartItem[index].RGBValue[3];
                    ColorG2 = MainData.List_PartItem[index].RGBValue[4];
                    ColorB2 = MainData.List_PartItem[index].RGBValue[5];
                }
                // Direction is not kept in the part entry. It is taken from the ledSetting object
                // already in memory.
                DIRECTION = (byte)Multimedia.Device_Gamepad.ledSetting.direction;
                // Here index_style is replaced by the part's stored style. The switch below
                // follows the stored style, not a value a style button just wrote.
                this.index_style = MainData.List_PartItem[index].StyleSelectIndex;

                Class_Gamepad.ColorSetting Color1 = new Class_Gamepad.ColorSetting { R = ColorR1, G = ColorG1, B = ColorB1 };
                Class_Gamepad.ColorSetting Color2 = new Class_Gamepad.ColorSetting { R = ColorR2, G = ColorG2, B = ColorB2 };
                Class_Gamepad.ColorSetting Color3 = new Class_Gamepad.ColorSetting { R = 0, G = 128, B = 0 };
                Class_Gamepad.ColorSetting Color4 = new Class_Gamepad.ColorSetting { R = 0, G = 255, B = 255 };
                // Rebuilt with four entries. Colours three and four are always green and cyan.
                // SetLedData reads only the first two, and the advanced path overwrites them from
                // zone data.
                Multimedia.Device_Gamepad.ledSetting.ColorRGB = new List<Class_Gamepad.ColorSetting>();
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color1);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color2);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color3);
                Multimedia.Device_Gamepad.ledSetting.ColorRGB.Add(Color4);
            }

            // Counts the colour checkboxes as they are styled. In the steady case, checkbox 0
            // shows the local colour one, and a later checkbox n would show ColorRGB[n - 1].
            int current_style_advanced = 0;
            // Chooses which basic controls to show by comparing index_style with EnumProductStyle
            // values. Gaming and the LED-style Off value share one branch. A value that matches no
            // case shows no extra controls but is still sent to the device below.
            switch (index_style)
            {
                case (int)DataCenter.EnumProductStyle.Steady:
                    {
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        // Child order matters: the rainbow radio, the rainbow image, the custom
                        // radio, then the colour ball. The loops below pick controls by type and
                        // Tag, not by position.
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        //ColorBall initial status
                        int temp_toggle = 0;
                        // Rainbow mode checks the radio whose Tag is 0. Custom colour mode checks
                        // the one whose Tag is 1, matching Enum_RadioButton_ColorSetting.
                        if (RGB)
                        {
                            temp_toggle = (int)Enum_RadioButton_ColorSetting.Rainbow;
                        }
                        else
                        {
                            temp_toggle = (int)Enum_RadioButton_ColorSetting.Customized;
                        }
                        // Only the radio whose Tag matches is checked. While it is processed,
                        // every colour checkbox is styled. In rainbow mode the ball is drawn at
                        // alpha 51 with the disabled style; in custom mode it is opaque with the
                        // enabled style. For example, custom mode with 255,165,0 shows an opaque
                        // orange ball.
                        foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_ColorSetting.Children))
                        {
                            if (Convert.ToInt32(item.Tag) != temp_toggle)
                                continue;
                            item.IsChecked = true;
                            foreach (var item1 in Enumerable.OfType<CheckBox>(MainData.main_window.WrapPanel_ColorSetting.Children))
                            {
                                if (Convert.ToInt32(item.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (current_style_advanced == 0)
                                    {
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        ColorR1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].R;
                                        ColorG1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].G;
                                        ColorB1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (current_style_advanced == 0)
                                    {
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        ColorR1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].R;
                                        ColorG1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].G;
                                        ColorB1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced - 1].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                current_style_advanced++;
                            }
                        }
                        //==========ColorBall initial status

                        //brightness
                        MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                        // Reset first, then limited to 1–5, then set. A stored brightness of 5
                        // therefore sits at the top of the slider.
                        MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                        MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                        MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(value_brightness);
                        //==========brightness
                    }
                    break;
                case (int)DataCenter.EnumProductStyle.Breath:
                    {
                        // Breathing shows speed and brightness and two colour balls. Checkbox 0
                        // takes ColorRGB[0] and checkbox 1 takes ColorRGB[1], which were just
                        // rebuilt from colour one and colour two.
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        //ColorBall initial status
                        int temp_toggle = 0;
                        if (RGB)
                            temp_toggle = (int)Enum_RadioButton_ColorSetting.Rainbow;
                        else
                            temp_toggle = (int)Enum_RadioButton_ColorSetting.Customized;

                        foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_ColorSetting.Children))
                        {
                            if (Convert.ToInt32(item.Tag) != temp_toggle)
                                continue;

                            item.IsChecked = true;
                            // Both branches write the same ColorRGB values into the locals. They
                            // differ only in alpha (51 dimmed for rainbow, 255 for custom) and in
                            // which checkbox style resource is used.
                            foreach (var item1 in Enumerable.OfType<CheckBox>(MainData.main_window.WrapPanel_ColorSetting.Children))
                            {
                                if (Convert.ToInt32(item.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                {
                                    if (current_style_advanced == 0)
                                    {
                                        ColorR1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].R;
                                        ColorG1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].G;
                                        ColorB1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else if (current_style_advanced == 1)
                                    {
                                        ColorR2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].R;
                                        ColorG2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].G;
                                        ColorB2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR2, ColorG2, ColorB2));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (current_style_advanced == 0)
                                    {
                                        ColorR1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].R;
                                        ColorG1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].G;
                                        ColorB1 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR1, ColorG1, ColorB1));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else if (current_style_advanced == 1)
                                    {
                                        ColorR2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].R;
                                        ColorG2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].G;
                                        ColorB2 = (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[current_style_advanced].B;
                                        item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR2, ColorG2, ColorB2));
                                        item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                current_style_advanced++;
                            }
                        }
                        //==========ColorBall initial status

                        foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children))
                        {
                            if (Convert.ToInt32(item.Uid) != value_speed)
                                continue;
                            item.IsChecked = true;
                            break;
                        }

                        //brightness
                        MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                        MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                        MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(value_brightness);
                    }
                    break;
                case (int)DataCenter.EnumProductStyle.ColorCycle:
                    // Colour cycle shows only the rainbow image and no colour balls, so RGBToggle
                    // is set to true here.
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                    //ColorBall initial status
                    Multimedia.Device_Gamepad.ledSetting.RGBToggle = true;
                    //==========ColorBall initial status

                    //brightness
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(value_brightness);

                    foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children))
                    {
                        if (Convert.ToInt32(item.Uid) != value_speed)
                            continue;
                        item.IsChecked = true;
                        break;
                    }
                    break;
                // Wave shows the direction grid but only its clockwise and counterclockwise
                // buttons; the four straight directions are hidden.
                case (int)DataCenter.EnumProductStyle.Wave:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                        //ColorBall initial status
                        Multimedia.Device_Gamepad.ledSetting.RGBToggle = true;
                        //==========ColorBall initial status

                        foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children))
                        {
                            if (Convert.ToInt32(item.Uid) != value_speed)
                                continue;
                            item.IsChecked = true;
                            break;
                        }

                        //brightness
                        MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                        MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                        MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(value_brightness);

                        //Direction
                        int temp = 0;
                        // Converts the stored direction to a button Uid. The anticlockwise value
                        // picks the counterclockwise button, and every other value picks
                        // clockwise. The loop does not break, so every button with that Uid is
                        // checked.
                        if (DIRECTION == (byte)DataCenter.EnumDirection.ANTICLOCKWISE)
                            temp = (int)DataCenter.EnumDirection.counterclockwise;
                        else
                            temp = (int)DataCenter.EnumDirection.clockwise;

                        foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children))
                        {
                            if (Convert.ToInt32(item.Uid) != temp)
                                continue;
                            item.IsChecked = true;
                        }
                        //==========Direction
                    }
                    break;
                // The EnumProductStyle Off case hides the colour settings and shows the customize
                // introduction. The shared branch below only hides the colour settings.
                case (int)DataCenter.EnumProductStyle.Off:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Collapsed;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                    break;
                case (int)DataCenter.EnumProductStyle.Gaming:
                case (int)MAG.Base.Enum_LED_STYLE.Off:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Collapsed;
                    break;
            }
            #endregion

            #region Send HID Command
            // The chosen values are written into the shared ledSetting and sent in this order:
            // SetLedData with style, toggle, two colour codes and direction, then SetLedEffects
            // with style, brightness, speed and direction.
            Multimedia.Device_Gamepad.ledSetting.brightness = value_brightness;
            Multimedia.Device_Gamepad.ledSetting.RGBToggle = RGB;
            Multimedia.Device_Gamepad.ledSetting.style = index_style;
            Multimedia.Device_Gamepad.ledSetting.speed = value_speed;
            Multimedia.Device_Gamepad.ledSetting.direction = DIRECTION;

            SetLedData();
            SetLedEffects();
            #endregion
        }

        /// <summary>
        /// Sets up the main window's advanced panel for the first selected zone of the current
        /// profile. It copies that zone's colours into ledSetting.ColorRGB, sets Customize_style,
        /// and repaints the zone outlines through SyncSettingtoUI. It sends nothing to the device
        /// itself; the combo-box handler calls SetLedCustomizeData after it. A profile index of 0
        /// or less returns before any change.
        /// </summary>
        public void Load_Advanced_Style_UI_Default()
        {
            if (MainData.main_window.CurrentProfileIndex <= 0)
                return;
            byte ColorR1 = 255, ColorG1 = 165, ColorB1 = 0, DIRECTION = 1;
            bool RGB = false;
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            int value_speed = 1, value_brightness = 5;
            // ColorBall_Count is the position of the current colour ball. It indexes both the
            // zone's colour list and ledSetting.ColorRGB, so both must hold at least as many
            // entries as balls are added.
            MainData.main_window.ColorBall_Count = 0;

            #region UI Setting
            MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.ColorPalette.Visibility = Visibility.Collapsed;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            // A negative top margin pulls the advanced grid up into the space left by the hidden
            // basic grid and device header.
            MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Collapsed;

            scrollViewer.Visibility = Visibility.Collapsed;
            Border_Advanced_LayoutRoot.Visibility = Visibility.Visible;
            wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;
            wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;

            // Cleared for the same reason as in the basic path: the shared controls are added
            // again by the case below, and a duplicate child would throw.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            #endregion

            // Walks the current profile's zones and handles only the first one with IsSelected
            // true; the break after the switch ends the loop. If no zone is selected, only the
            // panel visibility and the final ledSetting writes take effect.
            for (int i = 0; i < Class_Gamepad.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
            {
                Class_Gamepad.ZoneItem zoneItem = Class_Gamepad.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                if (zoneItem.IsSelected)
                {
                    // Each case reads a fixed List_StyleItem position: 0 for steady, 1 for
                    // breathing, 2 for colour cycle, 3 for wave. It does not use
                    // StyleSelectedIndex as an index, so the EnumStyle_Gamepad values must line up
                    // with how Array_ColorBall_Advanced_Init orders the items.
                    switch (zoneItem.StyleSelectedIndex)
                    {
                        case (int)EnumStyle_Gamepad.Steady:
                            {
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)MAG.Base.Enum_LED_STYLE.STEADY;
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                                //ColorBall initial status
                                RGB = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int temp_toggle = 0;
                                if (RGB)
                                    temp_toggle = (int)Enum_RadioButton_ColorSetting.Rainbow;
                                else
                                    temp_toggle = (int)Enum_RadioButton_ColorSetting.Customized;

                                foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_ColorSetting_Advanced.Children))
                                {
                                    if (Convert.ToInt32(item.Tag) != temp_toggle)
                                        continue;
                                    item.IsChecked = true;
                                    // The steady panel has one checkbox, so zone colour 0 is
                                    // copied into ColorRGB[0] and ColorBall_Count ends at 1.
                                    foreach (var item1 in Enumerable.OfType<CheckBox>(MainData.main_window.WrapPanel_ColorSetting_Advanced.Children))
                                    {
                                        ColorR1 = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        ColorG1 = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        ColorB1 = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                        if (Convert.ToInt32(item.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                        {
                                            item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR1, ColorG1, ColorB1));
                                            item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR1, ColorG1, ColorB1));
                                            item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        // Written back into the shared colour list so that the
                                        // following SetLedCustomizeData sends this zone's colours.
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = ColorR1;
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = ColorG1;
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = ColorB1;
                                        MainData.main_window.ColorBall_Count++;
                                    }
                                }
                                //==========ColorBall initial status

                                //brightness
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                // The stored brightness is a double and is truncated by the cast,
                                // for example 5.0 becomes 5.
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[0].Brightness);
                                //==========brightness
                            }
                            break;
                        case (int)EnumStyle_Gamepad.Breath:
                            {
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)MAG.Base.Enum_LED_STYLE.BREATHING;
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                                // Four colour balls follow, so ColorBall_Count runs 0 to 3. The
                                // breathing list of zones 1 and 2 and the four-entry ColorRGB both
                                // have four colours. A zone whose breathing list is shorter would
                                // throw at the first missing index.
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                                //ColorBall initial status
                                RGB = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
                                int temp_toggle = 0;
                                if (RGB)
                                    temp_toggle = (int)Enum_RadioButton_ColorSetting.Rainbow;
                                else
                                    temp_toggle = (int)Enum_RadioButton_ColorSetting.Customized;

                                foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_ColorSetting_Advanced.Children))
                                {
                                    if (Convert.ToInt32(item.Tag) != temp_toggle)
                                        continue;
                                    item.IsChecked = true;
                                    foreach (var item1 in Enumerable.OfType<CheckBox>(MainData.main_window.WrapPanel_ColorSetting_Advanced.Children))
                                    {
                                        ColorR1 = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
                                        ColorG1 = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
                                        ColorB1 = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
                                        if (Convert.ToInt32(item.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
                                        {
                                            item1.Background = new SolidColorBrush(Color.FromArgb((byte)51, ColorR1, ColorG1, ColorB1));
                                            item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            item1.Background = new SolidColorBrush(Color.FromArgb((byte)255, ColorR1, ColorG1, ColorB1));
                                            item1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].R = ColorR1;
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].G = ColorG1;
                                        Multimedia.Device_Gamepad.ledSetting.ColorRGB[MainData.main_window.ColorBall_Count].B = ColorB1;
                                        MainData.main_window.ColorBall_Count++;
                                    }
                                }
                                //==========ColorBall initial status

                                //brightness
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[1].Brightness);
                                //==========brightness

                                //speed
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "Min";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "Max";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                // The speed slider spans 1–6, while brightness spans 1–5. The
                                // stored LightSpeed default of 3 falls in the middle.
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[1].LightSpeed);
                                //==========speed
                            }
                            break;
                        case (int)EnumStyle_Gamepad.ColorCycle:
                            // Colour cycle and wave add no colour balls, so ColorRGB keeps
                            // whatever it already held and RGB is forced on.
                            Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)MAG.Base.Enum_LED_STYLE.COLOR_CYCLE;
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                            //ColorBall initial status
                            RGB = true;
                            //==========ColorBall initial status

                            //brightness
                            MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                            MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                            MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[2].Brightness);
                            //==========brightness

                            //speed
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "Min";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "Max";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[2].LightSpeed);
                            break;
                        case (int)EnumStyle_Gamepad.Wave:
                            {
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)MAG.Base.Enum_LED_STYLE.WAVE;
                                // The wave direction control is placed in row 3 of its grid before
                                // it is shown.
                                Grid.SetRow(MainData.main_window.Grid_Direction_Advanced_Wave_UserControl, 3);
                                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Visible;
                                MainData.main_window.RadioButton_clockwise.Visibility = Visibility.Visible;
                                MainData.main_window.RadioButton_counterclockwise.Visibility = Visibility.Visible;

                                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);

                                //ColorBall initial status
                                RGB = true;
                                //==========ColorBall initial status

                                //brightness
                                MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
                                MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
                                MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
                                MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[3].Brightness);
                                //==========brightness

                                //speed
                                MainData.main_window.TextBlock_LightSpeed_Min.Text = "Min";
                                MainData.main_window.TextBlock_LightSpeed_Max.Text = "Max";
                                MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                                MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
                                MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[3].LightSpeed);
                                //==========speed

                                //Direction
                                foreach (var item in Enumerable.OfType<RadioButton>(MainData.main_window.WrapPanel_Advanced_UserControl.Children))
                                {
                                    if (Convert.ToInt32(item.Tag) != Convert.ToInt32(zoneItem.List_StyleItem[3].Direction - 1))
                                        continue;
                                    item.IsChecked = true;
                                    DIRECTION = zoneItem.List_StyleItem[3].Direction;
                                }
                                //==========Direction
                            }
                            break;
                        case (int)EnumStyle_Gamepad.Off:
                            // The off style is sent as the literal custom style 5 and the colour
                            // heading is hidden. The style value is one past the highest value
                            // that RadioButton_Style_Checked sends for the other styles.
                            Multimedia.Device_Gamepad.ledSetting.Customize_style = 5;
                            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                }
            }

            #region Send HID Command
            // Whatever basic style index_style holds, ledSetting.style becomes LED_CUSTOMIZE here.
            // SyncSettingtoUI then repaints the zone outlines from the profile's zones.
            Multimedia.Device_Gamepad.ledSetting.brightness = value_brightness;
            Multimedia.Device_Gamepad.ledSetting.RGBToggle = RGB;
            Multimedia.Device_Gamepad.ledSetting.style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_CUSTOMIZE;
            Multimedia.Device_Gamepad.ledSetting.speed = value_speed;
            Multimedia.Device_Gamepad.ledSetting.direction = DIRECTION;

            SyncSettingtoUI();
            #endregion
        }

        /// <summary>
        /// Handles the Checked event of the style radio buttons. It walks the buttons to the
        /// checked one and applies either the basic style or customize mode. A click while bLoadUI
        /// is false re-reads both zones from the combo boxes; a load-time check replays the stored
        /// zone settings. Errors are logged rather than propagated.
        /// </summary>
        private void RadioButton_Style_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);

                // Profile index 0 or less falls back to list slot 0, so the zone lists can still
                // be indexed.
                int currentIndex = MainData.main_window.CurrentProfileIndex - 1;
                if (currentIndex < 0)
                    currentIndex = 0;

                foreach (var item in Enumerable.OfType<RadioButton>(wrapPanel_RadioButton.Children))
                {
                    // index_style takes each button's Uid until the checked one is found; the loop
                    // then stops, so it keeps the checked style, or the one that the checked
                    // button's branch set through Load_Style_UI_Default.
                    index_style = Convert.ToInt32(item.Uid);
                    if (item.IsChecked == true)
                    {
                        // Tells the main window which style number is active before any branch
                        // runs.
                        MainData.main_window.CurrentStyleIndex = index_style;
                        // The decision uses the name of the button that raised the event, not the
                        // loop item. Any button other than "RadioButton_Customize" takes the basic
                        // path.
                        if (((RadioButton)sender).Name == "RadioButton_Customize")
                        {
                            // Customize mode is set on the device, and the zone model is rebuilt
                            // from the profile file before List_Profile_Zone is indexed below.
                            Multimedia.Device_Gamepad.SetProfileStyle_Customize();
                            Multimedia.List_Gamepad();
                            Array_ColorBall_Advanced_Init();
                            MainData.main_window.profileFunction.CheckProfile(MainDeviceName, false);
                            // At load time each zone's stored settings are replayed, zone 2 (list
                            // index 1) first and then zone 1. DeviceZone is set before each
                            // SetLedCustomizeData, so every call reaches one zone.
                            if (bLoadUI)
                            {
                                Load_Style_UI_Default();
                                Class_Gamepad.ZoneItem zoneItem = Class_Gamepad.List_Profile_Zone[currentIndex][1];
                                // For an Off zone, brightness, toggle, speed, direction and
                                // colours stay as Load_Style_UI_Default just set them. Only the
                                // style and zone number change before the send.
                                if (zoneItem.StyleSelectedIndex != (int)EnumStyle_Gamepad.Off)
                                {
                                    Multimedia.Device_Gamepad.ledSetting.brightness = (int)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].Brightness;
                                    Multimedia.Device_Gamepad.ledSetting.RGBToggle = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                                    Multimedia.Device_Gamepad.ledSetting.speed = (int)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].LightSpeed;
                                    Multimedia.Device_Gamepad.ledSetting.direction = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].Direction;

                                    try
                                    {
                                        // Copies up to ColorRGB.Count colours, normally four, from
                                        // the zone's active style. A style with fewer colours,
                                        // such as wave with two, copies indices 0 and 1 and then
                                        // throws at 2. The empty catch keeps what was copied, and
                                        // the remaining entries stay unchanged.
                                        for (int i = 0; i < Multimedia.Device_Gamepad.ledSetting.ColorRGB.Count; i++)
                                        {
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].R = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].R;
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].G = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].G;
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].B = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].B;
                                        }
                                    }
                                    catch { }
                                }

                                Multimedia.Device_Gamepad.ledSetting.style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_CUSTOMIZE;
                                // The device-reported zone style is turned into a custom style by
                                // adding one. A result above 4 becomes LED_OFF. For example, a
                                // zone style of 3 gives 4, and 4 gives 5, which is replaced by
                                // LED_OFF.
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = Multimedia.Device_Gamepad.LED_Zone2_Style + 1;
                                if (Multimedia.Device_Gamepad.ledSetting.Customize_style > 4)
                                    Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_OFF;
                                Multimedia.Device_Gamepad.ledSetting.DeviceZone = 2;
                                SetLedCustomizeData();
                                // Zone 1 is list index 0. It is handled the same way as zone 2
                                // above, then sent with DeviceZone 1.
                                zoneItem = Class_Gamepad.List_Profile_Zone[currentIndex][0];
                                if (zoneItem.StyleSelectedIndex != (int)EnumStyle_Gamepad.Off)
                                {
                                    Multimedia.Device_Gamepad.ledSetting.brightness = (int)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].Brightness;
                                    Multimedia.Device_Gamepad.ledSetting.RGBToggle = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                                    Multimedia.Device_Gamepad.ledSetting.speed = (int)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].LightSpeed;
                                    Multimedia.Device_Gamepad.ledSetting.direction = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].Direction;

                                    try
                                    {
                                        for (int i = 0; i < Multimedia.Device_Gamepad.ledSetting.ColorRGB.Count; i++)
                                        {
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].R = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].R;
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].G = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].G;
                                            Multimedia.Device_Gamepad.ledSetting.ColorRGB[i].B = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].B;
                                        }
                                    }
                                    catch { }
                                }
                                Multimedia.Device_Gamepad.ledSetting.style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_CUSTOMIZE;
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = Multimedia.Device_Gamepad.LED_Zone1_Style + 1;
                                if (Multimedia.Device_Gamepad.ledSetting.Customize_style > 4)
                                    Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_OFF;
                                Multimedia.Device_Gamepad.ledSetting.DeviceZone = 1;
                                SetLedCustomizeData();
                            }
                            else
                            {
                                // For a user click, the combos are first filled and set from the
                                // device's zone styles, and the zone selection is applied.
                                // SetLedEffects then sends the current ledSetting. After that,
                                // each zone's combo index is stored in the model and sent, zone 2
                                // before zone 1.
                                ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
                                ZoneArea_Checked();

                                SetLedEffects();

                                // Stores the combo index as the zone's style index. Zone 2 goes
                                // first, matching the load-time path.
                                Class_Gamepad.List_Profile_Zone[currentIndex][1].StyleSelectedIndex = ComboBox_Style_Zone2.SelectedIndex;
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = ComboBox_Style_Zone2.SelectedIndex + 1;
                                if (Multimedia.Device_Gamepad.ledSetting.Customize_style > 4)
                                    Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_OFF;
                                Multimedia.Device_Gamepad.ledSetting.DeviceZone = 2;
                                SetLedCustomizeData();

                                Class_Gamepad.List_Profile_Zone[currentIndex][0].StyleSelectedIndex = ComboBox_Style_Zone1.SelectedIndex;
                                Multimedia.Device_Gamepad.ledSetting.Customize_style = ComboBox_Style_Zone1.SelectedIndex + 1;
                                if (Multimedia.Device_Gamepad.ledSetting.Customize_style > 4)
                                    Multimedia.Device_Gamepad.ledSetting.Customize_style = (int)Multimedia.Device_Gamepad.LED_STYLE.LED_OFF;
                                Multimedia.Device_Gamepad.ledSetting.DeviceZone = 1;
                                SetLedCustomizeData();
                            }
                        }
                        else
                        {
                            // Every non-customize button goes through the basic path, which
                            // rebuilds the controls and sends the style.
                            Load_Style_UI_Default();
                        }
                        break;
                    }
                }
                // Cleared on every successful pass, so only the check made by UI_Loaded runs with
                // bLoadUI true.
                bLoadUI = false;
            }
            catch (Exception err)
            {
                MainData.LogMessage.WriteErrLog("Gamepad RadioButton_Basic_Style:" + err.ToString());
            }
        }

        /// <summary>
        /// Sends per-zone speed and brightness for customize mode. Zone 1 is list index 0 and zone
        /// 2 is index 1. An Off zone sends speed 4 and brightness 5. Otherwise the stored doubles
        /// go through Convert.ToByte, which rounds, so 3.0 sends 3. A profile index of 0 gives -1
        /// here and throws.
        /// </summary>
        public void SetLedEffectsCustomizeSpeedBrightness()
        {
            int currentIndex = MainData.main_window.CurrentProfileIndex - 1;
            Class_Gamepad.ZoneItem zoneItem1 = Class_Gamepad.List_Profile_Zone[currentIndex][0];
            Class_Gamepad.ZoneItem zoneItem2 = Class_Gamepad.List_Profile_Zone[currentIndex][1];
            byte LightSpeed1 = 4, Brightness1 = 5, LightSpeed2 = 4, Brightness2 = 5;

            if (zoneItem1.StyleSelectedIndex != (int)EnumStyle_Gamepad.Off)
            {
                LightSpeed1 = Convert.ToByte(zoneItem1.List_StyleItem[zoneItem1.StyleSelectedIndex].LightSpeed);
                Brightness1 = Convert.ToByte(zoneItem1.List_StyleItem[zoneItem1.StyleSelectedIndex].Brightness);
            }

            if (zoneItem2.StyleSelectedIndex != (int)EnumStyle_Gamepad.Off)
            {
                LightSpeed2 = Convert.ToByte(zoneItem2.List_StyleItem[zoneItem2.StyleSelectedIndex].LightSpeed);
                Brightness2 = Convert.ToByte(zoneItem2.List_StyleItem[zoneItem2.StyleSelectedIndex].Brightness);
            }

            Multimedia.Device_Gamepad.SetLedEffectsCustomizeSpeedBrightness
                (
                    LightSpeed1,
                    Brightness1,
                    LightSpeed2,
                    Brightness2
                );
        }
        /// <summary>
        /// Sends the basic style with brightness, speed and direction. The int fields are cast to
        /// byte without a range check, so in the default unchecked context a value like 256 wraps
        /// to 0.
        /// </summary>
        public void SetLedEffects()
        {
            Multimedia.Device_Gamepad.SetLedEffects((byte)Multimedia.Device_Gamepad.ledSetting.style, (byte)Multimedia.Device_Gamepad.ledSetting.brightness, (byte)Multimedia.Device_Gamepad.ledSetting.speed, (byte)Multimedia.Device_Gamepad.ledSetting.direction);
        }

        /// <summary>
        /// Sends the basic colour data. The toggle byte is 1 for rainbow and 2 for custom colour.
        /// Only the first two ColorRGB entries are converted to palette codes, so the list must
        /// hold at least two.
        /// </summary>
        public void SetLedData()
        {
            byte toggle = 0, rgb = 1, rgb2 = 1;
            if (!Multimedia.Device_Gamepad.ledSetting.RGBToggle)
                toggle = 2;
            else
                toggle = 1;

            rgb = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].B);
            rgb2 = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].B);
            Multimedia.Device_Gamepad.SetLedData((byte)Multimedia.Device_Gamepad.ledSetting.style, (byte)toggle, (byte)rgb, (byte)rgb2, (byte)Multimedia.Device_Gamepad.ledSetting.direction);
        }

        /// <summary>
        /// Sends one zone's custom style and colours, using the zone number in
        /// ledSetting.DeviceZone. Colours three and four default to 0 when the list has fewer
        /// entries. Colour two is read by index, so a list shorter than two throws before the null
        /// check can apply.
        /// </summary>
        public void SetLedCustomizeData()
        {
            byte toggle = 0, rgb = 1, rgb2 = 1, rgb3 = 0, rgb4 = 0;
            if (!Multimedia.Device_Gamepad.ledSetting.RGBToggle)
                toggle = 2;
            else
                toggle = 1;

            rgb = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[0].B);
            if (Multimedia.Device_Gamepad.ledSetting.ColorRGB[1] != null)
                rgb2 = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[1].B);
            if (Multimedia.Device_Gamepad.ledSetting.ColorRGB.Count >= 3)
                rgb3 = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[2].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[2].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[2].B);
            if (Multimedia.Device_Gamepad.ledSetting.ColorRGB.Count >= 4)
                rgb4 = ConvertColor((byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[3].R, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[3].G, (byte)Multimedia.Device_Gamepad.ledSetting.ColorRGB[3].B);
            Multimedia.Device_Gamepad.SetLedCustomizeData((byte)Multimedia.Device_Gamepad.ledSetting.Customize_style, toggle, rgb, rgb2, rgb3, rgb4, Multimedia.Device_Gamepad.ledSetting.DeviceZone, (byte)Multimedia.Device_Gamepad.ledSetting.direction);
        }

        /// <summary>
        /// Maps an exact RGB triple to one of eight device palette codes. Any colour not in the
        /// table is sent as red. For example, 255,165,0 gives orange, while 254,165,0 gives red.
        /// All the default colours used in this file appear in the table.
        /// </summary>
        private byte ConvertColor(byte R, byte G, byte B)
        {
            if (R == 255 && G == 0 && B == 0)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_RED;
            if (R == 255 && G == 165 && B == 0)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_ORANGE;
            if (R == 255 && G == 255 && B == 0)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_YELLOW;
            if (R == 0 && G == 128 && B == 0)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_GREEN;
            if (R == 0 && G == 255 && B == 255)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_CYAN;
            if (R == 0 && G == 0 && B == 255)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_BLUE;
            if (R == 128 && G == 0 && B == 128)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_PURPLE;
            if (R == 255 && G == 255 && B == 255)
                return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_WHITE;
            return (byte)Multimedia.Device_Gamepad.Style_COLOR.COLOR_RED;


        }
        /// <summary>
        /// The values match the Tag of the two colour-mode radios: Tag 0 for rainbow, Tag 1 for
        /// custom colour.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Rainbow = 0,
            Customized = 1
        }

        /// <summary>
        /// A press that is about to check an unchecked style button locks the per-key UI. A click
        /// on the customize button while it is already checked sets up the zones again. WPF raises
        /// no new Checked event for a button that is already checked.
        /// </summary>
        private void RadioButton_Basic_Style_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (((RadioButton)sender).IsChecked == false && ((RadioButton)sender).IsMouseOver == true && ((RadioButton)sender).IsPressed)
            {
                MainData.main_window.PerKey_UI_Lock();
            }
            else
            {
                if (((RadioButton)sender).IsChecked == true && ((RadioButton)sender).Name == "RadioButton_Customize")
                {
                    ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
                    ZoneArea_Checked();
                }
            }
        }

        /// <summary>
        /// Gets both zone combos and the zone model ready from the device state. Zone 1 is checked
        /// and both outlines get their starting fills. Each combo is filled with style labels from
        /// the part's style list, Off last. Each combo then selects the zone style the device
        /// reports.
        /// </summary>
        public void ComboBox_Zone_Init(int index)
        {
            RadioButton_Zone1.IsChecked = true;

            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            foreach (var item in Enumerable.OfType<ComboBox>(wrapPanel_Zone_ComboBox.Children))
            {
                item.Items.Clear();
                string temp = "", styleLabel = "";
                // Covers all styles except the last list entry and skips any entry named "Off",
                // then adds the Off label at the end. For example, a six-entry list with "Off"
                // among its first five gives four labels and Off at index 4. That is the index
                // SyncSettingtoUI treats as Off.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count - 1; i++)
                {
                    temp = MainData.List_PartItem[index].Style[i].ToString();
                    if (temp == "Off")
                        continue;

                    // Each label comes from a string resource named "StringStyle" plus the style
                    // name. A missing resource adds a null item.
                    styleLabel = (string)MainData.main_entry.TryFindResource("StringStyle" + temp);
                    item.Items.Add(styleLabel);
                }
                styleLabel = (string)MainData.main_entry.TryFindResource("StringStyleOff");
                item.Items.Add(styleLabel);
            }
            // The combos and zone items are set from the styles the device reports for each zone.
            // Setting SelectedIndex here does not reach the device, because the change handler
            // ignores selections made from code.
            // A profile index of 0 or less falls back to slot 0.
            int currentIndex = MainData.main_window.CurrentProfileIndex - 1;
            if (currentIndex < 0)
                currentIndex = 0;
            ComboBox_Style_Zone2.SelectedIndex = Convert.ToInt32(Multimedia.Device_Gamepad.LED_Zone2_Style);
            Class_Gamepad.List_Profile_Zone[currentIndex][1].StyleSelectedIndex = Multimedia.Device_Gamepad.LED_Zone2_Style;
            ComboBox_Style_Zone1.SelectedIndex = Convert.ToInt32(Multimedia.Device_Gamepad.LED_Zone1_Style);
            Class_Gamepad.List_Profile_Zone[currentIndex][0].StyleSelectedIndex = Multimedia.Device_Gamepad.LED_Zone1_Style;
        }

        /// <summary>
        /// Acts only on selections made by the user, that is, with the drop-down open or the combo
        /// focused, and with a valid index. The combo's Uid "1" or "2" picks zone index 0 or 1. The
        /// index is stored, the UI is locked, the advanced panel reloads and sets Customize_style
        /// and colours, and that zone is sent. Any exception is swallowed.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox_temp = sender as ComboBox;
            if (comboBox_temp.IsDropDownOpen || comboBox_temp.IsFocused)
            {
                if (comboBox_temp.SelectedIndex > -1)
                {
                    try
                    {
                        int currentIndex = MainData.main_window.CurrentProfileIndex - 1;
                        int iZone = Convert.ToInt32(comboBox_temp.Uid) - 1;
                        Class_Gamepad.List_Profile_Zone[currentIndex][iZone].StyleSelectedIndex = comboBox_temp.SelectedIndex;
                        MainData.main_window.PerKey_UI_Lock();
                        Load_Advanced_Style_UI_Default();

                        SetLedCustomizeData();
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Focusing a zone's combo checks the zone radio with the same Uid. The zone being edited
        /// then becomes the selected zone before its selection changes.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox_temp = sender as ComboBox;
            foreach (var item in Enumerable.OfType<RadioButton>(wrapPanel_Zone_SelectArea.Children))
            {
                if (item.Uid == comboBox_temp.Uid)
                {
                    item.IsChecked = true;

                    return;
                }
            }
        }

        private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ZoneArea_Checked();
            }
            catch (Exception err) { MainData.LogMessage.WriteErrLog(" Class_Gamepad Customize RadioButton_ZoneArea_Checked:" + err.ToString()); }
        }
        /// <summary>
        /// Reads both zone radios into the model. A checked zone is marked selected, drawn in the
        /// platform's highlight colour and set as ledSetting.DeviceZone. An unchecked zone is
        /// marked not selected and drawn in the platform's idle colour. The advanced panel then
        /// reloads for the selected zone.
        /// </summary>
        public void ZoneArea_Checked()
        {
            int currentIndex = MainData.main_window.CurrentProfileIndex - 1;
            if (currentIndex < 0)
                currentIndex = 0;
            foreach (var item in Enumerable.OfType<RadioButton>(wrapPanel_Zone_SelectArea.Children))
            {
                int iZone = Convert.ToInt32(item.Uid) - 1;
                if ((bool)item.IsChecked)
                {
                    Class_Gamepad.List_Profile_Zone[currentIndex][iZone].IsSelected = true;
                    // Only Uid "1" is treated as zone 1; any other Uid is handled as zone 2.
                    if (item.Uid == "1")
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.UT1_Pulsa)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x99, 0x1A));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.Magician_Lite)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xE8, 0x51, 0x97));
                        }
                        else
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        }
                        Multimedia.Device_Gamepad.ledSetting.DeviceZone = 1;
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.UT1_Pulsa)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x99, 0x1A));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.Magician_Lite)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xE8, 0x51, 0x97));
                        }
                        else
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        }
                        Multimedia.Device_Gamepad.ledSetting.DeviceZone = 2;
                    }
                }
                else
                {
                    Class_Gamepad.List_Profile_Zone[currentIndex][iZone].IsSelected = false;
                    if (item.Uid == "1")
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.UT1_Pulsa)
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xA7, 0x9D, 0x7D));
                        }
                        else
                        {
                            path_zone1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x54, 0x5D, 0x6A));
                        }
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenter.EnumPlatform.UT1_Pulsa)
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xA7, 0x9D, 0x7D));
                        }
                        else
                        {
                            path_zone2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x54, 0x5D, 0x6A));
                        }
                    }
                }
            }
            // Runs after every zone flag is written. Load_Advanced_Style_UI_Default picks the
            // first zone marked selected, so the flags must be updated first.
            Load_Advanced_Style_UI_Default();
        }

        /// <summary>
        /// Repaints each zone outline in List_Zone_Path from the current profile's zone model, at
        /// alpha 102 (0x66). For example, a custom zone whose first colour is 0,128,0 gets fill
        /// #66008000. Zone 0's outline is also shown or hidden by these rules. Errors are logged.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                for (int i = 0; i < Class_Gamepad.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
                {
                    Class_Gamepad.ZoneItem zoneItem = Class_Gamepad.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
                    // Style index 4 is the Off entry that ComboBox_Zone_Init places last. That
                    // zone is drawn fully transparent, and zone 0's outline stays visible.
                    if (zoneItem.StyleSelectedIndex == 4)
                    {
                        Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        if (i == 0)
                            Class_Gamepad.List_Zone_Path[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                        {

                            if (i == 0)
                                Class_Gamepad.List_Zone_Path[i].Visibility = Visibility.Collapsed;
                            if (zoneItem.StyleSelectedIndex == 1 || zoneItem.StyleSelectedIndex == 2 || (zoneItem.StyleSelectedIndex == 0) | (zoneItem.StyleSelectedIndex == 3))
                            {
                                if (zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)
                                {
                                    Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, (byte)255, (byte)0, (byte)0));
                                    if (i == 0)
                                        Class_Gamepad.List_Zone_Path[i].Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
                                    (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                                }
                            }
                            else
                            {
                                Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
                                        (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                            }


                        }
                        else
                        {
                            // Custom colour mode draws the zone in its first colour at alpha 102,
                            // and zone 0's outline stays visible.
                            if (i == 0)
                                Class_Gamepad.List_Zone_Path[i].Visibility = Visibility.Visible;
                            Class_Gamepad.List_Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb((byte)102, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
                                (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].G, (byte)zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
                        }
                    }
                    // As in Array_ColorBall_Advanced_Init, the white stroke has zero thickness, so
                    // only the fill is visible.
                    Class_Gamepad.List_Zone_Path[i].Stroke = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    Class_Gamepad.List_Zone_Path[i].StrokeThickness = 0;
                }
            }
            catch (Exception e) { MainData.LogMessage.WriteErrLog("Gamepad Customize SyncSettingtoUI:" + e.ToString()); }
        }
    }
}
