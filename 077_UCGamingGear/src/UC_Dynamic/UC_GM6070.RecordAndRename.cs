/*
 * Records macro steps from a global low-level keyboard hook and turns each captured key into a
 * list row with a delay rounded down to a multiple of 10 ms. It also handles the device's raw
 * input reports and resets the device and its local settings folder. Profile and macro names are
 * reloaded from per-mouse-type files and renamed from inline text boxes, and several small
 * handlers drive the macro list and DPI panel. Recording state lives in static HookHandle fields
 * shared with the hook callback: the Checked handler installs the hook, ShowMacroList consumes
 * each flagged key, and the Unchecked handler removes the hook. Profile and macro names persist as
 * files under GearPath, one profile name per file and all macro names comma-joined in one file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using CS_CommonAPI;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {
        //===== Function: 巨集輸入 =======================================================================================
        private void ShowMacroList(int MaxMacroCount)
        {
            // Runs only when the hook has flagged a new key string, and clears that flag first, so
            // each flagged key yields at most one macro step however often this is called.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double DelayTime = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                // Record mode uses the real gap since the previous step, e.g. beginTime
                // 12:00:00.000 and endTime 12:00:00.357 gives Floor(357.x) = 357. The very first
                // step of a recording always gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        DelayTime = 0;
                    }
                    else DelayTime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // In assign mode an empty box is only refilled with "0"; this step then keeps
                    // DelayTime 0 and Mouse_bFirstKeyRecord stays set for the next step.
                    if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            DelayTime = 0;
                        }
                        else
                        {
                            // The typed delay applies only to steps where Mouse_isdown is true;
                            // the other steps in assign mode get 0.
                            if (HookHandle.Mouse_isdown == true) DelayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else DelayTime = 0;
                        }
                    }
                }
                // Restarting the clock here makes the next recorded delay measure from this step,
                // not from the start of recording.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                // The step is appended to Mouse_MacroAllStepList before its index is read, because
                // ListView_MacroSetting.Items is bound to that same list in
                // CheckBox_MacroRecord_Checked; the +1 makes the index 1-based.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds the delay down to a multiple of 10 ms, e.g. 357 - (357 % 10) = 350, and 9
                // becomes 0.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(DelayTime) - Convert.ToInt32(DelayTime % 10);
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM6070HIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // Mouse_myStringLists is a flat list holding four strings per step, in this order:
                // index, instruction, delay and HID code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                // The shared field is cleared so the next call builds a fresh step object instead
                // of reusing this one.
                HookHandle.MacroOneStep_Mouse = null;
                // A MaxMacroCount of zero or less means no limit. At the limit, Mouse_MacroStop is
                // set before unchecking, so the Unchecked handler takes its stop branch even when
                // the last input came from the keyboard.
                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        
        /// <summary>
        /// Recording starts only when the box was toggled by something other than the keyboard.
        /// Keys pressed while recording therefore cannot start a new session through the check box
        /// itself.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == false)
            {
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // The first-step flag makes ShowMacroList give the next captured key a delay of 0.
                // Both lists are emptied so a new recording never appends to the old one.
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (var curProcess = Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a static field for as long as the hook is installed;
                    // a delegate referenced only from native code could be garbage-collected while
                    // Windows still calls it.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // Installs a system-wide low-level keyboard hook (thread id 0), using the
                    // module handle of this process's main module. KeyboardHookProc receives every
                    // key event until the Unchecked handler removes the hook.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // The delay mode and value are locked while recording, so every step of one
                // recording is timed the same way.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unchecking from the keyboard is undone by re-checking the box unless the step limit
        /// stopped the recording. Otherwise the buttons are re-enabled and the hook is removed.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == true && HookHandle.Mouse_MacroStop == false) CheckBox_MacroRecord.IsChecked = true;
            else
            {
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                // The handle is zeroed after unhooking, so a later check or unhook does not use a
                // hook that no longer exists.
                HookHandle.m_KbdHookHandle = 0;

                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;

                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clicking into the delay box selects assign mode, so a typed value is always used.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box is turned into "0" rather than left empty; values above 65535 are
            // clamped. Non-numeric text is reset to "0".
            if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
            else
            {
                // TryParse fails both for text with non-digits and for digit-only text too large
                // for int, and the two cases are told apart: "99999999999" becomes "65535" while
                // "12a" becomes "0". Each reset raises TextChanged again, which then finds a valid
                // value and stops.
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = TextBox_AssignDelayTime.Text.All(char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535) TextBox_AssignDelayTime.Text = "65535";
            }
        }

        /// <summary>
        /// Leaves the macro editor: it hides the editor parts, restores StackPanel_Rename to the
        /// z-index saved in Zindex_temp, and swaps Macro_Apply back to Button_Apply.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            #region Unlock button "StackPanel_Rename"
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            #endregion
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// Closes the macro editor first if it is open, then disables Canvas_PopContent until
        /// Reset_Illumination enables it again at the end of the reset.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible) Button_Back_Click(sender, e);
            Canvas_PopContent.IsEnabled = false;
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        private void Reset_Illumination()
        {
            // Runs on the background thread started by Button_Reset_Click. After a 100 ms pause
            // all work goes through Dispatcher.Invoke because it touches controls; that thread
            // waits until the UI thread has finished.
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    #region Unlock button "StackPanel_Rename"
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    #endregion
                }

                // Sends the pre-sync LED command with a code string chosen by mouse type; any type
                // not listed sends nothing.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM60:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D60");
                        break;
                    case MainWindow.EnumMouseType.GM70_ND:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7A");
                        break;
                    case MainWindow.EnumMouseType.GM70_NDWL:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D70");
                        break;
                    case MainWindow.EnumMouseType.GM70_TI:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7C");
                        break;
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7B");
                        break;
                }
                DataCenter._MainWindow.Device_Mouse_GM6070.Set_reset();
                // Deletes the whole settings folder for this mouse type, with its contents, under
                // the root of the system drive (e.g. "C:\" plus the fixed path and the type name),
                // but only if it exists.
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + DataCenter._MainWindow.MouseType.ToString()))
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + DataCenter._MainWindow.MouseType.ToString(), true);
                // Copies the first 191 bytes of ProfileData into ProfileData_Temp so the working
                // copy matches the device data again.
                for (int i = 0; i < 191; i++) DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
                TextBox_KBFunc.Text = "";
                ComboBox_MacroStitch.Items.Clear();
                // Rebuilds the macro list as 20 localized default names numbered 1 to 20.
                for (int i = 0; i < 20; i++)
                {
                    ComboBox_MacroStitch.Items.Add(((TryFindResource("T_String_Macro_") as string) + (i + 1).ToString()));
                }
                // The profile selection is cleared first, and DirectoryDetect is called before the
                // pop-up content is enabled again.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_MacroStitch.SelectedIndex = 0;
                DirectoryDetect();
                Canvas_PopContent.IsEnabled = true;
            })
            );
        }
        /// <summary>
        /// Window message hook for the device's raw input. While the registry value LiveUpdate
        /// under "Component\Gaming Gear" contains "GM70" or "GM60", every report is ignored. The
        /// hook always returns zero and never sets handled.
        /// </summary>
        private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            if (msg == WM_INPUT)
            {
                Reg_LiveUpdateRelease = C_Registry.GetKeyValue("Component\\Gaming Gear", "LiveUpdate");
                if (!Reg_LiveUpdateRelease.Contains("GM70") && !Reg_LiveUpdateRelease.Contains("GM60"))
                {
                    nint InputPoint = IntPtr.Zero;
                    // processInfoReport returns a pointer to the report or IntPtr.Zero; only a
                    // non-zero pointer is read, and then only its first 6 bytes.
                    InputPoint = Class_Mouse_GM6070.processInfoReport(0, lParam);
                    if (InputPoint != IntPtr.Zero)
                    {
                        byte[] RawData = new byte[6];
                        Marshal.Copy(InputPoint, RawData, 0, 6);
                        // A pending bReset turns the next report into type 0xAA whatever it
                        // contains, so the first report after a reset always reloads data. The
                        // flag is cleared so this happens once.
                        if (DataCenter._MainWindow.Device_Mouse_GM6070.bReset == true)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.bReset = false;
                            RawData[0] = 0xAA;
                        }
                        // Byte 0 selects the action: 0xA2 puts byte 1 into the profile selection,
                        // 0xA3 into the DPI selection, 0xAC with byte 1 of 0x00 or 0x02 closes the
                        // control, and 0xAA reruns connection handling and then ReloadData. Other
                        // values do nothing.
                        switch (RawData[0])
                        {
                            case 0xA2:
                                ComboBox_Profile.SelectedIndex = RawData[1];
                                break;
                            case 0xA3:
                                ComboBox_DPISwitch.SelectedIndex = RawData[1];
                                break;
                            case 0xAC:
                                if (RawData[1] == 0x00 || RawData[1] == 0x02)
                                {
                                    Button_Close_Click(null, null);
                                }
                                break;
                            case 0xAA:
                                Class_Mouse_GM6070.processDeviceConnectionChanged((IntPtr)0x8000, 0);
                                ReloadData();
                                break;
                        }
                    }
                }
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Builds the five profile names from the files
        /// "&lt;GearPath&gt;&lt;type&gt;\&lt;type&gt;_Profile1" to "_Profile5", taking the first
        /// line of each. A missing file or an empty first line falls back to the localized default
        /// plus the number.
        /// </summary>
        public void ReloadData()
        {
            string str = "";
            ListData.Clear();
            for (int i = 1; i < 6; i++)
            {
                str = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                {
                    using (StreamReader readFile = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                    {
                        str = readFile.ReadLine();
                        readFile.Close();
                    }
                }
                if(str != "") ListData.Add(new ComboData { Value = str });
                else ListData.Add(new ComboData { Value = (TryFindResource("T_String_Profile_") as string) + i.ToString() });
            }
            // Both combo boxes share ListData. Clearing ItemsSource before assigning the same list
            // again makes them rebuild their items from the new names.
            ComboBox_Profile.ItemsSource = null;
            ComboBox_ProfileNumber.ItemsSource = null;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            ComboBox_ProfileNumber.ItemsSource = ListData;
            ComboBox_ProfileNumber.DisplayMemberPath = "Value";
            // After a reload the first profile, the first button setting, action 1 and mouse
            // button 0 are always selected.
            ComboBox_ProfileNumber.SelectedIndex = 0;
            ComboBox_Profile.SelectedIndex = 0;
            RatioButton_ButtonSetting0.IsChecked = true;
            ComboBox_ActionsSelector.SelectedIndex = 1;
            ComboBox_MouseButtonSelector.SelectedIndex = 0;
        }
        #region Rename Function
        /// <summary>
        /// Enters profile rename mode: it shows the save style and the text box, blocks the macro
        /// rename and recording controls, and focuses the box, which lets the GotFocus handler
        /// prefill the current name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }
        /// <summary>
        /// Enters macro rename mode in the same way, hiding the macro editor button and blocking
        /// profile rename and recording.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            GM50_Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Leaving profile rename mode saves the name. An empty box becomes "Profile_N", e.g.
        /// selected index 2 gives "Profile_3", and the name is written as one line to that
        /// profile's file.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Hidden;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Hidden;
            if (TextBox_Rename.Text == "") TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();
            // The index is saved before the ItemsSource reset, because detaching the list can
            // clear the selection; it is used to update ListData and to reselect the same profile.
            int ProfileNumber = ComboBox_Profile.SelectedIndex;
            DirectoryDetect();
            using (FileStream fsProfile = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
            {
                using (StreamWriter swProfile = new StreamWriter(fsProfile))
                {
                    swProfile.WriteLine(TextBox_Rename.Text);
                }
            }
            ComboBox_Profile.ItemsSource = null;
            ListData[ProfileNumber].Value = TextBox_Rename.Text;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = ProfileNumber;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Leaving macro rename mode saves the name. An empty box becomes "Macro_N" from the
        /// selected index, and the slot in List_MacroName is replaced.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM50_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
            DirectoryDetect();
            int MacroIndex = ComboBox_MacroStitch.SelectedIndex;
            string strWrite = "";
            List_MacroName[MacroIndex] = TextBox_RenameMacro.Text;

            // Joins all macro names with commas into one line, e.g. ["A","B","C"] gives "A,B,C";
            // this line is what the "<type>_Macro" file holds.
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0) strWrite = List_MacroName[i];
                else strWrite = strWrite + "," + List_MacroName[i];
            }
            using (FileStream fsMacro = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
            {
                using (StreamWriter swMacro = new StreamWriter(fsMacro))
                {
                    swMacro.WriteLine(strWrite);
                }
            }
            // bRename is true only while the combo item is replaced and reselected, and false
            // again right after.
            DataCenter._MainWindow.Device_Mouse_GM6070.bRename = true;
            ComboBox_MacroStitch.Items[MacroIndex] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = MacroIndex;
            DataCenter._MainWindow.Device_Mouse_GM6070.bRename = false;
            // If the current button's action byte, ProfileData[60 + 6 * ButtonNumber], is 0x14,
            // that button's label is refreshed. For example ButtonNumber 2 reads index 72 and
            // updates RatioButton_ButtonSetting2. Only buttons 0 to 7 are handled.
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] == 0x14)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 0) ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 1) ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 2) ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 3) ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 4) ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 5) ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 6) ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 7) ButtonSetting_ChangeButtonString(7, ref RatioButton_ButtonSetting7);
            }
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Losing focus hides whichever rename box is visible, checking the macro box first, and
        /// leaves the toggle buttons as they are.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible) TextBox_RenameMacro.Visibility = Visibility.Hidden;
            else if (TextBox_Rename.Visibility == Visibility.Visible) TextBox_Rename.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Prefills the visible rename box with the current name and selects all of it, so typing
        /// replaces the old name. The macro box uses the combo's SelectedValue and the profile box
        /// uses the combo's Text.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.SelectedValue.ToString();
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible)
            {
                TextBox_Rename.Text = ComboBox_Profile.Text;
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
            }
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space and IME-processed keys are swallowed, so names cannot contain spaces typed
            // here or text composed through an input method.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed) e.Handled = true;
            // Return or Tab commits the edit: both rename toggles are unchecked and the controls
            // are enabled again. The name is saved with the same steps as the Unchecked handlers
            // for whichever box is still visible.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;
                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;
                    if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
                    DirectoryDetect();
                    int MacroIndex = ComboBox_MacroStitch.SelectedIndex;
                    string strWrite = "";
                    List_MacroName[MacroIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0) strWrite = List_MacroName[i];
                        else strWrite = strWrite + "," + List_MacroName[i];
                    }
                    using (FileStream fsMacro = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter swMacro = new StreamWriter(fsMacro))
                        {
                            swMacro.WriteLine(strWrite);
                        }
                    }
                    DataCenter._MainWindow.Device_Mouse_GM6070.bRename = true;
                    ComboBox_MacroStitch.Items[MacroIndex] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = MacroIndex;
                    DataCenter._MainWindow.Device_Mouse_GM6070.bRename = false;
                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    // As in Button_Rename_Unchecked, the selected index is saved first so ListData
                    // and the selection can be restored after the ItemsSource reset.
                    if (TextBox_Rename.Text == "") TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();
                    int ProfileNumber = ComboBox_Profile.SelectedIndex;
                    DirectoryDetect();
                    using (FileStream fsProfile = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
                    {
                        using (StreamWriter swProfile = new StreamWriter(fsProfile))
                        {
                            swProfile.WriteLine(TextBox_Rename.Text);
                        }
                    }
                    ComboBox_Profile.ItemsSource = null;
                    ListData[ProfileNumber].Value = TextBox_Rename.Text;
                    ComboBox_Profile.ItemsSource = ListData;
                    ComboBox_Profile.SelectedIndex = ProfileNumber;
                }
                Border_Caret.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        /// <summary>
        /// Each of these handlers only forwards the change to its ButtonFunction_ method.
        /// </summary>
        private void GiveYouPlay_TextChanged(object sender, TextChangedEventArgs e)
        {
            ButtonFunction_KBFunc();
        }

        private void ComboBox_MultimediaSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Multimedia();
        }

        private void ComboBox_ProfileNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Profile();
        }

        private void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_DPI();
        }

        /// <summary>
        /// Blocks the UI thread for 200 ms on every selection change in the macro list.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the raw wheel delta. Subtracting it makes a positive delta move toward
        /// the top, e.g. offset 300 with delta 120 gives 180.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs eargs = e as MouseWheelEventArgs;
            double onceValue = eargs.Delta;
            double current = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(current - onceValue);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set to true, so the wheel still scrolls sss after
            // the ListView has marked the event handled.
            sss.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(this.MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a click on row 7 or later, scrolls so the offset is (index - 7) * 72, e.g.
            // index 10 gives 216. Rows 0 to 6 leave the scroll position unchanged.
            if(ListView_MacroSetting.SelectedIndex >= 7) sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
        }

        /// <summary>
        /// The "ms" label's style follows the assign-delay radio button, selected or normal.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// Tag holds the panel state as a string. "1" shows the DPI panel and sets "2"; any other
        /// value hides it and sets "1" again.
        /// </summary>
        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Hidden;
                Button_DPISetting.Tag = "1";
            }
        }
    }
}
