/*
 * Switches the mouse between its three onboard profiles and then fills this control's pages with
 * the new profile's data. A profile pick in the combo box starts one high-priority worker thread
 * and aborts any worker already running. The worker sends the profile to the device and reads the
 * low-battery OSD settings from the registry. It then reloads button, DPI and sensor data from the
 * device, or refreshes them if the profile was already loaded. Last it pushes the data into the UI
 * through the Dispatcher. If button data keeps coming back invalid, or a device read throws, the
 * page is torn down and a check-device message is shown. The worker and the UI share the device's
 * per-profile MouseData and the Profilechange, ReadFeedbackData and bFeedback flags.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Win = System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA3008K : Win.UserControl
    {
        /// <summary>
        /// Runs on the UI thread for each profile pick. There is never more than one profile
        /// worker: a live one is aborted and replaced, so the last pick wins.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 while the combo box has no selection. Nothing is started then.
            if (ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
            {
                // The load popup is shown at once only for a profile whose data was never read.
                // The worker shows it again in every case.
                if (!DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[ProfileModule.ComboBox_Profile.SelectedIndex].Data_Init)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }

                if (Thread_Profile == null)
                {
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
                else
                {
                    // Thread.Abort raises ThreadAbortException inside ComboBox_Profile_Change. Its
                    // catch logs the abort, and its finally still queues the popup hiding.
                    if (Thread_Profile.IsAlive)
                    {
                        Thread_Profile.Abort();
                    }

                    Thread_Profile = null;

                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
            }
        }
        /// <summary>
        /// Worker thread body. Touching controls requires the UI thread, so every read or write of
        /// a control goes through Dispatcher.Invoke or BeginInvoke. Device calls and sleeps stay on
        /// this thread so the window keeps responding.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            MainWindow mainWindow = DataCenter._MainWindow;
            Class_Mouse_VERSA3008K device = mainWindow.Device_Mouse_VERSA3008K;
            try
            {
                mainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
                // device.Profile still holds the previous profile here. It is overwritten further
                // down.
                mainWindow.ProgramLogMessagePrint("Change Profile " + device.Profile.ToString());

                int selectedIndex = -1;
                // The selection is read synchronously, because everything below depends on it.
                this.Dispatcher.Invoke(() =>
                {
                    selectedIndex = ProfileModule.ComboBox_Profile.SelectedIndex;
                });

                // Queued without waiting: the macro slot list is rebuilt from the newly selected
                // profile while the worker goes on talking to the device.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    mainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    MacroModule.ComboBox_MacroSwitch.Items.Clear();
                    string Macro = TryFindResource("T_String_Macro_") as string;
                    // MacroBlockStart gives the first MacroName entry of the profile's seven-slot
                    // block. The loop reads startIndex to startIndex + 6.
                    int startIndex = MacroBlockStart(selectedIndex);
                    // The seven slots of the selected profile's block are listed. An empty stored
                    // name falls back to the localized prefix plus a 1-based number, so slot index
                    // 2 shows as "<prefix> 3".
                    for (int i = 0; i < 7; i++)
                    {
                        string macroName = device.DeviceNameData_Show.MacroName[startIndex + i];
                        if (string.IsNullOrEmpty(macroName))
                        {
                            macroName = Macro + " " + (i + 1);
                        }
                        MacroModule.ComboBox_MacroSwitch.Items.Add(macroName);
                    }
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                }));

                // Only indices 0 to 2 are handled. Any other index skips all device and UI work
                // and goes straight to the finally block.
                if (selectedIndex >= 0 && selectedIndex < 3)
                {
                    if (mainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                    {
                        device.GetBatteryandFWVersion(true);
                    }
                    // These flags are cleared again only at the end of the success path. An early
                    // return or an exception leaves Profilechange true and ReadFeedbackData false.
                    Profilechange = true;
                    ReadFeedbackData = false;
                    // Macro recording is switched off and its panel hidden before the profile
                    // changes underneath it.
                    this.Dispatcher.Invoke(() =>
                    {
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    });
                    // Local flag, separate from the Profilechange field. It picks the full-reload
                    // branch below.
                    bool ProfileChange = false;
                    // Example: device.Profile 0 and selectedIndex 2 send profile 2 and mark its
                    // data uninitialised. Picking 0 again only resends profile 0.
                    if (device.Profile != selectedIndex)
                    {
                        mainWindow.ProgramLogMessagePrint("Profile change，send Profile command");
                        device.Profile = (byte)selectedIndex;
                        device.SetProfile(device.Profile);
                        // A 250 ms pause follows each SetProfile before further device reads.
                        Thread.Sleep(250);
                        // Forces a read from the device for this profile even if it was loaded
                        // before.
                        device.MouseData[device.Profile].Data_Init = false;
                        ProfileChange = true;
                    }
                    else
                    {
                        mainWindow.ProgramLogMessagePrint("Profile not change or first check");
                        device.SetProfile(device.Profile);
                        Thread.Sleep(250);
                    }

                    int currentProfile = -1;
                    this.Dispatcher.Invoke(() =>
                    {
                        if (ProfileModule.ComboBox_Profile.Items.Count > 0)
                        {
                            // Converted to 1-based for the registry value names. For example,
                            // index 1 reads "OSDOnOff_2", "Time_10_2" and "Alpha_2".
                            currentProfile = ProfileModule.ComboBox_Profile.SelectedIndex + 1;
                        }
                    });

                    mainWindow.ProgramLogMessagePrint("Read Low Battery OSD setting");
                    const string RGBwithPELRAVEL = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0xE77E_300";
                    // The 64-bit registry view is opened explicitly, so the given key path is used
                    // as written, whatever the bitness of the process.
                    using (RegistryKey registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                                                    .OpenSubKey(RGBwithPELRAVEL))
                    {
                        // When the key is missing or the profile is out of range, only the OSD
                        // checkbox is cleared. The time boxes and the opacity slider keep their
                        // old values.
                        if (registry != null && currentProfile >= 1 && currentProfile <= 3)
                        {
                            string osdOnOff = registry.GetValue($"OSDOnOff_{currentProfile}")?.ToString();
                            string showtime10 = registry.GetValue($"Time_10_{currentProfile}")?.ToString();
                            string showtime20 = registry.GetValue($"Time_20_{currentProfile}")?.ToString();
                            string showtime30 = registry.GetValue($"Time_30_{currentProfile}")?.ToString();
                            // A missing or non-numeric Alpha value leaves Alpha at 0, giving an
                            // opacity of 0.
                            int.TryParse(registry.GetValue($"Alpha_{currentProfile}")?.ToString(), out int Alpha);
                            // Scales the 0 to 255 alpha to a rounded percent. For example, 128
                            // gives 128 / 255 * 100 = 50.196, rounded to 50.
                            double opacityValue = Math.Round(Alpha / 255.0 * 100);
                            this.Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = showtime10;
                                Timebox_20.Text = showtime20;
                                Timebox_30.Text = showtime30;
                                Slider_OSD_Opacity.Value = opacityValue;
                                // Only the exact string "True" checks the box. Any other value or
                                // a missing value unchecks it.
                                CheckBox_LowbatteryOSD.IsChecked = osdOnOff == "True";
                            });
                        }
                        else
                        {
                            this.Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = false);
                        }
                    }
                    mainWindow.ProgramLogMessagePrint("Finish");

                    SaveLowBatteryOSD();

                    // While bReset is set, no data is read from the device, but the UI is still
                    // rebuilt below from whatever MouseData holds.
                    if (!bReset)
                    {
                        if (ProfileChange)
                        {
                            mainWindow.ProgramLogMessagePrint("Profile changed, reload all data from device");
                            // A false result means the check-device teardown has already run.
                            // Returning skips all UI loading, and the finally block still hides
                            // the popup.
                            if (!LoadDataFromDevice())
                            {
                                return;
                            }
                            // The eight live button codes are copied into ButtonData_Temp.
                            // Data_Init is set only after a successful load.
                            for (int i = 0; i < 8; i++)
                            {
                                device.MouseData[device.Profile].ButtonData_Temp[i] = device.MouseData[device.Profile].ButtonData[i];
                            }
                            mainWindow.ProgramLogMessagePrint("Init Finish");
                            device.MouseData[device.Profile].Data_Init = true;
                        }
                        else
                        {
                            if (!device.MouseData[device.Profile].Data_Init)
                            {
                                mainWindow.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");
                                if (!LoadDataFromDevice())
                                {
                                    return;
                                }
                                for (int i = 0; i < 8; i++)
                                {
                                    device.MouseData[device.Profile].ButtonData_Temp[i] = device.MouseData[device.Profile].ButtonData[i];
                                }
                                mainWindow.ProgramLogMessagePrint("Init Finish");
                                device.MouseData[device.Profile].Data_Init = true;
                            }
                            else
                            {
                                mainWindow.ProgramLogMessagePrint("Current Profile has been initialized, reload all data to ensure it's up-to-date");
                                // Up to three button reads, 120 ms apart. Failure has already
                                // shown the check-device message.
                                if (!RefreshButtonDataWithRetry(3, 120))
                                {
                                    return;
                                }
                                // The button labels are refreshed both before and after
                                // ButtonData_Temp is synced with ButtonData.
                                this.Dispatcher.Invoke(() => { UIButtonStringChange(); });
                                for (int i = 0; i < 8; i++)
                                {
                                    device.MouseData[device.Profile].ButtonData_Temp[i] = device.MouseData[device.Profile].ButtonData[i];
                                }
                                this.Dispatcher.Invoke(() => { UIButtonStringChange(); });
                                // The already loaded profile has its sensor and LED settings read
                                // again, so settings changed elsewhere show up.
                                device.GetLEDSleepMode();
                                device.GetAngleSnap();
                                device.GetLift();
                                device.GetMotionSync();
                                device.GetPollingRate();
                                device.GetDebouncingTime();
                                // With the dongle, the polling rate just read from the mouse is
                                // written back through SetPollingRate after Remotecontrol is
                                // cleared.
                                if (mainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                {
                                    mainWindow.ProgramLogMessagePrint("Read Polling Rate data from the device and write the data to Dongle");
                                    device.Remotecontrol = false;
                                    device.SetPollingRate(device.MouseData[device.Profile].PollingRate);
                                    mainWindow.ProgramLogMessagePrint("Finish");
                                }
                            }
                        }
                    }

                    mainWindow.ProgramLogMessagePrint("Set the Sensor page UI...");
                    // Must run after the device reads above, because it builds the controls from
                    // MouseData of the current profile.
                    this.Dispatcher.Invoke(() =>
                    {
                        UILoadDataFromProfile();
                    });
                    mainWindow.ProgramLogMessagePrint("Finish");

                    mainWindow.ProgramLogMessagePrint("Set the Button page UI...");
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // The first button tab is selected before the per-button loads. firstload
                        // is true only while the eight loads run. Codes 216 to 208 are loaded in
                        // that order, with 214 skipped.
                        RadioButton_ButtonSetting1.IsChecked = true;
                        firstload = true;
                        UILoadDataFromProfile_Button(216);
                        UILoadDataFromProfile_Button(215);
                        UILoadDataFromProfile_Button(213);
                        UILoadDataFromProfile_Button(212);
                        UILoadDataFromProfile_Button(211);
                        UILoadDataFromProfile_Button(210);
                        UILoadDataFromProfile_Button(209);
                        UILoadDataFromProfile_Button(208);
                        firstload = false;
                    }));

                    mainWindow.ProgramLogMessagePrint("Finish");
                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                mainWindow.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                // Failures are logged only. The finally block still runs and hides the popup.
                mainWindow.ErrorLogMessagePrint("\n\n" + "\t[ ERROR ]" + "\n" +
                    "\t" + "Function : " + "ComboBox_Profile_Change" + "\n" +
                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                    "\t" + "Source : " + ex.Source + "\n" +
                    "\t" + "Message : " + ex.Message + "\n");
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // The popup is left visible while a reset worker is still running.
                    if (Thread_Reset == null || !Thread_Reset.IsAlive)
                    {
                        mainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }
                }));
                mainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }
        /// <summary>
        /// A snapshot is rejected when it is null, holds fewer than eight bytes, or has 0xFF in all
        /// of its first eight bytes. For example, seven 0xFF bytes followed by 0x01 count as valid.
        /// </summary>
        private bool IsInvalidButtonSnapshot(byte[] buttonData)
        {
            if (buttonData == null || buttonData.Length < 8)
            {
                return true;
            }
            bool allMax = true;
            for (int i = 0; i < 8; i++)
            {
                if (buttonData[i] != 0xFF)
                {
                    allMax = false;
                    break;
                }
            }
            return allMax;
        }
        /// <summary>
        /// Called from worker threads when the device stops answering. All steps run on the UI
        /// thread: the load popup is hidden, the check-device message is shown, and the main canvas
        /// and pop window are cleared. Device and mouse type are set to Error, and the mouse thread
        /// is aborted.
        /// </summary>
        private void ShowCheckDeviceStatusAndClosePage()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                    DataCenter._MainWindow.Canvas_Main.Children.Clear();
                    DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                    DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
                    if (DataCenter._MainWindow.Thread_Mouse != null)
                    {
                        if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                        {
                            DataCenter._MainWindow.Thread_Mouse.Abort();
                        }

                        DataCenter._MainWindow.Thread_Mouse = null;
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ShowCheckDeviceStatusAndClosePage", ex);
            }
        }
        /// <summary>
        /// Reads button data up to maxRetry times, sleeping retryDelayMs after each invalid
        /// snapshot, including the last one. With (3, 120) it waits at most about 360 ms. Only a
        /// valid snapshot returns true. Exhausting the retries closes the page through
        /// ShowCheckDeviceStatusAndClosePage.
        /// </summary>
        private bool RefreshButtonDataWithRetry(int maxRetry, int retryDelayMs)
        {
            MainWindow mainWindow = DataCenter._MainWindow;
            // The false results for a missing window, device or data arrays do not run the
            // teardown.
            if (mainWindow == null || mainWindow.Device_Mouse_VERSA3008K == null)
            {
                return false;
            }

            Class_Mouse_VERSA3008K device = mainWindow.Device_Mouse_VERSA3008K;
            GM51W_Strust mouseData = device.MouseData[device.Profile];
            if (mouseData == null || mouseData.ButtonData == null || mouseData.ButtonData_Temp == null)
            {
                return false;
            }

            for (int attempt = 1; attempt <= maxRetry; attempt++)
            {
                device.GetButtonData();
                if (!IsInvalidButtonSnapshot(mouseData.ButtonData))
                {
                    return true;
                }

                mainWindow.ProgramLogMessagePrint($"GetButtonData retry {attempt}/{maxRetry}: all button data are 0xFF, retry...");
                Thread.Sleep(retryDelayMs);
            }

            mainWindow.ProgramLogMessagePrint("GetButtonData failed after retries.");
            ShowCheckDeviceStatusAndClosePage();
            return false;
        }
        /// <summary>
        /// Reads a whole profile from the device into MouseData of the current profile. Button data
        /// goes first with retries, and an invalid result stops before any other read. Any
        /// exception also tears the page down and returns false, so callers need only stop on
        /// false.
        /// </summary>
        public bool LoadDataFromDevice()
        {
            try
            {
                if (!RefreshButtonDataWithRetry(3, 120))
                {
                    return false;
                }
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetDPIValue();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int;
                // The current stage the device reports becomes both the working and the temp DPI
                // level.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur;
                // The macro list is built from device data only while it is still empty, so later
                // profile loads reuse it.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroData.Count == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroDataToList();
                }
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetLEDSleepMode();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetPollingRate();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetDebouncingTime();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetAngleSnap();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetLift();
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetMotionSync();
                return true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n" + "\t[ ERROR ]" + "\n" +
                    "\t" + "Function : " + "LoadDataFromDevice" + "\n" +
                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                    "\t" + "Source : " + ex.Source + "\n" +
                    "\t" + "Message : " + ex.Message + "\n");
                ShowCheckDeviceStatusAndClosePage();
                return false;
            }
        }

        /// <summary>
        /// Must run on the UI thread. The angle-snap step reads the polling combo box, so it has to
        /// follow the polling-rate assignment.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                UIButtonStringChange();

                ComboBox_PollingRateSwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].PollingRate;

                // A Lift value of 1 selects the first entry. Every other value selects the second.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].Lift == 1)
                {
                    ComboBox_LiftSwitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_LiftSwitch.SelectedIndex = 1;
                }

                // Polling indices 0 to 2 disable angle snap and leave its checkbox and
                // AngleSnap_temp as they were. Higher indices sync both with the device value.
                if (ComboBox_PollingRateSwitch.SelectedIndex < 3)
                {
                    CheckBox_AngleSnap.IsEnabled = false;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap_temp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap;
                    CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap == 1;
                    CheckBox_AngleSnap.IsEnabled = true;
                }

                CheckBox_MotionSync.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].MotionSync == 1;

                ComboBox_DebouncingTime.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DebouncingTime;

                // LEDOffTime and DeepSleepTime are stored 1-based. For example, 3 selects entry 2,
                // and 0 gives -1, which clears the selection.
                ComboBox_LEDOffTime.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime - 1;

                ComboBox_DeepSleepTime.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime - 1;

                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur);

                UILoadDataFromProfile_DPI();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n" + "\t[ ERROR ]" + "\n" +
                    "\t" + "Function : " + "UILoadDataFromProfile" + "\n" +
                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                    "\t" + "Source : " + ex.Source + "\n" +
                    "\t" + "Message : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Shows one physical button's stored code in the shared ComboBox_1 selectors.
        /// GetButtonIndex turns the button number into a ButtonData index. Codes outside the three
        /// ranges below change no control.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                byte buttonIndex = GetButtonIndex((byte)ButtonNumber);
                byte getdata = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].ButtonData[buttonIndex];

                // The ranges are 0xD0 to 0xD8 for mouse buttons (action 1), 0xE9 to 0xEF for media
                // keys (action 2) and 0x00 to 0x16 for macros (action 3).
                bool mouseButton = getdata >= 0xD0 && getdata <= 0xD8;
                bool media = getdata >= 0xE9 && getdata <= 0xEF;
                bool macro = getdata >= 0x00 && getdata <= 0x16;
                if (mouseButton)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = GetComboBoxMouseButtonIndex(getdata);
                }
                else if (media)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;

                    // The media code maps to a list position that is not in code order. For
                    // example, 0xEE selects entry 0 and 0xE9 selects entry 5.
                    switch (getdata)
                    {
                        case 0xE9:
                            ComboBox_1_Multimedia.SelectedIndex = 5;
                            break;
                        case 0xEA:
                            ComboBox_1_Multimedia.SelectedIndex = 6;
                            break;
                        case 0xEB:
                            ComboBox_1_Multimedia.SelectedIndex = 4;
                            break;
                        case 0xEC:
                            ComboBox_1_Multimedia.SelectedIndex = 1;
                            break;
                        case 0xED:
                            ComboBox_1_Multimedia.SelectedIndex = 2;
                            break;
                        case 0xEE:
                            ComboBox_1_Multimedia.SelectedIndex = 0;
                            break;
                        case 0xEF:
                            ComboBox_1_Multimedia.SelectedIndex = 3;
                            break;
                        default:
                            break;
                    }
                }
                else if (macro)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    // The raw code is stored as MacroIndex even when it does not fall in the
                    // current profile's block.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex = getdata;

                    byte profile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
                    byte macroIndex = getdata;

                    int mappedIndex = -1;

                    // Each profile owns seven macro codes: 1 to 7, 8 to 14 and 15 to 21. For
                    // example, profile 1 with code 10 maps to slot 10 - 8 = 2, the third entry.
                    // Codes 0, 22 or those of another profile leave the macro selection unchanged.
                    if (profile == 0)
                    {
                        if (macroIndex >= 1 && macroIndex <= 7)
                        {
                            mappedIndex = macroIndex - 1;
                        }
                    }
                    else if (profile == 1)
                    {
                        if (macroIndex >= 8 && macroIndex <= 14)
                        {
                            mappedIndex = macroIndex - 8;
                        }
                    }
                    else if (profile == 2)
                    {
                        if (macroIndex >= 15 && macroIndex <= 21)
                        {
                            mappedIndex = macroIndex - 15;
                        }
                    }

                    // Guarded because the queued rebuild of the macro list may not have filled the
                    // list yet.
                    if (mappedIndex >= 0 && mappedIndex < MacroModule.ComboBox_MacroSwitch.Items.Count)
                    {
                        MacroModule.ComboBox_MacroSwitch.SelectedIndex = mappedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n" + "\t[ ERROR ]" + "\n" +
                    "\t" + "Function : " + "UILoadDataFromProfile_Button" + "\n" +
                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                    "\t" + "Source : " + ex.Source + "\n" +
                    "\t" + "Message : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Shows the five DPI stage values and the current stage on the slider. bFeedback stays
        /// true only while these controls are being set and is cleared on every exit path,
        /// including early returns and errors.
        /// </summary>
        public void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;

                //  DPI UI init

                MainWindow mainWindow = DataCenter._MainWindow;
                if (mainWindow?.Device_Mouse_VERSA3008K == null)
                {
                    bFeedback = false;
                    return;
                }

                Class_Mouse_VERSA3008K device = mainWindow.Device_Mouse_VERSA3008K;
                int profileIndex = device.Profile;
                GM51W_Strust mouseData = device.MouseData[profileIndex];

                // Fewer than five stage values leave the DPI controls untouched.
                if (mouseData.DPIData_Int == null || mouseData.DPIData_Int.Length < 5)
                {
                    // DPI Data not ready yet
                    bFeedback = false;
                    return;
                }

                Textblock_DPI_1_ALL.Text = mouseData.DPIData_Int[0].ToString();
                Textblock_DPI_2_ALL.Text = mouseData.DPIData_Int[1].ToString();
                Textblock_DPI_3_ALL.Text = mouseData.DPIData_Int[2].ToString();
                Textblock_DPI_4_ALL.Text = mouseData.DPIData_Int[3].ToString();
                Textblock_DPI_5_ALL.Text = mouseData.DPIData_Int[4].ToString();

                // DPILevel_cur is 1-based. A value of 0 or above 5 falls back to index 2.
                int currentStageIndex = mouseData.DPILevel_cur - 1;
                if (currentStageIndex < 0 || currentStageIndex > 4)
                {
                    currentStageIndex = 2; // default DPI stage 3
                }

                int currentDpiValue = mouseData.DPIData_Int[currentStageIndex];
                // Integer division sets the slider in hundreds. For example, 1650 DPI gives 16,
                // while the text shows the exact 1650.
                Slider_DPI_All_NEW.Value = currentDpiValue / 100;
                DPI_All_SliderValue.Text = currentDpiValue.ToString();

                bFeedback = false;
            }
            catch (Exception ex)
            {
                bFeedback = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n" + "\t[ ERROR ]" + "\n" +
                    "\t" + "Function : " + "UILoadDataFromProfile_DPI" + "\n" +
                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                    "\t" + "Source : " + ex.Source + "\n" +
                    "\t" + "Message : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Places Border_Caret over the text box's caret, measured in Canvas_PopContent
        /// coordinates.
        /// </summary>
        private void ChangeCaretPos(Win.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex yields infinite coordinates when no layout is available.
            // The border is then left where it was.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is made visible only while GetTextBoxFocus is set. It is never hidden
                // here.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._VERSA300_8K.Canvas_PopContent);
                // The border is 8 px shorter than the caret line and starts 4 px lower, so it is
                // centred. For example, a 24 px line gives a 16 px border starting at line top +
                // 4.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
    }
}
