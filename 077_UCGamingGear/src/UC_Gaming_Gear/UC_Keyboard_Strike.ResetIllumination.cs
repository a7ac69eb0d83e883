/*
 * Resets a Strike keyboard's macro, profile-name and app-shortcut settings to their defaults, and
 * handles mouse-wheel scrolling for the macro setting list. Reset_Hotkey runs on the UI thread: it
 * leaves the macro setting view, shows the loading popup, clears the macro step lists, removes
 * highlighting from the key shapes of the active layout, and switches the panels to the macro
 * editor. It then starts a new thread on Reset_Illumination_Hotkey. That thread clears the stored
 * names, rebuilds the display names, saves them, rewrites the three app-shortcut files, resets the
 * low-battery OSD and finally hides the popup. Reset_Illumination performs the same sequence, but
 * it also sends device commands and resets more arrays. Both reset bodies touch controls only
 * through Dispatcher.Invoke, so they can run on a worker thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_Strike
    {
        //Rest Hotkey
        public void Reset_Hotkey(object sender, RoutedEventArgs e)
        {
            // Any exception is logged through ErrorLogMessagePrint and not rethrown. If a step
            // throws, the rest of the method is skipped, including starting the reset thread at
            // the end.
            try
            {
                // The flag is raised before the back-click handler is invoked, so anything that
                // handler reads sees it already set.
                HookHandle.Keyboard_bSaved = true;
                // Reuses the back button's click handler, passing the same sender and event args,
                // instead of duplicating its logic here.
                Button_M_MacroSetting_Back_Click(sender, e);
                // The popup is shown here on the UI thread. It is hidden again only at the end of
                // Reset_Illumination_Hotkey, through the Dispatcher.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                // The inclusive bound touches 33 entries (0 through 32), so
                // MacroKeyIndexReal_Array must hold at least 33. A shorter array throws
                // IndexOutOfRangeException, which lands in the catch below.
                for (int j = 0; j <= 32; j++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[j] = 0;
                }
                // 0xff (255) lies outside every key-list index used below (the largest is 106), so
                // no key counts as selected after the reset.
                selectedKeyIndex = 0xff;
                // US and KR share the GK50_RadioButtonList_US shapes, while EU and JP each have
                // their own set. Any other language value matches no case and leaves the shapes as
                // they are.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                        // Highlights are cleared only for the STRIKEPRO_Keyboard and
                        // STRIKEPRO_Dongle types. Other keyboard types fall out of this inner
                        // switch unchanged.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                                // Color.FromArgb(0, 0, 0, 0) has alpha 0 and is fully transparent.
                                // Setting both Fill and Stroke this way makes the highlight on
                                // each shape invisible.
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                // The Shortcuts and Scroll labels, lines and circles all receive
                                // the same RGB (85, 94, 107) grey, returning both sections to
                                // their unselected look.
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                IsShortcuts = false;
                                // The inclusive bound clears 103 shapes (0 through 102). The EU
                                // loop clears 104 and the JP loop clears 107, so each list must
                                // hold at least that many entries.
                                for (int i = 0; i <= 102; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                break;
                        }
                        break;
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                                Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                IsShortcuts = false;
                                for (int i = 0; i <= 103; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                break;
                        }
                        break;
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                            case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                                IsShortcuts = false;
                                for (int i = 0; i <= 106; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                break;
                        }
                        break;

                }
                // Once the key shapes are cleared, the panel is reconfigured for macro editing.
                // Macro recording is shown here but left disabled.
                SetBorder(true);
                CheckBox_MacroRecord.IsEnabled = false;
                Button_Default.Visibility = Visibility.Visible;
                Button_M_Scroll_Default.Visibility = Visibility.Hidden;

                // Four save buttons are set here, and only Button_MacroSettingSave is left
                // visible, matching the macro panel that is being shown.
                Button_MSettingSave.Visibility = Visibility.Hidden;
                Button_MacroSettingSave.Visibility = Visibility.Visible;
                Button_ScrollSettingSave.Visibility = Visibility.Hidden;
                Button_M_MacroSettingSave.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                Canvas_Step.Visibility = Visibility.Visible;

                // The macro module is shown, and the M-key and scroll setting canvases are hidden,
                // so exactly one of these three editors is visible.
                MacroModule.Visibility = Visibility.Visible;
                Canvas_M_Setting.Visibility = Visibility.Hidden;
                Canvas_Scroll_Setting.Visibility = Visibility.Hidden;
                // The name and file work runs on a new thread, so the UI thread stays free to draw
                // the loading popup. A new Thread is a foreground thread by default, so the
                // process waits for it to finish before exiting.
                Thread_Reset = new Thread(Reset_Illumination_Hotkey);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            catch (Exception error)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Reset_Hotkey", error);
            }
        }
        //Rest
        private void Reset_Illumination()
        {
            // Full reset. Unlike Reset_Illumination_Hotkey, it also sends device commands and
            // clears MacroName_2, MacroName_3, MacroIndexArray and ButtonData.
            try
            {
                // The LED pre-sync command is sent with a different string argument for the wired
                // and dongle types. Any other keyboard type skips this call.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "B231");
                        break;
                    case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "1620");
                        break;
                }
                // Reset_Command is called before EnableRemoteControl.
                DataCenter._MainWindow.Device_Keyboard_Strike.Reset_Command();
                DataCenter._MainWindow.Device_Keyboard_Strike.EnableRemoteControl();
                bReset = true;
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName.Length; i++)
                {
                    // Stored names are emptied, and each display name is rebuilt as the localized
                    // resource text plus a 1-based number: index 0 becomes "<text> 1". If the
                    // resource is missing, TryFindResource returns null, and null + " " yields "
                    // 1".
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[i] = "";
                }
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[i] = TryFindResource("T_String_Profile_") as String + " " + (i+1).ToString();
                }
                // The bound comes from MacroName.Length, but MacroName_2 and MacroName_3 are
                // indexed with the same v. Those two arrays must be at least as long, or the loop
                // throws.
                for (int v = 0; v < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName.Length; v++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[v] = "";
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_2[v] = "";
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_3[v] = "";
                }
                for (int v = 0; v < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Length; v++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[v] = TryFindResource("T_String_Macro_") as String + " " + (v+1).ToString();
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2[v] = TryFindResource("T_String_Macro_") as String + " " + (v + 1).ToString();
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3[v] = TryFindResource("T_String_Macro_") as String + " " + (v + 1).ToString();
                }
                // Only the emptied stored names are saved under devicename. The display names
                // built above live only in DeviceNameData_Show.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData);
                // Clears 33 entries (0 through 32), the same range used for
                // MacroKeyIndexReal_Array in Reset_Hotkey.
                for (int j = 0; j <= 32; j++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[j] = 0;
                }
                // The first three ButtonData entries are set to 0xC0, 0xC1 and 0xC2, one
                // consecutive value per slot.
                DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] = 0xC0;
                DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] = 0xC1;
                DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] = 0xC2;
                // Invoke blocks this thread until the UI work finishes. Setting ItemsSource to
                // null and then back forces the ComboBox to re-read the array, which was changed
                // in place. Setting SelectedIndex to -1 and then 0 makes the selection change even
                // when it was already 0. bReset is raised around this block, so any selection
                // handler that reads it sees a reset in progress.
                this.Dispatcher.Invoke(() =>
                {
                    //3.Reset_Illumination All namedata become default
                    bReset = true;
                    ProfileModule.ComboBox_Profile.ItemsSource = null; 
                    ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName;
                    ProfileModule.ComboBox_Profile.SelectedIndex = -1; 
                    ProfileModule.ComboBox_Profile.SelectedIndex = 0;

                    MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                    // Only the first 29 macro display names are offered in the switch list, even
                    // if the array is longer.
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray();
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;

                    bReset = false;
                });
                // Each shortcut file is deleted before it is rewritten. FileMode.OpenOrCreate does
                // not truncate, so without the delete a longer old file would keep its trailing
                // bytes after the new line.
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1");
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2");
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3");
                }
                // The in-memory M1 to M3 paths get the same default text that each file stores
                // three times, comma-separated, one entry per M key.
                M1_AppPath = "PELRAVEL Center";
                M2_AppPath = "PELRAVEL Center";
                M3_AppPath = "PELRAVEL Center";
                using (StreamWriter AppShortcuts1 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1", FileMode.OpenOrCreate)))
                {
                    AppShortcuts1.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }
                using (StreamWriter AppShortcuts2 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2", FileMode.OpenOrCreate)))
                {
                    AppShortcuts2.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }
                using (StreamWriter AppShortcuts3 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3", FileMode.OpenOrCreate)))
                {
                    AppShortcuts3.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }

                // bReset is lowered before the OSD resets, so those calls run as ordinary updates.
                bReset = false;
                // ResetLowBatteryOSD is called with 3, then 2, then 1. The loop stops before 0.
                for (int i = 3; i > 0; i--)
                {
                    ResetLowBatteryOSD(i);
                }
                // The two scroll-function boxes get different defaults, 0 and 1. The loading popup
                // shown by the caller is hidden last, after all the work above has finished.
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_ScrollFunction_1.SelectedIndex = 0;
                    ComboBox_ScrollFunction_2.SelectedIndex = 1;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception error)
            {

                // Errors are logged by name. The popup is not hidden on this path, because the
                // hide happens inside the try.
                DataCenter._MainWindow.ErrorLogMessagePrint("Reset_Illumination", error);
            }
        }


        /// <summary>
        /// Thread body started by Reset_Hotkey. It sends no device commands and leaves MacroName_2,
        /// MacroName_3, MacroIndexArray and ButtonData as they are, but otherwise follows the same
        /// order as Reset_Illumination.
        /// </summary>
        private void Reset_Illumination_Hotkey()
        {
            try
            {
                bReset = true;
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[i] = "";
                }
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[i] = TryFindResource("T_String_Profile_") as String + " " + (i + 1).ToString();
                }
                for (int v = 0; v < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName.Length; v++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[v] = "";
                }
                for (int v = 0; v < DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Length; v++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[v] = TryFindResource("T_String_Macro_") as String + " " + (v + 1).ToString();
                }
                // Saves the emptied stored names, with the same devicename key that
                // Reset_Illumination uses.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData);

                // Same rebinding as in Reset_Illumination: clearing and reassigning ItemsSource
                // reloads the in-place-edited arrays, and the -1 then 0 selection forces a
                // selection change.
                this.Dispatcher.Invoke(() =>
                {
                    //3.Reset_Illumination All namedata become default
                    bReset = true;
                    ProfileModule.ComboBox_Profile.ItemsSource = null;
                    ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName;
                    ProfileModule.ComboBox_Profile.SelectedIndex = -1;
                    ProfileModule.ComboBox_Profile.SelectedIndex = 0;

                    MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray();
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;

                    bReset = false;
                });

                // The file is deleted first so the non-truncating OpenOrCreate write below leaves
                // only the new line in it.
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1");
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2");
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3"))
                {
                    File.Delete(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3");
                }

                M1_AppPath = "PELRAVEL Center";
                M2_AppPath = "PELRAVEL Center";
                M3_AppPath = "PELRAVEL Center";
                using (StreamWriter AppShortcuts1 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts1", FileMode.OpenOrCreate)))
                {
                    AppShortcuts1.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }
                using (StreamWriter AppShortcuts2 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts2", FileMode.OpenOrCreate)))
                {
                    AppShortcuts2.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }
                using (StreamWriter AppShortcuts3 = new StreamWriter(new FileStream(DataCenter._MainWindow.GearPath + @"Strike_ProZero\Strike_ProZero_Appshortcuts3", FileMode.OpenOrCreate)))
                {
                    AppShortcuts3.WriteLine("PELRAVEL Center,PELRAVEL Center,PELRAVEL Center");
                }
                bReset = false;
                // Resets the low-battery OSD for 3, 2 and 1, in that order, after bReset is
                // lowered.
                for (int i = 3; i > 0; i--)
                {
                    ResetLowBatteryOSD(i);
                }
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_ScrollFunction_1.SelectedIndex = 0;
                    ComboBox_ScrollFunction_2.SelectedIndex = 1;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception error)
            {

                // The log entry names the function Reset_Illumination, and the null-conditional
                // turns a missing InnerException into an empty string in the text.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Reset_Illumination\n\tInnerException : " + error.InnerException?.ToString() + "\n\tSource : " + error.Source + "\n\tMessage : " + error.Message + "\n");
            }
        }
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on each selection change in the macro setting list.
            Thread.Sleep(200);
        }
        /// <summary>
        /// Scrolls sss by the raw wheel delta, in pixels. For example, an offset of 300 with one
        /// upward notch (Delta +120) becomes 180, which moves the content up. The cast assumes e is
        /// a MouseWheelEventArgs, which holds because this handler is registered only for
        /// MouseWheelEvent.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double yadjust = sss.VerticalOffset;
            double ss = ((MouseWheelEventArgs)e).Delta;
            double newvertivaloffset = yadjust;
            sss.ScrollToVerticalOffset(newvertivaloffset - ss);
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH run even after a child element
            // has marked the wheel event handled. Without it, the ListView could swallow the event
            // and sss would never scroll.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

    }
}
