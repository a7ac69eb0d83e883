/*
 * Runs the VERSA300Elite page's teardown, its profile and macro rename wiring, its battery
 * display, its DPI-stage sync and its tab switching. Unloading moves to a background thread that
 * detaches the battery handler, aborts the reader, mouse and load threads and closes the device
 * last. Battery events from the device are marshalled onto the UI thread, which updates the icon,
 * the text and the matching device cards. The shared ReadFeedbackData flag is set by the Sensor
 * and GearMode tabs and cleared by the Buttons tab, by unload and by reset, and Illumination only
 * polls the device's DPI level while it is set.
 */
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using System.Resources;
using System.Windows.Threading;

#pragma warning disable CA1416
#pragma warning disable CS0168
#pragma warning disable CS0219
namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite : UserControl
    {
        /// <summary>
        /// Starts the teardown on a new background thread so that aborting threads and closing the
        /// device do not block the UI thread. If an earlier unload thread is still running, it is
        /// aborted and replaced. Only the newest thread stays in Thread_VERSA300Elite_Unload.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_VERSA300Elite_Unload == null)
            {
                Thread_VERSA300Elite_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSA300Elite_Unload.Start();
            }
            else
            {
                if (Thread_VERSA300Elite_Unload.IsAlive)
                {
                    Thread_VERSA300Elite_Unload.Abort();
                }
                Thread_VERSA300Elite_Unload = null;
                Thread_VERSA300Elite_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSA300Elite_Unload.Start();
            }
        }
        /// <summary>
        /// The order matters. Feedback polling stops first and the battery handler is detached, so
        /// no further DataIn_Battery call reaches this page. Then the threads that read from the
        /// device are stopped, and CloseDevice runs last. Any exception skips every step after it,
        /// which can include CloseDevice, and only its message is logged.
        /// </summary>
        private void UsercontrolUnload()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close");
                // With the flag cleared, Illumination stops querying the device's DPI level.
                ReadFeedbackData = false;
                // Removing a newly created delegate still works, because delegates compare equal
                // when they share the same target and method.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Handler_Battery -= new System.EventHandler(this.DataIn_Battery);
                // Each thread field is checked for null and set to null afterwards, so a second
                // unload skips threads that are already gone.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Thread_ReadInput != null)
                {
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Thread_ReadInput.IsAlive)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Thread_ReadInput.Abort();
                    }
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Thread_ReadInput = null;
                }

                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                if (DataCenter._MainWindow.Thread_Mouse != null)
                {
                    if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    {
                        DataCenter._MainWindow.Thread_Mouse.Abort();
                    }
                    DataCenter._MainWindow.Thread_Mouse = null;
                }
                if (Thread_VERSA300Elite_load != null)
                {
                    if (Thread_VERSA300Elite_load.IsAlive)
                    {
                        Thread_VERSA300Elite_load.Abort();
                    }
                    Thread_VERSA300Elite_load = null;
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");

                // Runs only after every thread that may still use the device has been aborted.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.CloseDevice();

                DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite UsercontrolUnload ERROR] | " + ex.Message);
            }
        }
       
        /// <summary>
        /// Attaches the rename and selection handlers to ProfileModule and MacroModule. The
        /// b_return guard is set at the end, so later calls return at once; without it, every
        /// handler would be added again and would fire twice. devicename is the key that
        /// SaveNameData stores the name data under.
        /// </summary>
        private void UC_ProfileandMacroModule_Load()
        {
            if (b_return) return;
            devicename = "VERSA300Elite";
            // While a profile is being renamed, the overlay on the rename area is shown and the
            // macro module and record checkbox are disabled, so only one rename can be in progress
            // at a time.
            ProfileModule.EditModeEntered += (s, args) =>
            {
                IsEdit = true;
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
            };
            ProfileModule.SaveRequested += (s, args) =>
            {
                // 在這裡會得到儲存後的新名字 args.NewName
                IsEdit = false;

                // The stored name takes the new name only when it differs from the localized
                // default text, the resource string plus a space plus the one-based slot. For slot
                // index 2 that default is the resource text followed by " 3". A name equal to that
                // default is stored as empty.
                if (args.NewName != (this.TryFindResource("T_String_Profile_") as string) + " " + (args.SelectedIndex + 1))
                {
                    // DeviceNameData is the copy that is saved to disk, and DeviceNameData_Show is
                    // the array bound to the list.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }
                // The display copy always takes the new name, so the list shows it even when the
                // stored entry is empty.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
                // The names are saved only after both arrays have been updated, so the saved data
                // matches what was just decided for the slot.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData);
                // The array element changed in place, and an array raises no change notification.
                // Clearing the source and then setting the same array again makes the list read it
                // anew.
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName);
                // The edited slot is selected again after rebinding, so the same profile stays
                // highlighted.
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                // Reverses each change made in EditModeEntered: the overlay is collapsed and the
                // macro module and record checkbox are enabled again.
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Collapsed;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            // Cancel puts back only the displayed name. The saved DeviceNameData and the file on
            // disk are not touched, because SaveRequested was never raised.
            ProfileModule.CancelRequested += (s, args) =>
            {
                // 在這裡判斷是否要還原成原名（例如只有 TextBox 被隱藏而名稱未改變）
                IsEdit = false;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Collapsed;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            // Selecting a profile is passed on to the same handler the former profile combo box
            // used.
            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;

            // 巨集模組初始化
            MacroModule.EditModeEntered += (s, args) =>
            {
                // While a macro is being renamed, the macro editor button is hidden, the bottom
                // line is shown, and the profile module and record checkbox are disabled.
                IsEdit = true;
                VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Collapsed;
                // The rename box takes what is left of 850 after the Save and Cancel buttons.
                // Buttons 100 and 80 wide leave 670. Before layout both ActualWidth values are 0,
                // so the box gets the full 850.
                MacroModule.TextBox_RenameMacro.Width = 850 - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
                BottomLine.Visibility = Visibility.Visible;
                ProfileModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
                // A Z-index of 99 keeps the macro module above the controls around it while it is
                // being edited. Save and Cancel set it back to 0.
                Panel.SetZIndex(MacroModule, 99);
            };
            MacroModule.SaveRequested += (s, args) =>
            {
                // 在這裡會得到儲存後的新巨集名字 args.NewName
                IsEdit = false;
                // Uses the same default-name rule as profiles, with the macro resource. If that
                // resource is not found, TryFindResource gives null and the concatenation treats
                // it as empty, so for slot 0 the default becomes " 1".
                if (args.NewName != (this.TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1).ToString())
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[args.SelectedIndex] = "";
                }
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
                // The macro names are saved together with the profile names, in the same
                // DeviceNameData object and under the same devicename key.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData);

                
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Collapsed;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
                // Only the macro save path calls UIButtonStringChange after a rename. The profile
                // save path and both cancel paths do not.
                UIButtonStringChange();

            };
            // As with profiles, cancel restores OldName only in the displayed array and saves
            // nothing.
            MacroModule.CancelRequested += (s, args) =>
            {
                // 在這裡判斷是否要還原成原名（例如只有 TextBox 被隱藏而名稱未改變）
                IsEdit = false;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Collapsed;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };
            // Selecting a macro is passed on to the handler of the former macro switch combo box.
            MacroModule.MacroSelectionChanged += ComboBox_MacroSwitch_SelectionChanged;
            b_return = true;
        }
        /// <summary>
        /// Handles the device's Handler_Battery event, which can be raised from a non-UI thread.
        /// Dispatcher.Invoke runs the body synchronously on the UI thread and blocks the raising
        /// thread until it ends. A log line is written only when the level or the charging state
        /// differs from the previous reading; the first call always logs, because both previous
        /// values start empty.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {

                int currentBattery = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur;
                bool currentCharging = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.IsCharging;

                // For example, a previous reading of 55 and not charging, followed by 55 and
                // charging, is logged. Two identical readings in a row are not.
                if (!_prevBattery.HasValue || !_prevIsCharging.HasValue || _prevBattery.Value != currentBattery || _prevIsCharging.Value != currentCharging)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + currentBattery.ToString() + "%");
                }
                // The text shows the raw level number with no percent sign.
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur.ToString();

                try
                {
                    // Only the two VERSA300Elite connection types get icon and card updates. Any
                    // other MouseType, Error included, leaves just the text updated.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        // A wired connection always shows the charging icon and reports charging
                        // as true to its cards, whatever IsCharging says.
                        case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                // Each child of the card panel is cast to UC_DeviceCard. A child
                                // of any other type throws InvalidCastException, which the catch
                                // below logs, and the remaining cards are skipped.
                                foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (card.DeviceType == MainWindow.EnumDeviceType.Mouse && card.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse)
                                    {
                                        card.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur, true);
                                    }
                                }
                            }
                            break;
                        // On the dongle, the icon depends on IsCharging. While the mouse is not
                        // charging, the level picks one of six battery images.
                        case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                            if (!DataCenter._MainWindow.Device_Mouse_VERSA300Elite.IsCharging)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                // The level maps to images as follows: 0 gives the 0 image, 81 and
                                // above the 100 image, 61–80 the 80 image, 41–60 the 60 image,
                                // 21–40 the 40 image and 1–20 the 20 image. A level of 45 shows
                                // the 60 image. A negative level matches no branch and keeps the
                                // previous image.
                                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }

                                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));

                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));

                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }

                            }
                            else
                            {

                                // This callback already runs on the UI thread, so InvokeAsync
                                // queues the icon swap to run after the current callback finishes,
                                // not straight away.
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                                }));

                            }
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (card.DeviceType == MainWindow.EnumDeviceType.Mouse && card.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                                    {
                                        // Unlike the wired case, dongle cards receive the real
                                        // charging flag.
                                        card.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.IsCharging);
                                    }
                                }
                            }
                            break;

                    }
                }
                catch (Exception exc)
                {
                    // The device type, the inner exception and the source are all written, so a
                    // failure can be traced to the connection type that caused it.
                    DataCenter._MainWindow.ErrorLogMessagePrint
                        ("\tDevice : " + DataCenter._MainWindow.MouseType.ToString()
                        + "\n\tFunction : DataIn_Battery"
                        + "\n\tInnerException : " + exc.InnerException
                        + "\n\tSource : " + exc.Source
                        + "\n\tMessage : " + exc.Message + "\n");
                }
                // These lines are outside the try, so the previous values are stored even after a
                // UI error. The next reading is compared with this one either way.
                _prevBattery = currentBattery;
                _prevIsCharging = currentCharging;
            }));
        }
        private void LowbatteryIconShow()
        {
        }
        /// <summary>
        /// Public entry point that syncs the page with a DPI stage change made on the device. It
        /// does any work only for the two VERSA300Elite types and only while ReadFeedbackData is
        /// set. It asks the device for its current DPI level. When that level differs from the one
        /// the page recorded for the active profile, it reads the DPI values and updates the stage
        /// radio buttons and the slider.
        /// </summary>
        public void Illumination()
        {

            try
            {

                // These two flags are set on every call, before the device type or
                // ReadFeedbackData is checked.
                Illumination_Status = true;
                Re_Illumination = false;
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle ||
                    DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse)
                {
                    if (ReadFeedbackData)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPILevel();
                        // DPILevel_cur is what the device just reported, and DPILevel is the level
                        // the page last stored. If the device reports 2 while the page holds 0,
                        // the update runs and the third stage radio button is checked.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel)
                        {
                           
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse &&
                            DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                            {
                                return;
                            }
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPIValue();
                            // This runs on the UI thread. Called from there, SetDPIStageUI's own
                            // Dispatcher.Invoke runs straight away, and its slider line can safely
                            // touch the control.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur);
                                // Both DPILevel and DPILevel_temp are set to the reported level.
                                // The next call then finds the levels equal and does nothing until
                                // the device changes stage again.
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel =
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp =
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur;
                                // Sets DPIData_Int_temp from the DPI values that GetDPIValue just
                                // read.
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int_temp =
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int;
                            }));
                        }
                    }
                }
            }
            catch (Exception e)
            {

                DataCenter._MainWindow.ErrorLogMessagePrint
                    ("\n\n\t[ ERROR ]\n\tFunction : Illumination"
                    + "\n\tInnerException : " + e.InnerException
                    + "\n\tSource : " + e.Source
                    + "\n\tMessage : " + e.Message + "\n");
            }
        }
        /// <summary>
        /// Stages 0 to 4 check radio buttons 1 to 5, and any other stage leaves the radio buttons
        /// unchanged. The slider uses DPILevel_cur, not the stage argument, and is set outside the
        /// Dispatcher call. Callers must therefore already be on the UI thread and must have stored
        /// the stage in DPILevel_cur.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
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
                }
            }));
            // The slider position is the stored DPI value of the current level plus one, halved. A
            // stored value of 799 gives 400.
            Slider_DPI_All_NEW.Value = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur]) + 1) / 2;
        }
        /// <summary>
        /// The Buttons tab stops DPI polling and shows only the button canvas and its Apply button.
        /// The record checkbox comes back only if the macro settings canvas is still open. The
        /// macro module comes back only when the first action selector is at index 4.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {

            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            POWER_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }
            if (ComboBox_1_ActionsSelector.SelectedIndex == 4)
            {
                MacroModule.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Opening the Sensor tab hides every macro control. ReadFeedbackData is set last, so
        /// Illumination only starts polling once the sensor canvas is showing.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }

        /// <summary>
        /// The Power tab leaves ReadFeedbackData as the previous tab set it: polling stays on when
        /// coming from Sensor and off when coming from Buttons.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            POWER_Apply.Visibility = Visibility.Visible;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Before showing its canvas, this tab selects the mode toggle that matches the stored
        /// GearMode of the active profile. Modes 1 and 2 enable angle snap. Mode 3 disables it and
        /// greys its label. Any other value selects the mode 3 toggle and disables angle snap, but
        /// keeps the normal label style and does not recolour the instruction text.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {

            try
            {

                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode)
                {
                    case 1:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Setting IsChecked to true on a toggle that is already checked raises
                            // no Checked event. The else branch therefore applies the highlight
                            // brushes directly.
                            if (UI_GearMode_Mode1_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode1_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode1_Line.Background =  this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode1_Button.Foreground =  this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearI_instructions.Foreground =  this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            Textbolck_AngleSnap.Style = this.TryFindResource("Gaming_Style_Sensor") as Style;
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
                                UI_GearMode_Mode2_Line.Background = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode2_Button.Foreground = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearII_instructions.Foreground =  this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            Textbolck_AngleSnap.Style = this.TryFindResource("Gaming_Style_Sensor") as Style;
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
                                UI_GearMode_Mode3_Line.Background = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode3_Button.Foreground = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearIII_instructions.Foreground = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            // In mode 3 the angle snap label takes the disabled style, to match
                            // the disabled checkbox.
                            Textbolck_AngleSnap.Style = this.TryFindResource("Gaming_Style_Sensor_Disable") as Style;
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                    default:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UI_GearMode_Mode3_Button.IsChecked != true)
                            {
                                UI_GearMode_Mode3_Button.IsChecked = true;
                            }
                            else
                            {
                                UI_GearMode_Mode3_Line.Background =  this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode3_Button.Foreground = this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            Textbolck_AngleSnap.Style = this.TryFindResource("Gaming_Style_Sensor") as Style;
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                }
            }
            catch (Exception exc)
            {

                DataCenter._MainWindow.ErrorLogMessagePrint
                    ("\n\n\t[ ERROR ]\n\tFunction : RadioButton_GearMode_Checked"
                    + "\n\tInnerException : " + exc.InnerException
                    + "\n\tSource : " + exc.Source
                    + "\n\tMessage : " + exc.Message + "\n");
            }

            // This is a separate try, so the tab still switches even if syncing the gear mode
            // above throws.
            try
            {

                Canvas_Button.Visibility = Visibility.Collapsed;
                Canvas_Sensor.Visibility = Visibility.Collapsed;
                Canvas_GearMode.Visibility = Visibility.Visible;
                Canvas_POWER.Visibility = Visibility.Collapsed;
                Button_Apply.Visibility = Visibility.Collapsed;
                Sensor_Apply.Visibility = Visibility.Collapsed;
                POWER_Apply.Visibility = Visibility.Collapsed;
                GearMode_Apply.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Collapsed;
                MacroModule.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                // Like the Sensor tab, the GearMode tab turns on DPI polling through Illumination.
                ReadFeedbackData = true;
            }
            catch (Exception exc)
            {

                DataCenter._MainWindow.ErrorLogMessagePrint
                    ("\n\n\t[ ERROR ]\n\tFunction : RadioButton_GearMode_Checked UI"
                    + "\n\tInnerException : " + exc.InnerException
                    + "\n\tSource : " + exc.Source
                    + "\n\tMessage : " + exc.Message + "\n");
            }

        }


        /// <summary>
        /// Clears the main window's canvas, hides its popup and resets the DPI-sync LED command.
        /// MouseType is set to Error before the mouse thread is aborted. From then on, a late
        /// DataIn_Battery call matches no case and only updates the text.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");


            DataCenter._MainWindow.DeviceType  = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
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
        /// Sets the macro count to zero, binds the list view to the shared step list, and then
        /// empties that list and the string list. The view ends up bound to the same list object,
        /// which is now empty.
        /// </summary>
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
        }

        /// <summary>
        /// Shows the main window's loading popup. If the macro settings canvas is open, the Back
        /// handler runs first to close it. Polling is stopped so Illumination does not query the
        /// device during the reset. ResetClick then runs on a new highest-priority thread, and any
        /// reset still running is aborted first.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            ReadFeedbackData = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
            else
            {
                if (Thread_Reset.IsAlive)
                {
                    Thread_Reset.Abort();
                }
                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
        }


    }


}
