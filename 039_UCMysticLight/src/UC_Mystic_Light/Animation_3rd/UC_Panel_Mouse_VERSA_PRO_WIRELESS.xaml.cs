/*
 * Drives the lighting panel for one wireless mouse: it builds style buttons from the current part
 * item's style list, shows the main window's setting controls that fit the chosen style, and
 * pushes the current profile to a preview command through registry values. Control enters through
 * the constructor, UI_Loaded and style-button clicks, which lead to LoadUI_StyleSetting and
 * Set_Device_Light. Choosing the Customize style hands off to zone buttons and per-zone combo
 * boxes, which run LoadUI_StyleSetting_Customized and then SyncSettingtoUI to repaint the zone
 * shapes. The class keeps no fields of its own: profile, style, zone and window controls are all
 * read and written through DataCenter and MainData, so every method works on the same shared
 * current selection. The color radio buttons, rainbow image and color checkboxes are single
 * instances moved between two main-window panels, so each layout method clears both panels before
 * adding them.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_Mouse_VERSA_PRO_WIRELESS : UserControl
    {
        /// <summary>
        /// Builds the style buttons and fills the zone combo boxes once per panel instance. Unlike
        /// the other methods it has no try/catch, so an exception raised here reaches whoever
        /// creates the panel.
        /// </summary>
        public UC_Panel_Mouse_VERSA_PRO_WIRELESS()
        {
            InitializeComponent();

            // Drops any children the XAML placed in the panel, so after the loop the panel holds
            // exactly one button per entry of CurrentPartItem.Style, in list order.
            WrapPanel_Button_Style.Children.Clear();

            // Marks this mouse as the current main device before anything else reads DataCenter;
            // Button_Style_Click sets it again because the shared value can be changed by other
            // panels in between.
            DataCenter.CurrentMainDeviceName = Class_VERSA_PRO_WIRELESS.DeviceID;

            // With no current part item the panel stays empty, and Button_Style_Click later has no
            // button to react to.
            if (DataCenter.CurrentPartItem != null)
            {
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    // The style entry is turned into text and parsed back into EnumStyle, so each
                    // entry's text must name an EnumStyle member; an entry that does not makes
                    // Enum.Parse throw an ArgumentException, which is not caught in this
                    // constructor.
                    Button_Style ButtonStyle = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));
                    // Every generated button shares one handler; the handler tells buttons apart
                    // by comparing the sender with each child of the panel, not by any index
                    // stored on the button.
                    ButtonStyle.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(ButtonStyle);
                }
            }

            // Fills the zone combo boxes after the style buttons exist; ComboBox_Device_Init
            // catches and logs its own errors, so a missing combo resource does not stop
            // construction.
            ComboBox_Device_Init();
        }

        /// <summary>
        /// Restores the saved style selection, sends it to the device preview, and sets the apply
        /// and cancel buttons. The work is queued, so UI_Loaded returns before any of it runs.
        /// </summary>
        public void UI_Loaded()
        {
            // BeginInvoke queues the lambda on the application dispatcher instead of running it
            // now, so it runs after the current dispatcher work finishes; any exception inside is
            // caught and logged in the lambda, not by the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Only profile indices 1, 2 and 3 are handled; for 0, 4 or a negative index
                    // the whole load is skipped, leaving buttons, preview and apply state
                    // untouched.
                    if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                        return;

                    // Runs before the buttons are compared with DataCenter.CurrentStyle below, so
                    // the profile list is set up before the style is looked up.
                    Class_VERSA_PRO_WIRELESS.List_Profile_Init();

                    // Finds the first style button whose style equals the stored current style; if
                    // none matches, no button is marked Checked and only the preview and button
                    // state steps below still run.
                    foreach (Button_Style TemStyle in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (TemStyle.EnumStyle_Button == DataCenter.CurrentStyle)
                        {
                            // Calls the click handler directly with a null event argument; the
                            // handler ignores the argument, so this marks the button and lays out
                            // the settings as a real click would, except that the device push
                            // inside depends on focus.
                            Button_Style_Click(TemStyle, null);
                            break;
                        }
                    }

                    // Sends the preview here because the direct click above usually does not have
                    // focus and then skips its own Set_Device_Light call.
                    Set_Device_Light();

                    // Reads ProfileInfo.cfg to compare the index stored under
                    // CurrentProfileIndex_PerKey with the profile shown now.
                    Class_INI IniReaderData = new Class_INI("ProfileInfo.cfg");
                    // The stored value is read twice with default "-1". Example: current index 2
                    // and stored "3" takes the first branch; stored "2" or a missing key, which
                    // returns "-1", takes the else branch.
                    if (DataCenter.CurrentProfileIndex.ToString() != IniReaderData.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && IniReaderData.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                        // Runs when the file records a different profile than the one shown;
                        // nothing in this method enables Apply or Cancel on this path.
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        // Runs when the shown profile matches the stored one or none is stored, so
                        // Apply and Cancel start disabled until a later change.
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // The log line joins the source file name from the first stack frame, the
                    // current method name and the full exception text; the file part comes from
                    // debug information and is empty when that is not available.
                    DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Handles both real clicks and the direct calls from UI_Loaded. It marks the chosen
        /// button, records the chosen style's position in the part item's style list, lays out the
        /// basic settings, and only when the button has focus pushes the preview and, for
        /// Customize, opens the current zone.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is expected to be a Button_Style; any other sender gives null, and
                // the first member access on it throws, which the catch below logs.
                Button_Style ButtonStyle = sender as Button_Style;

                // Sets the shared device name again because another panel may have changed it
                // since this one was built.
                DataCenter.CurrentMainDeviceName = Class_VERSA_PRO_WIRELESS.DeviceID;

                foreach (Button_Style TemStyle in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // Tags are plain strings that the button style reads; exactly one button in
                    // the panel gets "Checked" and all others "UnChecked", so an earlier selection
                    // is cleared.
                    TemStyle.Tag = TemStyle == ButtonStyle ? "Checked" : "UnChecked";
                }

                // ML_LockUI is called only when the clicked style differs from
                // DataCenter.CurrentStyle; clicking the style already current, as UI_Loaded does,
                // skips it.
                if (DataCenter.CurrentStyle != ButtonStyle.EnumStyle_Button)
                {
                    DataCenter.ML_LockUI();
                }

                // Takes the first position whose style equals the button's style. Example: a Style
                // list of Off, Steady, Breath and a Breath button sets CurrentStyleIndex to 2;
                // with no match the index keeps its old value.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == ButtonStyle.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }

                // LoadUI_StyleSetting reads DataCenter.CurrentStyle, not CurrentStyleIndex, so the
                // layout shown follows whatever CurrentStyle holds after the index is set above.
                LoadUI_StyleSetting();

                // Direct calls without focus, as from UI_Loaded, stop after the layout step and do
                // not push to the device here.
                if (ButtonStyle.IsFocused)
                {
                    Set_Device_Light();

                    // In Customize mode the layout above shows only the introduction, so the
                    // stored zone is opened straight away to show its per-zone settings.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        foreach (Button ZoneButton in wrapPanel_Device_SelectArea.Children.OfType<Button>())
                        {
                            // Zone buttons carry 1-based Uids while ZoneIndex is 0-based. Example:
                            // ZoneIndex 0 matches the button with Uid "1"; with no matching Uid no
                            // zone is opened.
                            if (Convert.ToInt32(ZoneButton.Uid) == DataCenter.CurrentDevice_Customized_Setting.ZoneIndex + 1)
                            {
                                // Button_Zone_Click switches the panel into the customized layout
                                // for that zone; it does not send anything to the device.
                                Button_Zone_Click(ZoneButton, null);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Puts the main window into the basic settings layout for DataCenter.CurrentStyle. It
        /// first resets every shared control to one base state, then the switch shows only what the
        /// current style uses, and finally it checks the radio buttons that match the stored RGB
        /// mode, speed, wavelength and direction.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // Base state: basic grid shown, advanced grid and customized title hidden; each
                // style case below changes only what differs from this.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;

                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
                // Color1 is also used by the customized layout, which sets the same margin, so
                // either layout leaves it in the same position.
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                // The color radio buttons, rainbow image and color checkboxes are shared instances
                // that the other layout adds to WrapPanel_ColorSetting_Advanced; a WPF element can
                // have only one parent, so both panels are emptied before any case below adds
                // them, or the Add would throw.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                // Speed, wavelength and direction grids start hidden and brightness shown; the
                // style cases show speed, wavelength or direction only where they use them.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_WaveLength.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;

                // Switching back from the customized layout needs the style buttons shown again,
                // because LoadUI_StyleSetting_Customized collapses them.
                WrapPanel_Button_Style.Visibility = Visibility.Visible;
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                // Both mode radio buttons are cleared so the loop after the switch can check
                // exactly one of them from DataCenter.CurrentRGBModeType.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

                // Hides this panel's zone map, zone buttons and zone combos, which are shown only
                // by LoadUI_StyleSetting_Customized.
                ScrollViewer_Button_Style.Visibility = Visibility.Visible;
                Border_Device_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;
                wrapPanel_Device_SelectArea.Visibility = Visibility.Collapsed;
                wrapPanel_Device_ComboBox.Visibility = Visibility.Collapsed;

                // The slider value is reset before its range is changed and the stored brightness
                // is applied after, so the stored value is set against the 1 to 5 range.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

                // All eight direction radio buttons start hidden; Wave and Radar each show their
                // own subset, and every other style shows none.
                MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Collapsed;

                // A style not listed here keeps the base state: brightness shown, colors and speed
                // hidden.
                switch (DataCenter.CurrentStyle)
                {
                    // Off hides the color heading and brightness as well, leaving no color or
                    // speed controls.
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                        break;
                    // Steady shows the mode radio buttons, the rainbow image and one color
                    // checkbox, and no speed control.
                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Each color checkbox is painted from the color list by position. Example:
                        // a checkbox with Uid "2" takes Color[1]; one whose Uid is past the end of
                        // the list keeps its previous look.
                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            // When the color list is null, x < null is false, so the loop does not
                            // run and the checkboxes keep their previous background and style.
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    // Basic layout colors are always drawn fully opaque with alpha
                                    // 255, unlike the customized layout, which fades disabled
                                    // colors.
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    // TryFindResource returns null when the key is missing, and
                                    // the as cast then sets the style to null.
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Breath shows the speed grid and two color checkboxes, each painted from the
                    // color list the same way as Steady.
                    case EnumStyle.Breath:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // ColorCycle uses the same controls as Breath: speed grid plus two color
                    // checkboxes.
                    case EnumStyle.ColorCycle:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Wave shows speed and direction with only the four straight directions left,
                    // right, up and down, and two color checkboxes.
                    case EnumStyle.Wave:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Reactive shows the speed grid and a single color checkbox beside the mode
                    // radio buttons.
                    case EnumStyle.Reactive:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Dance shows no color controls, only the random-color canvas with the speed
                    // grid.
                    case EnumStyle.Dance:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        // Hidden, unlike Collapsed, keeps the heading's layout space, so the
                        // random-color canvas takes its place without the rows below moving.
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
                        break;
                    // Radar is the only style that shows the wavelength grid; its directions are
                    // up, down, clockwise, counterclockwise and return, with one color checkbox.
                    case EnumStyle.Radar:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_WaveLength.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.CurrentStyleSetting.Color?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[x].ColorB
                                        ));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Customize hides colors and brightness and shows only the introduction; the
                    // per-zone settings come from Button_Zone_Click through
                    // LoadUI_StyleSetting_Customized.
                    case EnumStyle.Customize:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;

                        MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                        break;
                }

                // Uid 0 stands for CurrentRGBModeType true and Uid 1 for false; styles that added
                // no radio buttons, such as Off, Dance and Customize, have nothing to check.
                foreach (RadioButton RadButton in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadButton.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                    {
                        RadButton.IsChecked = true;
                        break;
                    }
                }

                // Speed radio buttons are 0-based while CurrentLightspeed is 1-based. Example:
                // CurrentLightspeed 3 checks the button with Uid "2"; a value with no button
                // leaves all of them as they were.
                foreach (RadioButton RadButton in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadButton.Uid) + 1 == DataCenter.CurrentLightspeed)
                    {
                        RadButton.IsChecked = true;
                        break;
                    }
                }

                // Wavelength radio buttons compare their Uid directly with CurrentWaveLength, with
                // no offset, unlike the speed buttons above.
                foreach (RadioButton RadButton in MainData.main_window.WrapPanel_PerKey_Basic_WaveLength.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadButton.Uid) == DataCenter.CurrentWaveLength)
                    {
                        RadButton.IsChecked = true;
                        break;
                    }
                }

                // Direction codes not listed, such as 3, 6 or 7, check no button; a code whose
                // button is hidden for the current style is still checked, just not shown.
                switch (DataCenter.CurrentDirection)
                {
                    case 1://right
                        MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                        break;
                    case 2://left
                        MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                        break;
                    case 4://up
                        MainData.main_window.RadioButton_PerKey_Basic_up.IsChecked = true;
                        break;
                    case 5://down
                        MainData.main_window.RadioButton_PerKey_Basic_down.IsChecked = true;
                        break;
                    case 8://return
                        MainData.main_window.RadioButton_PerKey_Basic_return.IsChecked = true;
                        break;
                    case 9://clockwise
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.IsChecked = true;
                        break;
                    case 10://counterclockwise
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Puts the main window into the advanced layout for the selected zone and the style chosen
        /// in that zone's combo. It hides the basic grid and style buttons, shows this panel's zone
        /// map, buttons and combos, adds the shared color controls to the advanced panel, sets the
        /// speed slider range for the style, then restores combo selections and repaints the zones.
        /// </summary>
        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                // Shows the customized title in place of the device header and hides the advanced
                // wave mode, wave direction and center canvases, which this device's layout does
                // not use.
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;

                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                // Same reason as in LoadUI_StyleSetting: the shared color controls may still be
                // children of the basic panel, so both panels are emptied before any case adds
                // them to the advanced panel.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;

                // The style buttons are collapsed while a zone is edited; LoadUI_StyleSetting
                // makes them visible again.
                WrapPanel_Button_Style.Visibility = Visibility.Collapsed;
                Border_Device_Advanced_LayoutRoot.Visibility = Visibility.Visible;
                wrapPanel_Device_SelectArea.Visibility = Visibility.Visible;
                wrapPanel_Device_ComboBox.Visibility = Visibility.Visible;

                // Switches on the style picked for the current zone, not on
                // DataCenter.CurrentStyle, which stays Customize while zones are edited; an
                // unlisted style leaves the reset state with no speed or color controls.
                switch (DataCenter.Current_ComboBox_Customized_Style)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                        break;
                    // Steady shows mode radio buttons, rainbow image and one color checkbox, with
                    // no speed slider.
                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            // Colors come from the zone's style item instead of
                            // CurrentStyleSetting; a null ColorBall_RGB list makes x < null false,
                            // so no checkbox is painted.
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    // A color whose ToggleButton is false is drawn with alpha 38
                                    // instead of 255, so it appears faded. Example: disabled RGB
                                    // 255, 0, 0 becomes ARGB 38, 255, 0, 0.
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    // The disabled style key is chosen by the same ToggleButton
                                    // flag, so the faded background and the disabled style always
                                    // go together.
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    // Breath shows the speed slider, two color checkboxes and the mode radio
                    // buttons.
                    case EnumStyle.Breath:
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        // The labels and the slider range are set together; Breath, ColorCycle and
                        // Wave use 1 to 15, Reactive 1 to 8, and Dance and Radar 1 to 5.
                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        // LightSpeed is cast to int before it is handed to the slider, so any
                        // fractional part is dropped; the value is applied after the range is set,
                        // as in LoadUI_StyleSetting.
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // ColorCycle uses the same controls and 1 to 15 range as Breath.
                    case EnumStyle.ColorCycle:
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // Wave shows speed and two colors here, without the direction controls the
                    // basic layout shows.
                    case EnumStyle.Wave:
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // Reactive adds only Color1 and no radio buttons, so the mode loop after the
                    // switch finds nothing to check for this style.
                    case EnumStyle.Reactive:
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        // Reactive's slider tops out at 8 instead of 15.
                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // Dance shows the random-color canvas in place of the color heading and a 1 to
                    // 5 speed slider; no colors are painted.
                    case EnumStyle.Dance:
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                        MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;

                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                    // Radar shows the mode radio buttons, one color checkbox and a 1 to 5 speed
                    // slider; wavelength and direction stay hidden in this layout.
                    case EnumStyle.Radar:
                        MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int x = 0; x < DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB?.Count; x++)
                            {
                                if (Convert.ToInt32(cb.Uid) == x + 1)
                                {
                                    ColorSetting Color_Temp = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[x];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(Color_Temp.ToggleButton ? 255 : 38),
                                        (byte)Color_Temp.ColorR,
                                        (byte)Color_Temp.ColorG,
                                        (byte)Color_Temp.ColorB
                                        ));
                                    cb.Style = TryFindResource(Color_Temp.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }

                        MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                        MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                        MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                        MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                        MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed);
                        break;
                }

                // Same mapping as the basic layout, but read from the zone's style item: RGBMode
                // true checks Uid 0, false checks Uid 1.
                foreach (RadioButton RadButton in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(RadButton.Uid) == (DataCenter.Current_ComboBox_Customized_StyleItem.RGBMode ? 0 : 1))
                    {
                        RadButton.IsChecked = true;
                        break;
                    }
                }

                // Each zone combo has a 1-based Uid and takes its selection from the matching
                // 0-based entry of the zone list. Example: combo Uid "2" gets
                // CurrentList_Cust_Style_ComboBox[1].Cust_StyleSelectedIndex; a combo past the end
                // of the list keeps its selection.
                foreach (ComboBox cb in wrapPanel_Device_ComboBox.Children.OfType<ComboBox>())
                {
                    for (int z = 0; z < DataCenter.CurrentList_Cust_Style_ComboBox.Count; z++)
                    {
                        if (Convert.ToInt32(cb.Uid) == z + 1)
                        {
                            // Setting SelectedIndex raises SelectionChanged;
                            // ComboBox_Style_ZoneArea_Changed acts on it only when that combo is
                            // open or focused.
                            cb.SelectedIndex = DataCenter.CurrentList_Cust_Style_ComboBox[z].Cust_StyleSelectedIndex;
                            break;
                        }
                    }
                }

                // Repainting runs last, after the combo selections are restored, so every zone
                // shape shows the style now selected for its zone.
                SyncSettingtoUI();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Fills every zone combo with the same localized style names. Item position i in each
        /// combo is the i-th value of Enum_ComboBox_LED_Style, and the SelectedIndex values stored
        /// per zone are read against that order.
        /// </summary>
        public void ComboBox_Device_Init()
        {
            try
            {
                foreach (ComboBox TemCombo in wrapPanel_Device_ComboBox.Children.OfType<ComboBox>())
                {
                    // Clearing first means calling this again rebuilds the lists instead of
                    // appending a second copy of the names.
                    TemCombo.Items.Clear();

                    string temName = string.Empty;
                    string temString = string.Empty;

                    // Enum.GetValues returns the values sorted by their numeric value, so
                    // reordering or renumbering that enum changes what each stored index points
                    // to.
                    foreach (Class_VERSA_PRO_WIRELESS.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_VERSA_PRO_WIRELESS.Enum_ComboBox_LED_Style)))
                    {
                        temName = item.ToString();
                        // The resource key is "StringStyle" followed by the enum value's name;
                        // TryFindResource returns null for a missing key, and the string cast then
                        // passes null to the combo.
                        temString = (string)MainData.main_entry.TryFindResource("StringStyle" + temName);
                        TemCombo.Items.Add(temString);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Applies a style chosen in a zone combo: stores the zone and its selected index in
        /// DataCenter, rebuilds the customized layout and pushes the preview.
        /// </summary>
        private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox Temcombo = sender as ComboBox;

                // Only changes made while the combo is open or focused count; selections set from
                // code while the combo is idle, such as those restored by
                // LoadUI_StyleSetting_Customized, are ignored here.
                if (Temcombo.IsDropDownOpen || Temcombo.IsFocused)
                {
                    // SelectedIndex -1 means no item, as after ComboBox_Device_Init clears the
                    // items, and is skipped.
                    if (Temcombo.SelectedIndex > -1)
                    {
                        DataCenter.ML_LockUI();

                        // Combo Uids are 1-based. Example: Uid "3" makes CurrentZoneIndex 2; a Uid
                        // that is not a number throws FormatException, which the catch logs before
                        // anything else is stored.
                        DataCenter.CurrentZoneIndex = Convert.ToInt32(Temcombo.Uid) - 1;
                        // The zone index is set from this combo's Uid first, and only then is the
                        // selection written through DataCenter.CurrentCust_Style_ComboBox.
                        DataCenter.CurrentCust_Style_ComboBox.Cust_StyleSelectedIndex = Temcombo.SelectedIndex;

                        // The layout is rebuilt before the preview is sent, so the controls and
                        // zone colors already show the new style.
                        LoadUI_StyleSetting_Customized();

                        Set_Device_Light();
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Focusing a zone combo selects the zone button with the same Uid, so the zone map and the
        /// settings follow the combo the user is working in.
        /// </summary>
        private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ComboBox ThisComboBox = sender as ComboBox;

                foreach (Button ButtonZone in wrapPanel_Device_SelectArea.Children.OfType<Button>())
                {
                    // Uids are compared as strings, so "1" and "01" do not match; with no matching
                    // button nothing changes.
                    if (ButtonZone.Uid == ThisComboBox.Uid)
                    {
                        Button_Zone_Click(ButtonZone, null);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends the current profile to the preview command through three values under the LED key:
        /// the command is emptied, the profile index and the JSON profile are written, and then the
        /// preview command naming this device is written last.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                // Emptying ML_CMD first means that two identical preview commands in a row still
                // pass through an empty value between them.
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
                // The predicate never returns true, so SpinUntil always waits the full 10 ms
                // timeout before the data is written.
                SpinWait.SpinUntil(() => { return false; }, 10);

                // The whole current profile is serialized to JSON in one string, so each preview
                // carries every zone and style setting, not only the one just changed.
                string TemstrML_DATA = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                // The profile index is written next to the data, before the command, so both are
                // in place when the command value appears.
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", TemstrML_DATA, Microsoft.Win32.RegistryValueKind.String);

                // The command goes last; whatever reads ML_CMD finds ML_DATA and the profile index
                // already written for this command.
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + Class_VERSA_PRO_WIRELESS.DeviceID, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes only a save command for this device; it does not write ML_DATA, so whatever
        /// profile data was last written there stays unchanged.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
                // Same blank-then-wait step as Set_Device_Light: ML_CMD is emptied and the method
                // waits the full 10 ms before writing the new command.
                SpinWait.SpinUntil(() => { return false; }, 10);

                MainData.SetRegKey("LED", "ML_CMD", "SaveDeviceLightInFW_" + Class_VERSA_PRO_WIRELESS.DeviceID, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Selects a zone from the zone map: marks the button, stores its 0-based index and
        /// rebuilds the customized layout; it sends nothing to the device, so the preview changes
        /// only when a style is chosen.
        /// </summary>
        private void Button_Zone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Called for real clicks and directly from Button_Style_Click and
                // ComboBox_Style_ZoneArea_GotFocus with a null event argument, which is never
                // read.
                Button ButtonZone = sender as Button;

                foreach (Button Button_temp in wrapPanel_Device_SelectArea.Children.OfType<Button>())
                {
                    // Exactly one zone button ends up tagged "Checked", the same pattern the style
                    // buttons use.
                    Button_temp.Tag = Button_temp == ButtonZone ? "Checked" : "UnChecked";
                }

                // Zone button Uids are 1-based. Example: Uid "1" gives CurrentZoneIndex 0.
                DataCenter.CurrentZoneIndex = Convert.ToInt32(ButtonZone.Uid) - 1;

                // The customized layout then reads the style item for this zone through
                // DataCenter.
                LoadUI_StyleSetting_Customized();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Colors each zone shape on the zone map from the style selected for that zone. For every
        /// Path the zone is looked up by its 1-based Uid, and its fill shows whether the zone is
        /// off, dancing, in RGB mode or set to a single color.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                // Only Path children of the layout grid are painted; other shapes in the grid are
                // left untouched.
                foreach (System.Windows.Shapes.Path path in Grid_Device_Advanced_LayoutRoot.Children.OfType<System.Windows.Shapes.Path>())
                {
                    for (int i = 0; i < DataCenter.CurrentList_Cust_Style_ComboBox.Count; i++)
                    {
                        // The inner loop finds the zone whose index equals the path's Uid minus
                        // one. Example: path Uid "2" uses zone 1; a path with no matching zone
                        // keeps its old fill.
                        if (i == Convert.ToInt32(path.Uid) - 1)
                        {
                            // The style is read from the zone's List_StyleItem at that zone's
                            // Cust_StyleSelectedIndex, the same index the zone combo shows.
                            EnumStyle ES = DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].Style;
                            byte Opacity;

                            switch (ES)
                            {
                                // Off paints the zone fully transparent with alpha 0. The stroke
                                // is white, but its thickness is set to 0 here and in every other
                                // case, so no outline is drawn.
                                case EnumStyle.Off:
                                    path.Fill = new SolidColorBrush(Color.FromArgb(
                                        0,
                                        0,
                                        0,
                                        0));
                                    path.Stroke = new SolidColorBrush(Color.FromRgb(
                                        255,
                                        255,
                                        255));
                                    path.StrokeThickness = 0;
                                    break;
                                // Dance paints the zone opaque black, since it has no single color
                                // to show.
                                case EnumStyle.Dance:
                                    path.Fill = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        0,
                                        0,
                                        0));
                                    path.Stroke = new SolidColorBrush(Color.FromRgb(
                                        255,
                                        255,
                                        255));
                                    path.StrokeThickness = 0;
                                    break;
                                default:
                                    // In RGB mode the zone is painted red with alpha 102
                                    // regardless of its stored colors.
                                    if (DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].RGBMode)
                                    {
                                        byte tem = Convert.ToByte(102);
                                        path.Fill = new SolidColorBrush(Color.FromArgb(
                                            tem,
                                            255,
                                            0,
                                            0));
                                        path.Stroke = new SolidColorBrush(Color.FromRgb(
                                            255,
                                            255,
                                            255));
                                        path.StrokeThickness = 0;
                                    }
                                    else
                                    {
                                        // Only the first color ball is used. When it is exactly 0,
                                        // 0, 0 the alpha is 0 and the zone looks empty; any other
                                        // color gets alpha 102.
                                        Opacity = Convert.ToByte(DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorR == 0 &&
                                            DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorG == 0 &&
                                            DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorB == 0 ? 0 : 102);
                                        // Example: a first color of R 0, G 128, B 255 gives a fill
                                        // of ARGB 102, 0, 128, 255.
                                        path.Fill = new SolidColorBrush(Color.FromArgb(
                                            Opacity,
                                            (byte)DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorR,
                                            (byte)DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorG,
                                            (byte)DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].ColorBall_RGB[0].ColorB));
                                        // The stroke color is set in every case even though the
                                        // thickness of 0 hides it, so setting a thickness above 0
                                        // alone would show a white outline for every style.
                                        path.Stroke = new SolidColorBrush(Color.FromRgb(
                                            255,
                                            255,
                                            255));
                                        path.StrokeThickness = 0;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
