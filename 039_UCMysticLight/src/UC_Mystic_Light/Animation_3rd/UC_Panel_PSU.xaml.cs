/*
 * Builds a style-picker panel for one lighting device and keeps the main window's shared controls
 * and the current profile in step with the chosen style. The constructor makes one Button_Style
 * for each style listed for the device in MainData.List_PartItem. UI_Loaded, queued on the
 * dispatcher, reads the stored StyleSelectIndex and simulates a click on the matching button. A
 * click tags the buttons and records the style index. Style_UI_Default then rebuilds the window's
 * controls and copies the stored values into the g-fields, and PreviewSetting writes them as JSON
 * into registry values with a preview command. SetDefaultProfile rebuilds the device's in-memory
 * style list when it is missing or its length no longer matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CS_CommonAPI;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PSU : UserControl
    {
        /// <summary>
        /// Takes the device name that selects this panel's entry in MainData.List_PartItem. The
        /// button list built here and the work queued by UI_Loaded both depend on that entry.
        /// </summary>
        public UC_Panel_PSU(string checkedDevice)
        {
            InitializeComponent();
            try
            {
                WrapPanel_Button_Style.Children.Clear();
                MainDeviceName = checkedDevice;
                // Matching is by substring, and the first entry whose MainDevice contains the name
                // wins. With no match the index is -1, and the indexing below throws. The catch
                // logs that, leaving the panel with no style buttons.
                int deviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice.Contains(MainDeviceName));

                // Buttons follow the order of the device's Style list, which is the same list
                // Button_Style_Click searches to turn a clicked button back into an index.
                foreach (EnumStyle style in MainData.List_PartItem[deviceIndex].Style)
                {
                    Button_Style button_Style = new Button_Style(style);
                    button_Style.Click += Button_Style_Click;
                    button_Style.MouseLeftButtonUp += Button_Style_MouseLeftButtonUp;
                    WrapPanel_Button_Style.Children.Add(button_Style);                    
                }
                WrapPanel_Button_Style.Visibility = Visibility.Visible;

            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            // Runs even when the try block above failed, so UI_Loaded may queue its work with an
            // empty button panel. Its own catch then logs whatever that work throws.
            this.UI_Loaded();
        }

        /// <summary>
        /// Colours of the selected style. Each completed Style_UI_Default rebuilds this as a new
        /// list, and PreviewSetting assigns it as the entry's colour list. It stays null until
        /// Style_UI_Default first completes.
        /// </summary>
        public List<ColorSetting> gColorRGB { get; set; }

        public void UI_Loaded()
        {
            // BeginInvoke queues the body to run later on the UI thread, after the constructor has
            // returned. Any exception inside is logged with the "2:PSU:" prefix instead of
            // reaching the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                try
                {
                    MainData.main_window.profileFunction.LoadProfile(1);
                    this.Style_UI_Default();
                    int deviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice.Contains(MainDeviceName));
                    // This value of 1 is kept when reading or parsing the INI value fails.
                    int StyleSelectIndex = 1;

                    //Control default UI selected status before tabChanged
                    if (MainData.main_window.CurrentProfileIndex <= 0)
                    {
                        // Profile index 0 or below ends the work here, before any button is
                        // selected. Style_UI_Default has already returned early for index 0.
                        return;
                    }
                    if (deviceIndex < 0)
                    {
                        return;
                    }

                    try
                    {
                        // Reads StyleSelectIndex from the device's section of Profile_N.cfg, where
                        // N is CurrentProfileIndex; for example, profile 2 reads Profile_2.cfg.
                        // The device's own StyleSelectIndex, as text, is the fallback. A
                        // non-numeric value makes Int32.Parse throw, the error is logged with the
                        // "1:" prefix, and the index stays 1.
                        Class_INI class_INI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
                        StyleSelectIndex = Int32.Parse(class_INI.IniReadValue(MainDeviceName, "StyleSelectIndex", MainData.List_PartItem[deviceIndex].StyleSelectIndex.ToString()));
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("1:" + MainDeviceName + ":" + ex.ToString());
                    }


                    // Selects the first button whose style equals the style at the stored index by
                    // calling the click handler directly; that handler never reads the null event
                    // args. An index outside the device's Style list throws into the outer catch,
                    // and then no button is selected.
                    foreach (Button_Style button_Style in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (button_Style.EnumStyle_Button == MainData.List_PartItem[deviceIndex].Style[StyleSelectIndex])
                        {
                            Button_Style_Click(button_Style, null);
                            break;
                        }
                    }
                }
                catch (Exception ex) { MainData.LogMessage.WriteErrLog("2:PSU:" + ex.ToString()); }
            }), new object[0]);
        }

        /// <summary>
        /// Rebuilds the window's shared style controls for this device's selected style and loads
        /// that style's stored values into the g-fields. It must run after gStyleIndex holds the
        /// chosen style and before PreviewSetting sends the g-fields, which is the order
        /// Button_Style_Click follows. Exceptions propagate to the caller's catch.
        /// </summary>
        public void Style_UI_Default()
        {
            var wrapPanel = WrapPanel_Button_Style;

            if (MainData.main_window.CurrentProfileIndex == 0)
            {
                return;
            }
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice.Contains(MainDeviceName));

            // The value 3 is used only when no saved profile exists for the device. Otherwise it
            // is replaced by gStyleIndex below.
            var styleSelectIndex_Default = 3;
            // Index 1 of the device's Speed and Brightness arrays is the default, as in
            // SetDefaultProfile, so both arrays need at least two entries.
            var speed_Default = MainData.List_PartItem[DeviceIndex].Speed[1]; 
            var brightness_Default = MainData.List_PartItem[DeviceIndex].Brightness[1];
            var direction_Default = 0;
            var rgbMode_Default = true;

            // tools                                                        
            MainData.main_window.ColorBall_Count = 0;

            // tbLED Display
            MainData.main_window.tbLED.Visibility = Visibility.Hidden;            
            // The visibility block sets a baseline for every style: generic style controls hidden,
            // per-key panels shown, and the speed, brightness and direction grids hidden. The
            // switch below then shows only what the selected style uses.
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
            MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;

            // tools                                                        
            MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;

            // Style Display
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
            MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
            MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
            MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
            MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;
            MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;


            // PerKey Style Display
            MainData.main_window.Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
            MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
            MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;


            // UI Clear color panel
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            // Both colour panels are emptied so the switch can re-add the window's shared
            // controls. A WPF element that is still a child of a panel cannot be added again, so a
            // later call can re-add them only because they are removed here.
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            rgbMode_Default = MainData.List_PartItem[DeviceIndex].RGBMode;
            // With no stored data for the device, a default entry is built and the profile is
            // saved under the current index. Otherwise the stored style index is taken from
            // gStyleIndex.
            if (!MainData.main_window.profileFunction.CheckProfile_noLoadProfile(MainDeviceName))
            {
                this.SetDefaultProfile();
                MainData.main_window.profileFunction.SaveProfile(MainData.main_window.CurrentProfileIndex, true);
            }
            else
            {
                speed_Default = MainData.List_PartItem[DeviceIndex].Speed[1];
                brightness_Default = MainData.List_PartItem[DeviceIndex].Brightness[1];

                var r = MainData.List_PartItem[DeviceIndex].RGBValue[0];
                var g = MainData.List_PartItem[DeviceIndex].RGBValue[1];
                var b = MainData.List_PartItem[DeviceIndex].RGBValue[2];

                // gStyleIndex is this panel's style, set by Button_Style_Click before this call.
                styleSelectIndex_Default = this.gStyleIndex;
                rgbMode_Default = MainData.List_PartItem[DeviceIndex].RGBMode;

            }

            // check profile data
            string section = MainData.List_PartItem[DeviceIndex].MainDevice;
            List<StyleSetting> styleSettings = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, section);
            int styleSettingsIndex = -1;

            // When no setting data comes back, defaults are built and the data is loaded again,
            // with no save at this point. If it is still null, the method returns below.
            if (styleSettings == null)
            {
                SetDefaultProfile();
                styleSettings = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, section);
            }

            if (styleSettings != null)
            {
                styleSettingsIndex = styleSettings.FindIndex(delegate (StyleSetting x)
                {
                    // styleSelectIndex_Default is 3 until a saved profile exists, and then it is
                    // gStyleIndex. If the device lists fewer than four styles and no profile
                    // exists yet, this lookup throws, and the caller's catch swallows the
                    // exception.
                    return x.Style == MainData.List_PartItem[DeviceIndex].Style[styleSelectIndex_Default];
                });
            }

            // A missing entry for the style ends the method before the switch and the g-field
            // updates. The g-fields and gColorRGB then keep their previous values, and
            // PreviewSetting sends those.
            if (styleSettings == null || styleSettingsIndex == -1)
            {
                return;
            }

            if (styleSettingsIndex == -1)
            {
                return;
            }

            // Direction and, further down, gColorRGB are read from the entry found for this style.
            direction_Default = styleSettings[styleSettingsIndex].Direction;

            // Styles with no case keep the baseline layout. The colour grid is visible but its
            // panel is empty, and speed, brightness and direction stay hidden.
            switch (MainData.List_PartItem[DeviceIndex].Style[styleSelectIndex_Default])
            {
                case EnumStyle.Off:
                case EnumStyle.RisingSun:
                    MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                    break;

                case EnumStyle.Wave:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                    MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    // If the entry holds fewer than four colours, reading the missing index
                    // throws. The catch then sets all four boxes to red, green, blue and white,
                    // overwriting any already filled. For example, with two stored colours, boxes
                    // 1 and 2 are set first and then reset.
                    try
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[0].ColorR, (byte)styleSettings[styleSettingsIndex].Color[0].ColorG, (byte)styleSettings[styleSettingsIndex].Color[0].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[1].ColorR, (byte)styleSettings[styleSettingsIndex].Color[1].ColorG, (byte)styleSettings[styleSettingsIndex].Color[1].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[2].ColorR, (byte)styleSettings[styleSettingsIndex].Color[2].ColorG, (byte)styleSettings[styleSettingsIndex].Color[2].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[3].ColorR, (byte)styleSettings[styleSettingsIndex].Color[3].ColorG, (byte)styleSettings[styleSettingsIndex].Color[3].ColorB));
                        // A direction of 1 checks the right radio, and any other value checks the
                        // left one. The Direction step further down applies the same rule again.
                        if (styleSettings[styleSettingsIndex].Direction == 1)
                        {
                            MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = false;
                            MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                        }
                        else
                        {
                            MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                            MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = false;
                        }
                    }
                    catch (Exception)
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                        MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                        MainData.main_window.CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    }
                    break;

                // Breath shows speed and brightness but no direction controls, and two colour
                // boxes with a red and green fallback.
                case EnumStyle.Breath:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    try
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[0].ColorR, (byte)styleSettings[styleSettingsIndex].Color[0].ColorG, (byte)styleSettings[styleSettingsIndex].Color[0].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[1].ColorR, (byte)styleSettings[styleSettingsIndex].Color[1].ColorG, (byte)styleSettings[styleSettingsIndex].Color[1].ColorB));
                    }
                    catch (Exception)
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                    }
                    break;

                // ColorCycle uses the same colour controls and the same four-colour fallback as
                // Wave, but without the direction grid or direction radios.
                case EnumStyle.ColorCycle:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    try
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[0].ColorR, (byte)styleSettings[styleSettingsIndex].Color[0].ColorG, (byte)styleSettings[styleSettingsIndex].Color[0].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[1].ColorR, (byte)styleSettings[styleSettingsIndex].Color[1].ColorG, (byte)styleSettings[styleSettingsIndex].Color[1].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[2].ColorR, (byte)styleSettings[styleSettingsIndex].Color[2].ColorG, (byte)styleSettings[styleSettingsIndex].Color[2].ColorB));
                        MainData.main_window.CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[3].ColorR, (byte)styleSettings[styleSettingsIndex].Color[3].ColorG, (byte)styleSettings[styleSettingsIndex].Color[3].ColorB));
                    }
                    catch (Exception)
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        MainData.main_window.CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                        MainData.main_window.CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                        MainData.main_window.CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    }
                    break;

                // These styles show brightness and a single colour box, with a red fallback. Speed
                // stays hidden.
                case EnumStyle.NoAnimation:
                case EnumStyle.Steady:

                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    try
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)styleSettings[styleSettingsIndex].Color[0].ColorR, (byte)styleSettings[styleSettingsIndex].Color[0].ColorG, (byte)styleSettings[styleSettingsIndex].Color[0].ColorB));
                    }
                    catch (Exception)
                    {
                        MainData.main_window.CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    }
                    break;
            }

            // Select StyleButton
            bool styleButtonChecked = false;
            // A tag is assigned from the window's CurrentStyleIndex only when no button is already
            // tagged "Checked". An existing selection, such as the one Button_Style_Click has just
            // made, is left alone.
            foreach (Button_Style button_Style in wrapPanel.Children.OfType<Button_Style>())
            {
                if (button_Style.Tag.ToString() == "Checked")
                {
                    styleButtonChecked = true;
                    break;
                }
            }
            if (!styleButtonChecked)
            {
                foreach (Button_Style button_Style in wrapPanel.Children.OfType<Button_Style>())
                {
                    button_Style.Tag = button_Style.EnumStyle_Button == MainData.List_PartItem[DeviceIndex].Style[MainData.main_window.CurrentStyleIndex] ? "Checked" : "UnChecked";
                }
            }

            // Speed
            foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
            {
                // The Uid is compared with the speed minus one, so a speed of 3 checks the radio
                // whose Uid is "2". With no match, the earlier choice stays.
                if (Convert.ToInt32(radioButton.Uid) == speed_Default -1)
                {
                    radioButton.IsChecked = true;
                    break;
                }
            }

            // Brightness
            MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(1);
            // The slider range is fixed at 1 to 5 before the stored brightness is applied.
            MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
            MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
            MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(brightness_Default);

            // ColorSetting
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
            // Both radios are cleared first, then rgbMode true checks the first radio and false
            // checks the second, so only one ends up checked.
            if (rgbMode_Default)
            {
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = true;
            }
            else
            {
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = true;
            }

            // Direction
            foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
            {
                // The body does not use the loop variable. It sets the same left or right state
                // once for each radio button in the direction panel, and not at all if the panel
                // holds none.
                if (direction_Default == 1)
                {
                    MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = false;
                    MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                }
                else
                {
                    MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                    MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = false;
                }
            }

            // Stores the loaded values for PreviewSetting. styleSelectIndex_Default equals
            // gStyleIndex again, unless no profile existed, in which case gStyleIndex becomes 3.
            this.gStyleIndex = styleSelectIndex_Default;
            this.gBrightness = brightness_Default;
            this.gSpeed = speed_Default;
            this.gRgbMode = rgbMode_Default;
            this.gDirection = direction_Default;

            this.gColorRGB = new List<ColorSetting>();
            // The colour count comes from the entry found for this style. Each channel is cast to
            // byte, so values above 255 wrap; for example 256 becomes 0.
            for (int i=0;i< styleSettings[styleSettingsIndex].Color.Count; i++)
            {
                this.gColorRGB.Add(new ColorSetting()
                {
                    ColorR = (byte)styleSettings[styleSettingsIndex].Color[i].ColorR,
                    ColorG = (byte)styleSettings[styleSettingsIndex].Color[i].ColorG,
                    ColorB = (byte)styleSettings[styleSettingsIndex].Color[i].ColorB
                });
            }
        }

        /// <summary>
        /// Handles both real clicks and the simulated one from UI_Loaded. The order matters:
        /// gStyleIndex is set before Style_UI_Default reads it, and Style_UI_Default fills the
        /// g-fields before PreviewSetting sends them.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button_Style gives null. Every button is then tagged
                // "UnChecked", the style lookup below throws, and the catch logs it.
                Button_Style button_Style = sender as Button_Style;

                foreach (Button_Style button_Style2 in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    button_Style2.Tag = ((button_Style2 == button_Style) ? "Checked" : "UnChecked");
                }

                int deviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice.Contains(MainDeviceName));

                // Records the first index whose style matches, so a duplicate style later in the
                // list is never chosen. With no match, both CurrentStyleIndex and gStyleIndex keep
                // their previous values.
                for (int i = 0; i < MainData.List_PartItem[deviceIndex].Style.Count; i++)
                {
                    if (MainData.List_PartItem[deviceIndex].Style[i] == button_Style.EnumStyle_Button)
                    {
                        MainData.main_window.CurrentStyleIndex = i;
                        gStyleIndex = i;
                        break;
                    }
                }

                this.Style_UI_Default();

                this.PreviewSetting();

                // The per-key UI is locked only while the pointer is over the selected button, as
                // it is during a real click. The simulated selection from UI_Loaded locks it only
                // if the pointer happens to rest on that button.
                if (button_Style.Tag.ToString() == "Checked" && button_Style.IsMouseOver)
                {
                    MainData.main_window.PerKey_UI_Lock();
                }
            }
            catch (Exception ex) { DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString()); }
        }

        private void Button_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Makes sure the in-memory profile for CurrentProfileIndex has an entry for the device
        /// with one StyleSetting per listed style. Profiles are numbered from 1, so profile N is
        /// stored at ProfileData[N - 1]. A matching entry is left untouched, while a missing or
        /// mismatched one is rebuilt from defaults and its stored values are discarded. Nothing is
        /// saved here.
        /// </summary>
        public void SetDefaultProfile()
        {
            if (MainData.main_window.CurrentProfileIndex == 0)
            {
                return;
            }
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice.Contains(MainDeviceName));

            string main_section = MainData.List_PartItem[DeviceIndex].MainDevice;

            int profileSettingIndex = -1;
            // A null DeviceData list counts as no entry. The list is created further down before
            // the new entry is added.
            if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData != null)
            {
                profileSettingIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                {
                    return x.DeviceName.Equals(main_section);
                });
            }
            // 沒有該Device的設定 OR 設定筆數與下拉選單數目不吻合(需更新設定檔)
            if (profileSettingIndex == -1 || MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[profileSettingIndex].StyleData.Count != MainData.List_PartItem[DeviceIndex].Style.Count)
            {
                DeviceSetting deviceSetting = new DeviceSetting();
                deviceSetting.DeviceName = main_section;
                deviceSetting.StyleSelectIndex = MainData.List_PartItem[DeviceIndex].StyleSelectIndex;
                deviceSetting.StyleData = new List<StyleSetting>();
                for (int i = 0; i < MainData.List_PartItem[DeviceIndex].Style.Count; i++)
                {
                    StyleSetting styleSetting = new StyleSetting();
                    styleSetting.StyleIndex = i;
                    styleSetting.Style = MainData.List_PartItem[DeviceIndex].Style[i];
                    // Every style starts with LEDEffect on, RGBMode off, and speed and brightness
                    // from index 1 of the device's arrays. The switch then sets the colours and
                    // turns RGBMode on where needed. Styles without a case, such as Off, keep an
                    // empty colour list.
                    styleSetting.LEDEffect = true;
                    styleSetting.RGBMode = false;
                    styleSetting.Speed = MainData.List_PartItem[DeviceIndex].Speed[1];
                    styleSetting.Brightness = MainData.List_PartItem[DeviceIndex].Brightness[1];
                    styleSetting.Color = new List<ColorSetting>();
                    switch (MainData.List_PartItem[DeviceIndex].Style[i])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Marquee:
                        case EnumStyle.Stack:
                        case EnumStyle.Meteor:

                        case EnumStyle.Rhythm:
                        case EnumStyle.Flowing:
                        case EnumStyle.Whirling:
                        case EnumStyle.Twisting:

                            styleSetting.RGBMode = true;
                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };

                            // Only a Default style sitting at the device's StyleSelectIndex takes
                            // the device's RGBMode. Every other style in this group keeps RGBMode
                            // true.
                            if (MainData.List_PartItem[DeviceIndex].Style[i] == EnumStyle.Default)
                            {
                                if (MainData.List_PartItem[DeviceIndex].StyleSelectIndex == i)
                                {
                                    styleSetting.RGBMode = MainData.List_PartItem[DeviceIndex].RGBMode;
                                }
                            }

                            break;
                        // Wave starts with direction 0 and four colours, red, green, blue and
                        // white, which match the fallback in Style_UI_Default.
                        case EnumStyle.Wave:
                            styleSetting.RGBMode = true;
                            styleSetting.Direction = 0;
                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=0,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=255,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=0,
                                ColorB=255
                            },
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=255,
                                ColorB=255
                            }
                        };
                            break;
                        // Breath and FadeIn keep RGBMode off and start with red and green. Arrow
                        // below gets the same two colours.
                        case EnumStyle.Breath:
                        case EnumStyle.FadeIn:

                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=0,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=255,
                                ColorB=0
                            }
                        };
                            break;

                        case EnumStyle.Arrow:
                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=0,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=255,
                                ColorB=0
                            }
                        };
                            break;
                        case EnumStyle.ColorCycle:
                            styleSetting.RGBMode = true;
                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=0,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=255,
                                ColorB=0
                            },
                            new ColorSetting()
                            {
                                ColorR=0,
                                ColorG=0,
                                ColorB=255
                            },
                            new ColorSetting()
                            {
                                ColorR=255,
                                ColorG=255,
                                ColorB=255
                            }
                        };
                            break;

                        // These single-colour styles take the device's DefaultRGBValue and keep
                        // RGBMode off.
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Flashing:
                        case EnumStyle.Doubleflashing:
                        case EnumStyle.Patrolling:
                        case EnumStyle.Steady:

                            styleSetting.Color = new List<ColorSetting>()
                        {
                            new ColorSetting()
                            {
                                ColorR=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[0],
                                ColorG=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[1],
                                ColorB=MainData.List_PartItem[DeviceIndex].DefaultRGBValue[2]
                            }
                        };
                            break;
                    }
                    deviceSetting.StyleData.Add(styleSetting);
                }

                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData = new List<DeviceSetting>();
                }
                // For example, a stored entry with 4 styles, for a device that now lists 5, is
                // replaced at its index. A device with no entry at all is appended.
                if (profileSettingIndex == -1)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.Add(deviceSetting);
                }
                else
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[profileSettingIndex] = deviceSetting;
                }
            }
        }

        /// <summary>
        /// Sends the current g-field values through the registry as a preview, and only for
        /// profiles 1 to 3. The section and style come from the window's CurrentPartIndex and
        /// CurrentStyleIndex, while the command suffix uses this panel's MainDeviceName.
        /// </summary>
        public void PreviewSetting()
        {
            if (MainData.main_window.CurrentProfileIndex == 0 || MainData.main_window.CurrentProfileIndex > 3)
            {
                return;
            }

            string section = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            List<StyleSetting> styleSettings = MainData.main_window.profileFunction.LoadProfileSettingData(MainData.main_window.CurrentProfileIndex, section);
            int styleSettingsIndex = -1;
            if (styleSettings == null)
            {
                return;
            }

            styleSettingsIndex = styleSettings.FindIndex(delegate (StyleSetting x)
            {
                return x.Style == MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[MainData.main_window.CurrentStyleIndex];
            });

            if (styleSettingsIndex == -1)
            {
                return;
            }

            // The found entry keeps its own Style and StyleIndex. Only brightness, colours,
            // direction, RGB mode and speed are replaced from the g-fields before it is
            // serialised.
            var data = styleSettings[styleSettingsIndex];
            data.Brightness = gBrightness;
            data.Color = gColorRGB;
            data.Direction = gDirection;
            data.RGBMode = gRgbMode;
            data.Speed = gSpeed;

            // save setting to reg
            string json = EX_JSON.JSONSerializer<StyleSetting>(data);

            // ML_CMD is emptied first, and ML_DATA is written before the command is set again. The
            // command value therefore changes even when the same preview is sent twice, and it
            // appears only after its data is in place.
            MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
            System.Threading.Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", json, Microsoft.Win32.RegistryValueKind.String);

            // The command names the effect and the device, for example "PreviewEffect_" followed
            // by MainDeviceName. MainDeviceName belongs to each panel, so every instance uses its
            // own device for the suffix.
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + MainDeviceName, Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("PreviewSetting: " + MainDeviceName);
        }

        public enum Enum_RadioButton_ColorSetting : byte
        {
            Customized,
            Rainbow
        }

        /// <summary>
        /// Each UC_Panel_PSU instance keeps its own device name, set by its constructor.
        /// </summary>
        public string MainDeviceName = "DefaultName";

        /// <summary>
        /// These fields hold the values PreviewSetting sends. The initial values apply only until
        /// Style_UI_Default completes, and Button_Style_Click also sets gStyleIndex.
        /// </summary>
        public int gDirection;
        public int gStyleIndex = 1;
        public int gSpeed = 2;
        public int gBrightness = 4;
        public bool gRgbMode = true;
    }
}
