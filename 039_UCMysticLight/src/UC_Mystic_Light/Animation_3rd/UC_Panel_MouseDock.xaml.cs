/*
 * Builds the style picker for the mouse dock device and keeps the main window's shared lighting
 * panels and the device preview in step with it. The constructor makes one Button_Style per style
 * of DataCenter.CurrentPartItem. UI_Loaded later replays a click on the button that matches
 * DataCenter.CurrentStyle, pushes a preview, and then sets the lock or Apply/Cancel state from
 * ProfileInfo.cfg. A click marks one button as checked, records the style index, rebuilds the
 * settings panels in LoadUI_StyleSetting and sends a preview through Set_Device_Light. All state
 * is shared through the static DataCenter and MainData.main_window, and the device is driven only
 * by writing values under the "LED" registry key through MainData.SetRegKey.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MouseDock : UserControl
    {
        /// <summary>
        /// Fills the style panel from the current part item. If CurrentPartItem is null, the panel
        /// stays empty and later clicks or replays find no buttons.
        /// </summary>
        public UC_Panel_MouseDock()
        {
            InitializeComponent();

            // Clearing first means the panel ends up holding only the generated Button_Style
            // children, and none that came from the markup.
            WrapPanel_Button_Style.Children.Clear();
            DataCenter.CurrentMainDeviceName = Class_MOUSE_DOCK_PRO.DeviceID;

            if (DataCenter.CurrentPartItem != null)
            {
                for (int styleIndex = 0; styleIndex < DataCenter.CurrentPartItem.Style.Count; ++styleIndex)
                {
                    // Each style is turned back into an EnumStyle by its name. A name with no
                    // matching EnumStyle member makes Enum.Parse throw, and the constructor has no
                    // try/catch around this.
                    var style = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[styleIndex].ToString()));
                    // Every button shares one handler, which tells them apart only by the sender.
                    style.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(style);
                }
            }
        }

        /// <summary>
        /// The body is queued on the application dispatcher, so this method returns before any of
        /// the work below runs.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Only profile indexes 1 to 3 go on. Any other index leaves the panels, the
                    // preview and the button states untouched.
                    if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                        return;

                    Class_MOUSE_DOCK_PRO.List_Profile_Init();

                    // Replays a click on the first button whose style equals CurrentStyle, passing
                    // null event args. Because the styles match, the click handler does not call
                    // ML_LockUI. If no button matches, the settings panels are not rebuilt here.
                    foreach (var button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (button.EnumStyle_Button == DataCenter.CurrentStyle)
                        {
                            Button_Style_Click(button, null);
                            break;
                        }
                    }

                    // Sends the preview again; when a button matched above, the replayed click has
                    // already sent one.
                    Set_Device_Light();

                    // The stored per-key index is read with a default of "-1". Example: stored "2"
                    // with current index 1 gives "1" != "2" and "2" != "-1", so the UI is locked.
                    // A missing entry ("-1") or a stored "1" falls to the else branch, which
                    // disables Apply and Cancel.
                    var profileInfo = new Class_INI("ProfileInfo.cfg");
                    if (DataCenter.CurrentProfileIndex.ToString() != profileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") &&
                        profileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the queued work is only written to the error log and is not
                    // rethrown, so the UI may be left partly updated.
                    DataCenter.Log_Writer.WriteErrLog($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {System.Reflection.MethodBase.GetCurrentMethod().Name} Error : {ex}");
                }
            }));
        }

        /// <summary>
        /// Handles clicks on style buttons, both real ones and those replayed by UI_Loaded. A
        /// sender that is not a Button_Style gives a null clickedButton, and the first member
        /// access on it throws. The catch block then logs that exception.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var clickedButton = sender as Button_Style;
                // Sets the device name again on every click, so later code sees this device even
                // if another control changed it after construction.
                DataCenter.CurrentMainDeviceName = Class_MOUSE_DOCK_PRO.DeviceID;

                foreach (var button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // Exactly one button, the clicked one, gets the "Checked" tag; every other
                    // button is reset to "UnChecked".
                    button.Tag = button == clickedButton ? "Checked" : "UnChecked";
                }

                // Calls ML_LockUI only when the clicked style differs from the current one, so
                // replaying the active style does not lock the UI.
                if (DataCenter.CurrentStyle != clickedButton.EnumStyle_Button)
                {
                    DataCenter.ML_LockUI();
                }

                // Stores the position of the first matching entry in the part item's style list.
                // If the style is not in the list, CurrentStyleIndex keeps its old value.
                for (int index = 0; index < DataCenter.CurrentPartItem.Style.Count; ++index)
                {
                    if (DataCenter.CurrentPartItem.Style[index] == clickedButton.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = index;
                        break;
                    }
                }

                // The panels are rebuilt before the preview is sent. Both steps read the shared
                // DataCenter state.
                LoadUI_StyleSetting();
                Set_Device_Light();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {System.Reflection.MethodBase.GetCurrentMethod().Name} Error : {ex}");
            }
        }

        /// <summary>
        /// Resets every shared main-window control to one base layout, then shows the extra
        /// controls that DataCenter.CurrentStyle needs. Last, it checks the radio buttons that
        /// match the stored RGB mode, speed, wave length and direction.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // Base layout: the basic grid is shown, the advanced and customize parts are
                // hidden, and only brightness stays visible among the option grids until the
                // switch below adds more.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;

                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;

                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;

                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

                WrapPanel_Button_Style.Visibility = Visibility.Visible;
                // WrapPanel_ColorSetting is emptied before the style cases re-add the same shared
                // controls. A WPF element can have only one parent, so adding a control that is
                // still in a panel throws InvalidOperationException. The advanced panel is cleared
                // as well, so none of these controls is still held there.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // Both mode radios are unchecked here. The loop after the switch checks at most
                // one of them again.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                // The slider's feedback value is set to 0, its range is fixed to 1 to 5, and then
                // the stored brightness is applied inside that range.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

                // All direction buttons start hidden. Only Wave and Radar make a subset visible
                // again.
                MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Hidden;
                MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Hidden;

                // Styles with no case here keep the base layout. Off hides the color and
                // brightness controls, Steady and Radar show one color box, and Breath, ColorCycle
                // and Wave show two. Dance shows the random-color canvas instead of color boxes.
                switch (DataCenter.CurrentStyle)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                        break;

                    case EnumStyle.Steady:
                    {
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        // A checkbox's Uid is a 1-based color slot, so Color[colorIndex] paints
                        // the box whose Uid is colorIndex + 1. Example: with two colors, Uid "1"
                        // gets Color[0]. If Color is null, the lifted comparison is false and
                        // boxes keep their old background. A Uid that is not numeric makes
                        // Convert.ToInt32 throw, and the outer catch logs it.
                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int colorIndex = 0; colorIndex < DataCenter.CurrentStyleSetting.Color?.Count; ++colorIndex)
                            {
                                if (Convert.ToInt32(checkbox.Uid) == colorIndex + 1)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorB));
                                    // If the resource is not found, TryFindResource returns null
                                    // and the as-cast leaves a null Style, so the checkbox falls
                                    // back to its default look.
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                    }
                        break;

                    case EnumStyle.Breath:
                    {
                        // Breath adds the second color box as well, so the loop below can paint
                        // Uid "2" from Color[1].
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int colorIndex = 0; colorIndex < DataCenter.CurrentStyleSetting.Color?.Count; ++colorIndex)
                            {
                                if (Convert.ToInt32(checkbox.Uid) == colorIndex + 1)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorB));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                    }
                        break;

                    // Same layout as Breath: speed row plus two color boxes.
                    case EnumStyle.ColorCycle:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int colorIndex = 0; colorIndex < DataCenter.CurrentStyleSetting.Color?.Count; ++colorIndex)
                            {
                                if (Convert.ToInt32(checkbox.Uid) == colorIndex + 1)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorB));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                    }
                        break;

                    case EnumStyle.Wave:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        // Wave is the only style that shows the four straight directions, while
                        // Radar shows the rotation buttons.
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

                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int colorIndex = 0; colorIndex < DataCenter.CurrentStyleSetting.Color?.Count; ++colorIndex)
                            {
                                if (Convert.ToInt32(checkbox.Uid) == colorIndex + 1)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorB));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                    }
                        break;

                    // Dance adds nothing to WrapPanel_ColorSetting, so the RGB-mode loop below
                    // finds no radio buttons and leaves both unchecked.
                    case EnumStyle.Dance:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        // Collapsed gives up the text's layout space, unlike Hidden, which still
                        // reserves it.
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
                        break;

                    case EnumStyle.Radar:
                    {
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        // Radar is the only style that shows the wave-length row.
                        MainData.main_window.Grid_WaveLength.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Visible;

                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int colorIndex = 0; colorIndex < DataCenter.CurrentStyleSetting.Color?.Count; ++colorIndex)
                            {
                                if (Convert.ToInt32(checkbox.Uid) == colorIndex + 1)
                                {
                                    checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[colorIndex].ColorB));
                                    checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                    }
                        break;
                }

                // Uid 0 is checked when CurrentRGBModeType is true and Uid 1 when it is false.
                // Only radios currently in the color panel are searched, so for Off and Dance none
                // is checked.
                foreach (RadioButton radioButton in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(radioButton.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                    {
                        radioButton.IsChecked = true;
                        break;
                    }
                }

                // Speed Uids are 0-based while CurrentLightspeed is 1-based. Example: a speed of 3
                // checks the radio whose Uid is "2".
                foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(radioButton.Uid) + 1 == DataCenter.CurrentLightspeed)
                    {
                        radioButton.IsChecked = true;
                        break;
                    }
                }

                // Wave-length Uids match the stored value directly, with no offset.
                foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_WaveLength.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(radioButton.Uid) == DataCenter.CurrentWaveLength)
                    {
                        radioButton.IsChecked = true;
                        break;
                    }
                }

                // Maps stored direction codes to buttons: 1 right, 2 left, 4 up, 5 down, 8 return,
                // 9 clockwise, 10 counterclockwise. Any other code checks no button. The buttons
                // are set even when the current style keeps them hidden.
                switch (DataCenter.CurrentDirection)
                {
                    case 1: MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true; break;
                    case 2: MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true; break;
                    case 4: MainData.main_window.RadioButton_PerKey_Basic_up.IsChecked = true; break;
                    case 5: MainData.main_window.RadioButton_PerKey_Basic_down.IsChecked = true; break;
                    case 8: MainData.main_window.RadioButton_PerKey_Basic_return.IsChecked = true; break;
                    case 9: MainData.main_window.RadioButton_PerKey_Basic_clockwise.IsChecked = true; break;
                    case 10: MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.IsChecked = true; break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {System.Reflection.MethodBase.GetCurrentMethod().Name} Error : {ex}");
            }
        }

        /// <summary>
        /// Asks for a live preview by handing data and a command to whatever reads the "LED"
        /// registry values.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                // ML_CMD is blanked first so that its value changes even when the same preview
                // command is written twice in a row.
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                // With a condition that is always false, SpinUntil just waits out its 10 ms
                // timeout, blocking the calling thread, which is the UI thread when called from
                // the click handler.
                SpinWait.SpinUntil(() => false, 10);

                // The whole current profile is serialized, not just the settings of the selected
                // style.
                var json = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", json, RegistryValueKind.String);
                // The command is written last, so by the time ML_CMD holds it, the index and
                // ML_DATA already hold the new values.
                MainData.SetRegKey("LED", "ML_CMD", $"PreviewEffect_{Class_MOUSE_DOCK_PRO.DeviceID}", RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {System.Reflection.MethodBase.GetCurrentMethod().Name} Error : {ex}");
            }
        }

        /// <summary>
        /// Uses the same blank-wait-write sequence on ML_CMD as Set_Device_Light, but writes no
        /// profile data, only the save command for this device ID.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                // The same 10 ms blocking wait keeps the blank and the save command as two
                // separate values of ML_CMD.
                SpinWait.SpinUntil(() => false, 10);
                MainData.SetRegKey("LED", "ML_CMD", $"SaveDeviceLightInFW_{Class_MOUSE_DOCK_PRO.DeviceID}", RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                // Registry failures are logged and swallowed, so callers get no sign that the save
                // command was not written.
                DataCenter.Log_Writer.WriteErrLog($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {System.Reflection.MethodBase.GetCurrentMethod().Name} Error : {ex}");
            }
        }
    }
}
