/*
 * Runs page setup and teardown for the GM31 family and keeps the battery display current.
 * Usercontrolload does its work in a fixed order. It lays out controls for the current MouseType,
 * then initializes the device if no read thread exists, enables remote control and reads the
 * profile. Next it asks for the version or the battery level, loads the macro and profile names in
 * a Task and waits for it. It then copies the DPI values, waits for Thread_Profile, and finally
 * hides the loading popup. Every control access goes through Dispatcher.Invoke, so these steps can
 * run off the UI thread. Unloading undoes the battery subscription, aborts the threads it owns and
 * closes the device, all through the shared _MainWindow.Device_Mouse_GM31_GM31W object.
 */
using HidSharp;
using System;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static UC_Gaming_Gear.DataCenter;
using System.IO;
using System.Windows.Input;
using static UC_Gaming_Gear.MainWindow;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Gaming_Gear
{
    public partial class UC_GM31_GM31W_New : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the page for the current MouseType. GetProfile has to run before the name lists
        /// and the DPI copy, because both index MouseData and the profile combo by the Profile
        /// value read from the device. The method also ends only after any Thread_Profile finishes,
        /// so the loading popup stays up until profile loading is done.
        /// </summary>
        private void Usercontrolload()
        {
            _MainWindow.WriteLog(_MainWindow.MouseType.ToString() + "Page initialization");

            // Stops any earlier reset thread and drops the reference, so it cannot keep running
            // while the page is rebuilt.
            if (Thread_Reset != null)
            {
                if (Thread_Reset.IsAlive)
                {
                    Thread_Reset.Abort();
                }
                Thread_Reset = null;
            }

            // Hidden for every model at the start; only the GM31W_Dongle case below makes it
            // visible again.
            this.Dispatcher.Invoke(new Action(() => { Canvas_LEDSleepMode.Visibility = Visibility.Hidden; }));

            // Each case sends its own value through the sync call and waits 200 ms before changing
            // the layout. Only the two GM31W cases subscribe DataIn_Battery. The GM31 case hides
            // the Power tab and the battery and OSD controls instead.
            switch (_MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:

                    _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "0D31");
                    Thread.Sleep(200);
                    this.Dispatcher.Invoke(new Action(() =>
                    {

                        // With the Power tab hidden, Buttons and Sensor move one slot to the
                        // right. Buttons sits at x 1400 and Sensor at 2054 here, while the GM31W
                        // cases use 746 and 1400. Sensor therefore takes the place that Buttons
                        // has on the other models.
                        RadioButton_Buttons.Margin = new Thickness(1400, 431, 0, 0);
                        RadioButton_Sensor.Margin = new Thickness(2054, 431, 0, 0);
                        RadioButton_Power.Visibility = Visibility.Hidden;

                        GM31_png.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GM31_NewUI.png"));
                        Mouse_Label.Text = "CLUTCH GM31 LIGHTWEIGHT";
                        Textbolck_LiftSwitch.Visibility = Visibility.Visible;
                        ComboBox_LiftSwitch.Visibility = Visibility.Visible;
                        UI_LBOSD_Textblock.Visibility = Visibility.Hidden;
                        CheckBox_LowbatteryOSD.Visibility = Visibility.Hidden;
                        UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                        UI_Button_Battery_Border.Visibility = Visibility.Hidden;
                        // These OSD controls are null-checked before they are hidden, unlike the
                        // other controls in this block.
                        if (Textblock_OSDOpacitySetting != null)
                        {
                            Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
                        }
                        if (Button_OSDOpacitySetting != null)
                        {
                            Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
                        }
                        if (Textblock_OSDAlertSetting != null)
                        {
                            Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
                        }
                        if (Button_OSDAlertSetting != null)
                        {
                            Button_OSDAlertSetting.Visibility = Visibility.Hidden;
                        }
                        if (OSDOpacity_Popup != null)
                        {
                            OSDOpacity_Popup.Visibility = Visibility.Hidden;
                        }
                        if (OSD_Alert_Message != null)
                        {
                            OSD_Alert_Message.Visibility = Visibility.Hidden;
                        }
                        // The angle snap row sits at y 495/477 here, where the lift switch row is
                        // visible. In the GM31W cases, which hide that row, it sits at 301/283.
                        Textbolck_AngleSnap.Margin = new Thickness(1401, 495, 0, 0);
                        CheckBox_AngleSnap.Margin = new Thickness(2437, 477, 0, 0);
                    }));

                    break;

                case MainWindow.EnumMouseType.GM31W_Mouse:

                    _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "0D3B");
                    Thread.Sleep(200);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        RadioButton_Buttons.Margin = new Thickness(746, 431, 0, 0);
                        RadioButton_Sensor.Margin = new Thickness(1400, 431, 0, 0);
                        RadioButton_Power.Visibility = Visibility.Visible;
                        GM31_png.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GM31W_NewUI.png"));
                        Mouse_Label.Text = "CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                        Textbolck_LiftSwitch.Visibility = Visibility.Hidden;
                        ComboBox_LiftSwitch.Visibility = Visibility.Hidden;
                        UI_LBOSD_Textblock.Visibility = Visibility.Visible;
                        CheckBox_LowbatteryOSD.Visibility = Visibility.Visible;
                        UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                        UI_Button_Battery_Border.Visibility = Visibility.Visible;
                        Textbolck_AngleSnap.Margin = new Thickness(1401, 301, 0, 0);
                        CheckBox_AngleSnap.Margin = new Thickness(2437, 283, 0, 0);
                    }));
                    // UsercontrolUnload removes the handler with a new
                    // EventHandler(DataIn_Battery). Delegate equality compares target and method,
                    // so that removal matches this subscription.
                    _MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery += new EventHandler(DataIn_Battery);
                    break;

                case MainWindow.EnumMouseType.GM31W_Dongle:

                    _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "0D3C");
                    Thread.Sleep(200);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        RadioButton_Buttons.Margin = new Thickness(746, 431, 0, 0);
                        RadioButton_Sensor.Margin = new Thickness(1400, 431, 0, 0);
                        RadioButton_Power.Visibility = Visibility.Visible;
                        //control change
                        GM31_png.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/GM31W_NewUI.png"));
                        Mouse_Label.Text = "CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                    }));
                    // Only the dongle shows the LED sleep mode canvas. It also sets its remaining
                    // controls in separate Invoke calls that end with the same state as the
                    // GM31W_Mouse block.
                    this.Dispatcher.Invoke(new Action(() => { Canvas_LEDSleepMode.Visibility = Visibility.Visible; }));
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Textbolck_LiftSwitch.Visibility = Visibility.Hidden;
                        ComboBox_LiftSwitch.Visibility = Visibility.Hidden;
                    }));
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_LBOSD_Textblock.Visibility = Visibility.Visible;
                        CheckBox_LowbatteryOSD.Visibility = Visibility.Visible;
                    }));
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                        UI_Button_Battery_Border.Visibility = Visibility.Visible;
                    }));
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Textbolck_AngleSnap.Margin = new Thickness(1401, 301, 0, 0);
                        CheckBox_AngleSnap.Margin = new Thickness(2437, 283, 0, 0);
                    }));
                    _MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery += new EventHandler(DataIn_Battery);
                    break;
            }

            // Init runs only when no read thread exists. UsercontrolUnload aborts Thread_ReadInput
            // and sets it to null, so loading the page again after an unload runs Init again.
            if (_MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput == null)
            {
                _MainWindow.WriteLog(_MainWindow.MouseType.ToString() + "Device Init");
                _MainWindow.Device_Mouse_GM31_GM31W.Init();
                _MainWindow.WriteLog("Finish");
            }

            _MainWindow.WriteLog("Read Profile");
            // Remotecontrol is set to false before EnableRemoteControl is called. Profile and
            // MouseData are read after GetProfile and used below for the profile combo index and
            // the DPI copy.
            _MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
            _MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            _MainWindow.Device_Mouse_GM31_GM31W.GetProfile();
            _MainWindow.WriteLog("Finish");

            // The wired GM31 asks for the firmware version. The two GM31W types ask for the
            // battery level instead, passing true for the dongle and false for the mouse.
            switch (_MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    _MainWindow.Device_Mouse_GM31_GM31W.GetVersion();
                    break;
                case MainWindow.EnumMouseType.GM31W_Mouse:
                    _MainWindow.Device_Mouse_GM31_GM31W.GetBattery(false);
                    break;
                case MainWindow.EnumMouseType.GM31W_Dongle:
                    _MainWindow.Device_Mouse_GM31_GM31W.GetBattery(true);
                    break;
            }

            // Joins the localized prefix with Version. If the resource is missing, the as cast
            // yields null, which concatenation treats as empty, so only the version text shows.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Label_Version.Text = ((TryFindResource("T_String_FWVersion")) as string) + _MainWindow.Device_Mouse_GM31_GM31W.Version;
            }));
            _MainWindow.WriteLog("Finish，current FW version : " + _MainWindow.Device_Mouse_GM31_GM31W.Version);


            // Set in the finally block so that the wait loop below ends even if the task throws.
            // An exception from the task is not observed here and does not stop the load.
            bool MacroNameDone = false;

            _MainWindow.WriteLog("set Marco and Profile name list");
            DirectoryDetect();
            // The combo boxes are detached from the name arrays while the task rewrites them, and
            // reattached after the wait below.
            this.Dispatcher.Invoke(new Action(() => { ComboBox_MacroSwitch.ItemsSource = null; }));
            this.Dispatcher.Invoke(new Action(() => { ComboBox_Profile.ItemsSource = null; }));
            Task.Run(() =>
            {
                try
                {
                // Names are kept per Windows user, in a folder named GearPath + the user's SID +
                // "_" + MouseType. If that folder is missing, the per-model files are read and the
                // result is saved through NameDataManagement. If it exists, the saved name data is
                // loaded instead.
                string SID = WindowsIdentity.GetCurrent().User.Value;


                if (!Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + _MainWindow.MouseType.ToString()))
                {
                    //old setting
                    if (File.Exists(DataCenter._MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        using (StreamReader objreader = new StreamReader(DataCenter._MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            for (int i = 1; i <= 30; i++)
                            {
                                string temp = objreader.ReadLine();
                                if (temp != "")
                                {
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[i - 1] = temp;
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i - 1] = temp;
                                }
                                else
                                {
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i - 1] = ((TryFindResource("T_String_Macro_")) as string) + " " + i.ToString();
                                }
                            }
                            objreader.Close();
                        }
                    }
                    else
                    {
                        // Without the file, only the display array gets the numbered defaults,
                        // from "<Macro resource> 1" to "<Macro resource> 30";
                        // DeviceNameData.MacroName is left as it was.
                        for (int i = 1; i <= 30; i++)
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i - 1] = ((TryFindResource("T_String_Macro_")) as string) + " " + i.ToString();
                        }
                    }

                    //old setting
                    if (File.Exists(DataCenter._MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile"))
                    {
                        using (StreamReader objreader = new StreamReader(DataCenter._MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            // i runs from 1 to 3, filling profile slots 0 to 2 and numbering their
                            // defaults 1 to 3. The empty-line and short-file handling is the same
                            // as for the macro file.
                            for (int i = 1; i < 4; i++)
                            {
                                string temp = objreader.ReadLine();
                                if (temp != "")
                                {
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[i - 1] = temp;
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i - 1] = temp;
                                }
                                else
                                {
                                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i - 1] = ((TryFindResource("T_String_Profile_")) as string) + " " + i.ToString();
                                }
                            }
                            objreader.Close();
                        }

                    }
                    else
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i - 1] = ((TryFindResource("T_String_Profile_")) as string) + " " + i.ToString();
                        }
                    }

                    // Only DeviceNameData is saved. The numbered defaults written to
                    // DeviceNameData_Show are not part of the stored names.
                    NameDataManagement.SaveNameData(_MainWindow.MouseType.ToString(), _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData);
                }
                else
                {
                    // The loaded object replaces DeviceNameData. Empty entries get a display
                    // default numbered i + 1, so index 0 shows as "<Macro resource> 1".
                    _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData = NameDataManagement.GetNameData(_MainWindow.MouseType.ToString());
                    for (int i = 0; i < 30; i++)
                    {
                        if (_MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[i] != "")
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i] = _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[i];
                        }
                        else
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i] = ((TryFindResource("T_String_Macro_")) as string) + " " + (i + 1).ToString();
                        }
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (_MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[i] != "")
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i] = _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[i];
                        }
                        else
                        {
                            _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i] = ((TryFindResource("T_String_Profile_")) as string) + " " + (i + 1).ToString();
                        }
                    }
                }
                }
                finally
                {
                    MacroNameDone = true;
                }
            });

            // Blocks the calling thread, polling every 10 ms, until the task's finally block sets
            // the flag.
            while (!MacroNameDone)
            {
                Thread.Sleep(10);
            }
            // Binds the display arrays. Setting ComboBox_Profile.SelectedIndex below from the
            // device's Profile raises ComboBox_Profile_SelectionChanged when the index changes.
            // That handler starts the Thread_Profile this method waits on further down.
            this.Dispatcher.Invoke(new Action(() => { ComboBox_Profile.ItemsSource = _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName; }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                ComboBox_MacroSwitch.ItemsSource = _MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName;
                ComboBox_MacroSwitch.SelectedIndex = 0;
                ComboBox_Profile.SelectedIndex = (int)_MainWindow.Device_Mouse_GM31_GM31W.Profile;
                Macro_Apply.Visibility = Visibility.Hidden;
                Button_Apply.Visibility = Visibility.Visible;
            }));
            _MainWindow.WriteLog("Finish");

            _MainWindow.WriteLog("Set DPI UI");
            // For the current profile, DPILevel_cur is copied into both DPILevel_temp and
            // DPILevel, and DPIData_temp takes the value of DPIData. UILoadDataFromProfile_DPI
            // then runs on the UI thread with these values in place.
            _MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)_MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = _MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)_MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = _MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)_MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
            _MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)_MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = _MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)_MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;

            this.Dispatcher.Invoke(new Action(() => { UILoadDataFromProfile_DPI(); }));
            _MainWindow.WriteLog("Finish");

            // Resets the page to the Buttons tab, the first button setting and the first entry of
            // each button combo, whatever was selected before.
            this.Dispatcher.Invoke(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                RadioButton_ButtonSetting1.IsChecked = true;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                ComboBox_Multimedia.SelectedIndex = 0;
                ComboBox_DPIButton.SelectedIndex = 0;
                ComboBox_MouseButton.SelectedIndex = 0;

            }));

            // Waits, polling every 10 ms, until Thread_Profile is null or has finished. The thread
            // is started by ComboBox_Profile_SelectionChanged, including the selection set above.
            while (Thread_Profile != null)
            {
                if (Thread_Profile.IsAlive == false)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            // The loading popup, shown by ComboBox_Profile_SelectionChanged when a profile's data
            // is not yet initialized, is hidden only after that wait. firstload is cleared here,
            // at the end of the first full load.
            this.Dispatcher.Invoke(new Action(() => { UI_Popup_LoadImage.Visibility = Visibility.Hidden; }));
            firstload = false;
            _MainWindow.WriteLog("Page init Finish");
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "");

        }

        /// <summary>
        /// Ends any macro recording, then runs UsercontrolUnload on a new thread. If an earlier
        /// unload thread is still referenced, it is aborted first, so only one is left running.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            if (Thread_GM31_Unload == null)
            {
                Thread_GM31_Unload = new Thread(UsercontrolUnload);
                Thread_GM31_Unload.Start();
            }
            else
            {
                Thread_GM31_Unload.Abort();
                Thread_GM31_Unload = null;
                Thread_GM31_Unload = new Thread(UsercontrolUnload);
                Thread_GM31_Unload.Start();
            }
        }

        private void UsercontrolUnload()
        {
            // Cleared before any thread is stopped.
            ReadFeedbackData = false;
            // Only the GM31W types subscribed DataIn_Battery during load, so only they unsubscribe
            // it here. Only they call DisableRemoteControl, even though the load enables remote
            // control for all three types.
            if (_MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || _MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                _MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery -= new EventHandler(DataIn_Battery);
                _MainWindow.Device_Mouse_GM31_GM31W.DisableRemoteControl();
            }

            // Aborting and nulling the read thread makes the next Usercontrolload call Init again.
            if (_MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput != null)
            {
                _MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput.Abort();
                _MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput = null;
            }

            if (Thread_GM31 != null)
            {
                Thread_GM31.Abort();
                Thread_GM31 = null;
            }
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "");
            // The device is closed last, after the threads that use it have been aborted.
            _MainWindow.Device_Mouse_GM31_GM31W.CloseDevice();
        }

        /// <summary>
        /// The whole body runs on the UI thread through Invoke. The page's text shows the raw
        /// battery value. For GM31W_Mouse, the charging icon is always shown and the device cards
        /// are always passed true as the charging flag. For the dongle, bCharging decides which
        /// icon is shown and is passed to the cards.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                _MainWindow.WriteLog("Get Battery value reply : " + _MainWindow.Device_Mouse_GM31_GM31W.battery + "%");
                Textblock_Battery_ButtonPage.Text = _MainWindow.Device_Mouse_GM31_GM31W.battery.ToString() ?? "";

                try
                {
                    switch (_MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM31W_Mouse:
                            UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Hidden;
                            if (_MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (object obj in _MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (obj is UC_DeviceCard aa)
                                    {
                                        if (aa.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                        {
                                            if (aa.MouseType == MainWindow.EnumMouseType.GM31W_Mouse)
                                            {
                                                aa.SetBattery(_MainWindow.Device_Mouse_GM31_GM31W.battery, true);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case MainWindow.EnumMouseType.GM31W_Dongle:
                            if (!(_MainWindow.Device_Mouse_GM31_GM31W.bCharging))
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Hidden;
                                UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;
                                // Picks the icon by level: 0 uses battery_0, 81 and above use 100,
                                // 61–80 use 80, 41–60 use 60, 21–40 use 40 and 1–20 use 20. For
                                // example, 55 shows battery_60. A value below 0, if the type
                                // allows one, matches no branch and leaves the icon unchanged.
                                if (_MainWindow.Device_Mouse_GM31_GM31W.battery == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (_MainWindow.Device_Mouse_GM31_GM31W.battery > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (_MainWindow.Device_Mouse_GM31_GM31W.battery > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (_MainWindow.Device_Mouse_GM31_GM31W.battery > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (_MainWindow.Device_Mouse_GM31_GM31W.battery > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (_MainWindow.Device_Mouse_GM31_GM31W.battery >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // Unlike the branch above, this change is queued with InvokeAsync,
                                // so it runs after the current callback returns rather than at
                                // once.
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Hidden;
                                }));
                            }
                            // Updates every UC_DeviceCard child that is a Mouse card of type
                            // GM31W_Dongle, passing the same level and charging flag shown on this
                            // page.
                            if (_MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (object obj in _MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (obj is UC_DeviceCard aa)
                                    {
                                        if (aa.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                        {
                                            if (aa.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                                            {
                                                aa.SetBattery(_MainWindow.Device_Mouse_GM31_GM31W.battery, _MainWindow.Device_Mouse_GM31_GM31W.bCharging);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception f)
                {
                    // Any exception raised while updating the icons or cards is logged with the
                    // device, function, inner exception, source and message, and is not rethrown.
                    _MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + _MainWindow.MouseType.ToString() +
                    "\n\tFunction : DataIn_Battery" +
                    "\n\tInnerException : " + f.InnerException +
                    "\n\tSource : " + f.Source +
                    "\n\tMessage : " + f.Message + "\n");
                }
            }));
        }

        private void DataIn_Marco(object sender, EventArgs e)
        {
            // Queues ShowMacro on the UI thread and returns without waiting for it to run.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                ShowMacro();
            }));

        }

        /// <summary>
        /// Clears the main canvas and hides the popup grid. Both DeviceType and MouseType are set
        /// to Error, and the sync call is made with an empty string.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            _MainWindow.Canvas_Main.Children.Clear();
            _MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            _MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            _MainWindow.MouseType = MainWindow.EnumMouseType.Error;
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Acts only when SelectedIndex is at least 0; it is -1 while ItemsSource is null during
        /// load. The loading popup is shown when the selected profile's Data_Init is false.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex >= 0)
            {
                if (_MainWindow.Device_Mouse_GM31_GM31W.MouseData[ComboBox_Profile.SelectedIndex].Data_Init == false)
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }

                // ComboBox_Profile_Change runs on a new highest-priority thread. A live earlier
                // thread is aborted first, so only the latest selection keeps loading, and
                // Usercontrolload waits on whichever thread is current.
                if (Thread_Profile == null)
                {
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
                else
                {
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
    }
}
