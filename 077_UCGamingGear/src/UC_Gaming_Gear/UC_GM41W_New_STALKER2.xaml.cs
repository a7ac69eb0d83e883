/*
 * Code-behind for a mouse settings page. On load it subscribes to the device object's data events,
 * starts a worker thread and requests the firmware version and profile data. It then moves stored
 * name data from two older folders into one folder named after the Windows user SID and the device
 * name, and fills the profile and macro combo boxes. Rename events update two parallel name
 * arrays: DeviceNameData keeps only custom names (empty means default), and DeviceNameData_Show
 * holds what the combos display. Unloading undoes the subscriptions on its own thread and closes
 * the device, while the low-battery OSD settings go out as comma-separated text through C_Client.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System;
using System.Text;
using CS_CommonAPI;
using System.IO;
using System.Media;
using System.Security.Principal;
using System.Collections.Concurrent;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New_STALKER2 : UserControl
    {
        /// <summary>
        /// Wires the page to the device and fills the UI. All UI access goes through
        /// Dispatcher.Invoke, so the method can run off the UI thread, and the Thread.Sleep pauses
        /// only hold the calling thread. Steps run in this order: subscribe, Init, version, sensor
        /// and LED requests, DPI UI, name data, combos, and the button request last.
        /// </summary>
        private void Usercontrolload()
        {
            // The handlers are attached before Init and the Get requests, so events raised from
            // then on reach this page. PageUnloaded removes exactly this list, so any handler
            // added here needs its matching removal there.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_FwVer += DataIn_FwVer;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Battery += DataIn_Battery;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Profile += DataIn_Profile;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_PollingRate += DataIn_PollingRate;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_AngleSnap += DataIn_AngleSnap;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_LOD += DataIn_LOD;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_DpiIndex += DataIn_DpiIndex;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_DpiLevel += DataIn_DpiLevel;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Button_Function += DataIn_Button;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Button_Macro += DataIn_Macro;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Motion_Sync += DataIn_Motion_Sync;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_LED_Sleep_Mode += DataIn_LED_Sleep_Mode;

            // Init runs only after every handler above is attached.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Init();

            // Only one worker thread is started. PageUnloaded sets Thread_GM41W back to null,
            // which lets a later load start a fresh one.
            if (Thread_GM41W == null)
            {
                Thread_GM41W = new Thread(GM41W);
                Thread_GM41W.Start();
            }

            //Version+Profile_Software

            Dispatcher.Invoke(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                // An empty Version triggers a version request. The label below is built from
                // whatever Version holds at that moment, and if the reply comes in later,
                // DataIn_FwVer rewrites the label.
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Version == "")
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetVersion();
                }
                // If the resource is missing, the as-cast gives null, which string concatenation
                // treats as empty, so the label shows only the version.
                Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Version;
            });
            // devicename has to be set before the folder migration and the name-data calls below,
            // because both build their paths and file names from it.
            devicename = "GM41W_STALKER2";
            #region BackendData
            // Fixed pauses separate the sensor request, the LED request and the DPI UI load that
            // follows.
            Thread.Sleep(100);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_Sensor();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_LED();

            Thread.Sleep(300);

            #region LoadProfileData to UI
            // The DPI controls are filled only after the last 300 ms pause.
            Dispatcher.Invoke(() =>
            { UILoadDataFromProfile_DPI(); });


            Dispatcher.Invoke(() =>
            {
                // Both ItemsSource values are cleared here. The arrays assigned later may be the
                // same references as before, and re-assigning an identical reference would not
                // make the combo re-read its items.
                MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                ProfileModule.ComboBox_Profile.ItemsSource = null;
            });


            #endregion
            #endregion

            #region check nameData
            // The current user's SID prefixes every folder name, so each Windows account keeps its
            // own name data under GearPath.
            var sid = WindowsIdentity.GetCurrent().User.Value;
            // Migration runs if either older folder exists. The wired file is preferred over the
            // wireless one, and both old folders are removed afterwards. Example: if only the
            // wireless folder holds a file, it is copied to GearPath + sid +
            // "_GM41W_STALKER2\GM41W_STALKER2.json".
            if (Directory.Exists(DataCenter._MainWindow.GearPath + sid + "_" + "GM41Wired_STALKER2") || Directory.Exists(DataCenter._MainWindow.GearPath + sid + "_" + "GM41Wireless_STALKER2"))
            {
                //if exist GM41W_NEW.json copy and rename, delete Mouse.json Dir
                #region copy and rename

                //createDir
                var createdir = DataCenter._MainWindow.GearPath + sid + "_" + devicename;
                // The target file is named after devicename inside the new folder, e.g.
                // ...\<sid>_GM41W_STALKER2\GM41W_STALKER2.json.
                var createFile = createdir + "\\" + devicename + ".json";
                // The folder is created even when neither old folder contains a json file. As a
                // result, the existence check below then takes the GetNameData branch.
                if (!Directory.Exists(createdir))
                {
                    Directory.CreateDirectory(createdir);
                }

                var olddir_Mouse = DataCenter._MainWindow.GearPath + sid + "_" + "GM41Wired_STALKER2";
                var olddir_Dongle = DataCenter._MainWindow.GearPath + sid + "_" + "GM41Wireless_STALKER2";

                if (Directory.Exists(olddir_Mouse))
                {
                    var oldFile = olddir_Mouse + "\\" + "GM41Wired_STALKER2" + ".json";
                    if (File.Exists(oldFile))
                    {
                        // Overwrite is true, so a json already in the new folder is replaced by
                        // the old copy.
                        File.Copy(oldFile, createFile, true);
                    }
                    // This message is logged whenever the wired folder exists, whether or not its
                    // json file was there to copy.
                    DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
                }
                else
                {
                    // The wireless file is used only when the wired folder is absent.
                    if (Directory.Exists(olddir_Dongle))
                    {
                        var oldFile = olddir_Dongle + "\\" + "GM41Wireless_STALKER2" + ".json";
                        if (File.Exists(oldFile))
                        {
                            File.Copy(oldFile, createFile, true);
                        }
                        DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
                    }
                }


                //Delete old dir
                if (Directory.Exists(olddir_Mouse))
                {
                    // The delete is recursive. Once both old folders are gone, later loads skip
                    // this whole migration block.
                    Directory.Delete(olddir_Mouse, true);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");
                }
                if (Directory.Exists(olddir_Dongle))
                {
                    Directory.Delete(olddir_Dongle, true);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
                }

                #endregion

            }
            #region GetNameData of Profile and Marco
            // With no per-user folder, names are seeded from the older per-MouseType files (one
            // name per line), then saved. Otherwise the stored name data is loaded and empty
            // entries are given default labels.
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + sid + "_" + devicename))
            {
                // The macro name file sits at GearPath + MouseType + "\" + MouseType + "_Macro",
                // with no extension.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader file = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        // Thirty lines are read for macro slots 0 to 29. Past the end of the file
                        // ReadLine returns null, which IsNullOrEmpty treats like a blank line, so
                        // a short file still fills every slot.
                        for (int i = 1; i <= 30; i++)
                        {
                            var Name = file.ReadLine();
                            if (!string.IsNullOrEmpty(Name))
                            {
                                // Only non-empty lines are written into DeviceNameData; for the
                                // other slots the stored value is left as it was.
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[i - 1] = Name;
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[i - 1] = Name;
                            }
                            else
                            {
                                // Default label: resource text, a space, then the 1-based slot
                                // number, so slot index 4 shows "<Macro label> 5".
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[i - 1] = TryFindResource("T_String_Macro_") as string + " " + i;
                            }
                        }
                        file.Close();
                    }
                }
                else
                {
                    for (int i = 1; i <= 30; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[i - 1] = TryFindResource("T_String_Macro_") as string + " " + i;
                    }
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                {
                    using (StreamReader file = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                    {
                        // Three profile slots, i = 1..3, mapping to indexes 0..2.
                        for (int i = 1; i < 4; i++)
                        {
                            var Name = file.ReadLine();
                            if (!string.IsNullOrEmpty(Name))
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[i - 1] = Name;
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[i - 1] = Name;
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[i - 1] = TryFindResource("T_String_Profile_") as string + " " + i;
                            }
                        }
                        file.Close();
                    }
                }
                else
                {
                    for (int i = 1; i < 4; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[i - 1] = TryFindResource("T_String_Profile_") as string + " " + i;
                    }
                }

                // The custom-name arrays are saved, not the display copy, so default labels are
                // never written as names.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData);
            }
            else
            {
                // The stored data replaces the in-memory DeviceNameData. Only the display array is
                // rebuilt from it.
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData = NameDataManagement.GetNameData(devicename);

                for (int j = 0; j < 30; j++)
                {
                    // An empty stored name means the slot uses the localized default, e.g. index 0
                    // becomes "<Macro label> 1".
                    if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[j] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[j] = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[j];
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[j] = TryFindResource("T_String_Macro_") as string + " " + (j + 1);
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[i] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[i];
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[i] = TryFindResource("T_String_Profile_") as string + " " + (i + 1);
                    }
                }
            }

            #endregion

            Dispatcher.Invoke(() =>
            {
                // The combo shows the display names and selects the device object's current
                // Profile index.
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName;
                ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Profile;
            });

            Profile_temp = 255;

            Dispatcher.Invoke(() =>
            {
                MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName;
                // The macro combo always starts on the first slot.
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                RadioButton_ButtonSetting1.IsChecked = true;
                RadioButton_Buttons.IsChecked = true;
            });

            //Profile_combobox Display
            firstload = false;

            #endregion

            Dispatcher.Invoke(() =>
            {
                // The loading popup is hidden before the button data request.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            });
            // The button profile is requested last, after the page is already visible.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_Button();
            Thread.Sleep(300);
        }

        /// <summary>
        /// Attaches the rename and selection handlers of the profile and macro modules. The
        /// b_return flag keeps this to a single run; without it, a second load would add every
        /// lambda again, so each save would write and refresh twice.
        /// </summary>
        private void UC_ProfileandMacroModule_Load()
        {
            if (b_return) return;

            // While a profile name is being edited, the macro module and the record checkbox are
            // disabled, so only one rename is open at a time.
            ProfileModule.EditModeEntered += (s, args) =>
            {
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
            };
            ProfileModule.SaveRequested += (s, args) =>
            {
                // A name equal to the default label is stored as empty, so the slot keeps
                // following the localized default. It is still shown in the visible list.
                if (args.NewName != (TryFindResource("T_String_Profile_") as string) + " " + (args.SelectedIndex + 1))
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }
                // The display array always takes the name as typed, even when the stored value
                // above was set to "".
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData);
                // ItemsSource is set to null and then back to the same array, which forces the
                // combo to show the changed entry. The selection is then restored, because the
                // reset clears it.
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            ProfileModule.CancelRequested += (s, args) =>
            {
                // Cancel puts OldName back into the display array only. DeviceNameData is
                // untouched and nothing is saved.
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;
            MacroModule.EditModeEntered += (s, args) =>
            {
                GM41W_Button_Macro_Editor.Visibility = Visibility.Hidden;
                BottomLine.Visibility = Visibility.Visible;
                // The rename box width is 850 minus the two buttons' current widths. For example,
                // with 80 and 70 wide buttons the box gets 700.
                double imageMargin = 850.0;
                MacroModule.TextBox_RenameMacro.Width = imageMargin - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
                ProfileModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;

                // Set MacroSetting above the overlay for interaction
                Panel.SetZIndex(MacroModule, 99);
            };
            MacroModule.SaveRequested += (s, args) =>
            {
                // The same default rule as for profiles applies. At index 2, a name equal to
                // "<Macro label> 3" is stored as "".
                if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1))
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[args.SelectedIndex] = "";
                }
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData);
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;

                // Reset the Z-order to the default value
                Panel.SetZIndex(MacroModule, 0);
            };
            MacroModule.CancelRequested += (s, args) =>
            {
                // Only the display entry is restored, and the stored macro names are left
                // unchanged.
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;

                // Reset the Z-order to the default value
                Panel.SetZIndex(MacroModule, 0);
            };
            MacroModule.MacroSelectionChanged += ComboBox_ButtonSetting_SelectionChanged;
            // The flag is set last, after every handler has been attached.
            b_return = true;
        }

        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page. An unplug calls
            // this from the USB event, which may run off the UI thread, so the box is reached through
            // the Dispatcher.
            Dispatcher.Invoke(() =>
            {
                if (CheckBox_MacroRecord.IsChecked == true)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                }
            });

            // The teardown runs on its own thread, so this method returns without waiting for the
            // handlers to be removed and the device to close. An earlier unload thread that is
            // still running is aborted before a new one starts.
            if (Thread_GM41W_Unload == null)
            {
                Thread_GM41W_Unload = new Thread(PageUnloaded);
                Thread_GM41W_Unload.Start();
            }
            else
            {
                if (Thread_GM41W_Unload.IsAlive)
                {
                    Thread_GM41W_Unload.Abort();
                }
                Thread_GM41W_Unload = new Thread(PageUnloaded);
                Thread_GM41W_Unload.Start();
            }
        }

        /// <summary>
        /// Tears down the page's link to the device. It removes exactly the handlers that
        /// Usercontrolload added, stops the device's read thread and this page's worker thread,
        /// then closes the device.
        /// </summary>
        public void PageUnloaded()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_FwVer -= DataIn_FwVer;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Battery -= DataIn_Battery;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Profile -= DataIn_Profile;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_PollingRate -= DataIn_PollingRate;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_AngleSnap -= DataIn_AngleSnap;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_LOD -= DataIn_LOD;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_DpiIndex -= DataIn_DpiIndex;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Sensor_DpiLevel -= DataIn_DpiLevel;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Button_Function -= DataIn_Button;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Button_Macro -= DataIn_Macro;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_Motion_Sync -= DataIn_Motion_Sync;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Handler_LED_Sleep_Mode -= DataIn_LED_Sleep_Mode;

            // The device's read thread is aborted and its reference set to null, so a later null
            // check sees no reader.
            if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput = null;
            }
            // Thread_GM41W is set to null, which lets the next Usercontrolload start a new worker.
            if (Thread_GM41W != null)
            {
                if (Thread_GM41W.IsAlive)
                {
                    Thread_GM41W.Abort();
                }
                Thread_GM41W = null;
            }
            // The device is closed only after the handlers and both threads are gone.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.CloseDevice();
        }

        /// <summary>
        /// Removes every child of the main canvas, hides the popup grid, and sets both the device
        /// type and the mouse type to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// Reads the OSD settings on the UI thread, then builds and sends one low-battery command.
        /// The profile is sent 1-based, from the combo's index + 1.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            var profile = "";
            Dispatcher.Invoke(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
                profile = Convert.ToString(ProfileModule.ComboBox_Profile.SelectedIndex + 1);

                // Opacity percentages map to bytes as percent × 255 / 100, so 20 becomes 51 and
                // 100 becomes 255. Any other slider value leaves Transparent at its previous
                // value.
                if (Slider_OSD_Opacity.Value == 20)
                {
                    Transparent = 51;
                }
                else if (Slider_OSD_Opacity.Value == 40)
                {
                    Transparent = 102;
                }
                else if (Slider_OSD_Opacity.Value == 60)
                {
                    Transparent = 153;
                }
                else if (Slider_OSD_Opacity.Value == 80)
                {
                    Transparent = 204;
                }
                else if (Slider_OSD_Opacity.Value == 100)
                {
                    Transparent = 255;
                }

                // Empty or non-numeric text, or a value outside the short range, keeps the
                // previous show time and writes it back to the box. In range, "3" becomes 5, "75"
                // becomes 60 and "30" stays 30, and the box text is rewritten so the UI shows the
                // value that is sent.
                short t10, t20, t30;
                if (!short.TryParse(Timebox_10.Text, out t10))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else if (t10 < 5)
                {
                    Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (t10 > 60)
                {
                    Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = t10;
                }
                if (!short.TryParse(Timebox_20.Text, out t20))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (t20 < 5)
                {
                    Timebox_20.Text = "5";
                    Showtime_20 = 5;
                }
                else if (t20 > 60)
                {
                    Timebox_20.Text = "60";
                    Showtime_20 = 60;
                }
                else
                {
                    Showtime_20 = t20;
                }
                if (!short.TryParse(Timebox_30.Text, out t30))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (t30 < 5)
                {
                    Timebox_30.Text = "5";
                    Showtime_30 = 5;
                }
                else if (t30 > 60)
                {
                    Timebox_30.Text = "60";
                    Showtime_30 = 60;
                }
                else
                {
                    Showtime_30 = t30;
                }
            });

            // When enabled, the text is "0x4518,True,<profile>,<t10>,<t20>,<t30>,<alpha>", e.g.
            // "0x4518,True,2,30,25,20,255". When disabled, only "0x4518,False,<profile>" is sent.
            // bool.ToString gives "True" or "False".
            if (OSDOnOff == true)
            {
                byte[] Command;
                Command = Encoding.UTF8.GetBytes("0x4518" + "," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());
                // The packet is the CMD_SetLowbatteryTemp prefix followed by the UTF-8 text. With
                // a prefix of length P, byte i < P comes from the prefix and byte i ≥ P comes from
                // Command[i - P].
                byte[] sendData = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Command.Length];
                for (int i = 0; i < sendData.Length; i++)
                {
                    sendData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Command[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, sendData);
            }
            else
            {
                byte[] Command;
                // When disabled, the times and opacity are left out of the text.
                Command = Encoding.UTF8.GetBytes("0x4518" + "," + OSDOnOff.ToString() + "," + profile);
                byte[] sendData = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Command.Length];
                for (int i = 0; i < sendData.Length; i++)
                {
                    sendData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Command[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, sendData);
            }
        }
        /// <summary>
        /// Sends two messages for the given profile number, used as given. The first enables the
        /// OSD with times 30, 25 and 20 and opacity 255. The second turns it off, so the defaults
        /// are stored while the OSD ends up disabled.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] Command = Encoding.UTF8.GetBytes("0x4518," + "True" + "," + Profilenumber.ToString() + "," + "30" + "," + "25" + "," + "20" + "," + "255");
            byte[] sendData = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Command.Length];
            for (int i = 0; i < sendData.Length; i++)
            {
                sendData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Command[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, sendData);
            // The second message reuses the same prefix with only the False flag and the profile
            // number.
            Command = Encoding.UTF8.GetBytes("0x4518" + "," + "False" + "," + Profilenumber.ToString());
            byte[] OSDOff = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Command.Length];
            for (int i = 0; i < OSDOff.Length; i++)
            {
                OSDOff[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Command[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, OSDOff);
            // The UI reset is queued with InvokeAsync, so the method returns without waiting for
            // the controls to change.
            Dispatcher.InvokeAsync(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is set only when the slider will actually move to 100.
                if (Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            });
        }

        /// <summary>
        /// Rebuilds the version label with the same resource prefix used at load. It is queued on
        /// the Dispatcher, so the thread that raised the event does not wait for the UI.
        /// </summary>
        private void DataIn_FwVer(object sender, EventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Version;
            });
        }
    }
}
