/*
 * Loads and saves per-profile settings for the wireless gamepad page, handles renaming of profiles
 * in place, and switches the stick editor between the left and right stick. A profile switch in
 * the combo box starts a high-priority worker thread. That thread sends the new profile to the
 * device and queries its trigger, stick, vibration, button and calibration data. It then fills the
 * low-battery OSD controls from per-profile registry values. Every UI access from that thread goes
 * through Dispatcher.Invoke. Renaming keeps two name lists on the device object: one that is saved
 * and one that is shown. The combo box is rebound to the shown list after each edit.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Microsoft.Win32;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Saves the low-battery OSD settings, waits one second, then hides the shared loading
        /// popup and re-enables Canvas_PopContent. It marshals that UI work through
        /// Dispatcher.Invoke, so it is meant to run off the UI thread; the sleep would otherwise
        /// freeze the window. On failure it only hides the popup and logs the exception.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                SaveLowBatteryOSD();
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                System.Threading.Thread.Sleep(1000);
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Canvas_PopContent.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ApplyPower" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        #region --- Profile Function ---
        /// <summary>
        /// Starts a profile reload on a new worker thread each time a valid profile is selected,
        /// and shows the loading popup at once. Thread_Profile always holds the newest reload
        /// thread.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 while the combo box has no selection, for example while its
                // ItemsSource is briefly null during a rename. Such changes are ignored.
                if (ComboBox_Profile.SelectedIndex >= 0)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("1");
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    if (Thread_Profile == null)
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("2");
                        Thread_Profile = new System.Threading.Thread(ComboBox_Profile_Change);
                        // Highest priority applies only to this worker; the device queries inside
                        // it still sleep between calls.
                        Thread_Profile.Priority = System.Threading.ThreadPriority.Highest;
                        Thread_Profile.Start();
                    }
                    else
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("3");
                        // The old thread is copied out and the field cleared before the new thread
                        // is built, so the lambda below joins the previous reload and not itself.
                        System.Threading.Thread Thread_Previous = Thread_Profile;
                        Thread_Profile = null;
                        if (Thread_Previous.IsAlive)
                        {
                            // The previous profile read is left to finish; the new reload waits
                            // for it on its own thread before it talks to the device.
                            Thread_Profile = new System.Threading.Thread(() => { Thread_Previous.Join(); ComboBox_Profile_Change(); });
                        }
                        else
                        {
                            Thread_Profile = new System.Threading.Thread(ComboBox_Profile_Change);
                        }
                        Thread_Profile.Priority = System.Threading.ThreadPriority.Highest;
                        Thread_Profile.Start();
                    }
                }

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                "\n\tFunction : ComboBox_Profile_SelectionChanged" + "\n\tStackTrace : " + ex.StackTrace + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Worker-thread body of a profile switch. It reads the selection on the UI thread, sends
        /// the profile to the device only if it differs, re-reads all device settings, then fills
        /// the OSD controls from the registry entries for that profile. It finishes by marking the
        /// profile initialized, hiding the popup and notifying the SDK.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
                DataCenter._MainWindow.ProgramLogMessagePrint("Change Profile " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile.ToString());
                int SelectedIndex = -1;

                // The combo box belongs to the UI thread, so its index is copied out through a
                // synchronous Invoke before the worker uses it.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    SelectedIndex = ComboBox_Profile.SelectedIndex;
                });
                // Only indices 0 to 2 are handled. Any other value skips the whole reload, but the
                // closing log line and the SDK notification below still run.
                if (SelectedIndex >= 0 && SelectedIndex < 3)
                {
                    // Profilechange and ReadFeedbackData bracket the reload and are restored at
                    // the end of this block; if an exception ends the reload early, the outer
                    // catch restores them.
                    Profilechange = true;
                    ReadFeedbackData = false;

                    // When the stored profile already equals the selection, no command is sent;
                    // this is the case on the first load, when the device already reports the
                    // selected profile.
                    if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile != (byte)SelectedIndex)
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("Profile change，send Profile  command");
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile = (byte)SelectedIndex;
                        // The device command is one-based while the stored Profile is zero-based.
                        // Selecting the second entry stores 1 and sends SetProfile(2).
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetProfile((byte)(DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile + 1));
                        // Save runs right after SetProfile, so the switch is persisted before any
                        // of the reads below.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();

                    }
                    else
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("Profile not change or first check");

                    }

                    int currentprofile = -1;
                    // currentprofile is one-based (index 0 becomes 1) and picks the registry value
                    // suffix _1, _2 or _3 below.
                    this.Dispatcher.Invoke(() =>
                    {
                        currentprofile = ComboBox_Profile.SelectedIndex + 1;
                    });

                    //Update Data
                    try
                    {
                        // The nine device queries run in a fixed order with 50 ms pauses between
                        // them. Any failure stops the remaining queries, is logged, and the reload
                        // carries on to the registry step.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTriggerValue();
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTrigger_status_Value();
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(1);
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(2);
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetVibrationValue();
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetButtonsValue();
                        System.Threading.Thread.Sleep(50);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GatAutoCalibration();

                        // After the reads, the stick chart's horizontal range is copied from the
                        // dead-zone and outer-threshold sliders.
                        this.Dispatcher.Invoke(new Action(delegate ()
                        {
                            STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                            STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                        }));

                    }
                    catch (Exception e)
                    {
                        // Errors from the device queries are swallowed here, so the flags and
                        // popup are still handled by the code that follows.
                        DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", e);

                    }
                    DataCenter._MainWindow.ProgramLogMessagePrint("Read Low Battery OSD setting");
                    // The three branches below differ only in the value suffix. Profile 1 reads
                    // OSDOnOff_1, Time_10_1, Time_20_1, Time_30_1 and Alpha_1.
                    if (currentprofile == 1)
                    {
                        // The registry path has its backslashes doubled before lookup. OpenSubKey
                        // returns null if the key is missing, and GetValue returns null for a
                        // missing value; either way the ToString call throws, and the outer catch
                        // logs it, hides the popup and restores the flags.
                        RegistryKey RegistryKey_Data = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x0D5C".Replace(@"\", @"\\"));
                        // The on/off value is kept as text and compared later with the exact
                        // string "True".
                        string Buffer_OSDOnOff = RegistryKey_Data.GetValue("OSDOnOff_1").ToString();

                        string Showtime_10_str = RegistryKey_Data.GetValue("Time_10_1").ToString();
                        string Showtime_20_str = RegistryKey_Data.GetValue("Time_20_1").ToString();
                        string Showtime_30_str = RegistryKey_Data.GetValue("Time_30_1").ToString();
                        // The three time texts are written in one Invoke after all three registry
                        // reads succeed, so a missing value leaves all three boxes as they were.
                        this.Dispatcher.Invoke(new Action(delegate ()
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));

                        // Convert.ToInt32 throws on text that is not an integer; that also lands
                        // in the outer catch.
                        int AlphaValue = Convert.ToInt32(RegistryKey_Data.GetValue("Alpha_1").ToString());


                        // Only five stored alpha values are recognized: 51, 102, 153, 204 and 255.
                        // They set the opacity slider to 20, 40, 60, 80 and 100; a stored 153
                        // gives 60. Any other value leaves the slider unchanged.
                        if (AlphaValue == 51)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        }

                        else if (AlphaValue == 102)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        }
                        else if (AlphaValue == 153)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        }
                        else if (AlphaValue == 204)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        }
                        else if (AlphaValue == 255)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));
                        }

                        // The comparison is case-sensitive, so anything other than exactly "True",
                        // including "true", unchecks the box.
                        if (Buffer_OSDOnOff == "True")
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                        }
                    }
                    else if (currentprofile == 2)
                    {

                        // Same steps as profile 1, reading the values with suffix _2.
                        RegistryKey RegistryKey_Data = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x0D5C".Replace(@"\", @"\\"));
                        string Buffer_OSDOnOff = RegistryKey_Data.GetValue("OSDOnOff_2").ToString();
                        string Showtime_10_str = RegistryKey_Data.GetValue("Time_10_2").ToString();
                        string Showtime_20_str = RegistryKey_Data.GetValue("Time_20_2").ToString();
                        string Showtime_30_str = RegistryKey_Data.GetValue("Time_30_2").ToString();
                        this.Dispatcher.Invoke(new Action(delegate ()
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));

                        int AlphaValue = Convert.ToInt32(RegistryKey_Data.GetValue("Alpha_2").ToString());
                        if (AlphaValue == 51)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        }

                        else if (AlphaValue == 102)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        }
                        else if (AlphaValue == 153)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        }
                        else if (AlphaValue == 204)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        }
                        else if (AlphaValue == 255)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));
                        }


                        if (Buffer_OSDOnOff == "True")
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                        }

                    }

                    else if (currentprofile == 3)
                    {

                        // Same steps as profile 1, reading the values with suffix _3.
                        RegistryKey RegistryKey_Data = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x0D5C".Replace(@"\", @"\\"));
                        string Buffer_OSDOnOff = RegistryKey_Data.GetValue("OSDOnOff_3").ToString();

                        string Showtime_10_str = RegistryKey_Data.GetValue("Time_10_3").ToString();
                        string Showtime_20_str = RegistryKey_Data.GetValue("Time_20_3").ToString();
                        string Showtime_30_str = RegistryKey_Data.GetValue("Time_30_3").ToString();
                        this.Dispatcher.Invoke(new Action(delegate ()
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));

                        int AlphaValue = Convert.ToInt32(RegistryKey_Data.GetValue("Alpha_3").ToString());

                        if (AlphaValue == 51)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        }

                        else if (AlphaValue == 102)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        }
                        else if (AlphaValue == 153)
                        {

                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        }
                        else if (AlphaValue == 204)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        }
                        else if (AlphaValue == 255)
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));
                        }

                        if (Buffer_OSDOnOff == "True")
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(delegate ()
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                        }

                    }
                    DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                    // Runs after the OSD controls hold the values just read for the new profile.
                    SaveLowBatteryOSD();

                    // Outside a reset, the current profile's Data_Init flag is set the first time
                    // it is loaded. Only the flag changes here; the device reads above have
                    // already run.
                    if (!bReset)
                    {
                        if (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Data_Init)
                        {
                            DataCenter._MainWindow.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");
                            DataCenter._MainWindow.ProgramLogMessagePrint("Init Finish");
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Data_Init = true;
                        }
                        else
                        {
                            DataCenter._MainWindow.ProgramLogMessagePrint("Current Profile has been initialized");
                        }

                    }

                    DataCenter._MainWindow.ProgramLogMessagePrint("Set the Sensor page UI...");

                    // The popup shown by the selection handler is hidden only here or in the catch
                    // below.
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });

                    DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                    // Restores the two flags set at the start of the block, in reverse order.
                    ReadFeedbackData = true;
                    Profilechange = false;

                }

                DataCenter._MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
                // Sent even when the index was out of range, but not when an exception ended the
                // reload.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_ProfileChange");
            }

            catch (ThreadAbortException)
            {
                // An abort is only logged; the popup and the two flags keep whatever state they
                // had.
                DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                // Any other failure, including a missing registry key or value, is logged with its
                // inner exception, and the popup and flags are restored.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                "\n\tFunction : ComboBox_Profile_Change" +
                        "\n\tInnerException : " + ex.InnerException +
                        "\n\tSource : " + ex.Source +
                        "\n\tMessage : " + ex.Message + "\n");
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });
                ReadFeedbackData = true;
                Profilechange = false;
            }
        }

        #endregion



        #region ---Rename function---

        /// <summary>
        /// Checking the toggle starts an edit: it sets IsEdit, swaps the button to its save style
        /// and shows the text box. Focusing the box triggers GotFocus, which loads the current
        /// name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Unchecking the toggle commits the edit. A blank or whitespace-only name falls back to
        /// the default label plus the one-based profile number. A name equal to that default is
        /// saved as an empty string, while the shown list always holds the visible text.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            TextBox_Rename.Visibility = Visibility.Collapsed;

            // IsNullOrWhiteSpace also covers null and empty, so this single condition decides
            // whether the default label is used.
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = this.TryFindResource("T_String_Profile_") as string + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }

            // The index is captured before ItemsSource is nulled, because nulling clears the
            // selection and SelectedIndex would then read -1.
            int ProfileNum = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;
            // With the default label written as L, renaming the second profile to L followed by "
            // 2" stores "" in DeviceNameData. Any other text is stored as typed.
            if (TextBox_Rename.Text != (this.TryFindResource("T_String_Profile_") as string) + " " + (ProfileNum + 1).ToString())
            {
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData.ProfileName[ProfileNum] = TextBox_Rename.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData.ProfileName[ProfileNum] = "";
            }
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName[ProfileNum] = TextBox_Rename.Text;
            // Only DeviceNameData, with empty entries for default names, is written out under
            // devicename.
            NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData);
            ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName;
            // Restoring the selection after rebinding can raise SelectionChanged, which then
            // starts a profile reload thread.
            ComboBox_Profile.SelectedIndex = ProfileNum;
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Moves the custom caret border whenever the caret or selection moves.
        /// </summary>
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Sets GetTextBoxFocus so ChangeCaretPos may show the custom caret. It loads the shown
        /// name of the selected profile and selects all of it, so typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_Rename.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName[ComboBox_Profile.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        /// <summary>
        /// Return or Tab unchecks the toggle, which commits the name through
        /// Button_Rename_Unchecked.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Button_Rename.IsChecked = false;
            }
        }

        /// <summary>
        /// Paste, copy and cut commands are marked handled before the text box runs them, so the
        /// clipboard cannot be used in the rename box.
        /// </summary>
        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste ||
                e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        /// <summary>
        /// Handling the right-button release stops the text box from opening its context menu.
        /// </summary>
        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Losing focus hides the box and caret only when no edit is in progress. While IsEdit is
        /// true the box stays visible until the toggle is unchecked.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility == Visibility.Visible)
            {
                if (IsEdit == false)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                    TextBox_Rename.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Positions Border_Caret over the text box's caret, in Canvas_PopContent coordinates. It
        /// shows the border only while the text box has focus.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can return a rect with infinite coordinates, for example
            // before layout. In that case the caret border keeps its last position.
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The text box origin is translated into the canvas of DataCenter._ForceProW, and
                // the caret rect offset is added to it.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._ForceProW.Canvas_PopContent);
                // The border is 8 px shorter than the caret rect and shifted down 4 px, trimming 4
                // px top and bottom. With a caret rect of height 24 at Y 2 and the box at canvas
                // (100, 50), the height is 16 and the top margin is 56.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        #endregion
        #region ---Stick Function---

        /// <summary>
        /// Loads the current profile's left-stick mode, dead zone and three curve points into the
        /// stick editor, then unchecks the right-stick button.
        /// </summary>
        private void STICK_Button_Left_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                STICK_LeftSTICK.Visibility = Visibility.Visible;
                STICK_RightSTICK.Visibility = Visibility.Visible;

                // InitDeviceGetData is true only while the mode combo box is set from stored
                // device data. Any handler reading it can tell this assignment apart from a user
                // choice.
                InitDeviceGetData = true;
                // The null check covers calls made before the mode combo box exists.
                if (STICK_ComboBox_Mode != null)
                {
                    STICK_ComboBox_Mode.SelectedIndex = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode;
                }
                InitDeviceGetData = false;
                STICK_Slider_DeadZone.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone);

                // For the left stick the outer threshold is fixed at 100 rather than read from the
                // profile.
                STICK_Slider_OuterThreshold.Value = 100;

                // The chart's vertical axis is inverted, so each stored Y becomes 100 - Y. A
                // stored point (30, 70) is drawn at (30, 30).
                STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1]);
                STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1]);
                STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1]);

                STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;

                // The left and right buttons uncheck each other so that only one stick is edited
                // at a time.
                if (STICK_Button_Right != null)
                {
                    STICK_Button_Right.IsChecked = false;
                }

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_ChangetoLeft");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Button_Left_Checked", ex);
            }
        }

        /// <summary>
        /// Right-stick version of the left handler. It reads the stored outer threshold instead of
        /// using a fixed 100, and it sets the chart range before drawing the curve points.
        /// </summary>
        private void STICK_Button_Right_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                STICK_LeftSTICK.Visibility = Visibility.Visible;
                STICK_RightSTICK.Visibility = Visibility.Visible;

                // Unchecking the left button here runs before the right stick's values are loaded,
                // so the right stick's data is written last.
                STICK_Button_Left.IsChecked = false;

                InitDeviceGetData = true;
                STICK_ComboBox_Mode.SelectedIndex = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode;
                InitDeviceGetData = false;

                STICK_Slider_DeadZone.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone);
                // The chart range is set from both sliders right after they are filled, so the
                // curve points below are placed within the right stick's range.
                STICK_Slider_OuterThreshold.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold);

                STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;

                // The same 100 - Y inversion as for the left stick applies to all three
                // right-stick curve points.
                STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[1]);
                STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[1]);
                STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[1]);

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_ChangetoRight");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Button_Right_Checked", ex);
            }
        }
        #endregion
    }
}
