/*
 * Wires up the profile and macro rename modules for the keyboard control, draws a custom caret
 * over focused text boxes, slides content panels aside, and turns incoming device reports
 * (battery, M keys, scroll wheels) into UI state. Each name list exists twice: DeviceNameData is
 * what gets saved, and DeviceNameData_Show is what the combo boxes display. A rename changes the
 * shown copy at once, and only Save writes the stored copy and the file. The bReturn flag is
 * raised around selection changes made in code so that ComboBox_Profile_SelectionChanged ignores
 * them. The DataIn_* handlers run their work through Dispatcher.Invoke, so the controls are
 * touched only on this control's dispatcher thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using RawInput_dll;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// Attaches all edit, save, cancel and selection handlers to the two modules; the b_return
        /// flag limits this to a single run per control instance.
        /// </summary>
        private void UC_ProfileandMacroModule_Load()
        {
            // Without this early exit a second call would subscribe every handler again, so one
            // Save would write the names and rebuild the lists twice.
            if (b_return) return;
            // Key under which NameDataManagement.SaveNameData stores this device's names; each
            // save handler below passes it.
            devicename = "STRIKEPRO";

            // Fixed sizes for the profile combo box and the rename text box that replaces it
            // during editing.
            ProfileModule.ComboBox_Profile.Width = 410;
            ProfileModule.ComboBox_Profile.Height = 60;
            ProfileModule.TextBox_Rename.Width = 410;
            ProfileModule.TextBox_Rename.Height = 60;

            // The macro controls are sized the same way, 20 wider than the profile ones.
            MacroModule.ComboBox_MacroSwitch.Width = 430;
            MacroModule.ComboBox_MacroSwitch.Height = 60;
            MacroModule.TextBox_RenameMacro.Width = 430;
            MacroModule.TextBox_RenameMacro.Height = 60;

            // 進入編輯模式
            ProfileModule.EditModeEntered += (s, args) => {
                // IsEdit stays true while a rename is open; the save and cancel handlers clear it.
                IsEdit = true;
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;   // 禁用其他按鈕
                MacroModule.IsEnabled = false;
                // Negated horizontal position of the module inside this control; a module at X 120
                // gets -120.
                ProfileModule.OverlayOffsetX = -ProfileModule.TranslatePoint(new Point(0, 0), this).X; // 計算主容器偏移量             
            };

            // Both lists get the new name, but the stored list keeps an empty string when the name
            // equals the default text.
            ProfileModule.SaveRequested += (s, args) => {
                IsEdit = false;
                // A name equal to the localized default, such as "Profile 3" for index 2, is
                // stored as empty. The shown list always takes the new name.
                if (args.NewName != (TryFindResource("T_String_Profile_") as string) + " " + (args.SelectedIndex + 1).ToString())
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }
                DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;

                // 儲存Profile名字設定值
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData);
                // Clearing the source before assigning the same array again means the second call
                // sees a changed source, so the renamed entry is redrawn.
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName);
                // ComboBox_Profile_SelectionChanged returns at once while bReturn is true, so
                // putting the selection back here does not start a profile change.
                bReturn = true;
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                bReturn = false;
                
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;  // 解禁按鈕
                // Undoes the disabled state the macro module was given when profile editing began.
                MacroModule.HideOverlay();
                MacroModule.IsEnabled = true;
                           
            };

            // Cancel only restores the old name in the shown list; the stored data and the saved
            // file were never touched during the edit.
            ProfileModule.CancelRequested += (s, args) => {
                IsEdit = false;
                DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName);
                bReturn = true;
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                bReturn = false;                             
                
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;  // 解禁按鈕
                MacroModule.HideOverlay();
                MacroModule.IsEnabled = true;
                          
            };

            // Profile switches made by the user go through ComboBox_Profile_SelectionChanged
            // below.
            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;

            // 進入編輯模式
            MacroModule.EditModeEntered += (s, args) => {
                // While a macro name is edited, the profile module is disabled so the profile, and
                // with it the macro list being edited, can't change underneath.
                IsEdit = true;
                ProfileModule.IsEnabled = false;
                // Z index 99 draws the macro module above its siblings during editing; save and
                // cancel set it back to 0.
                Panel.SetZIndex(MacroModule, 99);
                MacroModule.OverlayOffsetX = -MacroModule.TranslatePoint(new Point(0, 0), this).X;
            };

            // The selected profile picks the target array: 0 uses MacroName, 1 uses MacroName_2, 2
            // uses MacroName_3. Any other index, such as -1, changes no array, but the file is
            // still saved.
            MacroModule.SaveRequested += (s, args) => {
                IsEdit = false;
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        // Here the stored array holds NewName whether or not it matches the
                        // default text, because the assignment after the if runs unconditionally.
                        if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1).ToString())
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                        }
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
                        break;
                    case 1:
                        if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1).ToString())
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                        }
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2[args.SelectedIndex] = args.NewName;
                        break;
                    case 2:
                        if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1).ToString())
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                        }
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3[args.SelectedIndex] = args.NewName;
                        break;
                }
                // 儲存Macro名字設定值
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData);
                // The list is rebuilt from the shown array of the current profile. Take(29) lists
                // only its first 29 names, and ToArray gives a new array instance each time.
                MacroModule.SetItemsSource(null);
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray();
                        break;
                    case 1:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2.Take(29).ToArray();
                        break;
                    case 2:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3.Take(29).ToArray();
                        break;
                }
                // Selects the renamed macro again after the list was replaced.
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.IsEnabled = true;
                // Restores the normal drawing order raised when editing began.
                Panel.SetZIndex(MacroModule, 0);
            };

            // The nested conditional treats index 0 and any value outside 1 and 2 as the first
            // profile. The switch below fills nothing for such a value, so with index -1 the
            // revert goes to MacroName and the list stays empty.
            MacroModule.CancelRequested += (s, args) => {
                IsEdit = false;
                var macroNames_Show = ProfileModule.ComboBox_Profile.SelectedIndex == 1 ? DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2
                    : ProfileModule.ComboBox_Profile.SelectedIndex == 2 ? DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3
                    : DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName;
                // Only the shown name is reverted; the stored macro names are left as they were.
                macroNames_Show[args.SelectedIndex] = args.OldName;
                MacroModule.SetItemsSource(null);
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray();
                        break;
                    case 1:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2.Take(29).ToArray();
                        break;
                    case 2:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3.Take(29).ToArray();
                        break;
                }
                // Keeps the macro that was being edited selected after the list is replaced.
                MacroModule.SetSelectedIndex(args.SelectedIndex);
             
                ProfileModule.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };

            // Macro switches made by the user are handled by ComboBox_Macro_SelectionChanged.
            MacroModule.MacroSelectionChanged += ComboBox_Macro_SelectionChanged;

            // Selects the first macro once every handler above is attached.
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;

            // Marks the wiring as done so later calls return at the top.
            b_return = true;
        }

        /// <summary>
        /// Any caret move or text selection change in a hooked text box redraws the custom caret.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws Border_Caret at the text box's caret position on Canvas_PopContent.
        /// GetRectFromCharacterIndex yields infinite coordinates when no layout is available yet,
        /// and that case leaves the caret where it was.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The caret is made visible only while a hooked text box holds focus, as tracked
                // by GetTextBoxFocus.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The text box origin in canvas coordinates plus the caret rectangle gives the
                // caret's canvas position.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._Keyboard_Strike.Canvas_PopContent);
                // The border is 8 shorter than the caret and moved down by 4, which centres it. A
                // 30-high caret at Y 0 in a box at canvas (100, 50) gives a height of 22 and a top
                // margin of 54.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Only sets the flag; the caret appears on the next selection change.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than Collapsed, so the border keeps its place in layout.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// On unload, sends CMD_SetLED_DPISync through SetMysticLightSync with an empty argument
        /// and reloads the Scan2Hid XML. Any exception is written to the log and not rethrown, so
        /// unloading goes on.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                DataCenter._MainWindow.Scan2Hid.LoadXML();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" +
                                   "\n\tFunction : UserControl_Unloaded" +
                                   "\n\tInnerException : " + ex.InnerException +
                                   "\n\tSource : " + ex.Source +
                                   "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Slides both content controls left by the current width of grid_pop_window. With a width
        /// of 800 each moves from 0 to -800 over half a second.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform trans_side_bar = new TranslateTransform();
            TranslateTransform trans_pop_content = new TranslateTransform();
            // New transforms replace whatever RenderTransform the controls had, so each run starts
            // from X 0.
            _uc_profile_setting.RenderTransform = trans_side_bar;
            _pop_content.RenderTransform = trans_pop_content;
            trans_side_bar.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth, null));
            trans_pop_content.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth, null));
        }

        /// <summary>
        /// Builds the half-second eased animation used for the slides. whenDone is optional, and
        /// the slides pass null.
        /// </summary>
        private System.Windows.Media.Animation.AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            // BackEase with EaseOut and amplitude 0.1 goes slightly past the target and then
            // settles on it.
            BackEase elasticEase = new BackEase();
            elasticEase.Amplitude = 0.1;
            elasticEase.EasingMode = EasingMode.EaseOut;
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            DoubleAnimation animation = new DoubleAnimation(from, to, duration)
            {
                EasingFunction = elasticEase
            };

            // The handler has to be attached before Freeze, because a frozen animation can't be
            // changed afterwards.
            if (whenDone != null)
                animation.Completed += whenDone;

            // A frozen animation is read-only and can be shared without copying.
            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Shows the battery level on the button page and on matching device cards. The log gets a
        /// line only when the value differs from _lastBatteryValue, while the text is refreshed on
        /// every report.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                int currentValue = DataCenter._MainWindow.Device_Keyboard_Strike.Battery;

                if (_lastBatteryValue != currentValue)
                {
                    DataCenter._MainWindow.WriteLog("Get Strike Battery value reply : " + currentValue.ToString() + " %");
                    _lastBatteryValue = currentValue; // update stored value
                }
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Keyboard_Strike.Battery.ToString();
                try
                {
                    // A wired STRIKEPRO_Keyboard always shows the charging icon and reports
                    // charging to its cards. A STRIKEPRO_Dongle picks its icon from the level
                    // unless IsCharge is set. Any other type updates only the text.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;

                            // Every child is cast to UC_DeviceCard; a child of another type
                            // throws, and the catch below logs it.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard UC_DeviceList in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (UC_DeviceList.DeviceType == MainWindow.EnumDeviceType.Keyboard &&
                                        UC_DeviceList.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard)
                                    {
                                        // Cards of the wired type are always given true for
                                        // charging.
                                        UC_DeviceList.SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike.Battery, true);
                                    }
                                }
                            }

                            break;
                        case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                            if (!DataCenter._MainWindow.Device_Keyboard_Strike.IsCharge)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                // Level bands: 0 shows the 0 icon, 81 and up the 100 icon, 61 to
                                // 80 the 80 icon, 41 to 60 the 60 icon, 21 to 40 the 40 icon, and
                                // 1 to 20 the 20 icon. A level of 65 therefore shows the 80 icon.
                                // A negative level keeps the previous image.
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // InvokeAsync queues this swap to run after the current Invoke
                                // callback returns, not right away.
                                Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                                }));
                            }
                            // Dongle cards get both the level and the IsCharge state.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard UC_DeviceList in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (UC_DeviceList.DeviceType == MainWindow.EnumDeviceType.Keyboard &&
                                        UC_DeviceList.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                                    {
                                        UC_DeviceList.SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike.Battery, DataCenter._MainWindow.Device_Keyboard_Strike.IsCharge);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tDevice : " + DataCenter._MainWindow.KeyboardType.ToString() +
                                   "\n\tFunction : DataIn_Battery" +
                                   "\n\tInnerException : " + ex.InnerException +
                                   "\n\tSource : " + ex.Source +
                                   "\n\tMessage : " + ex.Message + "\n");
                }
            }
            ));
        }

        /// <summary>
        /// Sets the M1 to M3 combo boxes from the first three bytes of ButtonData. A shorter array
        /// throws, and the catch logs it.
        /// </summary>
        private void DataIn_MKey(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Byte 0 equal to 192 selects index 0, 196 selects index 2, and any other
                    // value selects index 1.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] == 192)
                    {
                        ComboBox_M1_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] == 196)
                    {
                        ComboBox_M1_Setting.SelectedIndex = 2;
                    }
                    else
                    {
                        ComboBox_M1_Setting.SelectedIndex = 1;
                    }

                    // Same pattern for M2, with 193 and 197 against byte 1.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] == 193)
                    {
                        ComboBox_M2_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] == 197)
                    {
                        ComboBox_M2_Setting.SelectedIndex = 2;
                    }
                    else
                    {
                        ComboBox_M2_Setting.SelectedIndex = 1;
                    }

                    // Same pattern for M3, with 194 and 198 against byte 2.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] == 194)
                    {
                        ComboBox_M3_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] == 198)
                    {
                        ComboBox_M3_Setting.SelectedIndex = 2;
                    }
                    else
                    {
                        ComboBox_M3_Setting.SelectedIndex = 1;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tDevice : " + DataCenter._MainWindow.KeyboardType.ToString() +
                                   "\n\tFunction : DataIn_MKey" +
                                   "\n\tInnerException : " + ex.InnerException +
                                   "\n\tSource : " + ex.Source +
                                   "\n\tMessage : " + ex.Message + "\n");
                }
            }
            ));
        }

        /// <summary>
        /// Maps each scroll wheel's function to a combo index: Volume 0, LEDBrightness 1, Zoom 2.
        /// Any other value leaves that combo box unchanged.
        /// </summary>
        private void DataIn_ScrollButton(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.ScrollFunction_1)
                    {
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Volume:
                            ComboBox_ScrollFunction_1.SelectedIndex = 0;
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.LEDBrightness:
                            ComboBox_ScrollFunction_1.SelectedIndex = 1;
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Zoom:
                            ComboBox_ScrollFunction_1.SelectedIndex = 2;
                            break;
                    }

                    // The second wheel uses the same mapping with its own combo box.
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.ScrollFunction_2)
                    {
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Volume:
                            ComboBox_ScrollFunction_2.SelectedIndex = 0;
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.LEDBrightness:
                            ComboBox_ScrollFunction_2.SelectedIndex = 1;
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Zoom:
                            ComboBox_ScrollFunction_2.SelectedIndex = 2;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tDevice : " + DataCenter._MainWindow.KeyboardType.ToString() +
                                   "\n\tFunction : DataIn_ScrollButton" +
                                   "\n\tInnerException : " + ex.InnerException +
                                   "\n\tSource : " + ex.Source +
                                   "\n\tMessage : " + ex.Message + "\n");
                }
            }
            ));
        }

        /// <summary>
        /// Runs when the user picks another profile. It refreshes the macro list and starts the
        /// profile change on a background thread.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while the device is renaming, while bReturn marks a change made in code, or
            // when nothing is selected, as at index -1.
            if (DataCenter._MainWindow.Device_Keyboard_Strike.bRename || bReturn || ProfileModule.ComboBox_Profile.SelectedIndex < 0)
            {
                return;
            }

            // With unsaved key changes the switch is refused: a prompt is shown and the selection
            // returns to the device's current Profile under the bReturn guard.
            if (!HookHandle.Keyboard_bSaved)
            {
                DataCenter._MainWindow._content.Text = TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                bReturn = true;
                ProfileModule.ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_Strike.Profile;
                bReturn = false;
                return;
            }

            // LoadImage顯示
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // Stops macro recording and marks the profile combo box as the source of this change
            // before the macro list is swapped.
            CheckBox_MacroRecord.IsChecked = false;
            DataCenter._MainWindow.Device_Keyboard_Strike.ComboBox = Class_Keyboard_PELRAVELProtocol.EnumComboBox.Profile;
            MacroModule.ComboBox_MacroSwitch.ItemsSource = null;

            // Loads the first 29 shown macro names of the newly selected profile; an index outside
            // 0 to 2 leaves the list empty.
            switch (ProfileModule.ComboBox_Profile.SelectedIndex)
            {
                case 0:
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray();
                    break;
                case 1:
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2.Take(29).ToArray();
                    break;
                case 2:
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3.Take(29).ToArray();
                    break;
            }

            // Both branches start a fresh thread running ChangeProfile. A thread still running
            // from an earlier switch is aborted first, so only the latest selection carries on.
            if (Thread_ProfileChange == null)
            {
                Thread_ProfileChange = new Thread(() =>
                {
                    ChangeProfile();
                });
                Thread_ProfileChange.Start();
            }
            else
            {
                if (Thread_ProfileChange.IsAlive)
                {
                    Thread_ProfileChange.Abort();
                }
                Thread_ProfileChange = new Thread(() =>
                {
                    ChangeProfile();
                });
                Thread_ProfileChange.Start();
            }

            // Redraws the power page if it is visible and bReset is false; in every other case the
            // keys page is shown, using the same sender and arguments.
            if (bReset==false && Canvas_POWER_Page.Visibility == Visibility.Visible)
            {
                RadioButton_Power_Checked(sender, e);
            }
            else
            {
                RadioButton_Keys_Checked(sender, e);
            }
        }
    }
}
