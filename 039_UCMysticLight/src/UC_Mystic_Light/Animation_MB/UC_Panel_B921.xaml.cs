/*
 * Fills a per-key lighting panel with one style button per lighting style, seeds default settings
 * for each style, and reconfigures the shared main-window controls to match the selected style.
 * The constructor builds the buttons from List_PartItem[0] and calls UI_Loaded. UI_Loaded and
 * UI_Loaded_byCancel queue work on the dispatcher that runs List_Profile_Init, replays a click on
 * the stored style's button and calls Set_Device_Light. Button_Style_Click updates
 * DataCenter.CurrentStyleIndex and calls LoadUI_StyleSetting, which moves main-window controls in
 * and out of WrapPanel_ColorSetting. Set_Device_Light and SaveLightToFW write the profile as JSON
 * to "LED" registry values and then write a command name last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using static UC_Mystic_Light.DataCenter;
using static UC_Mystic_Light.MainWindow;
using static UC_Mystic_Light.MainData;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B921.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B921 : UserControl
    {
        /// <summary>
        /// When true, Set_Device_Light returns at once and writes nothing to the registry.
        /// SaveLightToFW does not check it. Nothing in this class sets it.
        /// </summary>
        public bool ChangeDeviceIndex = false;
        /// <summary>
        /// Holds the MainDevice of List_PartItem[CurrentPart_DeviceIndex]. UI_Loaded,
        /// UI_Loaded_byCancel and List_Profile_Init each reassign it before they use it.
        /// </summary>
        public string strCurrentPartMainDevice = string.Empty;  //設備名稱(GPU, DRAM, AIO...)
        /// <summary>
        /// Builds the style buttons first, so the later UI_Loaded work has buttons to search when
        /// it replays the stored selection. Any exception is logged, and the control is left with
        /// whatever buttons were added before the failure.
        /// </summary>
        public UC_Panel_B921()
        {
            InitializeComponent();

            try
            {
                WrapPanel_Button_Style.Children.Clear();

                // The buttons always come from part 0's style list, whatever the current part
                // index is. Button_Style_Click and the replay loops in UI_Loaded also compare
                // against List_PartItem[0].Style, so the button order matches that list's indices.
                foreach (var style in MainData.List_PartItem[0].Style)
                {
                    Button_Style bStyle = new Button_Style(style);
                    // The same handler serves real clicks and the programmatic replays in
                    // UI_Loaded and UI_Loaded_byCancel, which pass the button as sender and null
                    // as the event args.
                    bStyle.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(bStyle);
                }
                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                // Called only after the buttons exist. UI_Loaded may return early on its index
                // guards, and then no data is seeded and no button is checked.
                UI_Loaded();
            }
            catch (Exception e)
            {
                // The log line is the file name taken from the current stack frame, the method
                // name, and the full exception text. The catch blocks below build the same string.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                       + " Error : " + e.ToString());
            }

        }
        /// <summary>
        /// Publishes the current device name and makes sure a ProfileFunction exists. When
        /// CheckProfile_noLoadProfile returns false for that device, it seeds a DeviceSetting (only
        /// if CurrentDeviceSetting is null). It also adds one StyleSetting with default values to
        /// CurrentList_StyleSetting for every style of CurrentPartItem. Exceptions are logged, and
        /// anything added before the failure stays in place.
        /// </summary>
        public void List_Profile_Init() 
        {
            try 
            {
                // The name comes from CurrentPart_DeviceIndex, while the StyleSelectIndex below
                // searches the style list at CurrentPartIndex. The two indices are read separately
                // and can point at different parts.
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName;

                // The ProfileFunction is created lazily, so the check on the next line always has
                // an instance to call.
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }
                // All the seeding below runs only when this call returns false. When it returns
                // true, the existing lists are left untouched.
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(strCurrentPartMainDevice))
                {
                    // The list is created only if it is null. An existing list keeps its entries,
                    // and the new DeviceSetting is appended to it.
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        // StyleSelectIndex is the position of EnumStyle.Default in the part's
                        // style list. FindIndex gives -1 when Default is absent, and UI_Loaded
                        // later indexes a style list with that value.
                        DeviceSetting deviceSetting = new DeviceSetting()
                        {
                            DeviceName = strCurrentPartMainDevice,
                            StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x.Equals(EnumStyle.Default)),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(deviceSetting);
                    }

                    // Runs in step with the foreach so that each StyleSetting records its position
                    // in CurrentPartItem.Style. For example, the third style gets StyleIndex 2.
                    int myIndex = 0;

                    //初始化Style設定值
                    foreach (EnumStyle enumStyle in DataCenter.CurrentPartItem.Style)
                    {
                        // Every style starts with LEDEffect true and its own position and enum
                        // value. The switch below adds colours, speed, brightness, direction and
                        // cycle count per style. A style with no case keeps only these three
                        // fields.
                        StyleSetting styleSetting = new StyleSetting { StyleIndex = myIndex, Style = enumStyle, LEDEffect = true };
                        switch (enumStyle)
                        {
                            // Off gets no Color list, Brightness or Speed here.
                            // LoadUI_StyleSetting shows no colour balls for Off either.
                            case EnumStyle.Off:
                                break;
                            // Default and AIHMISync share one seed: a single colour (255, 0, 0)
                            // and Brightness 5, the top of the 1–5 range that LoadUI_StyleSetting
                            // sets on the brightness slider.
                            case EnumStyle.Default:
                            case EnumStyle.AIHMISync:
                                List<ColorSetting> Default_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                
                                // Each template entry is copied into a new ColorSetting. The
                                // stored list has the same count and order as the template: one
                                // entry here, four for Wave. The later colour-ball loops rely on
                                // that order, because Color[i] fills the checkbox whose Uid is
                                // i+1.
                                for (int i = 0; i < Default_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Default_colorSetting[i].ColorR, ColorG = Default_colorSetting[i].ColorG, ColorB = Default_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Brightness = 5;
                                break;
                            case EnumStyle.Steady:
                                List<ColorSetting> Steady_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();

                                for (int i = 0; i < Steady_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Steady_colorSetting[i].ColorR, ColorG = Steady_colorSetting[i].ColorG, ColorB = Steady_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Brightness = 5;
                                break;
                            // Breath has one colour (255, 0, 0), Speed 2 and Brightness 5. A Speed
                            // of 2 corresponds to the speed radio whose Uid is 1 in
                            // LoadUI_StyleSetting, which checks Uid == CurrentLightspeed - 1.
                            case EnumStyle.Breath:
                                List<ColorSetting> Breath_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < Breath_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Breath_colorSetting[i].ColorR, ColorG = Breath_colorSetting[i].ColorG, ColorB = Breath_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                break;
                            // Wave turns RGBMode on and seeds four colours in the order (255,0,0),
                            // (0,255,0), (0,0,255), (255,255,255). It also sets Speed 2,
                            // Brightness 5, Direction 4 and CycleNumber 30. ColorRing and Meteor
                            // below use the same seed.
                            case EnumStyle.Wave:
                                styleSetting.RGBMode = true;
                                List<ColorSetting> Wave_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 },
                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < Wave_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Wave_colorSetting[i].ColorR, ColorG = Wave_colorSetting[i].ColorG, ColorB = Wave_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                styleSetting.Direction = 4;
                                styleSetting.CycleNumber = 30;
                                break;
                            // Flame seeds two colours, (255,0,0) then (255,100,0). These fill the
                            // Color1 and Color2 balls that LoadUI_StyleSetting adds for Flame.
                            // Speed is 2 and Brightness 5.
                            case EnumStyle.Flame:
                                List<ColorSetting> Flame_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 },
                                    new ColorSetting { ColorR = 255, ColorG = 100, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < Flame_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Flame_colorSetting[i].ColorR, ColorG = Flame_colorSetting[i].ColorG, ColorB = Flame_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                break;
                            // CPUTemp seeds three colours in the order (0,255,0), (0,0,255),
                            // (255,0,0) with Brightness 5 and no Speed. LoadUI_StyleSetting draws
                            // the CPUTemp swatches from Array_CPUTempMultiColorValue, not from
                            // this list.
                            case EnumStyle.CPUTemp:
                                List<ColorSetting> CPUTemp_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 },
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 },
                                };
                                styleSetting.Color = new List<ColorSetting>();

                                for (int i = 0; i < CPUTemp_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = CPUTemp_colorSetting[i].ColorR, ColorG = CPUTemp_colorSetting[i].ColorG, ColorB = CPUTemp_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Brightness = 5;
                                break;
                            // ColorRing repeats Wave's seed: RGBMode on, four colours, Speed 2,
                            // Brightness 5, Direction 4, CycleNumber 30.
                            case EnumStyle.ColorRing:
                                styleSetting.RGBMode = true;
                                List<ColorSetting> ColorRing_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 },
                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < ColorRing_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = ColorRing_colorSetting[i].ColorR, ColorG = ColorRing_colorSetting[i].ColorG, ColorB = ColorRing_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                styleSetting.Direction = 4;
                                styleSetting.CycleNumber = 30;
                                break;
                            // Lightning seeds a single colour (255,0,0) with Speed 2 and
                            // Brightness 5, matching the one Color1 ball shown for it.
                            case EnumStyle.Lightning:
                                List<ColorSetting> Lightning_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < Lightning_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Lightning_colorSetting[i].ColorR, ColorG = Lightning_colorSetting[i].ColorG, ColorB = Lightning_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                break;
                            // MusicRecreation turns RGBMode on with one colour (255,0,0),
                            // Brightness 5 and CycleNumber 30, but no Speed. Its panel shows no
                            // speed grid.
                            case EnumStyle.MusicRecreation:
                                styleSetting.RGBMode = true;
                                List<ColorSetting> MusicRecreation_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < MusicRecreation_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = MusicRecreation_colorSetting[i].ColorR, ColorG = MusicRecreation_colorSetting[i].ColorG, ColorB = MusicRecreation_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Brightness = 5;
                                styleSetting.CycleNumber = 30;
                                break;
                            // Meteor uses the same seed as Wave and ColorRing, with four colours
                            // and Direction 4.
                            case EnumStyle.Meteor:
                                styleSetting.RGBMode = true;
                                List<ColorSetting> Meteor_colorSetting = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 },
                                    new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 },
                                    new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255 }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int i = 0; i < Meteor_colorSetting.Count; i++)
                                {
                                    ColorSetting colorCopy = new ColorSetting { ColorR = Meteor_colorSetting[i].ColorR, ColorG = Meteor_colorSetting[i].ColorG, ColorB = Meteor_colorSetting[i].ColorB };
                                    styleSetting.Color.Add(colorCopy);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Brightness = 5;
                                styleSetting.Direction = 4;
                                styleSetting.CycleNumber = 30;
                                break;
                        }

                        // Each pass appends to the shared CurrentList_StyleSetting without
                        // clearing it first. Running this seeding twice therefore leaves a second
                        // copy of every style's entry.
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);
                        myIndex++;
                    }
                }
            }   
            catch (Exception ex) 
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Returns without side effects unless both part indices are set and the profile index is
        /// 1–3. Otherwise it switches the main window to the per-key layout at once and defers the
        /// data work to the dispatcher. That deferred work seeds data, replays the stored style
        /// click and, unless voice or AI control is active, sends a preview and sets the
        /// Apply/Cancel buttons.
        /// </summary>
        public void UI_Loaded()
        {
            // -1 marks an unselected part or device. Both are used as list indices below, so the
            // method stops here rather than fail on List_PartItem[-1].
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
                return;
            // Only profile indices 1, 2 and 3 are accepted. For example, 0 or 4 leaves the panel
            // unchanged.
            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            // Hides the general style, colour, favourite and slider controls of the main window.
            // The per-key canvas and basic grid shown next replace them, and LoadUI_StyleSetting
            // fills in the detail later.
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette2.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Slider_Speed.Visibility = Visibility.Hidden;
            MainData.main_window.Slider_Brightness.Visibility = Visibility.Hidden;
            // Visibility changes here happen synchronously, before the queued work below runs.
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;

            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;

            // BeginInvoke queues the lambda and returns at once. When called from the constructor,
            // the seeding and button replay therefore run after construction finishes, on the
            // dispatcher thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {

                    //Initialize Data
                    List_Profile_Init();

                    // Finds the button for the stored style:
                    // CurrentList_DeviceSetting[CurrentDeviceSettingIndex].StyleSelectIndex
                    // indexes List_PartItem[0].Style. A StyleSelectIndex of -1 makes the List
                    // indexer throw, and the catch below logs it and skips the rest.
                    foreach (Button_Style eachButton in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (eachButton.EnumStyle_Button == MainData.List_PartItem[0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                        {
                            // Replays the click to set the Checked tags, CurrentStyleIndex and the
                            // style panel. The loop breaks after the first match, so only one
                            // button is replayed even if a style appears twice.
                            Button_Style_Click(eachButton, null);
                            break;
                        }
                    }

                    // While the "VoiceMLSwitch" registry value reads "True", Apply and Cancel are
                    // disabled. The method returns before Set_Device_Light, so no preview is sent.
                    if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }

                    // The same lockout applies when Check_AIEngine_Status returns true: both
                    // buttons are disabled and no preview is written.
                    if (MainData.main_window.Check_AIEngine_Status())
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        return;
                    }
                    // Sends the preview only after the style replay above has updated the current
                    // style data. ChangeDeviceIndex can still make this call do nothing.
                    Set_Device_Light();

                    // Reads the profile index saved in ProfileInfo.cfg, falling back to "-1" when
                    // the key is missing.
                    Class_INI iniProfileInfo = new Class_INI("ProfileInfo.cfg");
                    // The UI is locked only when the file names a different, real profile. For
                    // example, a current index 2 with a file value of "3" locks it. A file value
                    // of "2" or "-1" goes to the else branch.
                    if (DataCenter.CurrentProfileIndex.ToString() != iniProfileInfo.IniReadValue("CurrentProfileIndex", "Index", "-1") && iniProfileInfo.IniReadValue("CurrentProfileIndex", "Index", "-1") != "-1")
                    {
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        // With no conflicting saved profile, Apply is enabled and Cancel stays
                        // disabled.
                        MainData.main_window.Button_Apply.IsEnabled = true;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                            + " Error : " + ex.ToString());
                }
            }));
        }
        /// <summary>
        /// The cancel path reloads profile 1 before the profile-range check, so the reload happens
        /// even when the method then returns. It hides fewer controls than UI_Loaded: the speed and
        /// brightness sliders are not touched. In the queued work it sends the preview before
        /// replaying the style click, and it skips the voice and AI checks.
        /// </summary>
        public void UI_Loaded_byCancel()
        {
            if (MainData.main_window.CurrentPartIndex == -1 || MainData.main_window.CurrentPart_DeviceIndex == -1)
                return;

            // The reload happens before CurrentProfileIndex is checked, so the range test below
            // sees whatever state LoadProfile(1) leaves behind.
            MainData.main_window.profileFunction.LoadProfile(1);

            // The same 1–3 profile-index range as UI_Loaded applies, but here it is checked after
            // the reload.
            if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                return;

            // Unlike UI_Loaded, Slider_Speed and Slider_Brightness keep their current visibility
            // on this path.
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette2.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;

            strCurrentPartMainDevice = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;

            // Inside the queued work, Set_Device_Light runs right after seeding and before the
            // style button is replayed. The preview therefore uses the profile data as it stands
            // after the reload.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
            {

                //Initialize Data
                List_Profile_Init();

                //Light Fixed
                Set_Device_Light();

                // Uses the same lookup as UI_Loaded: the stored StyleSelectIndex into
                // List_PartItem[0].Style. Only the first matching button is replayed.
                foreach (Button_Style eachButton in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    if (eachButton.EnumStyle_Button == MainData.List_PartItem[0].Style[DataCenter.CurrentList_DeviceSetting[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex])
                    {

                        Button_Style_Click(eachButton, null);
                        break;
                    }
                }


                    // The same ProfileInfo.cfg comparison as UI_Loaded decides whether the UI is
                    // locked.
                    Class_INI iniProfileInfo = new Class_INI("ProfileInfo.cfg");
                    if (DataCenter.CurrentProfileIndex.ToString() != iniProfileInfo.IniReadValue("CurrentProfileIndex", "Index", "-1") && iniProfileInfo.IniReadValue("CurrentProfileIndex", "Index", "-1") != "-1")
                    {
                            DataCenter.ML_LockUI();
                    }
                    else
                    {
                        // Unlike UI_Loaded, both Apply and Cancel end up disabled when no
                        // conflicting profile is saved.
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                            + " Error : " + ex.ToString());
                }
            }));
        }
        /// <summary>
        /// Sends the current profile as a preview through three registry values under "LED", unless
        /// ChangeDeviceIndex is set. The order is: clear ML_CMD, wait, write the index and JSON,
        /// then write the command name. So when ML_CMD holds "PreviewEffect_B921", ML_DATA and
        /// ML_DATA_CurrentProfileIndex already hold the new values.
        /// </summary>
        public void Set_Device_Light()
        {
            // Returning before the try block means nothing is written at all while the flag is
            // set, not even the cleared command.
            if (ChangeDeviceIndex) return;

            try
            {
                // Clears the command first, so the old command name is not left paired with the
                // data written next.
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);

                // The condition never becomes true, so SpinUntil just waits out its 10 ms timeout
                // and returns false.
                System.Threading.SpinWait.SpinUntil(() => false, 10);

                // The whole DataCenter.CurrentProfileClass is serialized, not only the current
                // style.
                string json = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);

                // The index is written before the data and the command, as part of the same write
                // order.
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", json, Microsoft.Win32.RegistryValueKind.String);
                // Written last, so the command name appears only after both data values are in
                // place.
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_B921", Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Follows the same clear, wait, write-data, write-command order as Set_Device_Light, but
        /// writes the command "PreviewEffect_MB800_Save". It does not check ChangeDeviceIndex, so
        /// it writes even while that flag is set.
        /// </summary>
        public void SaveLightToFW()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);

                System.Threading.SpinWait.SpinUntil(() => false, 10);

                string json = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);

                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", json, Microsoft.Win32.RegistryValueKind.String);
                // This command name is the only difference from Set_Device_Light's registry
                // writes.
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_MB800_Save", Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Handles both real clicks and the replays from UI_Loaded. It marks one button Checked and
        /// locks the UI if the style changes. It then records the clicked style's position in
        /// CurrentStyleIndex and rebuilds the style panel. Only when the button has focus does it
        /// also call UpdateMBSelectAll and send a preview.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button_Style button = sender as Button_Style;

                // The Tag values "Checked" and "UnChecked" are set on every button each time, so
                // exactly one button is tagged Checked after a click.
                foreach (Button_Style eachStyle in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    if (eachStyle == button)
                    {
                        eachStyle.Tag = "Checked";
                    }
                    else
                    {
                        eachStyle.Tag = "UnChecked";
                    }
                }

                // Comparing with DataCenter.CurrentStyle can throw while no style data exists. Any
                // exception here is treated as "not initialised yet" and answered by seeding in
                // the catch.
                try
                {
                    if (DataCenter.CurrentStyle != button.EnumStyle_Button)
                    {
                        DataCenter.ML_LockUI();
                    }
                }
                catch
                {
                    // Catching here seeds the data instead of ending the handler. The ML_LockUI
                    // call is skipped in that case.
                    List_Profile_Init();
                }
                // A second chance to seed when CurrentPartItem is still null. Without it, the
                // foreach below would dereference null.
                if (DataCenter.CurrentPartItem == null)
                    List_Profile_Init();

                // CurrentStyleIndex becomes the style's position in CurrentPartItem.Style,
                // matching StyleIndex from List_Profile_Init. If the style is not in that list,
                // CurrentStyleIndex keeps its previous value.
                int myIndex = 0;
                foreach (EnumStyle enumStyle in DataCenter.CurrentPartItem.Style)
                {
                    if (enumStyle == button.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = myIndex;
                        break;
                    }
                    myIndex++;
                }

                // Rebuilds the panel from the style data after CurrentStyleIndex changes, so the
                // controls show the newly selected style.
                LoadUI_StyleSetting();

                // Replays from UI_Loaded pass the button directly and do not give it focus. So
                // this block runs only when the button holds keyboard focus, and replays do not
                // send a second preview.
                if (button.IsFocused)
                {
                    // This device name comes from CurrentPartIndex, not CurrentPart_DeviceIndex,
                    // before UpdateMBSelectAll is called and the preview is sent.
                    string mainDevice = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    MainData.main_window.profileFunction.UpdateMBSelectAll(mainDevice);
                    this.Set_Device_Light();
                }

            }
            catch (Exception Except)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                + " Error : " + Except.ToString());
            }
        }

        /// <summary>
        /// Resets the per-key panel to a common base state and re-adds the shared main-window
        /// controls for DataCenter.CurrentStyle. It then fills the colour balls from the current
        /// style's Color list and sets the RGB-mode, speed, brightness and direction selectors from
        /// DataCenter. Any exception is logged and the panel is left partly updated.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // Base state: the per-key grid and Cancel are shown, and the device header is
                // swapped for its per-key version. The speed, brightness, direction and
                // CPU-temperature grids are hidden until a style case turns them back on.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                MainData.main_window.tbLED.Visibility = Visibility.Hidden;
                MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                // Color1's margin is reset to (0, 9, 36, 0) on every rebuild.
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                // Hiding all option grids here means a grid stays visible only if the case for the
                // current style shows it again.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Hidden;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                // Clearing first is needed because the switch re-adds the same main-window
                // elements. A WPF element can have only one parent, so adding one still held by
                // the panel would throw.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                // Both RGB-mode radios are unchecked, so the loop after the switch leaves exactly
                // one checked.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

                // Each case adds only the controls its style uses. A style with no case here keeps
                // the base state and an empty colour panel.
                switch (DataCenter.CurrentStyle)
                {
                    // Off shows no colour heading and no colour controls.
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        break;
                    // Default and AIHMISync also show no colour controls, although
                    // List_Profile_Init seeds a colour for them.
                    case EnumStyle.Default:
                    case EnumStyle.AIHMISync:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        break;
                    // Steady shows only the brightness grid and one colour ball, Color1, next to
                    // RadioButton_ColorSetting_Checkbox2.
                    case EnumStyle.Steady:
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Only CheckBoxes are visited, so the radio buttons and the rainbow image
                        // added to the same panel are skipped.
                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            // With a null Color list, i < null is false, so the loop body never
                            // runs and the balls keep their old look.
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                // A ball's Uid is its 1-based colour slot. For example, Uid "1"
                                // takes Color[0] and Uid "2" takes Color[1]. A Uid that isn't an
                                // integer makes Convert.ToInt32 throw, which ends the method
                                // through the catch.
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    // The colour-ball style is looked up from resources each time.
                                    // TryFindResource gives null if it isn't found, and the cast
                                    // then sets a null Style.
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // Breath adds the speed grid to Steady's layout: speed and brightness with a
                    // single Color1 ball.
                    case EnumStyle.Breath:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // Wave shows speed, brightness and direction. Of the direction radios, only
                    // clockwise and counterclockwise stay visible.
                    case EnumStyle.Wave:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        // Adding order sets the on-screen order: rainbow radio, rainbow image,
                        // single-colour radio, then balls 1 to 4. Four balls match the four
                        // colours Wave is seeded with.
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // Flame shows speed and brightness with two balls, Color1 and Color2, matching
                    // its two seeded colours.
                    case EnumStyle.Flame:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // CPUTemp hides the colour heading and shows the CPU-temperature grid. Its
                    // colours come from main_window.Array_CPUTempMultiColorValue, indexed
                    // [slot][0..2] as R, G, B, not from the style's Color list.
                    case EnumStyle.CPUTemp:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        MainData.main_window.Grid_CPUTemp.Visibility = Visibility.Visible;

                        LinearGradientBrush btn_Color = new LinearGradientBrush();
                        // Each of the three swatches is filled with an opaque colour from slots 0,
                        // 1 and 2.
                        MainData.main_window.NewButton_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255,
                            MainData.main_window.Array_CPUTempMultiColorValue[0][0],
                            MainData.main_window.Array_CPUTempMultiColorValue[0][1],
                            MainData.main_window.Array_CPUTempMultiColorValue[0][2]));
                        MainData.main_window.NewButton_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255,
                            MainData.main_window.Array_CPUTempMultiColorValue[1][0],
                            MainData.main_window.Array_CPUTempMultiColorValue[1][1],
                            MainData.main_window.Array_CPUTempMultiColorValue[1][2]));
                        MainData.main_window.NewButton_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255,
                            MainData.main_window.Array_CPUTempMultiColorValue[2][0],
                            MainData.main_window.Array_CPUTempMultiColorValue[2][1],
                            MainData.main_window.Array_CPUTempMultiColorValue[2][2]));

                        // A horizontal gradient from point (0,0) to (1,0) runs from slot 0's
                        // colour at offset 0.0 to slot 1's colour at offset 1.0, blending between
                        // the first two swatches.
                        btn_Color = new LinearGradientBrush();
                        btn_Color.StartPoint = new Point(0, 0);
                        btn_Color.EndPoint = new Point(1, 0);
                        btn_Color.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[0][0], MainData.main_window.Array_CPUTempMultiColorValue[0][1], MainData.main_window.Array_CPUTempMultiColorValue[0][2]), 0.0));
                        btn_Color.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 1.0));
                        MainData.main_window.CPUTemp_PerKey_MultiColor1.Fill = btn_Color;

                        // A new brush is built for the second bar, from slot 1 to slot 2, so the
                        // two bars never share one brush object.
                        btn_Color = new LinearGradientBrush();
                        btn_Color.StartPoint = new Point(0, 0);
                        btn_Color.EndPoint = new Point(1, 0);
                        btn_Color.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[1][0], MainData.main_window.Array_CPUTempMultiColorValue[1][1], MainData.main_window.Array_CPUTempMultiColorValue[1][2]), 0.0));
                        btn_Color.GradientStops.Add(new GradientStop(Color.FromRgb(MainData.main_window.Array_CPUTempMultiColorValue[2][0], MainData.main_window.Array_CPUTempMultiColorValue[2][1], MainData.main_window.Array_CPUTempMultiColorValue[2][2]), 1.0));
                        MainData.main_window.CPUTemp_PerKey_MultiColor2.Fill = btn_Color;

                        // TempUnit 1 selects Fahrenheit for the three unit labels and converts the
                        // temperatures. Any other value shows Celsius.
                        if (MainData.TempUnit == 1)
                        {
                            MainData.main_window.Txb_Perkey_Unit0.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit1.Text = "°F";
                            MainData.main_window.Txb_Perkey_Unit2.Text = "°F";
                            // The value is converted as C × 9 / 5 + 32 and then cut to an int. For
                            // example, 50 becomes 450, then 90, then 122.
                            MainData.main_window.Text_PerKey_CPUTemp0.Text = ((int)(MainData.main_window.iMB_CPUTemp0 * 9 / 5 + 32)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp1.Text = ((int)(MainData.main_window.iMB_CPUTemp1 * 9 / 5 + 32)).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp2.Text = ((int)(MainData.main_window.iMB_CPUTemp2 * 9 / 5 + 32)).ToString();
                        }
                        else
                        {
                            // In Celsius mode the stored values are shown unchanged.
                            MainData.main_window.Txb_Perkey_Unit0.Text = "°C";
                            MainData.main_window.Txb_Perkey_Unit1.Text = "°C";
                            MainData.main_window.Txb_Perkey_Unit2.Text = "°C";
                            MainData.main_window.Text_PerKey_CPUTemp0.Text = (MainData.main_window.iMB_CPUTemp0).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp1.Text = (MainData.main_window.iMB_CPUTemp1).ToString();
                            MainData.main_window.Text_PerKey_CPUTemp2.Text = (MainData.main_window.iMB_CPUTemp2).ToString();
                        }
                        break;
                    // ColorRing uses the same layout as Wave: speed, brightness, direction with
                    // only rotation options, and a rainbow option plus four balls.
                    case EnumStyle.ColorRing:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // Lightning uses Breath's layout: speed, brightness and one Color1 ball.
                    case EnumStyle.Lightning:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // MusicRecreation shows brightness only, with the rainbow option and a single
                    // Color1 ball. Its seed has no Speed, and the speed grid stays hidden.
                    case EnumStyle.MusicRecreation:
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                    // Meteor uses Wave's layout, except that the direction grid depends on the
                    // part name.
                    case EnumStyle.Meteor:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                        
                        // The direction grid is hidden when the current part's ShowName contains
                        // "JRGB". The rotation radios below are still set, but they sit inside a
                        // hidden grid in that case.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.Contains("JRGB"))
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                        else
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                        foreach (CheckBox eachColorBall in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(eachColorBall.Uid) == i + 1)
                                {
                                    eachColorBall.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    eachColorBall.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                        }
                        break;
                }

                // The radio whose Uid is 0 is checked when CurrentRGBModeType is true, and the one
                // with Uid 1 otherwise. Only radios just added to WrapPanel_ColorSetting are
                // searched, so styles without them check nothing.
                foreach (RadioButton eachSpeedOption in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(eachSpeedOption.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                    {
                        eachSpeedOption.IsChecked = true;
                        break;
                    }
                }

                // Speed radio Uids are zero-based, while CurrentLightspeed is one-based. For
                // example, a speed of 2 checks the radio whose Uid is 1. The loop stops at the
                // first match.
                foreach (RadioButton eachSpeedOption in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(eachSpeedOption.Uid) == DataCenter.CurrentLightspeed - 1)
                    {
                        eachSpeedOption.IsChecked = true;
                        break;
                    }
                }

                // The brightness slider is reset on every rebuild, even for styles whose
                // brightness grid stays hidden.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(15);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                // Brightness is limited to 1–5. For example, the seeded Brightness 5 puts the
                // slider at its maximum.
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);
                // There is no break here, so every direction radio whose Uid equals
                // CurrentDirection is checked. For example, Direction 4 from the Wave seed checks
                // the radio with Uid 4.
                foreach (RadioButton eachDirection in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(eachDirection.Uid) == DataCenter.CurrentDirection)
                    {
                        eachDirection.IsChecked = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in the rebuild, such as a non-numeric Uid, stops the remaining steps
                // and is only logged. Controls already moved into the panel stay where they are.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                                + " Error : " + ex.ToString());
            }
        }
    }
}
