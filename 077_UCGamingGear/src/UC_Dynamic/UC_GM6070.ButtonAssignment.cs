/*
 * Handles the button-assignment part of a WPF mouse settings control, editing one 6-byte slot per
 * button at offset 60 + 6 × ButtonNumber inside the shared Device_Mouse_GM6070 profile arrays.
 * Eight radio buttons pick which of the eight buttons is being edited, and the actions combo box
 * picks a function category whose ButtonFunction_* writer fills that button's slot in
 * ProfileData_Temp. Before the selected button changes, CheckButtonL copies ProfileData_Temp into
 * ProfileData only if some slot still holds left click; otherwise it restores ProfileData_Temp
 * from ProfileData and keeps the old button selected. Button captions are decoded from
 * ProfileData, and a global low-level keyboard hook is installed only while the keyboard category
 * is selected.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {
        #region ---滑鼠按鍵設定---

        /// <summary>
        /// Switches the edited button only after CheckButtonL has approved the pending edits, then
        /// shows that button's settings. If CheckButtonL refuses, the edits have already been
        /// rolled back, and the radio for the button that was being edited is checked again.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // CheckButtonL also copies ProfileData_Temp into ProfileData or the reverse, so it
            // must run before ButtonNumber changes or the slot data is read.
            if (CheckButtonL() == true)
            {
                // The first checked radio wins. The path element each index highlights is not in
                // numeric order: index 3 uses _5, 4 uses _4, 5 uses _7, 6 uses _6 and 7 uses _8.
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 5;
                }
                else if (RatioButton_ButtonSetting6.IsChecked == true)
                {
                    _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 6;
                }
                else if (RatioButton_ButtonSetting7.IsChecked == true)
                {
                    _8.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 7;
                }

                // ButtonNumber is the slot index that every ButtonFunction_* writer and the label
                // code use. It must hold the new button before the UI is reloaded from the
                // profile.
                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber;
                // Macro editing panels belong to the previous button's state, so they are hidden
                // until the newly loaded data shows them again.
                this.Canvas_MacroSetting.Visibility = System.Windows.Visibility.Hidden;
                this.CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Hidden;
                this.MacroSettingBorder.Visibility = System.Windows.Visibility.Hidden;
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
            }
            else
            {
                // Rollback path. The radio and highlight follow the committed ButtonNumber, so the
                // selection matches the button whose data was kept.
                if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 6)
                {
                    RatioButton_ButtonSetting6.IsChecked = true;
                    _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 6;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 7)
                {
                    RatioButton_ButtonSetting7.IsChecked = true;
                    _8.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 7;
                }
                // For ButtonNumber 0–7 this writes back the same value. For any other value, no
                // branch runs and the older Temp_ButtonNumber is copied in.
                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Shows only the panel for the chosen function category and writes that category's
        /// encoding into the current button's slot in ProfileData_Temp. It also starts or stops the
        /// global keyboard hook so the hook runs only while the keyboard category is chosen.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every category panel and the rename button are hidden first, so exactly one panel,
            // or none, is visible after the switch.
            Canvas_MouseButtons.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Macro.Visibility = System.Windows.Visibility.Hidden;
            Canvas_MouseButtons.Visibility = System.Windows.Visibility.Hidden;
            Canvas_KBFunc.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Multimedia.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Profile.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Macro.Visibility = System.Windows.Visibility.Hidden;
            Canvas_DPI.Visibility = System.Windows.Visibility.Hidden;
            Button_RenameMacro.Visibility = System.Windows.Visibility.Hidden;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0: //Default
                    // Writes the button's factory encoding into ProfileData_Temp and shows no
                    // panel.
                    ButtonFunction_Default();
                    break;
                case 1: //Mouse Buttons
                    Canvas_MouseButtons.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_MouseButtons();
                    break;
                case 2: //KB Func
                    Canvas_KBFunc.Visibility = System.Windows.Visibility.Visible;
                    // No slot bytes are written on this path; the keyboard case only shows its
                    // panel and moves focus.
                    this.GiveYouPlay.Focus();
                    break;
                case 3: //Multimedia
                    Canvas_Multimedia.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 4: //Profile
                    Canvas_Profile.Visibility = System.Windows.Visibility.Visible;
                    // Defaulting both combo boxes to 0 makes ButtonFunction_Profile read real
                    // indices. A ProfileNumber index of -1 would be cast to byte 255.
                    if (ComboBox_ProfileSelector.SelectedIndex == -1) this.ComboBox_ProfileSelector.SelectedIndex = 0;
                    if (ComboBox_ProfileNumber.SelectedIndex == -1) this.ComboBox_ProfileNumber.SelectedIndex = 0;
                    ButtonFunction_Profile();
                    break;
                case 5: //DPI
                    Canvas_DPI.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_DPI();
                    break;
                case 6: //Macro
                    Button_RenameMacro.Visibility = System.Windows.Visibility.Visible;
                    Canvas_Macro.Visibility = System.Windows.Visibility.Visible;                    
                    // The macro slot is written only when bSelf is false. The stitch combo box is
                    // still defaulted to its first entry in either case.
                    if (ComboBox_MacroStitch.SelectedIndex == -1) this.ComboBox_MacroStitch.SelectedIndex = 0;
                    if(!bSelf) ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
                    break;
                case 7: //Disable
                    ButtonFunction_Disable();
                    break;
                default:
                    break;
            }

            // Installed on entering the keyboard category and removed on leaving it. A zero handle
            // means no hook is active.
            if (ComboBox_ActionsSelector.SelectedIndex == 2) //3 / KB Func
            {
                StartKBHook();
            }
            else
            {               
                // Skipping the unhook when the handle is already 0 avoids calling
                // UnhookWindowsHookEx on an empty handle.
                if(HookHandle.m_KbdHookHandle != 0) EndKBHook();
            }
        }

        #region KBHOOK

        /// <summary>
        /// Installs a global low-level keyboard hook that routes every keystroke on the desktop to
        /// GM6070_KeyboardHookProc.
        /// </summary>
        private void StartKBHook()
        {
            using (Process mCurProcess = Process.GetCurrentProcess())
            using (ProcessModule mCurModule = mCurProcess.MainModule)
            {
                // The delegate is kept in a static field because native code holds only a function
                // pointer. A delegate held nowhere else could be garbage-collected while the hook
                // is still installed.
                HookHandle.m_KbdHookProc = new HookHandle.HookProc(GM6070_KeyboardHookProc);
                // WH_KEYBOARD_LL with thread id 0 hooks all threads, and the module handle comes
                // from this process's main module. SetWindowsHookEx returns 0 on failure, which
                // the selector handler treats as "not hooked."
                HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(mCurModule.ModuleName), 0);
            }
        }

        /// <summary>
        /// Removes the hook and clears the stored handle. The selector handler relies on a zero
        /// handle to know no hook remains.
        /// </summary>
        private void EndKBHook()
        {
            HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
            HookHandle.m_KbdHookHandle = 0;
        }

        #endregion

        /// <summary>
        /// Profile index 0 (jump to a specific profile) needs the profile-number combo box; indices
        /// 1 and 2 (cycle up or down) do not, so it is hidden for them. The slot is rewritten on
        /// every change.
        /// </summary>
        private void ComboBox_ProfileSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (ComboBox_ProfileSelector.SelectedIndex)
            {
                case 0:
                    ComboBox_ProfileNumber.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 1:
                case 2:
                    ComboBox_ProfileNumber.Visibility = System.Windows.Visibility.Hidden;
                    break;
                default:
                    break;
            }
            ButtonFunction_Profile();
        }
      
        /// <summary>
        /// Builds the caption "Button_N / action" for one button by decoding byte 0 (type) and byte
        /// 1 (parameter) of its slot in the committed ProfileData, not ProfileData_Temp. Unknown
        /// types or parameters leave the action part empty. For example, ButtonNumber 2 with bytes
        /// [1,4] gives the Button_ string, then "3 / ", then the middle-button string.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(Int32 ButtonNumber, ref RadioButton button)
        {
            string tempstring = "";
            // Slot start: button 0 is at 60 and button 7 at 102, so all eight slots lie in bytes
            // 60–107.
            switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber])
            {
                case 0: //Scroll
                    // A scroll parameter of 0 means up; any other value means down.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 1] == 0)
                        tempstring = this.TryFindResource("T_String_ScrollUp") as string;
                    else
                        tempstring = this.TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 1: //Mouse Buttons
                    // These parameters match the values ButtonFunction_MouseButtons writes: 1
                    // left, 2 right, 4 middle, 16 forward, 8 backward.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 1])
                    {
                        case 1:
                            tempstring = this.TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 2:
                            tempstring = this.TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 4:
                            tempstring = this.TryFindResource("T_String_ButtonM") as string;
                            break;
                        case 16:
                            tempstring = this.TryFindResource("T_String_Forward") as string;
                            break;
                        case 8:
                            tempstring = this.TryFindResource("T_String_Backward") as string;
                            break;
                        default:
                            break;
                    }
                    break;
                case 2: //KB Func                    
                    // Keyboard assignments keep their key code in byte 2, not byte 1, which is why
                    // ButtonFunction_KBFunc zeroes byte 1.
                    tempstring = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 2]);
                    break;
                case 3: //Multimedia
                    // These six codes are the same values ButtonFunction_Multimedia writes (226,
                    // 233, 234, 205, 181, 182), given in hex. Any other code leaves the caption's
                    // action part empty.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 1])
                    {
                        case 0xe2:
                            tempstring = this.TryFindResource("T_String_Mute") as string;
                            break;
                        case 0xe9:
                            tempstring = this.TryFindResource("T_String_VolumeUp") as string;
                            break;
                        case 0xea:
                            tempstring = this.TryFindResource("T_String_VolumeDown") as string;
                            break;
                        case 0xcd:
                            tempstring = this.TryFindResource("T_String_PlayPause") as string;
                            break;
                        case 0xb5:
                            tempstring = this.TryFindResource("T_String_NextTrack") as string;
                            break;
                        case 0xb6:
                            tempstring = this.TryFindResource("T_String_PreTrack") as string;
                            break;
                    }
                    break;
                case 4: //Profile
                    // Type 4 yields an empty action part, so the caption ends with " / ".
                    break;
                case 9: //DPI
                    tempstring = this.TryFindResource("T_String_DPIlevelPlus") as string;
                    break;
                case 10: //DPI
                    tempstring = this.TryFindResource("T_String_DPIlevelMinus") as string;
                    break;
                case 11: //DPI
                    tempstring = this.TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 12: //DPI
                    tempstring = this.TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                case 22: //Bias DPI
                    // The raw parameter byte is appended as it is. For example, 3 produces the
                    // DPI_ string followed by "3".
                    tempstring = (this.TryFindResource("T_String_DPI_") as string) + DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 1].ToString();
                    break;
                case 23: //Profile
                    // The stored profile index is 0-based and shown 1-based. For example, a
                    // parameter of 0 produces the Profile_ string followed by "1", matching the
                    // combo box index ButtonFunction_Profile stores.
                    tempstring = (this.TryFindResource("T_String_Profile_") as string) + (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * ButtonNumber + 1] + 1).ToString();
                    break;
                case 24: //Profile Switch +
                    tempstring = this.TryFindResource("T_String_CycleProfileSwitchPlus") as string;
                    break;
                case 25: //Profile Switch - 
                    tempstring = this.TryFindResource("T_String_CycleProfileSwitchMinus") as string;
                    break;
                case 20: //Macro Setting
                    // The macro list file is per mouse type and per profile. Reading it refreshes
                    // the shared ButtonMacroList for all buttons as a side effect of building one
                    // caption.
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
                        {
                            String line = sr.ReadLine();
                            // The loop stops one field short, so a line ending in a comma works.
                            // For example, "2,1,0," splits into four fields and fills entries 0–2,
                            // while the empty fourth field is never converted.
                            string[] tempstringArray = line.Split(',');
                            for (int i = 0; i < tempstringArray.Length - 1; i++)
                                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] = Convert.ToByte(tempstringArray[i]);
                            sr.Close();
                        }
                    }
                    else
                    {
                        // Without a list file, this button is treated as using macro 1.
                        DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] = 1;
                    }

                    // Macro numbers in ButtonMacroList are 1-based, so entry n is named by
                    // List_MacroName[n - 1]. An empty name falls back to showing the number
                    // itself.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] > 0)
                    {
                        if(List_MacroName[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1] != "")
                            tempstring = (this.TryFindResource("T_String_Macro") as string) + "_" + List_MacroName[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1];
                        else
                            tempstring = (this.TryFindResource("T_String_Macro") as string) + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber].ToString();
                    }
                    else
                    {
                        // An entry of 0 is shown as macro 1, the same as the missing-file case.
                        tempstring = (this.TryFindResource("T_String_Macro") as string) + "_1";
                    }

                    break;
                case 255://Disable
                    tempstring = this.TryFindResource("T_String_Disable") as string;
                    break;
                default:
                    break;
            }

            // The button number is shown 1-based: ButtonNumber 0 appears as "1".
            button.Content = (this.TryFindResource("T_String_Button_") as string) + (ButtonNumber + 1).ToString() + " / " + tempstring;
        }

        /// <summary>
        /// Refreshes all eight captions from ProfileData. Captions therefore reflect only committed
        /// data, so this should run after CheckButtonL has copied ProfileData_Temp over.
        /// </summary>
        private void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
            ButtonSetting_ChangeButtonString(7, ref RatioButton_ButtonSetting7);
        }

        /// <summary>
        /// Counts slots in ProfileData_Temp that are not exactly type 1, parameter 1 (left click).
        /// A count of 8 means no button would left-click, so the pending edits are discarded;
        /// otherwise they are committed to ProfileData. Returns whether the commit happened.
        /// </summary>
        private bool CheckButtonL()
        {
            Int32 check = 0;
            // For example, if only button 0 keeps [1,1], this test fails for it while the other
            // seven each add one, so the count is 7 and the edits pass.
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[61] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[66] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[67] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[72] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[73] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[78] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[79] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[84] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[85] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[90] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[91] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[96] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[97] != 1) check++;
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[102] != 1 || DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[103] != 1) check++;

            // Rejection path: a pop-up message is shown, and the selectors are moved to
            // mouse-button left so the UI offers the fix.
            if (check == 8)
            {
                Button_RenameMacro.Visibility = System.Windows.Visibility.Hidden;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                // These selector changes happen before the rollback copy. Any slot writes their
                // change handlers make to ProfileData_Temp are therefore overwritten by the copy
                // that follows.
                this.ComboBox_ActionsSelector.SelectedIndex = 1;
                this.ComboBox_MouseButtonSelector.SelectedIndex = 0;
                // Bytes 0–190 are restored from ProfileData, covering every slot in 60–107, so the
                // rejected edit leaves no trace.
                for (Int32 i = 0; i < 191; i++) DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
                return false;
            }
            else
            {
                // Commit path: the same 191 bytes flow the other way, so ProfileData becomes what
                // the captions and later reads use.
                for (Int32 i = 0; i < 191; i++) DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i];
                return true;
            }
        }

        /// <summary>
        /// Writes the factory encoding for the current button into ProfileData_Temp. Only the
        /// listed bytes are set; the rest of the slot keeps its previous contents.
        /// </summary>
        private void ButtonFunction_Default()
        {           
            switch (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)
            {
                case 0:
                    // Buttons 0–2 default to left (1), right (2) and middle (4), matching the
                    // mouse-button encodings used elsewhere in this class.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[61] = 1;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[66] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[67] = 2;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[72] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[73] = 4;
                    break;
                case 3:
                    // For buttons 3 and 4, the type byte comes from the WM_INPUT constant, not a
                    // literal.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[78] = WM_INPUT;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[79] = 8;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[84] = WM_INPUT;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[85] = 16;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[90] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[91] = 8;
                    // For buttons 5 and 6, a third byte (104 or 105) is also set in byte 2.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[92] = 104;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[96] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[97] = 16;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[98] = 105;
                    break;
                case 7:
                    // Button 7 sets only byte 0. Type 11 is captioned as cycle DPI up.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[102] = 11;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Encodes the chosen mouse-button or scroll action as type and parameter, then zeroes
        /// bytes 2–5 of the current slot so no keyboard code or other leftover remains.
        /// </summary>
        private void ButtonFunction_MouseButtons()
        {
            Byte[] tempValueBytes = new Byte[2];
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0: //Mouse_BUTTON_L
                    tempValueBytes[0] = 1; tempValueBytes[1] = 1; break;
                case 1: //Mouse_BUTTON_R
                    tempValueBytes[0] = 1; tempValueBytes[1] = 2; break;
                case 2: //Mouse_BUTTON_M
                    tempValueBytes[0] = 1; tempValueBytes[1] = 4; break;
                case 3: //Mouse_BUTTON_Forward
                    tempValueBytes[0] = 1; tempValueBytes[1] = 16; break;
                case 4: //Mouse_BUTTON_Backward
                    tempValueBytes[0] = 1; tempValueBytes[1] = 8; break;
                case 5: //Scroll Up
                    tempValueBytes[0] = 0; tempValueBytes[1] = 0; break;
                case 6: //Scroll Down
                    tempValueBytes[0] = 0; tempValueBytes[1] = 1; break;
                // With no selection (index -1), both bytes stay 0, which the caption code reads as
                // scroll up.
                default: break;
            }
            // The slot index comes from ButtonNumber, so the button must already be selected
            // before this writer runs.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = tempValueBytes[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = tempValueBytes[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;

        }

        /// <summary>
        /// Encodes a keyboard assignment: type 2, parameter 0, and the captured key code from
        /// HookHandle.GM6070HIDCode in byte 2.
        /// </summary>
        private void ButtonFunction_KBFunc()
        {
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = 2;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = 0;
            // Convert.ToByte throws if the captured value doesn't fit in 0–255.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = Convert.ToByte(HookHandle.GM6070HIDCode);
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
        }

        /// <summary>
        /// Encodes a multimedia action as type 3 with a one-byte code in byte 1. The codes line up
        /// by value with the caption decoder's cases: index 0 writes 226, which appears there as
        /// 0xe2 (mute).
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            Byte[] tempValueBytes = new Byte[3];
            switch (ComboBox_MultimediaSelector.SelectedIndex)
            {
                case 0: tempValueBytes[0] = 3; tempValueBytes[1] = 226; tempValueBytes[2] = 0; break;
                case 1: tempValueBytes[0] = 3; tempValueBytes[1] = 233; tempValueBytes[2] = 0; break;
                case 2: tempValueBytes[0] = 3; tempValueBytes[1] = 234; tempValueBytes[2] = 0; break;
                case 3: tempValueBytes[0] = 3; tempValueBytes[1] = 205; tempValueBytes[2] = 0; break;
                case 4: tempValueBytes[0] = 3; tempValueBytes[1] = 181; tempValueBytes[2] = 0; break;
                case 5: tempValueBytes[0] = 3; tempValueBytes[1] = 182; tempValueBytes[2] = 0; break;
                // An unknown index leaves all three bytes 0, which the caption code reads as
                // scroll up.
                default: break;
            }
            // Bytes 3–5 are cleared so nothing from an earlier assignment remains in the slot.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = tempValueBytes[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = tempValueBytes[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = tempValueBytes[2];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
        }

        /// <summary>
        /// Encodes profile switching: type 23 with the target profile's 0-based index, or type 24
        /// or 25 (cycle up or down) with parameter 0.
        /// </summary>
        private void ButtonFunction_Profile()
        {
            Byte[] tempValueBytes = new Byte[2];
            switch (ComboBox_ProfileSelector.SelectedIndex)
            {
                case 0:
                    // The cast turns an unselected index of -1 into 255, which is why the actions
                    // handler defaults this combo box to 0 first.
                    tempValueBytes[0] = 23; tempValueBytes[1] = (Byte)ComboBox_ProfileNumber.SelectedIndex;
                    break;
                case 1:
                    tempValueBytes[0] = 24;
                    break;
                case 2:
                    tempValueBytes[0] = 25;
                    break;
                default: break;
            }
            // Bytes 2–5 are always cleared, whichever profile mode was chosen.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = tempValueBytes[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = tempValueBytes[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
        }

        /// <summary>
        /// Encodes DPI cycling as type 11 (up) or 12 (down), with every other slot byte cleared.
        /// </summary>
        private void ButtonFunction_DPI()
        {
            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = 11;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = 12;
                    break;
                // With no valid selection, the type byte keeps whatever the slot held before,
                // while bytes 1–5 are still zeroed.
                default: break;
            }
            // Bytes 1–5 are cleared so a parameter from an earlier assignment, such as a profile
            // index, doesn't change how this slot is captioned.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
        }
        #endregion
    }
}
