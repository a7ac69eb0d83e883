/*
 * Runs the settings page for a GM51 mouse. On Loaded it shows the main window's loading overlay
 * and starts a worker thread. That thread prepares the device, reads its profile, fills the macro
 * and profile name arrays and binds them to the combo boxes. On Unloaded a second worker stops the
 * reading threads and closes the device; the load and unload threads each abort the other's
 * running thread, so the most recent one does the work. The tab radio buttons switch the visible
 * canvases and set ReadFeedbackData, and the public Illumination method checks that flag before
 * reading the DPI stage from the device and mirroring it in the UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Security.Principal;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51_New : UserControl
    {
        /// <summary>
        /// The current and the checked button-setting radio button with their shapes; the
        /// constructor starts both pairs on the first button setting.
        /// </summary>
        System.Windows.Controls.RadioButton radioButton = null;
        System.Windows.Shapes.Path path = null;
        System.Windows.Controls.RadioButton radioButton_Checked = null;
        System.Windows.Shapes.Path path_Checked = null;
        bool bPressShift = false;
        /// <summary>
        /// Maps each of the five button-setting radio buttons to its shape; it holds the same keys
        /// as Dict_RadioToLine, so a radio button found in one is found in the other.
        /// </summary>
        Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
        byte Profile_temp = 255;
        /// <summary>
        /// Set only by the Sensor tab; cleared by the Buttons tab, Reset and unload. Illumination
        /// reads the device's DPI stage only while this is true.
        /// </summary>
        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        int DPI_min = 1;
        int DPI_Max = 260;
        bool firstload = true;
        int Zindex_temp = 0;
        bool bSelf = false;
        bool bFeedback = false;
        bool bReset = false;
        Thread Thread_Macro;
        Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToLine = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
        bool IsEdit = false;
        /// <summary>
        /// The load and unload workers. Each handler aborts the other's thread if it is still
        /// alive, so only the latest page event does its work.
        /// </summary>
        public Thread Thread_GM51_load;
        public Thread Thread_GM51_Unload;
        int Batterycheck = 0;
        public Thread Thread_GM51;
        /// <summary>
        /// Illumination sets Illumination_Status on entry and clears it on its normal exit;
        /// Re_Illumination is cleared on each call.
        /// </summary>
        public bool Re_Illumination = false;
        public bool Illumination_Status = false;
        /// <summary>
        /// Created by the Reset button; a load aborts it and clears the field.
        /// </summary>
        private Thread Thread_Reset;
        bool IsReset = false;
        private Thread Thread_Marco;
        private Thread Thread_Button;
        /// <summary>
        /// The load worker polls this thread until it ends, and only then hides the loading
        /// overlay.
        /// </summary>
        private Thread Thread_Profile;
        bool GetTextBoxFocus = false;
        Rect Rect_Caret;
        Point Point_Caret;
        private Thread Thread_Sensor;
        System.Windows.Shapes.Path Line;
        System.Windows.Shapes.Path Line_Check;

        /// <summary>
        /// InitializeComponent must run first so the named radio buttons and shapes exist before
        /// they are added as dictionary keys and values.
        /// </summary>
        public UC_GM51_New()
        {
            InitializeComponent();
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting1, Line_1);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting2, Line_2);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting3, Line_3);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting5, Line_5);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting4, Line_4);

            // Both the current and the checked selection start on button setting 1, so the path
            // and line lookups below find entries.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];
        }

        /// <summary>
        /// The overlay is shown on the UI thread here; the worker hides it through the Dispatcher
        /// when it finishes or fails.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            if (Thread_GM51_load == null)
            {
                Thread_GM51_load = new Thread(Usercontrolload);
                Thread_GM51_load.Start();
            }
            else
            {
                // On a later load, an unload worker that is still running is aborted first, so it
                // cannot close the device after this load has set it up.
                if (Thread_GM51_Unload.IsAlive)
                {
                    Thread_GM51_Unload.Abort();
                }
                Thread_GM51_load = new Thread(Usercontrolload);
                Thread_GM51_load.Start();
            }

        }
        /// <summary>
        /// Runs on the load thread, so every control is touched through Dispatcher.Invoke; device
        /// calls and file reads run off the UI thread.
        /// </summary>
        private void Usercontrolload()
        {
            try
            {
                // A reset worker left running from before is aborted and the field is cleared
                // before the device is read again.
                if (Thread_Reset != null)
                {
                    if (Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }

                // Sets the DPI sync value for the lighting feature; the unload sets the same
                // command back to an empty string.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D51");
                // The unload aborts and nulls Thread_ReadInput, so a page opened again after an
                // unload always runs Init here.
                if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput == null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.Init();
                }
                DataCenter._MainWindow.WriteLog("GM51 - Read Profile");
                // Remote control is enabled before the profile is read; the version label is
                // filled only after these device calls return.
                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM51.GetProfile();
                Dispatcher.Invoke(() =>
                {
                    Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM51.Version;
                });
                // Both combos are unbound before the name arrays are rebuilt on another thread, so
                // they stop showing the old arrays.
                Dispatcher.Invoke(() =>
                {
                    ComboBox_MacroSwitch.ItemsSource = null;
                });
                Dispatcher.Invoke(() =>
                {
                    ComboBox_Profile.ItemsSource = null;
                });
                // Picks the name source by whether a per-user folder (GearPath + user SID + "_" +
                // mouse type) exists. If it does not, the names come from the older per-type files
                // and are then saved through NameDataManagement. If it does, they are loaded from
                // NameDataManagement.
                Task NameTask = Task.Run(() =>
                {
                    // The Windows user SID keeps the name folder separate for each signed-in user.
                    string User_sid = WindowsIdentity.GetCurrent().User.Value;
                    if (!Directory.Exists(DataCenter._MainWindow.GearPath + User_sid + "_" + DataCenter._MainWindow.MouseType.ToString()))
                    {
                        // The macro file holds one name per line. A non-empty line goes into both
                        // the stored and the shown arrays. An empty line sets only the shown entry
                        // to the localized default, and the stored entry keeps its earlier value.
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            using (var sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                            {
                                for (int i = 1; i <= 30; i++)
                                {
                                    string readnamestring = sr.ReadLine();
                                    if (readnamestring != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[i - 1] = readnamestring;
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i - 1] = readnamestring;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i - 1] = (TryFindResource("T_String_Macro_") as string) + " " + i;
                                    }
                                }
                                sr.Close();
                            };
                        }
                        else
                        {
                            for (int i = 1; i <= 30; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i - 1] = (TryFindResource("T_String_Macro_") as string) + " " + i;
                            }
                        }
                        // Same scheme for profile names, which have three lines.
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            using (var sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                            {
                                // i < 4 gives three profiles, at indexes 0 to 2.
                                for (int i = 1; i < 4; i++)
                                {
                                    string readnamestring = sr.ReadLine();
                                    if (readnamestring != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[i - 1] = readnamestring;
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i - 1] = readnamestring;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i - 1] = (TryFindResource("T_String_Profile_") as string) + " " + i;
                                    }
                                }
                                sr.Close();
                            };
                        }
                        else
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i - 1] = (TryFindResource("T_String_Profile_") as string) + " " + i;
                            }
                        }

                        NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData);
                    }
                    else
                    {
                        // The stored names replace DeviceNameData. Each empty entry is shown with
                        // a numbered default: an empty MacroName[4] shows the macro text + " 5",
                        // because the label uses i + 1.
                        DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.MouseType.ToString());

                        for (int i = 0; i < 30; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1);
                            }
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1);
                            }
                        }
                    }
                });
                // Waits for the name task, so the combos do not bind half-filled arrays. A failed
                // task is logged and ends the wait too.
                try
                {
                    // Waits for the name task, so the combos do not bind half-filled arrays; a
                    // failed task is logged and also ends the wait.
                    NameTask.Wait();
                }
                catch (AggregateException)
                {
                    DataCenter._MainWindow.WriteLog(" [GM51 Usercontrolload ERROR] | " + NameTask.Exception.GetBaseException().Message);
                }
                Dispatcher.Invoke(() =>
                {
                    // The shown arrays are bound only after the name task has ended, so the combos
                    // list the final names.
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName;
                });
                Dispatcher.Invoke(() =>
                {
                    ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName;
                    // The macro combo starts on its first entry, and the profile combo selects the
                    // device's current profile index read by GetProfile.
                    ComboBox_MacroSwitch.SelectedIndex = 0;
                    ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM51.Profile;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                });
                Dispatcher.Invoke(() =>
                {
                    // Puts the page back on the Buttons tab, with button setting 1 and the first
                    // entry of its three action combos selected.
                    RadioButton_Buttons.IsChecked = true;
                    RadioButton_ButtonSetting1.IsChecked = true;
                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_DPIButton.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                });

                // Polls every 10 ms until any profile worker has ended, so the overlay stays up
                // while it runs.
                while (Thread_Profile != null && Thread_Profile.IsAlive)
                {
                    Thread.Sleep(10);
                }

                Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });

                // Reached only when the load finishes without an exception.
                firstload = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(" [GM51 Usercontrolload ERROR] | " + ex.Message);
                // An abort comes from the unload, which must not hide the overlay of a newer load.
                if (!(ex is ThreadAbortException))
                {
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            if (Thread_GM51_Unload == null)
            {
                Thread_GM51_Unload = new Thread(UsercontrolUnload);
                Thread_GM51_Unload.Start();
            }
            else
            {
                if (Thread_GM51_Unload.IsAlive)
                {
                    Thread_GM51_Unload.Abort();
                }
                Thread_GM51_Unload = null;
                Thread_GM51_Unload = new Thread(UsercontrolUnload);
                Thread_GM51_Unload.Start();
            }
        }
        /// <summary>
        /// ReadFeedbackData is cleared first, so Illumination stops reading the device. Then the
        /// input reader, the main window's mouse thread and any unfinished load are stopped before
        /// CloseDevice runs.
        /// </summary>
        private void UsercontrolUnload()
        {
            ReadFeedbackData = false;

            if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput != null)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput.IsAlive)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput.Abort();
                }
                // Nulling the reader makes the next load call Init again.
                DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput = null;
            }
            // An empty value replaces the "0D51" value that the load set for the same command.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                {
                    DataCenter._MainWindow.Thread_Mouse.Abort();
                }
                DataCenter._MainWindow.Thread_Mouse = null;
            }

            // An aborted load lands in its catch with ThreadAbortException and leaves the overlay
            // alone there.
            if (Thread_GM51_load != null)
            {
                if (Thread_GM51_load.IsAlive)
                {
                    Thread_GM51_load.Abort();
                }
                Thread_GM51_load = null;
            }

            DataCenter._MainWindow.WriteLog("Device Close");
            DataCenter._MainWindow.Device_Mouse_GM51.CloseDevice();
            DataCenter._MainWindow.WriteLog("Page close finish");
        }
        /// <summary>
        /// Does nothing unless the Sensor tab has set ReadFeedbackData. It reads the device's DPI
        /// stage and compares DPILevel_cur with the stored DPILevel for the current profile. Only
        /// on a change does it read the DPI values and update the stage radio button, slider and
        /// stored levels on the UI thread.
        /// </summary>
        public void Illumination()
        {
            Illumination_Status = true;

            Re_Illumination = false;

            if (ReadFeedbackData)
            {


                DataCenter._MainWindow.Device_Mouse_GM51.GetDPILevel();
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur !=
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel)
                {
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                    {
                        return;
                    }
                    // The DPI values are read before the UI update below, which sets the slider
                    // from DPIData_Int.
                    DataCenter._MainWindow.Device_Mouse_GM51.GetDPIValue();

                    Dispatcher.Invoke(() =>
                    {
                        SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur);
                        // The chained assignment sets both DPILevel and DPILevel_temp to
                        // DPILevel_cur. The next call then sees no change until the device reports
                        // a different stage.
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur;
                        // DPIData_Int_temp is given DPIData_Int in the same UI-thread step as the
                        // stage update.
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int;
                    });
                }
            }


            Illumination_Status = false;
        }
        /// <summary>
        /// Stage 0 to 4 checks DPI radio button 1 to 5; any other value leaves the radio buttons as
        /// they are. The slider line runs outside the inner Invoke, so the caller must be on the UI
        /// thread; Illumination calls this inside Dispatcher.Invoke.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            Dispatcher.Invoke(() =>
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

                };
            });
            // The slider uses the profile's DPILevel_cur, not the stage argument; Illumination
            // passes DPILevel_cur, so both agree. The value is (stored + 1) / 2: if the array
            // holds integers, a stored 7 or 8 both give 4.
            Slider_DPI_All_NEW.Value = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur] + 1) / 2;

        }
        /// <summary>
        /// Leaving the Sensor tab clears ReadFeedbackData, so Illumination no longer reads the DPI
        /// stage.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;

            Canvas_Button.Visibility = System.Windows.Visibility.Visible;
            Canvas_Sensor.Visibility = System.Windows.Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            // The record box returns only while the macro settings canvas is open, and the rename
            // box only while action index 4 is selected.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;

            }
            if (ComboBox_1_ActionsSelector.SelectedIndex == 4)
            {
                CheckBox_RenameMacro.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Hides every Buttons-tab control, including the macro canvas, and sets ReadFeedbackData
        /// last so Illumination starts reading the DPI stage.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_Sensor.Visibility = System.Windows.Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;

            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }

        /// <summary>
        /// Hides both canvases and all apply and macro controls. ReadFeedbackData is not changed,
        /// so it keeps the value left by the previous tab.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_Sensor.Visibility = System.Windows.Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Empties the main canvas, hides the popup, sets the device and mouse types to Error,
        /// clears the DPI sync value and aborts the main window's mouse thread.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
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
        /// Shows the loading overlay, leaves the macro settings through the Back handler, and stops
        /// DPI reading before resetting. A reset still running is aborted, and ResetClick starts on
        /// a new thread at highest priority.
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
