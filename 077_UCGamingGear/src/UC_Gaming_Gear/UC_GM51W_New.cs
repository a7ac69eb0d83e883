/*
 * Wires the profile and macro rename editors on the GM51W page to the device's name lists, and
 * also runs the page's tab switching, battery display, DPI polling, close, reset and unload. A
 * rename changes the DeviceNameData_Show lists right away. Save also writes DeviceNameData and
 * persists it through NameDataManagement, while Cancel only puts the old name back in the shown
 * list. The ReadFeedbackData flag is shared state: the Sensor and Gear Mode tabs set it, the
 * Buttons tab, Reset and unload clear it, and Illumination polls the DPI level only while it is
 * set. Unload detaches the battery handler and stops worker threads before closing the device.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    public partial class UC_GM51W_New : UserControl
    {
        /// <summary>
        /// Attaches the rename and selection handlers to ProfileModule and MacroModule. A shown
        /// name and a saved name are kept apart: DeviceNameData_Show feeds the combo boxes, and
        /// DeviceNameData is what gets written to storage.
        /// </summary>
        void UC_ProfileandMacroModule_Load()
        {
            // b_return makes this body run once per instance. Without it, a second load would
            // attach every handler again and each Save or Cancel would run twice.
            if (b_return == false)
            {
                // devicename is the key that both SaveNameData calls below use, so it must be set
                // before any Save handler can fire.
                devicename = "GM51W";

                #region ProfileModule

                // While a profile name is being edited, the macro editor and the record checkbox
                // are disabled so only one rename can be open at a time; Save and Cancel both turn
                // them back on.
                ProfileModule.EditModeEntered += (s, args) =>
                {
                    ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                    BottomLine.Visibility = Visibility.Visible;

                    MacroModule.IsEnabled = false;
                    CheckBox_MacroRecord.IsEnabled = false;

                };

                // Save first decides what to store, then updates the shown list, then persists and
                // redraws, in that order.
                ProfileModule.SaveRequested += (s, args) =>
                {
                    // A name equal to the localized default (the "T_String_Profile_" resource, a
                    // space, and the 1-based index) is stored as empty in the saved list. For
                    // example, if the resource is "Profile", index 1 compares against "Profile 2".
                    // The displayed list takes the new name in every case.
                    if (args.NewName != TryFindResource("T_String_Profile_") as string + " " + (args.SelectedIndex + 1).ToString())
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                    }
                    // The shown list always takes the typed text, even when the stored value is
                    // empty, so the user sees the name they confirmed.
                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
                    // Only DeviceNameData is persisted; the shown list is rebuilt from it
                    // elsewhere.
                    NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData);
                    
                    // Setting the source to null and then back to the same list makes the control
                    // rebuild its items, because the element was changed in place and the list
                    // object itself is unchanged.
                    ProfileModule.SetItemsSource(null);
                    ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName);
                    // Rebinding drops the selection, so the edited index is selected again here.
                    ProfileModule.SetSelectedIndex(args.SelectedIndex);
                    ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;

                    // HideOverlay, the hidden rename border and the hidden BottomLine undo what
                    // EditModeEntered showed.
                    MacroModule.HideOverlay();

                    BottomLine.Visibility = Visibility.Hidden;

                    MacroModule.IsEnabled = true;
                    CheckBox_MacroRecord.IsEnabled = true;
                };

                // Cancel never touches DeviceNameData and saves nothing; it only restores the name
                // that was shown before editing.
                ProfileModule.CancelRequested += (s, args) =>
                {
                    // args.OldName goes back into the shown list, because the typed text may
                    // already have been written there while editing.
                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;

                    ProfileModule.SetItemsSource(null);
                    ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName);
                    ProfileModule.SetSelectedIndex(args.SelectedIndex);
                    ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;

                    MacroModule.HideOverlay();

                    BottomLine.Visibility = Visibility.Hidden;

                    MacroModule.IsEnabled = true;
                    CheckBox_MacroRecord.IsEnabled = true;
                };

                // Profile selection is handled by ComboBox_Profile_SelectionChanged rather than by
                // an inline lambda.
                ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;
                #endregion

                #region MacroModule

                // Macro editing mirrors the profile editor: the macro editor button hides, and the
                // profile selector and record checkbox are disabled until Save or Cancel.
                MacroModule.EditModeEntered += (s, args) =>
                {
                    GM51W_Button_Macro_Editor.Visibility = Visibility.Hidden;
                    BottomLine.Visibility = Visibility.Visible;

                    // The rename box fills whatever the two buttons leave of an 850-unit row. For
                    // example, a 60-wide Save and a 70-wide Cancel give 850 - (60 + 70) = 720.
                    // ActualWidth is 0 until the buttons have been laid out, in which case the box
                    // gets the full 850.
                    MacroModule.TextBox_RenameMacro.Width = 850 - (this.MacroModule.Button_RenameMacro_Save.ActualWidth + MacroModule.Button_RenameMacro_Cancel.ActualWidth);

                    ProfileModule.IsEnabled = false;
                    CheckBox_MacroRecord.IsEnabled = false;

                    // A Z-index of 99 lifts the macro module above sibling panels during editing;
                    // Save and Cancel reset it to 0.
                    Panel.SetZIndex(MacroModule, 99);
                };

                // Each of the three profiles has its own macro name list, so the selected profile
                // index picks which one is written.
                MacroModule.SaveRequested += (s, args) =>
                {
                    // Profile index 0 uses MacroName, 1 uses MacroName_2 and 2 uses MacroName_3.
                    // Any other index, such as -1 with nothing selected, matches no case, so no
                    // list is written, though the save call below still runs.
                    switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            if (args.NewName != TryFindResource("T_String_Macro_") as string + " " + (args.SelectedIndex + 1).ToString())
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                            }
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
                            break;

                        case 1:
                            if (args.NewName != TryFindResource("T_String_Macro_") as string + " " + (args.SelectedIndex + 1).ToString())
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                            }
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[args.SelectedIndex] = args.NewName;
                            break;

                        case 2:
                            if (args.NewName != TryFindResource("T_String_Macro_") as string + " " + (args.SelectedIndex + 1).ToString())
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                            }
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[args.SelectedIndex] = args.NewName;
                            break;
                    }

                    // The whole DeviceNameData object is persisted, so names from all three
                    // profiles are written together.
                    NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData);

                    // The source is cleared before the matching shown list is assigned again, so
                    // the combo box redraws with the edited name. The profile index again picks
                    // the list; if no case matches, the combo is left empty.
                    MacroModule.SetItemsSource(null);
                    switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName;
                            break;

                        case 1:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2;
                            break;

                        case 2:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3;
                            break;
                    }
                    // Rebinding loses the selection, so the edited macro index is selected again.
                    MacroModule.SetSelectedIndex(args.SelectedIndex);

                    GM51W_Button_Macro_Editor.Visibility = Visibility.Visible;
                    BottomLine.Visibility = Visibility.Hidden;

                    ProfileModule.IsEnabled = true;
                    CheckBox_MacroRecord.IsEnabled = true;

                    // Puts the macro module back at the normal stacking level set before editing.
                    Panel.SetZIndex(MacroModule, 0);

                    // Called only on Save, since Cancel leaves the names as they were.
                    UIButtonStringChange();
                };

                // Cancel restores OldName in the shown list of the current profile and saves
                // nothing, like the profile Cancel handler.
                MacroModule.CancelRequested += (s, args) =>
                {
                    switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;
                            break;

                        case 1:
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[args.SelectedIndex] = args.OldName;
                            break;

                        case 2:
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[args.SelectedIndex] = args.OldName;
                            break;
                    }

                    // Same rebind as in Save, so the restored name shows at once.
                    MacroModule.SetItemsSource(null);
                    switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName;
                            break;

                        case 1:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2;
                            break;
                        case 2:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3;
                            break;
                    }
                    MacroModule.SetSelectedIndex(args.SelectedIndex);

                    GM51W_Button_Macro_Editor.Visibility = Visibility.Visible;
                    BottomLine.Visibility = Visibility.Hidden;

                    ProfileModule.IsEnabled = true;
                    CheckBox_MacroRecord.IsEnabled = true;

                    Panel.SetZIndex(MacroModule, 0);
                };

                // Macro selection is handled by ComboBox_MacroSwitch_SelectionChanged.
                MacroModule.MacroSelectionChanged += ComboBox_MacroSwitch_SelectionChanged;
                #endregion

                // Set last, after every handler is attached, so a later call skips the whole
                // block.
                b_return = true;
            }
        }

        /// <summary>
        /// Tears the page down in order: stop feedback polling, detach the battery handler, stop
        /// the threads, then close the device. Any exception is logged and skips the steps after
        /// it; for example, a failed abort means CloseDevice is not reached.
        /// </summary>
        private void UsercontrolUnload()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close");
                // Clearing the flag first stops Illumination from sending DPI queries while the
                // device is being closed.
                ReadFeedbackData = false;

                // A new delegate over the same method and target compares equal to the attached
                // one, so this removes the handler that was subscribed. No more battery events
                // then reach a page that is going away.
                DataCenter._MainWindow.Device_Mouse_GM51W.Handler_Battery -= new EventHandler(DataIn_Battery);
                // Each thread below follows the same pattern: abort only if it is still running,
                // then null the field so a later check sees no thread.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput != null)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.IsAlive)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.Abort();
                    }
                    DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput = null;
                }
                // Sends the DPI sync command with an empty argument to Mystic Light sync as the
                // page closes; Button_Close_Click sends the same call.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                if (DataCenter._MainWindow.Thread_Mouse != null)
                {
                    if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    {
                        DataCenter._MainWindow.Thread_Mouse.Abort();
                    }
                    DataCenter._MainWindow.Thread_Mouse = null;
                }

                // Thread_GM51W_load belongs to this page and is stopped before the device closes,
                // so it cannot use the device afterwards.
                if (Thread_GM51W_load != null)
                {
                    if (Thread_GM51W_load.IsAlive)
                    {
                        Thread_GM51W_load.Abort();
                    }
                    Thread_GM51W_load = null;
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");
                // The device is closed last, after every thread that reads from it has been
                // stopped.
                DataCenter._MainWindow.Device_Mouse_GM51W.CloseDevice();
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [GM51W UsercontrolUnload ERROR] | " + ex.Message);
            }
        }

        /// <summary>
        /// Battery event handler. It updates the page's battery text and icons and the matching
        /// device card on the main window.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            // Invoke runs the body on the UI thread and blocks the caller until it finishes, so
            // the event can be raised from a device thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur + "%");
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur.ToString();
                try
                {
                    // The branch depends on which GM51W connection is active; any other MouseType
                    // only updates the text above.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        // On the GM51W_Mouse connection the charging icon is always shown, and the
                        // card gets true for charging regardless of IsCharging.
                        case EnumMouseType.GM51W_Mouse:
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                            // Only cards that are both a Mouse and the same MouseType are updated,
                            // so cards of other devices keep their values.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (UC_DeviceCard myDeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (myDeviceCard.DeviceType == EnumDeviceType.Mouse && myDeviceCard.MouseType == EnumMouseType.GM51W_Mouse)
                                    {
                                        myDeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur, true);
                                        continue;
                                    }
                                }
                            }
                            break;
                        // On the dongle the icon depends on IsCharging, and the card is given the
                        // real charging state.
                        case EnumMouseType.GM51W_Dongle:
                            if (DataCenter._MainWindow.Device_Mouse_GM51W.IsCharging == false)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                // Level thresholds: 0 uses the empty image, 1–20 uses 20, 21–40
                                // uses 40, 41–60 uses 60, 61–80 uses 80, and anything above 80
                                // uses 100. For example, 55 falls in the 41–60 branch. A value
                                // that matches no branch leaves the previous image in place.
                                if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur > 60 && DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur <= 80)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur > 40 && DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur <= 60)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur > 20 && DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur <= 40)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur >= 1 && DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur <= 20)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // This code already runs on the UI thread, so InvokeAsync queues
                                // the icon swap to run after the current handler returns instead
                                // of running it inline.
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                }));
                            }
                            // The dongle card is updated whether or not the device is charging.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (UC_DeviceCard myDeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (myDeviceCard.DeviceType == EnumDeviceType.Mouse && myDeviceCard.MouseType == EnumMouseType.GM51W_Dongle)
                                    {
                                        myDeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur, DataCenter._MainWindow.Device_Mouse_GM51W.IsCharging);
                                        continue;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The log message includes the current MouseType, which shows which connection
                    // branch was running when the error occurred.
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "" +
                                                                "\n\tFunction : DataIn_Battery" +
                                                                "\n\tInnerException : " + ex.InnerException +
                                                                "\n\tSource : " + ex.Source +
                                                                "\n\tMessage : " + ex.Message + "\n");
                }
            }));
        }

        private void LowbatteryIconShow()
        {
        }

        /// <summary>
        /// Polls the DPI level and, when it has changed on the device, updates the page to match.
        /// The polling only happens while ReadFeedbackData is set, which is the case on the Sensor
        /// and Gear Mode tabs.
        /// </summary>
        public void Illumination()
        {
            try
            {
                // Both status flags are set before any device call, so they change even when the
                // checks below skip the poll.
                Illumination_Status = true;
                Re_Illumination = false;

                // Button_Close_Click sets MouseType to Error, so after closing, this test fails
                // and no device call is made.
                if (DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle || DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Mouse)
                {
                    if (ReadFeedbackData)
                    {
                        // The comparison below uses DPILevel_cur from the profile selected by
                        // Profile, read after this call, against the last known DPILevel.
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetDPILevel();
                        // When the levels match nothing else is done, so repeated polls cost only
                        // one level query each.
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel)
                        {
                            // The DPI values are fetched only when the level changed, before the
                            // UI reads them.
                            DataCenter._MainWindow.Device_Mouse_GM51W.GetDPIValue();
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur);
                                // DPILevel and the temp fields are set to the new current level,
                                // so the next poll compares against it and reports no change until
                                // the device changes again.
                                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
                                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
                                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Int;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                "\n\tFunction : Illumination" +
                                                                "\n\tInnerException : " + ex.InnerException +
                                                                "\n\tSource : " + ex.Source +
                                                                "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Checks the radio button for stage 0–4 (buttons 1–5) and moves the DPI slider to the
        /// current level's value. Any other stage leaves the radio buttons as they are.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            // Dispatcher.Invoke from the UI thread runs the action right away, so calling this
            // from Illumination's dispatched block works the same as calling it from a worker
            // thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                switch (stage)
                {
                    case 0:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 1:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }));
            // The slider gets the stored DPI value plus one, halved. If the array holds integers,
            // both 1599 and 1600 map to 800, because the division truncates. This line runs on the
            // caller's thread, outside the Invoke above.
            Slider_DPI_All_NEW.Value = (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur] + 1) / 2;
        }

        /// <summary>
        /// Shows the Buttons tab and hides the other three canvases and their Apply buttons.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // DPI feedback polling is turned off on this tab.
            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            // The record checkbox and the macro module come back only if they were in use: the
            // checkbox when the macro settings canvas is open, and the module when action index 4
            // is selected.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_1_ActionsSelector.SelectedIndex == 4)
                MacroModule.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the Sensor tab, hides every macro element, and then turns on DPI feedback so
        /// Illumination can poll.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Hidden;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;

            // Set last, after the canvas switch, so polling starts once the sensor view is
            // showing.
            ReadFeedbackData = true;
        }

        /// <summary>
        /// Shows the Power tab and hides the macro elements. ReadFeedbackData keeps whatever value
        /// it already had.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Visible;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Selects the toggle for the profile's stored GearMode, then switches to the Gear Mode
        /// canvas. The two steps are in separate try blocks, so a failure in the first still lets
        /// the canvas switch happen.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // GearMode values 1, 2 and 3 select the matching toggle. Any other value, for
                // example 0, falls back to the mode 3 toggle.
                switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode)
                {
                    case 1:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Setting IsChecked to true when it is already true raises no Checked
                            // event. In that case the focus brush is applied directly to the line,
                            // button and instruction text, which the toggle's own handler would
                            // otherwise do.
                            if (UI_GearMode_Mode1_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode1_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode1_Line.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode1_Button.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearI_instructions.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = true;
                        }));
                        break;
                    case 2:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UI_GearMode_Mode2_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode2_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode2_Line.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode2_Button.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearII_instructions.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = true;
                        }));
                        break;
                    case 3:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UI_GearMode_Mode3_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode3_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode3_Line.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode3_Button.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearIII_instructions.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            // Mode 3 greys out the angle snap label and disables its checkbox;
                            // modes 1 and 2 enable both.
                            Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                    // The fallback uses the mode 3 toggle but keeps the normal label style while
                    // disabling the checkbox, and it does not recolour any instruction text.
                    default:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UI_GearMode_Mode3_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode3_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode3_Line.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode3_Button.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                "\n\tFunction : RadioButton_GearMode_Checked" +
                                                                "\n\tInnerException : " + ex.InnerException +
                                                                "\n\tSource : " + ex.Source +
                                                                "\n\tMessage : " + ex.Message + "\n");
            }

            // The canvas switch below runs even if selecting the gear mode above threw.
            try
            {
                Canvas_Button.Visibility = Visibility.Hidden;
                Canvas_Sensor.Visibility = Visibility.Hidden;
                Canvas_GearMode.Visibility = Visibility.Visible;
                Canvas_POWER.Visibility = Visibility.Hidden;

                Button_Apply.Visibility = Visibility.Hidden;
                Sensor_Apply.Visibility = Visibility.Hidden;
                POWER_Apply.Visibility = Visibility.Hidden;
                GearMode_Apply.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Hidden;

                MacroModule.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                Canvas_MacroSetting.Visibility = Visibility.Hidden;

                // Enables DPI feedback polling, the same as the Sensor tab.
                ReadFeedbackData = true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                "\n\tFunction : RadioButton_GearMode_Checked UI" +
                                                                "\n\tInnerException : " + ex.InnerException +
                                                                "\n\tSource : " + ex.Source +
                                                                "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Closes the device popup: clears the main canvas, hides the popup grid, sends the sync
        /// command and marks the device as unknown.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            // With both types set to Error, checks that test for a GM51W type, such as the one in
            // Illumination, stop acting on this device.
            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = EnumMouseType.Error;

            // Only the main window's mouse thread is stopped here; the page's other threads and
            // the device are handled in UsercontrolUnload.
            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                {
                    DataCenter._MainWindow.Thread_Mouse.Abort();
                }
                DataCenter._MainWindow.Thread_Mouse = null;
            }
        }

        /// <summary>
        /// Shows the loading overlay and runs ResetClick on a new thread at the highest priority.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // Leaves the macro settings view through Button_Back_Click first, so the reset starts
            // from the main button view.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);

            // DPI polling is stopped so Illumination does not query the device while the reset
            // runs.
            ReadFeedbackData = false;

            // Both branches start a new thread. If an earlier reset thread is still alive, it is
            // aborted first, so only one reset runs at a time.
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
            else
            {
                if (Thread_Reset.IsAlive)
                {
                    Thread_Reset.Abort();
                }
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
        }
    }

}
