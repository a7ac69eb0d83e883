/*
 * Connects the profile and macro name pickers on this keyboard page to the keyboard device object.
 * It keeps the stored and the shown name lists in step, draws a caret marker over focused text
 * boxes, and slides content with an eased animation. UC_ProfileandMacroModule_Load attaches all
 * handlers once. Entering edit mode in one module locks the other and sets IsEdit. Save and cancel
 * update DeviceNameData_Show, and save also writes DeviceNameData through SaveNameData; both then
 * rebind the list and restore the selection. Picking a profile points the macro list at that
 * profile's name array, then ChangeProfile sends the profile to the device and reloads its data.
 */
using CommonAPI;
using RawInput_dll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        //--------------------------------------------------------
        // UI Event
        //-------------------------------------------------------- 
        private void UC_ProfileandMacroModule_Load()
        {
            // The handlers below are added with +=, so running this body a second time would
            // attach each one again and every event would fire its handler twice.
            if (_profileMacroModuleInited)
                return;

            _profileMacroModuleInited = true;

            // The keyboard type's text is captured by the save handlers below as the key passed to
            // SaveNameData.
            var devicename = DataCenter._MainWindow.KeyboardType.ToString();

            ProfileModule.SetItemsSource(
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName);

            ProfileModule.ComboBox_Profile.Width = 410; ProfileModule.ComboBox_Profile.Height = 60;
            ProfileModule.TextBox_Rename.Width = 410; ProfileModule.TextBox_Rename.Height = 60;

            MacroModule.ComboBox_MacroSwitch.Width = 410; MacroModule.ComboBox_MacroSwitch.Height = 60;
            // Set to -1 so that the assignment of 0 at the end differs from the current value; WPF
            // raises SelectionChanged only when the selection actually changes.
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
            MacroModule.TextBox_RenameMacro.Width = 410; MacroModule.TextBox_RenameMacro.Height = 60;
            MacroModule.CheckBox_RenameMacro.Margin = new Thickness(20, 5, 0, 5);

            // Profile rename mode shows the rename-blocking border and disables the macro module,
            // so only one name can be edited at a time.
            ProfileModule.EditModeEntered += (s, args) =>
            {
                IsEdit = true;

                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;

                // This is the negated horizontal position of the module inside this control. For
                // example, a module whose top-left sits at X = 120 gets -120.
                ProfileModule.OverlayOffsetX =
                    -ProfileModule.TranslatePoint(new Point(0, 0), this).X;

                 // Pushes the macro module under the profile module while renaming; save and
                 // cancel both put it back to 0.
                 Panel.SetZIndex(MacroModule, -100);
            };

            ProfileModule.SaveRequested += (s, args) =>
            {
                IsEdit = false;

                // Only a name that differs from the default "Profile N" label goes into the
                // persisted DeviceNameData. A default name clears the stored entry, while the
                // shown list always gets the new text. Example: index 1 renamed to "Profile 2"
                // is shown but stored as empty.
                if (args.NewName != $"{TryFindResource("T_String_Profile_")} {args.SelectedIndex + 1}")
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                        .DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                        .DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }

                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                    .ProfileName[args.SelectedIndex] = args.NewName;

                // Only DeviceNameData, with default names blanked, is written to storage.
                // DeviceNameData_Show stays in memory for display.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData);

                // Clearing the source before binding the same list again makes the second call a
                // real change of source, so the combo box rebuilds its items with the edited name.
                ProfileModule.SetItemsSource(null);

                ProfileModule.SetItemsSource(
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName);

                // Rebinding drops the selection, so the edited index is selected again.
                ProfileModule.SetSelectedIndex(args.SelectedIndex);

                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                MacroModule.IsEnabled = true;

                Panel.SetZIndex(MacroModule, 0);
            };

            // Cancel puts OldName back into the shown list only. Nothing is written to
            // DeviceNameData or saved.
            ProfileModule.CancelRequested += (s, args) =>
            {
                IsEdit = false;

                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                    .ProfileName[args.SelectedIndex] = args.OldName;

                ProfileModule.SetItemsSource(null);

                ProfileModule.SetItemsSource(
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName);

                ProfileModule.SetSelectedIndex(args.SelectedIndex);

                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                MacroModule.IsEnabled = true;

                Panel.SetZIndex(MacroModule, 0);
            };

            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;

            // Macro rename mode disables the profile module and raises the macro module to Z-index
            // 99 so it sits above everything else.
            MacroModule.EditModeEntered += (s, args) =>
            {
                IsEdit = true;

                ProfileModule.IsEnabled = false;
                Panel.SetZIndex(MacroModule, 99);

                MacroModule.OverlayOffsetX =
                    -MacroModule.TranslatePoint(new Point(0, 0), this).X;
            };

            // The macro array to update depends on the current profile: index 0 uses MacroName, 1
            // uses MacroName_2 and 2 uses MacroName_3. Any other index matches no case, so no name
            // is written.
            MacroModule.SaveRequested += (s, args) =>
            {
                IsEdit = false;

                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        if (args.NewName != $"{TryFindResource("T_String_Macro_")} {args.SelectedIndex + 1}")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                                .DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                        }

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                            .DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName[args.SelectedIndex] = args.NewName;
                        break;
                    case 1:
                        if (args.NewName != $"{TryFindResource("T_String_Macro_")} {args.SelectedIndex + 1}")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                                .DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                        }

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                            .DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName_2[args.SelectedIndex] = args.NewName;
                        break;
                    case 2:
                        if (args.NewName != $"{TryFindResource("T_String_Macro_")} {args.SelectedIndex + 1}")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                                .DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                        }

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All
                            .DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;

                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName_3[args.SelectedIndex] = args.NewName;
                        break;
                }

                // Written once after the switch, so a single save covers whichever profile's macro
                // array changed.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData);

                // The list is cleared and then bound again to the same per-profile array that the
                // switch above edited.
                MacroModule.SetItemsSource(null);

                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName);
                        break;
                    case 1:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2);
                        break;
                    case 2:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3);
                        break;
                }

                // Restores the edited macro's selection after the rebind.
                MacroModule.SetSelectedIndex(args.SelectedIndex);

                ProfileModule.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };

            // Cancel restores OldName in the shown macro array of the current profile; nothing is
            // persisted.
            MacroModule.CancelRequested += (s, args) =>
            {
                IsEdit = false;

                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName[args.SelectedIndex] = args.OldName;
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName_2[args.SelectedIndex] = args.OldName;
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show
                            .MacroName_3[args.SelectedIndex] = args.OldName;
                        break;
                }

                MacroModule.SetItemsSource(null);

                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName);
                        break;
                    case 1:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2);
                        break;
                    case 2:
                        MacroModule.SetItemsSource(
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3);
                        break;
                }

                MacroModule.SetSelectedIndex(args.SelectedIndex);

                ProfileModule.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };

            // The handler is attached before the next line, so selecting the first macro runs with
            // it already in place.
            MacroModule.MacroSelectionChanged += ComboBox_Macro_SelectionChanged;

            MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
        }


        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret marker is repositioned on every caret or selection move in the text box.
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // GetRectFromCharacterIndex returns Rect.Empty, whose X and Y are positive infinity,
            // when no layout is available, for example before the box is rendered. Such results
            // are skipped.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (double.IsInfinity(Rect_Caret.X) == false && double.IsInfinity(Rect_Caret.Y) == false)
            {
                // The marker is made visible only while a text box has focus, as tracked by the
                // focus handlers below.
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Converts the text box origin to Canvas_PopContent coordinates and adds the caret
                // offset. For a box at (100, 50) with a caret rect 24 high at Y = 2, the marker is
                // 16 high with its top margin at 50 + 2 + 4 = 56.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GK50LP_All.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The flag lets ChangeCaretPos know whether it may show the marker.
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            // Hidden rather than collapsed, and shown again by ChangeCaretPos once focus returns.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// When the page unloads it sends a sync command with an empty argument, reloads Scan2Hid's
        /// XML and closes the keyboard device.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                DataCenter._MainWindow.Scan2Hid.LoadXML();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.CloseDevice();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so unloading goes on even if the device calls throw.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n" +
                "\tFunction : UserControl_Unloaded\n" +
                "\tInnerException : " + ex.InnerException + "\n" +
                "\tSource : " + ex.Source + "\n" +
                "\tMessage : " + ex.Message + "\n");
            }
        }

        //Keyboard-1 ContentControl Animation
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            // Each control gets its own transform. Both animate X from 0 to minus the current
            // width of grid_pop_window, so both slide left by one window width at the same time.
            var translateTransform = new TranslateTransform();
            var translateTransform2 = new TranslateTransform();
            _uc_profile_setting.RenderTransform = translateTransform2;
            _pop_content.RenderTransform = translateTransform;

            translateTransform2.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth));

            translateTransform.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth));
        }

        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            // BackEase with EaseOut and amplitude 0.1 overshoots the target slightly at the end of
            // the 0.5 second move, then settles on it.
            var ease = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            var duration = new Duration(TimeSpan.FromSeconds(.5));
            var animate = new DoubleAnimation(from, to, duration) { EasingFunction = ease };

            // Completed is attached before Freeze, because a frozen timeline cannot take any more
            // changes.
            if (whenDone != null)
                animate.Completed += whenDone;

            animate.Freeze();
            return animate;
        }

        //Keyboard-4 Dropdownbox SelectionChanged
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns while a rename is in progress, while bReturn marks the revert below, or when
            // nothing is selected (-1), for example while the list is being rebound.
            if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename
                || bReturn || ProfileModule.ComboBox_Profile.SelectedIndex < 0)
                return;

            //還沒Apply
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                // Setting SelectedIndex raises this handler again. bReturn makes that nested call
                // return at once, so the revert to the device's current Profile does not trigger
                // another profile change.
                bReturn = true;
                ProfileModule.ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile;
                bReturn = false;
                return;
            }

            // Unchecks the macro record box before the macro list is swapped.
            CheckBox_MacroRecord.IsChecked = false;

            // The macro list is cleared first, then bound to the array that matches the newly
            // selected profile.
            MacroModule.ComboBox_MacroSwitch.ItemsSource = null;

            // Records that the profile combo box caused this change, before ChangeProfile runs.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ComboBox = Class_Keyboard_GK50LP_All.EnumComboBox.Profile;

            if (ProfileModule.ComboBox_Profile.SelectedIndex == 0)
            {
                MacroModule.ComboBox_MacroSwitch.ItemsSource =
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName;
            }
            else if (ProfileModule.ComboBox_Profile.SelectedIndex == 1)
            {
                MacroModule.ComboBox_MacroSwitch.ItemsSource =
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2;
            }
            else if (ProfileModule.ComboBox_Profile.SelectedIndex == 2)
            {
                MacroModule.ComboBox_MacroSwitch.ItemsSource =
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3;
            }

            ChangeProfile();
        }

        private void ChangeProfile()
        {
            // While bReset is set, the selection changes but no command is sent to the device.
            if (bReset)
            {
                return;
            }

            // SetProfile is sent only when the index differs from the stored Profile. For example,
            // picking 2 while Profile is 1 stores 2 and sends SetProfile(2); picking 1 again skips
            // the command but still reloads the data. The caller has already filtered out -1,
            // which Convert.ToByte would reject.
            if (Convert.ToByte(ProfileModule.ComboBox_Profile.SelectedIndex) != DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile = Convert.ToByte(ProfileModule.ComboBox_Profile.SelectedIndex);
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.SetProfile(Convert.ToByte(ProfileModule.ComboBox_Profile.SelectedIndex));
            }

            //取得鍵盤最新資料
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonDataAll();

            // Refreshes the key buttons from the data that was just read.
            RadioButtonList();

            // Setting -1 first means that assigning MacroNumber always changes the selection, even
            // when it equals the previous index, so the macro selection handler runs for the new
            // profile.
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
        }
    }
}
