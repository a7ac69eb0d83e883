/*
 * Builds the lighting-style panel for the device whose ID comes from Class_VERSA_300_WIRELESS_8K,
 * and drives the shared main window's per-key controls from values held in DataCenter. The
 * constructor fills WrapPanel_Button_Style with one Button_Style per style of the current part
 * item. UI_Loaded later reselects the button matching DataCenter.CurrentStyle, pushes a preview to
 * the device, and then either locks the UI or disables Apply and Cancel. A style click marks the
 * button, updates CurrentStyleIndex and rebuilds the basic layout through LoadUI_StyleSetting,
 * while LoadUI_StyleSetting_Customized builds the advanced layout from the customized style item.
 * Device requests go through registry values under LED: profile JSON and index go into ML_DATA
 * values, and ML_CMD is cleared and then set to a command naming the action and the device ID.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CS_CommonAPI;
using static UC_Mystic_Light.MainData;
using Path = System.IO.Path;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_VERSA_300_WIRELESS_8K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VERSA_300_WIRELESS_8K : UserControl
    {
        #region Initial
        /// <summary>
        /// Fills the style strip when the control is created: each style of
        /// DataCenter.CurrentPartItem becomes one Button_Style whose Click goes to
        /// Button_Style_Click, the same handler UI_Loaded later calls directly.
        /// </summary>
        public UC_Panel_VERSA_300_WIRELESS_8K()
        {
            InitializeComponent();
            // Clearing first drops any children declared in XAML, so the strip holds exactly one
            // button per entry of CurrentPartItem.Style.
            WrapPanel_Button_Style.Children.Clear();

            // Button_Style_Click writes the same ID again on every click, so the value names this
            // device whenever this panel has handled a selection.
            DataCenter.CurrentMainDeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID;



            // With no current part item the strip stays empty, and UI_Loaded then finds no button
            // to reselect.
            if (null != DataCenter.CurrentPartItem)
            {
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    // Each style entry is turned into EnumStyle by name: ToString gives the name
                    // and Enum.Parse maps it back, throwing ArgumentException for a name that
                    // EnumStyle does not define.
                    Button_Style btn = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));

                    btn.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(btn);
                }
            }
        }
        /// <summary>
        /// Queues the loading work on the application dispatcher with BeginInvoke, so the caller
        /// returns at once and the body runs later on the UI thread; exceptions inside are logged
        /// rather than passed back to the caller.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Only profile indices 1 to 3 are handled; for 0, 4 or any other value the
                    // work returns before initializing profile lists, reselecting a button or
                    // sending anything to the device.
                    if ((DataCenter.CurrentProfileIndex < 1) || (DataCenter.CurrentProfileIndex > 3))
                    {
                        return;
                    }

                    Class_VERSA_300_WIRELESS_8K.List_Profile_Init();

                    // Reselects the button whose style equals DataCenter.CurrentStyle by calling
                    // the click handler directly with null event args; only the first match is
                    // used, and when none matches no button is marked and the layout is not
                    // rebuilt here.
                    foreach (var btn in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (btn.EnumStyle_Button == DataCenter.CurrentStyle)
                        {
                            Button_Style_Click(btn, null);
                            break;
                        }
                    }

                    // Called explicitly because Button_Style_Click sends a preview only when the
                    // button has keyboard focus, which a direct call does not set; this pushes the
                    // current profile to the device even when no button matched.
                    Set_Device_Light();
                    

                    // The stored index is read from section CurrentProfileIndex_PerKey, key Index;
                    // "-1" is the fallback passed to IniReadValue and is treated below as "nothing
                    // stored".
                    Class_INI ini = new Class_INI("ProfileInfo.cfg");
                    // The UI is locked only when a stored index exists and differs from the
                    // current one; e.g. stored "2" with current 3 locks it, while stored "3" with
                    // current 3, or no stored entry ("-1"), disables Apply and Cancel on the main
                    // window instead.
                    if ((DataCenter.CurrentProfileIndex.ToString() != ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")) && (ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1"))
                    {
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        main_window.Button_Apply.IsEnabled = false;
                        main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // Error lines combine the source file name taken from the top stack frame, the
                    // method name and the full exception text; every handler in this class logs in
                    // this same form.
                    DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }
        #endregion

        #region Button_Style_Click
        /// <summary>
        /// Marks the sender as the selected style, stores its position in the part's style list and
        /// rebuilds the basic layout; the device preview is sent only when the sender has keyboard
        /// focus, which a user click normally gives and the direct call from UI_Loaded does not.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button_Style gives null here; the tagging loop then marks
                // every button UnChecked and the style comparison below throws, which the catch
                // logs.
                var _Button_Style = sender as Button_Style;

                DataCenter.CurrentMainDeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID;
                foreach (var btn in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // Tag carries the selection state as a string, so the sender alone is
                    // "Checked" and every other button in the strip is "UnChecked".
                    btn.Tag = btn == _Button_Style ? "Checked" : "UnChecked";
                }

                // The UI is locked only when the chosen style differs from
                // DataCenter.CurrentStyle; this method does not assign CurrentStyle itself, and
                // LoadUI_StyleSetting below switches on whatever value CurrentStyle holds.
                if (DataCenter.CurrentStyle != _Button_Style.EnumStyle_Button)
                {
                    DataCenter.ML_LockUI();
                }

                // Finds the first position of the chosen style in CurrentPartItem.Style, e.g.
                // styles [Off, Steady, Breath] with Breath chosen give index 2; when the style is
                // absent the previous CurrentStyleIndex is kept.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == _Button_Style.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }

                LoadUI_StyleSetting();
                
                if (_Button_Style.IsFocused == true)
                {
                    Set_Device_Light();
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion

        #region LoadUI_StyleSetting
        /// <summary>
        /// Rebuilds the main window for basic per-key editing: the advanced grid and the generic
        /// LED controls are hidden, brightness gets a 1 to 5 range, and the color controls for
        /// DataCenter.CurrentStyle are added. Selections for RGB mode, light speed, wave length and
        /// direction are then restored from DataCenter.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;

                main_window.tbLED.Visibility = Visibility.Hidden;
                main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
                main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
                main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                main_window.ColorPalette.Visibility = Visibility.Hidden;
                main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
                main_window.canFavoriteColors.Visibility = Visibility.Hidden;
                main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;


                main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;

                main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
                main_window.ComboBox_Style.Visibility = Visibility.Hidden;

                main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

                main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                // Both color panels are emptied before the switch re-adds shared main-window
                // controls such as CheckBox_ColorSetting_Color1; a WPF element may have only one
                // logical parent, so adding it while the other panel still held it would throw.
                main_window.WrapPanel_ColorSetting.Children.Clear();
                main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                main_window.Grid_Brightness.Visibility = Visibility.Visible;
                main_window.Grid_Direction.Visibility = Visibility.Hidden;

                main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
                main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;

                main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
                main_window.ComboBox_Style.Visibility = Visibility.Hidden;

                main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

                // The style strip is shown again here because LoadUI_StyleSetting_Customized hides
                // it.
                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                main_window.WrapPanel_ColorSetting.Children.Clear();
                main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();



                // Both RGB-mode radio buttons are unchecked before any selection is restored, so a
                // choice left over from the advanced layout does not stay checked.
                main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                ScrollViewer_Button_Style.Visibility = Visibility.Visible;



                // The slider is fed 0 first, then given the 1 to 5 range, and only after that
                // given the current brightness, so the stored value is applied against the final
                // limits.
                main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                main_window.Slider_Brightness_Basic._slider.Maximum = 5;



                main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

                // Off hides color and brightness; Steady and Breath show the first color checkbox;
                // ColorCycle shows the rainbow image; Breath and ColorCycle also show light speed.
                // Any other style keeps only the common layout set above.
                switch (DataCenter.CurrentStyle)
                {
                    case EnumStyle.Off:
                        main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                        break;
                    case EnumStyle.Steady:
                        main_window.WrapPanel_ColorSetting.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            // The ?? 0 makes a null color list give zero passes. Checkbox Uids are
                            // 1-based against the 0-based list, so Uid "1" takes Color[0]; a
                            // non-numeric Uid makes Convert.ToInt32 throw, which ends the method
                            // through the catch.
                            for (int i = 0; i < (DataCenter.CurrentStyleSetting.Color?.Count ?? 0); i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    // Channels go straight into byte casts with alpha 255, so they
                                    // are expected in the 0 to 255 range; the checkbox also
                                    // switches to the color-ball style resource.
                                    cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    case EnumStyle.Breath:
                        main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            // Without ?? 0 the test compares int with int?; a null color list
                            // makes that lifted comparison false, so the loop still runs zero
                            // times.
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    case EnumStyle.ColorCycle:
                        main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting.Children.Add(main_window.image_ColorSetting_RainbowBall);

                        foreach (var cb in main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

                foreach (var rb in main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    // RGB mode true selects the radio button with Uid "0", and false selects the
                    // one with Uid "1"; the first match wins.
                    if (Convert.ToInt32(rb.Uid) == (DataCenter.CurrentRGBModeType == true ? 0 : 1))
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                foreach (var rb in main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    // Light speed is 1-based against 0-based Uids: a CurrentLightspeed of 3 checks
                    // the button with Uid "2".
                    if (Convert.ToInt32(rb.Uid) + 1 == DataCenter.CurrentLightspeed)
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                foreach (var rb in main_window.WrapPanel_PerKey_Basic_WaveLength.Children.OfType<RadioButton>())
                {
                    // Unlike light speed, wave length compares to the Uid directly, so a
                    // CurrentWaveLength of 2 checks Uid "2".
                    if (Convert.ToInt32(rb.Uid) == DataCenter.CurrentWaveLength)
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                //Wave
                switch (DataCenter.CurrentDirection)
                {
                    // Direction codes 1, 2, 4, 5, 8, 9 and 10 map to right, left, up, down,
                    // return, clockwise and counterclockwise; any other code leaves the direction
                    // buttons as they were.
                    case 1:
                        main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                        break;
                    case 2:
                        main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                        break;
                    case 4:
                        main_window.RadioButton_PerKey_Basic_up.IsChecked = true;
                        break;
                    case 5:
                        main_window.RadioButton_PerKey_Basic_down.IsChecked = true;
                        break;
                    case 8:
                        main_window.RadioButton_PerKey_Basic_return.IsChecked = true;
                        break;
                    case 9:
                        main_window.RadioButton_PerKey_Basic_clockwise.IsChecked = true;
                        break;
                    case 10:
                        main_window.RadioButton_PerKey_Basic_counterclockwise.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Rebuilds the main window for the advanced layout from
        /// DataCenter.Current_ComboBox_Customized_StyleItem. The basic grid and the style strip are
        /// hidden, the advanced color panel is refilled for Current_ComboBox_Customized_Style, and
        /// the light speed slider gets a range for that style. The RGB-mode radio is restored
        /// before SyncSettingtoUI runs.
        /// </summary>
        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                main_window.Border_tbDevice_PerKey.Visibility = Visibility.Hidden;
                main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;

                main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Hidden;
                main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Hidden;
                main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Hidden;

                main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;

                main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
                main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
                main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;

                main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
                main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                // This clearing is needed for the same single-parent reason as in the basic
                // layout, because the switch below re-adds the same shared controls.
                main_window.WrapPanel_ColorSetting.Children.Clear();
                main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // All advanced parameter grids start hidden, and each case below shows only the
                // ones its style uses.
                main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
                main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
                main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
                main_window.Grid_Direction_Advanced.Visibility = Visibility.Hidden;

                main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;
                main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;

                main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

                main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

                WrapPanel_Button_Style.Visibility = Visibility.Hidden;


                // Steady, Breath, ColorCycle, Wave and Radar list the two RGB-mode radios around
                // the rainbow image, followed by color balls: two for Breath, ColorCycle and Wave,
                // one for Steady and Radar. Reactive shows one ball, Dance shows the random-color
                // canvas instead of any color control, and Off hides the color label and
                // brightness.
                switch (DataCenter.Current_ComboBox_Customized_Style)
                {
                    case EnumStyle.Off:
                        main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                        main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
                        break;
                    case EnumStyle.Steady:
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.image_ColorSetting_RainbowBall);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    // Enabled balls are drawn opaque and disabled ones faint: 0.15
                                    // * 255 = 38.25, which the byte cast truncates to alpha 38.
                                    // The style resource follows the same ToggleButton flag,
                                    // switching to the _Disable variant.
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    case EnumStyle.Breath:
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.image_ColorSetting_RainbowBall);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        // Breath, ColorCycle and Wave share a 1 to 15 second speed range, and the
                        // labels are set to match the slider limits below.
                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "15s";

                        // As with brightness, the slider is fed 0 before its range changes and the
                        // stored LightSpeed afterwards; the int cast drops any fractional part.
                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    case EnumStyle.ColorCycle:
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.image_ColorSetting_RainbowBall);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "15s";

                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    case EnumStyle.Wave:
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.image_ColorSetting_RainbowBall);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "15s";

                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    case EnumStyle.Reactive:
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < (DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count ?? 0); i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        // Reactive narrows the speed range to 1 to 8 seconds.
                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "8s";

                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // Dance adds nothing to the color panel, so the RGB-mode loop after the switch
                    // finds no radio button to check.
                    case EnumStyle.Dance:
                        main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;

                        main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        // Dance and Radar share a 1 to 5 second speed range.
                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "5s";

                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    case EnumStyle.Radar:
                        main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.image_ColorSetting_RainbowBall);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);
                        main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == (i + 1))
                                {
                                    ColorSetting coloritem = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i];
                                    double a = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? 255 : (0.15 * 255);
                                    cb.Background = new SolidColorBrush(Color.FromArgb((byte)a, (byte)coloritem.ColorR, (byte)coloritem.ColorG, (byte)coloritem.ColorB));
                                    cb.Style = TryFindResource(DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        main_window.TextBlock_LightSpeed_Max.Text = "5s";

                        main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                        main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;

                    default:
                        break;
                }

                // Uses the same mapping as the basic layout, but reads the customized item's
                // RGBMode: true checks Uid "0", and false checks Uid "1".
                foreach (var rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(rb.Uid) == (DataCenter.Current_ComboBox_Customized_StyleItem.RGBMode == true ? 0 : 1))
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                SyncSettingtoUI();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Sends a preview of the whole current profile through registry values under LED. The
        /// command is cleared, a 10 ms pause follows, the serialized profile and profile index are
        /// written, and the command naming this device comes last.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                // Blanking ML_CMD first means that two identical commands in a row still appear as
                // two separate changes of the value.
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
                // The condition is never true, so SpinUntil returns only after its full 10 ms
                // timeout; this is a short fixed delay on the calling thread.
                System.Threading.SpinWait.SpinUntil(() => false, 10);

                // DataCenter.CurrentProfileClass is serialized in full, not only the current
                // style.
                string JSON = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", (object)DataCenter.CurrentProfileIndex, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", JSON, Microsoft.Win32.RegistryValueKind.String);
                // Writing the command after ML_DATA and the index means the data is already in
                // place when the command value appears.
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + Class_VERSA_300_WIRELESS_8K.DeviceID, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Asks for the current lighting to be stored in the device firmware using the same clear,
        /// pause and command sequence; it writes no profile data, only the command carrying this
        /// device's ID.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
                System.Threading.SpinWait.SpinUntil(() => false, 10);
                MainData.SetRegKey("LED", "ML_CMD", "SaveDeviceLightInFW_" + Class_VERSA_300_WIRELESS_8K.DeviceID, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Switches the main window to the advanced layout; the callee logs its own errors, so this
        /// catch only sees failures outside it.
        /// </summary>
        private void Button_Zone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadUI_StyleSetting_Customized();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        public void SyncSettingtoUI()
        {
        }
    }
}
