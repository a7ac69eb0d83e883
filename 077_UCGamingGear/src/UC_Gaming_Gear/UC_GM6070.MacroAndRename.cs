/*
 * Partial class code for a mouse settings control that records macros, renames profiles and
 * macros, resets the device and reacts to raw input reports. Macro recording works as a pair:
 * CheckBox_MacroRecord_Checked clears the shared HookHandle step lists and installs a global
 * low-level keyboard hook, ShowMacroList appends one timed step for each flagged input event, and
 * CheckBox_MacroRecord_Unchecked removes the hook and re-enables the controls. Profile names are
 * stored as the first line of per-profile files and macro names as one comma-joined line. These
 * files are written on commit and read back by ReloadData, which WndProc calls when a reload
 * report arrives. Reset sends a per-model command, deletes the model's settings folder and
 * rebuilds the combo boxes on the UI thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {

        #region Macro 相關程式
        /// <summary>
        /// Adds at most one step per call, and only when Mouse_showString is raised; the flag is
        /// cleared at once, so each flagged event is recorded once. Steps go into
        /// Mouse_MacroAllStepList and, as four strings each, into Mouse_myStringLists. A
        /// MaxMacroCount of zero or less means there is no step limit.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount) //顯示Macro的步驟
        {
            if (HookHandle.Mouse_showString == true) {              //只記錄滑鼠
                HookHandle.Mouse_showString = false;
                double delaytime = 0;
                // The delay is measured from beginTime, which is stamped at the end of the
                // previous step, to this moment.
                DataCenter._MainWindow.endTime = System.DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked == true)  //延遲時間為上一個按鍵按下 到現在按鍵時間
                {
                    // The first step after recording starts always gets a delay of 0, because
                    // there is no earlier step to measure from.
                    if (HookHandle.Mouse_bFirstKeyRecord == true) {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        delaytime = 0;
                    }
                    else
                        delaytime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is only replaced with "0" here, so this step keeps the delay of
                    // 0.
                    if (TextBox_AssignDelayTime.Text == "")  //當輸入時間為空時，設為0.
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        // In assigned mode, the typed delay is applied only when Mouse_isdown is
                        // set; any other event gets 0.
                        if (HookHandle.Mouse_bFirstKeyRecord == true) {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            delaytime = 0;
                        }
                        else if (HookHandle.Mouse_isdown == true)
                            delaytime = Convert.ToDouble(this.TextBox_AssignDelayTime.Text);
                        else
                            delaytime = 0;
                    }
                }

                // Restarts the clock so the next step measures its delay from this one.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0); //新增步驟
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                // Index is the 1-based position at which the new step is found among the list
                // view's items.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds down to a multiple of 10 ms, for example 1234 - (1234 % 10 = 4) = 1230.
                HookHandle.MacroOneStep_Mouse._delaytime = (Convert.ToInt32(delaytime) - Convert.ToInt32(delaytime % 10));
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM6070HIDCode;

                this.ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                // Each step adds exactly four entries in a fixed order (index, instruction, delay,
                // HID code), so step n fills positions 4(n-1) to 4(n-1)+3.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());              
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
              
                HookHandle.Mouse_MacroCount++;
                // Clears the shared reference so the next call starts from a new step object.
                HookHandle.MacroOneStep_Mouse = null;                

                // For example, with a limit of 20 the twentieth step stops recording. Setting
                // Mouse_MacroStop before unchecking the box lets the Unchecked handler go ahead
                // even when the last input was a key.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)  //超過上限就不再錄製.
                {
                    HookHandle.Mouse_MacroStop = true;
                    this.CheckBox_MacroRecord.IsChecked = false;                  
                    // Shows the localized limit message followed by the limit number in the main
                    // window's pop-up.
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " " + (MaxMacroCount.ToString());
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Runs only when the box was toggled by something other than the keyboard, so a key press
        /// that checks the box does not start a recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            //按鍵送出的選項
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == false)
            {
                // Apply, Default and Rename stay disabled until CheckBox_MacroRecord_Unchecked
                // turns them back on.
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                this.Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Moves focus out of the delay box so that keys typed while recording do not land
                // in it.
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                //Clear Macro List.
                HookHandle.Mouse_MacroAllStepList.Clear();
                // Both step lists are emptied together so their contents stay in step with each
                // other.
                HookHandle.Mouse_myStringLists.Clear();
                // Hook keyboard.
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a static field so it is not garbage collected while
                    // the native hook still calls it.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 installs a global low-level hook that calls
                    // KeyboardHookProc for keystrokes from any application. The handle is kept so
                    // the Unchecked handler can remove the hook.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // Delay mode and the assigned value are locked while recording, so the steps in
                // one recording use one timing rule.
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
            }

        }

        /// <summary>
        /// Ends a recording, removes the keyboard hook and unlocks the controls that Checked
        /// disabled.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            //滑鼠停止錄製key用
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                this.CheckBox_MacroRecord.IsChecked = true;
                return;
            }

            Macro_Apply.IsEnabled = true;
            Button_Default.IsEnabled = true;
            this.Button_Rename.IsEnabled = true;

            HookHandle.Mouse_MacroCount = 0;
            this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Next));
            // Removes the hook installed in Checked; the handle is then set to 0 so no stale
            // handle remains.
            HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
            HookHandle.m_KbdHookHandle = 0;

            this.RadioButton_RecordDelayTime.IsEnabled = true;
            this.RadioButton_AssignDelayTime.IsEnabled = true;
            this.TextBox_AssignDelayTime.IsEnabled = true;

            this.Button_Macro_Import.IsEnabled = true;
            this.Button_Macro_Export.IsEnabled = true;
        }
        /// <summary>
        /// Clicking into the delay box switches to assigned-delay mode, so a typed value is always
        /// used.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.RadioButton_AssignDelayTime.IsChecked = true;   
        }
        /// <summary>
        /// Keeps the assigned delay a whole number from 0 to 65535. Setting Text here raises
        /// TextChanged again, but the new value passes both checks, so it does not loop.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")   //When input empty, set the time to 0ms.
                    TextBox_AssignDelayTime.Text = "0";
                else
                {
                    // Convert.ToInt32 throws on text that is not a number or is too large for int;
                    // the catch below logs it and falls back to "0".
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535) //最大值65535
                        TextBox_AssignDelayTime.Text = "65535";
                }
            }
            catch (Exception f)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + f.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }            
        }
        /// <summary>
        /// Closes the macro editor: it hides the macro canvas, restores the rename panel's saved Z
        /// order from Zindex_temp and swaps the macro Apply button back to the normal one.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(this.StackPanel_Rename, Zindex_temp);
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
        }
        #endregion

        #region Reset_Illumination
        /// <summary>
        /// If the macro editor is open, it is closed first. The pop-up canvas stays disabled until
        /// Reset_Illumination turns it back on.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)  
                Button_Back_Click(sender, e);

            Canvas_PopContent.IsEnabled = false;
            RadioButton_Buttons.IsChecked = true;
            // The worker thread only waits before queuing its work on the UI thread.
            Thread_Reset = new System.Threading.Thread(Reset_Illumination);  //new thread
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Waits 100 ms and then does all of its work inside Dispatcher.Invoke, because it touches
        /// controls that only the UI thread may change.
        /// </summary>
        private void Reset_Illumination()
        {
            Thread.Sleep(100);           
            this.Dispatcher.Invoke((Action)(() =>
            {              
                
                if(MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(this.StackPanel_Rename, Zindex_temp);
                }

                // Each known mouse type gets its own reset string. A type not listed here sends no
                // reset command but still gets Set_reset below.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM60:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D60"); //Reset.
                        break;
                    case MainWindow.EnumMouseType.GM70_ND:                       
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7A"); //Reset.
                        break;
                    case MainWindow.EnumMouseType.GM70_NDWL:                       
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D70"); //Reset.
                        break;
                    case MainWindow.EnumMouseType.GM70_TI:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7C"); //Reset.
                        break;
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7B"); //Reset.
                        break;

                }

                DataCenter._MainWindow.Device_Mouse_GM6070.Set_reset();
            
                // Deletes the model's settings folder, including all subfolders, under the root of
                // the system drive. Stored profile and macro names are gone after this.
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear" + "\\" + DataCenter._MainWindow.MouseType))
                {
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear" + "\\" + DataCenter._MainWindow.MouseType, true);  //Delete Directory
                }
           
                // Copies the first 191 bytes of ProfileData into ProfileData_Temp.
                for (int i = 0; i < 191; i++)
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];

                TextBox_KBFunc.Text = "";

                this.ComboBox_MacroStitch.Items.Clear();
                // Rebuilds the 20 macro slots with the localized default name plus a number from 1
                // to 20.
                for (int j = 0; j < 20; j++)
                    this.ComboBox_MacroStitch.Items.Add((this.TryFindResource("T_String_Macro_") as string) + " " + (j + 1).ToString());
                // Clears the profile selection. WndProc's reload path and ReloadData later set it
                // to 0 again.
                this.ComboBox_Profile.SelectedIndex = -1;  //給假值
                ComboBox_MacroStitch.SelectedIndex = 0;

                // Canvas_PopContent is enabled again only after every reset step has finished.
                DirectoryDetect();
                Canvas_PopContent.IsEnabled = true;



            }));

        }
        #endregion

        #region 共用程式

        // When input device report, plesse see this.
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The report id passed to processInfoReport is always 0.
            uint id = 0;
            IntPtr ret = IntPtr.Zero;

            // Handles only WM_INPUT messages. Every path returns zero, and handled is never set.
            if (msg == WM_INPUT) // WM_INPUT
            {
                Reg_LiveUpdateRelease    = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Gaming Gear", "LiveUpdate");

                // Input reports are ignored completely while the LiveUpdate registry value
                // contains either model string.
                if (Reg_LiveUpdateRelease.Contains("GM70") || Reg_LiveUpdateRelease.Contains("GM60")) return (System.IntPtr)0; 

                ret = Class_Mouse_GM6070.processInfoReport(id, lParam);
                if (ret != System.IntPtr.Zero)
                {
                    byte[] Src = new byte[6];
                    // Only the first 6 bytes of the report are read. Byte 0 picks the case and
                    // byte 1 carries the value.
                    Marshal.Copy(ret, Src, 0, 6);
                    // A pending reset turns the next report into a profile reload, once, and the
                    // flag is cleared so later reports are handled normally.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.bReset == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.bReset = false;
                        Src[0] = 0xAA;
                    }

                    switch (Src[0])
                    {
                        //Profile Info
                        case 0xA2:
                            // Byte 1 is used directly as a combo index, for example 0x02 selects
                            // the third entry.
                            ComboBox_Profile.SelectedIndex = (int)Src[1];
                            break;

                        //DPI Selector
                        case 0xA3:
                            ComboBox_DPISwitch.SelectedIndex = (int)Src[1];
                            break;

                        //Macro ShortCut Info, 錄製Macro快捷鍵Ctrl+Alt+End
                        case 0xAC:
                            // Only the values 0x00 and 0x02 close the control; other values are
                            // ignored.
                            if(Src[1] == 0x00 || Src[1] == 0x02)
                               this.Button_Close_Click(null, null);
                            break;

                        case 0xAA:  //Profile Re-load      
                            // Refreshes the device connection with the 0x8000 argument before the
                            // profile names are read again.
                            Class_Mouse_GM6070.processDeviceConnectionChanged(new IntPtr(0x8000), 0);
                            ReloadData();                       
                            break;
                    }
                }
            }

            return System.IntPtr.Zero;
        }

        /// <summary>
        /// Rebuilds ListData with exactly five entries, one for each profile 1 to 5, and binds it
        /// to both profile combo boxes.
        /// </summary>
        public void ReloadData()
        {
            string Profiletemp = "";
            ListData.Clear();

            for (int i = 1; i < 6; i++)
            {
                Profiletemp = "";
                // Profile file paths have the form GearPath + MouseType\MouseType_ProfileN, and
                // only the first line, the name, is read.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Profile" + i.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Profile" + i.ToString()))
                    {
                        Profiletemp = sr.ReadLine();
                        sr.Close();
                    }
                }

                // A missing file, or one whose first line is empty, gets the localized default,
                // for example the default text + " 3" for profile 3.
                if (Profiletemp != "")
                    ListData.Add(new ComboData { Value = Profiletemp });
                else
                    ListData.Add(new ComboData { Value = (this.TryFindResource("T_String_Profile_") as string) + " " + (i).ToString() });
            }

            // ListData is the same instance each time, so ItemsSource is set to null first to make
            // both combo boxes pick up the new entries.
            ComboBox_Profile.ItemsSource = null;      //先清掉ComboBox的值
            ComboBox_ProfileNumber.ItemsSource = null;  //先清掉ComboBox的值

            ComboBox_Profile.ItemsSource = ListData;  //再填入ComboBox的值
            ComboBox_Profile.DisplayMemberPath = "Value";  //ComboBox的值,會匯入此變數元ListData中.
            ComboBox_ProfileNumber.ItemsSource = ListData;  //再填入ComboBox的值
            ComboBox_ProfileNumber.DisplayMemberPath = "Value";  //ComboBox的值,會匯入此變數元ListData中.

            // Both combos go back to the first profile, and the button, action and mouse-button
            // selectors return to their starting entries.
            ComboBox_ProfileNumber.SelectedIndex = 0;  //給假值
            ComboBox_Profile.SelectedIndex = 0;  //給假值
            RatioButton_ButtonSetting0.IsChecked = true;  //Reset ButtonSetting

            ComboBox_ActionsSelector.SelectedIndex = 1;
            ComboBox_MouseButtonSelector.SelectedIndex = 0;
        }
        #endregion

        #region Rename Function;
        /// <summary>
        /// Starts editing the profile name: changes the button to its save style, shifts the text
        /// box 630 px left over the combo, shows the disabling overlays and locks macro rename and
        /// recording. Focusing the box triggers TextBox_Rename_GotFocus, which fills in the current
        /// name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630f, 0f, 0f, 0f);

            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;  //未Apply前, bottomline為灰色

            this.Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Starts editing the macro name in the same way, hiding the macro editor button and
        /// locking profile rename and recording until the edit is committed.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            GM50_Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;

            BottomLine.Visibility = Visibility.Visible;  //未Apply前, bottomline為灰色
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Commits a profile rename and restores the controls locked by Button_Rename_Checked.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");

            Border_Disable.Visibility = Visibility.Hidden;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;  //未Apply前, bottomline為灰色

            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Hidden;

            // A blank or whitespace-only name falls back to the default, for example the default
            // text + " 2" when the second profile is selected.
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
                TextBox_Rename.Text = (this.TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();

            // The index is saved first because setting ItemsSource to null below clears the
            // selection.
            int indexTemp = ComboBox_Profile.SelectedIndex;
            DirectoryDetect();
            // Writes the name as the first line of the selected profile's file, the same line that
            // ReloadData reads back.
            using (FileStream FIRenameTo3 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
            {
                using (StreamWriter swRenameTo3 = new StreamWriter(FIRenameTo3)) {
                    swRenameTo3.WriteLine(TextBox_Rename.Text);
                }

            }

            // ListData is rebound around the change so the combo shows the new name, and then the
            // saved selection is restored.
            this.ComboBox_Profile.ItemsSource = null;
            ListData[indexTemp].Value = TextBox_Rename.Text;
            this.ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = indexTemp;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Commits a macro rename, saves all macro names and refreshes the button label if the
        /// current button is using this macro.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");

            GM50_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;  //未Apply前, bottomline為灰色

            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;

            // A blank name falls back to "Macro_" plus the 1-based slot, for example "Macro_4" for
            // index 3.
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();

            DirectoryDetect();
            int indexTemp = ComboBox_MacroStitch.SelectedIndex;
            string write = "";
            List_MacroName[indexTemp] = TextBox_RenameMacro.Text;

            // Joins every macro name with commas, so names A, B and C give "A,B,C".
            for (int i = 0; i < List_MacroName.Length; i++){
                if (i == 0)
                    write = List_MacroName[i];
                else
                    write = write + "," + List_MacroName[i];
            }

            // All macro names are stored as one line in the model's _Macro file.
            using (FileStream FIRenameTo4 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Macro", FileMode.OpenOrCreate))
            {
                using (StreamWriter swRenameTo4 = new StreamWriter(FIRenameTo4)) {
                    swRenameTo4.WriteLine(write);
                }
            }

            // bRename is raised only while the combo item is replaced and reselected.
            DataCenter._MainWindow.Device_Mouse_GM6070.bRename = true;
            this.ComboBox_MacroStitch.Items[indexTemp] = TextBox_RenameMacro.Text;
            this.ComboBox_MacroStitch.SelectedIndex = indexTemp;
            DataCenter._MainWindow.Device_Mouse_GM6070.bRename = false;


            #region ButtonSetting
            // Reads the byte at 60 + 6 × ButtonNumber (index 78 for button 3). When it equals 20,
            // the label of that button's radio button is refreshed. Button numbers 0 to 7 are
            // handled; any other number changes nothing.
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] == 20)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 0)
                    ButtonSetting_ChangeButtonString(0, ref this.RatioButton_ButtonSetting0);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 1)
                    ButtonSetting_ChangeButtonString(1, ref this.RatioButton_ButtonSetting1);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 2)
                    ButtonSetting_ChangeButtonString(2, ref this.RatioButton_ButtonSetting2);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 3)
                    ButtonSetting_ChangeButtonString(3, ref this.RatioButton_ButtonSetting3);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 4)
                    ButtonSetting_ChangeButtonString(4, ref this.RatioButton_ButtonSetting4);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 5)
                    ButtonSetting_ChangeButtonString(5, ref this.RatioButton_ButtonSetting5);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 6)
                    ButtonSetting_ChangeButtonString(6, ref this.RatioButton_ButtonSetting6);
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 7)
                    ButtonSetting_ChangeButtonString(7, ref this.RatioButton_ButtonSetting7);
            }
            #endregion

            Border_Caret.Visibility = Visibility.Hidden;
            
        }

        /// <summary>
        /// Losing focus only hides whichever rename box is open, checking the macro box first; the
        /// name is saved only by the Unchecked handlers or by Enter and Tab.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                TextBox_RenameMacro.Visibility = Visibility.Hidden;
            else if(TextBox_Rename.Visibility == Visibility.Visible)
                TextBox_Rename.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Fills the open box with the current name and selects all of it, so typing replaces the
        /// old name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible) {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.SelectedValue.ToString();
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible) {
                TextBox_Rename.Text = ComboBox_Profile.Text;
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
            }
            
        }

        /// <summary>
        /// Enter or Tab commits a rename. Setting the toggles to false runs their Unchecked
        /// handlers when they were checked, and those handlers hide the text box. The branches
        /// below therefore only act on a box that is still visible.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab) {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;

                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;

                    // Same default as the macro Unchecked handler, for example "Macro_2" for index
                    // 1.
                    if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();

                    DirectoryDetect();
                    int indexTemp = ComboBox_MacroStitch.SelectedIndex;
                    string write = "";
                    List_MacroName[indexTemp] = TextBox_RenameMacro.Text;
                    // Builds the same comma-joined line that Button_RenameMacro_Unchecked writes.
                    for (int i = 0; i < List_MacroName.Length; i++){
                        if (i == 0){
                            write = List_MacroName[i];
                        }
                        else{
                            write = write + "," + List_MacroName[i];
                        }
                    }

                    using (FileStream FIRenameTo4 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Macro", FileMode.OpenOrCreate)){
                        using (StreamWriter swRenameTo4 = new StreamWriter(FIRenameTo4)) {
                            swRenameTo4.WriteLine(write);
                        }
                    }

                    DataCenter._MainWindow.Device_Mouse_GM6070.bRename = true;
                    this.ComboBox_MacroStitch.Items[indexTemp] = TextBox_RenameMacro.Text;
                    this.ComboBox_MacroStitch.SelectedIndex = indexTemp;
                    DataCenter._MainWindow.Device_Mouse_GM6070.bRename = false;
                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    // Same fallback, file write and rebind as Button_Rename_Unchecked, with the
                    // index saved before ItemsSource is cleared.
                    if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
                        TextBox_Rename.Text = (this.TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();

                    int indexTemp = ComboBox_Profile.SelectedIndex;
                    DirectoryDetect();
                    using (FileStream FIRenameTo3 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
                    {
                        using (StreamWriter swRenameTo3 = new StreamWriter(FIRenameTo3)) {
                            swRenameTo3.WriteLine(TextBox_Rename.Text);
                        }
                    }

                    this.ComboBox_Profile.ItemsSource = null;
                    ListData[indexTemp].Value = TextBox_Rename.Text;
                    this.ComboBox_Profile.ItemsSource = ListData;
                    ComboBox_Profile.SelectedIndex = indexTemp;
                }

                Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Passes every text change on to ButtonFunction_KBFunc.
        /// </summary>
        private void GiveYouPlay_TextChanged(object sender, TextChangedEventArgs e)
        {
            ButtonFunction_KBFunc();
        }

        #endregion

        #region Command, 6070的停用Command UI.

        /// <summary>
        /// Passes the multimedia selection on to ButtonFunction_Multimedia.
        /// </summary>
        private void ComboBox_MultimediaSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Multimedia();
        }

        #endregion

        #region Profile

        /// <summary>
        /// Passes profile-number changes on to ButtonFunction_Profile.
        /// </summary>
        void ComboBox_ProfileNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Profile();
        }

        #endregion

        #region DPI

        /// <summary>
        /// Passes DPI selection changes on to ButtonFunction_DPI.
        /// </summary>
        void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_DPI();
        }

        #endregion

        #region Button

        #region Macro

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pauses the UI thread for 200 ms on every selection change.
            Thread.Sleep(200);                   
        }
        /// <summary>
        /// Scrolls sss by the wheel delta; a delta of +120 lowers the vertical offset by 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double movespeed = ((MouseWheelEventArgs)e).Delta;
            double offsetcurrent = this.sss.VerticalOffset;
            this.sss.ScrollToVerticalOffset(offsetcurrent - movespeed);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH run even after the list view
            // has already handled the wheel event.
            this.sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Items from index 7 on are scrolled so the selection stays visible, assuming 72-pixel
            // rows; for example, index 9 scrolls to (9 - 7) × 72 = 144.
            if (ListView_MacroSetting.SelectedIndex >= 7)            
                this.sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);            
        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The "ms" label is shown in the selected style only while assigned-delay mode is
            // active.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        #endregion

        #region DPI Setting
        /// <summary>
        /// The button's Tag holds the panel state: "1" opens the DPI panel and stores "2", and any
        /// other value hides it and stores "1".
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
        #endregion

        #endregion

    }
}
