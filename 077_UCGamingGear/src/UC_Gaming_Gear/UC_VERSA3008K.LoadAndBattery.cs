/*
 * Loads and tears down the settings page for this mouse and keeps its battery display current.
 * Usercontrolload runs the start-up sequence: it initialises the device, fills the fixed option
 * lists, shows the product image and title, and reads the profile, firmware version and battery
 * level. It then moves or builds the saved profile and macro names, fills the profile and macro
 * selectors, and hides the loading overlay. UC_ProfileandMacroModule_Load wires the rename
 * handlers; they share two name arrays: DeviceNameData is what gets stored, holding "" for a
 * default name, and DeviceNameData_Show is what the lists display. Macro names sit in blocks of
 * seven, and MacroBlockStart picks the block from the device profile. UsercontrolUnload reverses
 * the load, and DataIn_Battery handles each battery report.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA3008K : UserControl
    {
        // ==========================================================================
        // Thread
        // ==========================================================================
        // ==== Page Init ====
        private void Usercontrolload()
        {
            // Any exception from these steps is caught below, logged and the loading overlay hidden,
            // so the page can be left half-initialised without the caller knowing.
            try
            {
                // The handler wiring runs before any list is filled, so the profile and macro
                // events are attached by the time the selectors get their items below.
                CheckDeviceAndSetHook();
                UC_ProfileandMacroModule_Load();

                // Each fixed list is filled only while it is empty, so loading the page again does
                // not append a second copy of the entries. The loop gives 31 entries, "0 ms" up to
                // "30 ms". If the unit resource is missing, the null-conditional yields an entry
                // such as "0 " with no unit.
                if (ComboBox_DebouncingTime != null && ComboBox_DebouncingTime.Items.Count == 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        for (int i = 0; i < 31; i += 1)
                        {
                            ComboBox_DebouncingTime.Items.Add(i + " " + TryFindResource("T_String_ms")?.ToString());
                        }
                    });
                }

                if (ComboBox_LEDOffTime != null && ComboBox_LEDOffTime.Items.Count == 0)
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        // Ten entries, "1" to "10", with no unit text.
                        for (int i = 1; i <= 10; i++)
                        {
                            ComboBox_LEDOffTime.Items.Add(i + "");
                        }
                    }));
                }

                if (ComboBox_DeepSleepTime != null && ComboBox_DeepSleepTime.Items.Count == 0)
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        // Thirty entries, "1" to "30".
                        for (int i = 1; i <= 30; i++)
                        {
                            ComboBox_DeepSleepTime.Items.Add(i + "");
                        }
                    }));
                }

                // ==== Read Device init and Data init ====
                // === Check HID is existed ===
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K != null)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Device Init");
                    // Device initialisation runs only when the device object exists. Later steps
                    // use the same object without this check.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.Init();
                }

                // === Reset Reply ===
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Page initialization");
                // A reset worker left running from an earlier visit is aborted, and the field is
                // cleared so the page starts without it.
                if (Thread_Reset != null)
                {
                    if (Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }

                // ==== UI_Init Value Setting ====
                // == Non Tabpage control init ==
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // BeginInvoke only queues this change at Render priority and does not wait for
                    // it, unlike the Invoke calls around it.
                    Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                }), System.Windows.Threading.DispatcherPriority.Render, null);

                // == Load Image ==
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.Handler_Battery += DataIn_Battery;
                // The battery subscription just above is removed again in UsercontrolUnload. Each
                // load adds one subscription, so a second load without an unload would run
                // DataIn_Battery twice per report. Image and title errors are caught here so that
                // a missing image does not stop the rest of initialisation.
                try
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad reads the whole image at EndInit, so the file is not kept open
                        // afterwards.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                        // The Draco flag selects both the image here and the title text below.
                        // Both the image and the title also fall back to the plain model when the
                        // device object is null.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA3008K != null && DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco)
                        {
                            bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSADraco.png", UriKind.Relative);
                        }
                        else
                        {
                            bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300\\VERSA300.png", UriKind.Relative);
                        }

                        bitmapImage.EndInit();
                        VERSA3008K_png.Stretch = Stretch.Fill;
                        VERSA3008K_png.Source = bitmapImage;
                    }));
                    Dispatcher.Invoke((Action)(() =>
                    {
                        Versa300title.Text = DataCenter._MainWindow.Device_Mouse_VERSA3008K != null && DataCenter._MainWindow.Device_Mouse_VERSA3008K.Mouse_is_Draco
                            ? "VERSA WIRELESS 8K DRACO EPIC EDITION"
                            : "VERSA 300 WIRELESS 8K";
                    }));
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Load VERSA 300 WIRELESS 8K Image", ex);
                }

                // === Data Init ===
                DataCenter._MainWindow.ProgramLogMessagePrint("Read Profile");
                // The profile must be read first, because the device's Profile value is used
                // further down to select the profile and the macro block.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetProfile();

                // ==== Visible and Data Init Setting ====
                // = Label and Threshold value =
                DataCenter._MainWindow.ProgramLogMessagePrint("Read FW version and battery value");
                Dispatcher.Invoke((Action)(() =>
                {
                    // A direct mouse connection passes false and shows the mouse firmware version.
                    // A dongle connection passes true and shows the dongle version. Any other
                    // MouseType matches neither case, so the version label is left unchanged while
                    // the battery text is still set.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA3008K_Mouse:
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);
                            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseVersion;
                            DataCenter._MainWindow.ProgramLogMessagePrint("Finish! Mouse Version : " + DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseVersion);
                            break;
                        case MainWindow.EnumMouseType.VERSA3008K_Dongle:
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
                            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_VERSA3008K.DongleVersion;
                            DataCenter._MainWindow.ProgramLogMessagePrint("Finish! Mouse Version : "
                                + DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseVersion + " , Dongle FW Version : " + DataCenter._MainWindow.Device_Mouse_VERSA3008K.DongleVersion);
                            break;
                    }
                    Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur.ToString() ?? "";
                }));

                // === Edit Data to UI ===
                // = Marco Name and Profile Name List  and Index =
                DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
                Dispatcher.Invoke((Action)(() =>
                {
                    // Both lists are emptied before the names are rebuilt. Clearing ItemsSource
                    // lets the same array be bound again later and its contents re-read.
                    MacroModule.ComboBox_MacroSwitch.Items.Clear();
                    ProfileModule.ComboBox_Profile.ItemsSource = null;
                }));

                // The task below sets this flag when the names are ready. The wait loop after it
                // polls at most 10 times at 10 ms, roughly 100 ms, and then continues whether or
                // not the task has finished.
                bool MacroNameDone = false;
                Task.Run(() =>
                {
                    // ===First to read NameData Function=== (如果有舊的給新的接流程，有新的就正常讀取)
                    string _arr = WindowsIdentity.GetCurrent().User.Value;
                    // The name-data folder is per Windows user, keyed by the current account SID,
                    // in the form "<GearPath><SID>_<devicename>". If either of the older
                    // per-connection folders (suffix "_Mouse" or "_Dongle") exists, its JSON is
                    // copied into "<newDir>\<devicename>.json" and both old folders are then
                    // removed.
                    if ((System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + _arr + "_" + devicename + "_Mouse")
                        || System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + _arr + "_" + devicename + "_Dongle")))
                    {
                        // 將新的資料夾路徑拆出來重複使用，並避免引用路徑可能更改的問題導致實作不一定
                        string newDirPath = DataCenter._MainWindow.GearPath + _arr + "_" + devicename;
                        string newDirRenamePath = newDirPath + "\\" + devicename + ".json";
                        // == 拆 old path == 
                        string oldDirMousePath = DataCenter._MainWindow.GearPath + _arr + "_" + devicename + "_Mouse";
                        // == 拆 old Donglepath ==
                        string oldDirDonglePath = DataCenter._MainWindow.GearPath + _arr + "_" + devicename + "_Dongle";

                        // The target folder is created first so the copies below have somewhere to
                        // go.
                        if (!System.IO.Directory.Exists(newDirPath))
                        {
                            // 前部沒建立(指資料夾名字不是以SID+Device Name構成)
                            System.IO.Directory.CreateDirectory(newDirPath);
                        }

                        // == 檢查檔案是否為舊的(Mouse) 如果是，讀舊的幫新的建立data Json ==
                        string oldDirMouseDataPath = oldDirMousePath + "\\" + devicename + "_Mouse.json";
                        // The mouse file takes precedence. The dongle file is used only when no
                        // mouse file exists, and each copy overwrites any JSON already in the new
                        // folder.
                        if (System.IO.File.Exists(oldDirMouseDataPath))
                        {
                            System.IO.File.Copy(oldDirMouseDataPath, newDirRenamePath, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
                        }
                        // == 檢查檔案是否為舊的(Dongle) 如果是，讀舊的幫新的建立data Json ==
                        else if (System.IO.Directory.Exists(oldDirDonglePath))
                        {
                            // The dongle log line below is written even when the dongle folder
                            // holds no JSON and nothing was copied.
                            string oldDirDongleDataPath = oldDirDonglePath + "\\" + devicename + "_Dongle.json";
                            if (System.IO.File.Exists(oldDirDongleDataPath))
                            {
                                System.IO.File.Copy(oldDirDongleDataPath, newDirRenamePath, true);
                            }
                            DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
                        }

                        // == 刪除舊的路徑 ==
                        if (System.IO.Directory.Exists(oldDirMousePath))
                        {
                            // Both old folders are deleted recursively, whether or not a copy
                            // happened above.
                            System.IO.Directory.Delete(oldDirMousePath, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");
                        }
                        if (System.IO.Directory.Exists(oldDirDonglePath))
                        {
                            System.IO.Directory.Delete(oldDirDonglePath, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
                        }
                    }
                    // 新路徑建立(防呆)
                    if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + _arr + "_" + devicename))
                    {
                        // = 讀Marco檔 =
                        if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            // Without a per-user folder, names come from the plain text files
                            // under "GearPath\<MouseType>\". The first 22 lines of the macro file
                            // are macro names. A non-empty line goes into both arrays. An empty
                            // line leaves the stored entry alone and shows a default label. Past
                            // end of file ReadLine returns null, which is not "" and is copied as
                            // is; the list builders later treat null like empty.
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                            {
                                for (int i = 1; i <= 22; i += 1)
                                {
                                    string line = sr.ReadLine();
                                    if (line != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[i - 1] = line;
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i - 1] = line;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i - 1] = TryFindResource("T_String_Macro_")?.ToString() + " " + ((i - 1) % 7 + 1).ToString();
                                    }
                                }
                                sr.Close();
                            }
                        }
                        else
                        {
                            for (int i = 1; i <= 22; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i - 1] = TryFindResource("T_String_Macro_")?.ToString() + " " + ((i - 1) % 7 + 1).ToString();
                            }
                        }
                        // = 讀Profile檔 =
                        if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                            {
                                // The first three lines are the profile names, and empty ones show
                                // "Profile 1" to "Profile 3".
                                for (int i = 1; i < 4; i += 1)
                                {
                                    string line = sr.ReadLine();
                                    if (line != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[i - 1] = line;
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i - 1] = line;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i - 1] = TryFindResource("T_String_Profile_")?.ToString() + " " + i.ToString();
                                    }
                                }
                                sr.Close();
                            }
                        }
                        else
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i - 1] = TryFindResource("T_String_Profile_")?.ToString() + " " + i;
                            }
                        }

                        // The stored names, with "" for each default, are saved through
                        // NameDataManagement under devicename.
                        NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData);
                    }
                    else
                    {
                        // With the per-user folder present, the stored names are loaded and
                        // display names derived from them. The macro loop covers indexes 0 to 20,
                        // which are the three blocks MacroBlockStart can select. An empty entry
                        // gets its block-relative default, for example index 9 gives 9 % 7 + 1 =
                        // 3.
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData = NameDataManagement.GetNameData(devicename);
                        for (int i = 0; i < 21; i++)
                        {
                            // Only "" counts as default here. A null entry is copied to the
                            // display array and is replaced by a default label when the lists are
                            // built.
                            if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i] = TryFindResource("T_String_Macro_")?.ToString() + " " + (i % 7 + 1).ToString();
                            }
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i] = TryFindResource("T_String_Profile_")?.ToString() + " " + (i + 1).ToString();
                            }
                        }
                    }
                    MacroNameDone = true;
                });
                // The wait is bounded, so a slow file system cannot stall the page load for more
                // than about 100 ms here.
                int TimeCount = 0;
                while (!MacroNameDone)
                {
                    Thread.Sleep(10);
                    TimeCount++;
                    if (TimeCount >= 10)
                    {
                        break;
                    }
                }

                // ==== Non Page breakover variable init ====
                Dispatcher.Invoke((Action)(() =>
                {
                    // The profile selector binds directly to the display array, so later edits to
                    // that array need a rebind to show up.
                    ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName;
                }));
                Dispatcher.Invoke((Action)(() =>
                {
                    byte selectedProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
                    // The device profile picks the block: profile 1 gives start 7, so slots 7 to
                    // 13 become list items 0 to 6 with fallback labels "Macro 1" to "Macro 7".
                    int startIndex = MacroBlockStart(selectedProfile);
                    string macroTextSource = TryFindResource("T_String_Macro_") as string;
                    // Only the block of seven macro names for the current Profile is listed here.
                    // A null or empty entry falls back to the default label.
                    for (int i = 0; i < 7; i++)
                    {
                        string macroName = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[startIndex + i];
                        if (string.IsNullOrEmpty(macroName)) macroName = macroTextSource + " " + (i + 1).ToString(); ;
                        MacroModule.ComboBox_MacroSwitch.Items.Add(macroName);
                    }
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                    // The device's Profile byte is used directly as the list index, which matches
                    // the three-entry profile array only for values 0 to 2.
                    ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
                    Macro_Apply.Visibility = Visibility.Hidden;
                    Button_Apply.Visibility = Visibility.Visible;
                }));

                // == Apply Current tabpage versa300 button init index ==
                Dispatcher.Invoke((Action)(() =>
                {
                    RadioButton_Buttons.IsChecked = true;
                    OSD_Alert_Message.Visibility = Visibility.Hidden;
                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                }));

                // This wait has no time limit, and the overlay stays up until Thread_Profile has
                // ended.
                while (Thread_Profile != null && Thread_Profile.IsAlive)
                {
                    Thread.Sleep(10);
                }
                Dispatcher.Invoke((Action)(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));

                // UsercontrolUnload sets this back to true.
                firstload = false;
                DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite Usercontrolload ERROR] | " + ex.Message);
                // A load aborted by a newer one leaves the overlay to that load.
                if (!(ex is ThreadAbortException))
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
        }

        // ==== End Thread Function ====
        private void UC_ProfileandMacroModule_Load()
        {
            // b_return is set at the end of this method, so the handlers are added only on the
            // first call and later page loads do not stack duplicates.
            if (b_return) { return; }

            // devicename forms both the name-data folder names and the key passed to
            // NameDataManagement.
            devicename = "VERSA3008K";

            // Renaming a profile locks the macro module and macro recording until Save or Cancel
            // arrives.
            ProfileModule.EditModeEntered += (s, args) =>
            {
                IsEdit = true;
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
            };

            // A name equal to the slot's default label is stored as "". For example, saving
            // "Profile 1" for index 0 stores "", so the default is rebuilt from the resource on
            // the next load. The display array always gets the name exactly as typed.
            ProfileModule.SaveRequested += (s, args) =>
            {
                IsEdit = false;
                if (args.NewName != (TryFindResource("T_String_Profile_") as string) + " " + (args.SelectedIndex + 1).ToString())
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData);

                // The selection handler is detached while the list is rebound and reselected, so
                // these programmatic changes do not reach ComboBox_Profile_SelectionChanged. The
                // finally block reattaches it even if rebinding throws.
                ProfileModule.ProfileSelectionChanged -= this.ComboBox_Profile_SelectionChanged;
                try
                {
                    // Setting null first forces the selector to re-read the same array instance.
                    // Assigning an identical reference would not refresh it.
                    ProfileModule.SetItemsSource(null);
                    ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName);
                    ProfileModule.SetSelectedIndex(args.SelectedIndex);
                }
                finally
                {
                    ProfileModule.ProfileSelectionChanged += this.ComboBox_Profile_SelectionChanged;
                }

                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;

                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };

            // Cancel puts the old name back in the display array only. The stored names are
            // untouched and nothing is saved.
            ProfileModule.CancelRequested += (s, args) =>
            {
                IsEdit = false;
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;

                ProfileModule.ProfileSelectionChanged -= this.ComboBox_Profile_SelectionChanged;
                try
                {
                    ProfileModule.SetItemsSource(null);
                    ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName);
                    ProfileModule.SetSelectedIndex(args.SelectedIndex);
                }
                finally
                {
                    ProfileModule.ProfileSelectionChanged += this.ComboBox_Profile_SelectionChanged;
                }

                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;

                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };

            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;

            MacroModule.EditModeEntered += (s, args) =>
            {
                IsEdit = true;
                VERSA3008K_Button_Macro_Editor.Visibility = Visibility.Hidden;
                // The rename box takes 850 minus the widths of the two buttons, so all three fit
                // on one row.
                MacroModule.TextBox_RenameMacro.Width = 850 - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
                BottomLine.Visibility = Visibility.Visible;
                ProfileModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
                // The macro module is raised above its siblings while editing. Save and Cancel set
                // it back to 0.
                Panel.SetZIndex(MacroModule, 99);
            };

            MacroModule.SaveRequested += (s, args) =>
            {
                IsEdit = false;
                // The macro list shows only the current profile's block, so the list index must be
                // offset. For example, profile 2 with item 3 selected gives target slot 14 + 3 =
                // 17.
                byte selectedProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile; // 0 -> 1 -> 2
                int startIndex = MacroBlockStart(selectedProfile);
                int count = 7;

                int targetIndex = startIndex + args.SelectedIndex; // 真正要修改的索引
                // A selection outside 0 to 6, or a slot past the array, changes no name. The names
                // are still saved and the list still rebuilt below.
                if (args.SelectedIndex >= 0 && args.SelectedIndex < count && targetIndex >= 0 && targetIndex < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName.Length)
                {
                    // The default comparison uses the list position, "Macro 1" to "Macro 7". A
                    // matching name is stored as "", just as for profiles.
                    if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1).ToString())
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[targetIndex] = args.NewName;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[targetIndex] = "";
                    }
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[targetIndex] = args.NewName;
                }

                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData);

                // Because every block starts at a multiple of 7, i % 7 + 1 equals the item's
                // position plus one. For example, slot 16 falls back to "Macro 3", the third item.
                MacroModule.ComboBox_MacroSwitch.Items.Clear();
                string macroTextSource = TryFindResource("T_String_Macro_") as string;
                for (int i = startIndex; i < startIndex + count; i++)
                {
                    string macroName = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i];
                    if (string.IsNullOrEmpty(macroName)) macroName = macroTextSource + " " + (i % 7 + 1).ToString(); ;
                    MacroModule.ComboBox_MacroSwitch.Items.Add(macroName);
                }
                // The edited item stays selected when its index is still valid; otherwise the
                // first item is selected.
                if (args.SelectedIndex >= 0 && args.SelectedIndex < MacroModule.ComboBox_MacroSwitch.Items.Count)
                {
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = args.SelectedIndex;
                }
                else if (MacroModule.ComboBox_MacroSwitch.Items.Count > 0)
                {
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                }

                VERSA3008K_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);

                UIButtonStringChange();
            };

            // Cancel restores the display name only, then rebuilds the list the same way Save
            // does, without saving anything.
            MacroModule.CancelRequested += (s, args) =>
            {
                IsEdit = false;

                byte selectedProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile; // 0 -> 1 -> 2
                int startIndex = MacroBlockStart(selectedProfile);
                int count = 7;

                int targetIndex = startIndex + args.SelectedIndex; // 真正要恢復的索引
                if (args.SelectedIndex >= 0 && args.SelectedIndex < count && targetIndex >= 0 && targetIndex < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName.Length)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[targetIndex] = args.OldName;
                }

                MacroModule.ComboBox_MacroSwitch.Items.Clear();
                string macroTextSource = TryFindResource("T_String_Macro_") as string;
                for (int i = startIndex; i < startIndex + count; i++)
                {
                    string macroName = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i];
                    if (string.IsNullOrEmpty(macroName)) macroName = macroTextSource + " " + (i % 7 + 1).ToString(); ;
                    MacroModule.ComboBox_MacroSwitch.Items.Add(macroName);
                }

                if (args.SelectedIndex >= 0 && args.SelectedIndex < MacroModule.ComboBox_MacroSwitch.Items.Count)
                {
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = args.SelectedIndex;
                }
                else if (MacroModule.ComboBox_MacroSwitch.Items.Count > 0)
                {
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                }

                VERSA3008K_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };

            MacroModule.MacroSelectionChanged += ComboBox_MacroSwitch_SelectionChanged;

            b_return = true;
        }

        // The first of the seven macro slots that a device profile selects: profile 0 gives
        // 0, profile 1 gives 7, and any other value 14.
        private static int MacroBlockStart(int profile)
        {
            return profile == 0 ? 0 : (profile == 1 ? 7 : 14);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // TryStartWorker decides whether the unload worker starts. When it reports false, the
            // duplicate request is only logged.
            if (!TryStartWorker(ref Thread_VERSA3008K_Unload, UsercontrolUnload, ThreadPriority.Normal))
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UsercontrolUnload thread is running, skip duplicate start.");
            }
        }

        /// <summary>
        /// Teardown order: stop feedback reading, drop the battery subscription added at load, stop
        /// the device's input thread, send the LED sync command, then close the device. firstload
        /// is set back to true only if every step succeeds, because an exception jumps to the
        /// catch.
        /// </summary>
        private void UsercontrolUnload()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close");
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.Handler_Battery -= DataIn_Battery;
                if (DataCenter._MainWindow != null && DataCenter._MainWindow.Device_Mouse_VERSA3008K != null)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.StopReadInputThread(1200, "UsercontrolUnload");
                }

                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.CloseDevice();

                DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");
                firstload = true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite UsercontrolUnload ERROR] | " + ex.Message);
            }
        }

        /// <summary>
        /// Each battery report is handled on the dispatcher. The level is first clamped into 0 to
        /// 100 and written back to the device object, so 105 becomes 100. The page text, the icons
        /// and the matching device cards are then updated.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            Dispatcher.Invoke((() =>
            {
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 100) { DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur = 100; }
                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur <= 0) { DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur = 0; }

                DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur.ToString() + "%");

                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur.ToString() ?? "";
                try
                {
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA3008K_Mouse:
                            // On a direct mouse connection the charging icon is always shown, and
                            // the cards below are told it is charging.
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard temp in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (temp.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                    {
                                        if (temp.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse)
                                        {
                                            temp.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur, true);
                                        }
                                    }
                                }
                            }
                            break;
                        case MainWindow.EnumMouseType.VERSA3008K_Dongle:
                            // On the dongle the icon follows the level: 0 gives the empty icon, 81
                            // to 100 full, 61 to 80 the 80 icon, 41 to 60 the 60 icon, 21 to 40
                            // the 40 icon, and 1 to 20 the 20 icon. For example, 55 selects the 60
                            // icon.
                            if (!DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur == 0)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 80)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 60)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 40)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 20)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 1)
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                            }
                            else
                            {
                                // This code already runs on the dispatcher, so InvokeAsync only
                                // queues the icon swap to run after the current callback.
                                Dispatcher.InvokeAsync((() =>
                                    {
                                        UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                        UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                    }
                                ));
                            }
                            // Every card of type Mouse with the dongle MouseType gets the level
                            // and the charging state. A panel child that is not a UC_DeviceCard
                            // throws InvalidCastException in this loop, and the catch below logs
                            // it.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard temp in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (temp.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                    {
                                        if (temp.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                        {
                                            temp.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n" +
                                                  "\tFunction : DataIn_Battery\n" +
                                                  "\tInnerException : " + ex.InnerException + "\n" +
                                                  "\tSource : " + ex.Source + "\n" +
                                                  "\tMessage : " + ex.Message + "\n");
                }
            }));
        }

        private void LowbatteryIconShow()
        {
        }
    }
}
