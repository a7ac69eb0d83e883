/*
 * Edits the eight button assignments of the GM6070 mouse profile and shows them in the UI. Each
 * button owns a six-byte slot at offset 60 + 6 × button number, so the slots span bytes 60 to 107.
 * The byte at the start of a slot selects the function type, and the bytes after it carry its
 * parameters. The ButtonFunction_ methods write the current tab's choice into ProfileData_Temp for
 * the button in Device_Mouse_GM6070.ButtonNumber. CheckButtonL then either commits the staged
 * bytes to ProfileData or rolls them back, depending on whether some button is still left-click. A
 * low-level keyboard hook is installed only while the keyboard tab is selected, and it is removed
 * when another tab is chosen.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using System.IO;
using System.Diagnostics;
using static System.Windows.Forms.DataFormats;
using System.Windows.Forms;
using RawInput_dll;
using Keyboard = System.Windows.Input.Keyboard;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using UserControl = System.Windows.Controls.UserControl;
using RadioButton = System.Windows.Controls.RadioButton;

namespace UC_Gaming_Gear
{
    public partial class UC_GM6070 : UserControl
    {

        /// <summary>
        /// Runs when a button radio is picked. The new button becomes current only if the staged
        /// assignments still leave some button as left-click. Otherwise the radio selection snaps
        /// back to the button that was current before.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // CheckButtonL also does the commit or the rollback. On true it has already copied
            // ProfileData_Temp into ProfileData. On false it has copied ProfileData back into
            // ProfileData_Temp and shown the warning.
            if (CheckButtonL())
            {
                // The radio index does not map to the shape names in order. Radios 3 to 7
                // highlight _5, _4, _7, _6 and _8. Keep these pairings the same here and in the
                // rollback branch below.
                if(RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _7.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 5;
                }
                else if (RatioButton_ButtonSetting6.IsChecked == true)
                {
                    _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 6;
                }
                else if (RatioButton_ButtonSetting7.IsChecked == true)
                {
                    _8.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 7;
                }
            
                // ButtonNumber changes only after the commit. Every ButtonFunction_ method indexes
                // ProfileData_Temp through it, so from here on they write into the newly chosen
                // button's slot.
                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber;

                // Macro panels belong to the previously edited button, so they are hidden before
                // the UI is reloaded from the profile for the new button.
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                MacroSettingBorder.Visibility = Visibility.Hidden;
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
            }
            else
            {
                // ButtonNumber still holds the previously accepted button here, because it is
                // updated only in the branch above. The matching radio is re-checked from it. If
                // ButtonNumber lies outside 0 to 7, no radio is re-checked and Temp_ButtonNumber
                // keeps its old value.
                if(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _7.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 6)
                {
                    RatioButton_ButtonSetting6.IsChecked = true;
                    _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 6;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber == 7)
                {
                    RatioButton_ButtonSetting7.IsChecked = true;
                    _8.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber = 7;
                }
                // Both numbers are kept equal after a rollback, so later code sees a single
                // current button.
                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM6070.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Switches the visible editor panel to match the chosen function type, and writes the
        /// matching default bytes for the current button into ProfileData_Temp. The keyboard hook
        /// is tied to index 2.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every panel is hidden first so that at most one stays visible afterwards. Indexes 0
            // (default) and 7 (disable) show no panel at all.
            Canvas_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            Canvas_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_KBFunc.Visibility = Visibility.Hidden;
            Canvas_Multimedia.Visibility = Visibility.Hidden;
            Canvas_Profile.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            Canvas_DPI.Visibility = Visibility.Hidden;

            Button_RenameMacro.Visibility = Visibility.Hidden;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                //預設值tab
                case 0:                 
                    // Restores the factory slot bytes for the current button. This goes into
                    // ProfileData_Temp only; it is not committed yet.
                    ButtonFunction_Default();
                    break;
                //滑鼠功能tab
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_MouseButtons();
                    break;
                //鍵盤功能tab
                case 2:
                    Canvas_KBFunc.Visibility = Visibility.Visible;
                    // No slot bytes are written for this tab here. ButtonFunction_KBFunc writes
                    // them later from HookHandle.GM6070HIDCode.
                    GiveYouPlay.Focus();
                    break;
                //多媒體tab
                case 3:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                //切換設定檔tab
                case 4:
                    Canvas_Profile.Visibility = Visibility.Visible;
                    // Both profile combos get a selection before ButtonFunction_Profile reads
                    // them. An index of -1 would be cast to byte 255 as the profile number, or
                    // would leave the slot type at 0.
                    if (ComboBox_ProfileSelector.SelectedIndex == -1)
                        ComboBox_ProfileSelector.SelectedIndex = 0;
                    if (ComboBox_ProfileNumber.SelectedIndex == -1)
                        ComboBox_ProfileNumber.SelectedIndex = 0;
                    ButtonFunction_Profile();
                    break;
                //DPI調整tab
                case 5:
                    Canvas_DPI.Visibility = Visibility.Visible;                  
                    ButtonFunction_DPI();
                    break;
                //巨集tab
                case 6:
                    Button_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_Macro.Visibility = Visibility.Visible;
                    // The macro combo is given a default selection. The macro slot is written only
                    // when bSelf is false.
                    if (ComboBox_MacroStitch.SelectedIndex == -1)
                        ComboBox_MacroStitch.SelectedIndex = 0;
                    if (bSelf == false)
                        ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
                    break;                
                //關閉tab
                case 7:
                    ButtonFunction_Disable();
                    break;
            }

            // The hook runs only while the keyboard tab is active. A handle of 0 means that no
            // hook is installed, so EndKBHook is called only when there is something to release.
            if (ComboBox_ActionsSelector.SelectedIndex == 2)
            {
                StartKBHook();
            }
            else
            {
                if (HookHandle.m_KbdHookHandle != 0)
                {
                    EndKBHook();
                }
            }
        }

        #region 鉤子

        /// <summary>
        /// 啟動符合條件的鉤子
        /// </summary>
        private void StartKBHook()
        {
            // The process and module objects are disposed once the module name has been read. The
            // hook itself does not depend on them.
            using (Process currentProgress = Process.GetCurrentProcess())
            {
                using (ProcessModule currentModule = currentProgress.MainModule)
                {
                    // The delegate is stored in a field, so it stays referenced for as long as
                    // native code may call it. A delegate held only by the unmanaged hook could be
                    // garbage collected.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(GM6070_KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 receives keyboard input for all threads on
                    // the desktop. If installation fails, SetWindowsHookEx returns 0, and
                    // m_KbdHookHandle then reads as "no hook".
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(currentModule.ModuleName), 0);
                }
            }
        }

        /// <summary>
        /// 終止鉤子
        /// </summary>
        private void EndKBHook()
        {
            //釋放鉤子
            HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
            // Resetting the handle to 0 marks the hook as released for the check in
            // ComboBox_ActionsSelector_SelectionChanged.
            HookHandle.m_KbdHookHandle = 0;
        }
        #endregion

        /// <summary>
        /// Index 0 switches to a fixed profile, so the profile number combo is shown only for that
        /// index. Indexes 1 and 2 cycle through profiles and need no number.
        /// </summary>
        private void ComboBox_ProfileSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {         
            switch (ComboBox_ProfileSelector.SelectedIndex)
            {
                //編號切換
                case 0:
                    ComboBox_ProfileNumber.Visibility = Visibility.Visible;
                    break;

                //設定檔加
                case 1:
                //設定檔減
                case 2:
                    ComboBox_ProfileNumber.Visibility = Visibility.Hidden;
                    break;
            }
            // The slot is rewritten after every selector change, so ProfileData_Temp always
            // matches what the panel shows.
            ButtonFunction_Profile();
        }
        /// <summary>
        /// 更新Button的顯示文字
        /// </summary>
        /// <param name="ButtonNumber"></param>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            string String = "";

            // Byte 0 of the slot is the function type. For button 1 it is read at 60 + 6 = 66, and
            // its parameters follow at 67 and later.
            switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber)])
            {
                //滾輪上下
                case 0:
                    // A parameter of 0 means scroll up. Any other value is labelled scroll down.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 1] == 0)
                        String = this.TryFindResource("T_String_ScrollUp") as string;
                    else
                        String = this.TryFindResource("T_String_ScrollDown") as string;
                    break;

                //滑鼠按鍵功能
                case 1:
                    // The parameter is one of the mouse button values written by
                    // ButtonFunction_MouseButtons. The value 3, and any value not listed, leaves
                    // the text after the slash empty.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 1])
                    {
                        case 3:
                            break;
                        //左鍵
                        case 1:
                            String = this.TryFindResource("T_String_ButtonL") as string;
                            break;
                        //右鍵
                        case 2:
                            String = this.TryFindResource("T_String_ButtonR") as string;
                            break;
                        //中鍵
                        case 4:
                            String = this.TryFindResource("T_String_ButtonM") as string;
                            break;
                        //前進鍵
                        case 16:
                            String = this.TryFindResource("T_String_Forward") as string;
                            break;
                        //後退鍵
                        case 8:
                            String = this.TryFindResource("T_String_Backward") as string;
                            break;
                    }
                    break;

                //熱鍵
                case 2:                                                         
                    // A hotkey keeps its HID key code in the third slot byte (+2), not in +1.
                    // ButtonFunction_KBFunc writes it there.
                    String = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 2]);                    
                    break;

                //多媒體按鍵
                case 3:
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 1])
                    {
                        //靜音
                        case 226:
                            String = this.TryFindResource("T_String_Mute") as string;
                            break;
                        //音量+
                        case 233:
                            String = this.TryFindResource("T_String_VolumeUp") as string;
                            break;
                        //音量-
                        case 234:
                            String = this.TryFindResource("T_String_VolumeDown") as string;
                            break;
                        //撥放/停止
                        case 205:
                            String = this.TryFindResource("T_String_PlayPause") as string;
                            break;
                        //下一曲
                        case 181:
                            String = this.TryFindResource("T_String_NextTrack") as string;
                            break;
                        //上一曲
                        case 182:
                            String = this.TryFindResource("T_String_PreTrack") as string;
                            break;
                    }
                    break;

                //DPI↑
                case 9:
                    String = this.TryFindResource("T_String_DPIlevelPlus") as string;
                    break;

                //DPI↓
                case 10:
                    String = this.TryFindResource("T_String_DPIlevelMinus") as string;
                    break;

                //DPI循環+
                case 11:
                    String = this.TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;

                //DPI循環-
                case 12:
                    String = this.TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;

                //DPI多段式
                case 22:
                    // The raw parameter byte is appended as a number after the DPI prefix, with no
                    // lookup.
                    String = (this.TryFindResource("T_String_DPI_") as string) + DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 1];
                    break;

                //設定檔
                case 23:
                    // The stored profile number starts at 0 and is shown starting at 1. A stored
                    // value of 2 shows as "<Profile_> 3".
                    String = (this.TryFindResource("T_String_Profile_") as string) + " " + (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + (6 * ButtonNumber) + 1] + 1);
                    break;
                    
                //設定檔+
                case 24:
                    String = this.TryFindResource("T_String_CycleProfileSwitchPlus") as string;
                    break;
                //設定檔-
                case 25:
                    String = this.TryFindResource("T_String_CycleProfileSwitchMinus") as string;
                    break;

                //巨集
                case 20:
                    // The per-profile macro list file sits under GearPath\MouseType\, and its name
                    // ends in the current profile value. When the file exists, its first line
                    // replaces the entries of ButtonMacroList.
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile))
                    {
                        using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile))
                        {
                            string[] TempData = reader.ReadLine().Split(',');
                            // The final comma-separated field is skipped. For example, "2,1,3,"
                            // splits into four fields and the three numbers are copied.
                            // Convert.ToByte throws on a field that is not a number from 0 to 255.
                            for (int i = 0; i < TempData.Length - 1; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] = Convert.ToByte(TempData[i]);
                            }
                            reader.Close();
                        }
                    }
                    else
                    {
                        // Without a list file, this button falls back to macro 1.
                        DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] = 1;
                    }
                    // Macro numbers start at 1, so entry n names macro n in List_MacroName[n - 1].
                    // An empty name falls back to the number itself. A stored 0 is shown as macro
                    // 1.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] > 0)
                    {
                        if (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1] != "")
                        {
                            String = (this.TryFindResource("T_String_Macro") as string) + "_" + List_MacroName[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1];
                        }
                        else
                        {
                            String = (this.TryFindResource("T_String_Macro") as string) + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber].ToString();
                        }
                    }
                    else
                    {
                        String = (this.TryFindResource("T_String_Macro") as string) + "_1";
                    }
                    break;

                //停用
                case 255:
                    String = this.TryFindResource("T_String_Disable") as string;
                    break;                
                // These type codes are recognised but get no label, so only the button number and
                // the slash appear.
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 21:
                    break;
            }
            // The final label has the form "<Button_> n / <text>", where n is ButtonNumber + 1, so
            // button 0 is shown as 1.
            button.Content = (this.TryFindResource("T_String_Button_") as string) + " " + (ButtonNumber + 1) + " / " + String;
        }

        /// <summary>
        /// 更新UI Button顯示文字
        /// </summary>
        private void UIButtonStringChange()
        {
            // Relabels all eight radios from ProfileData. Call it after a commit so the labels
            // follow the new bytes.
            ButtonSetting_ChangeButtonString(0, ref this.RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref this.RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref this.RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref this.RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref this.RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref this.RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref this.RatioButton_ButtonSetting6);
            ButtonSetting_ChangeButtonString(7, ref this.RatioButton_ButtonSetting7);
        }

        /// <summary>
        /// 按鍵設定是否包含左鍵
        /// </summary>
        /// <returns></returns>
        private bool CheckButtonL()
        {
            // Counts the buttons whose staged slot is not type 1 with parameter 1. Those are the
            // values ButtonFunction_MouseButtons writes for selector index 0. Each check looks at
            // bytes 60 + 6k and 61 + 6k.
            int a = 0;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[61] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[66] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[67] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[72] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[73] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[78] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[79] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[84] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[85] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[90] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[91] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[96] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[97] != 1))
                a = a + 1;
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[102] != 1)
                || (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[103] != 1))
                a = a + 1;

            // A count of 8 means that no button would remain left-click. The change is refused,
            // and the UI is pointed back to the mouse tab with its first entry selected.
            if (a == 8)
            {
                Button_RenameMacro.Visibility = Visibility.Hidden;
                DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_NeedbuttonL") as string);
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // The combo selections move before the restore loop below. Whatever
                // ProfileData_Temp holds afterwards is replaced by the committed bytes.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                // Bytes 0 to 190 are copied back, which undoes every staged change, not only the
                // button slots.
                for (int i = 0; i < 191 ; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
                }
                return false;
            }
            else
            {
                // Commits the same 191 bytes from the staging copy into ProfileData, which the
                // labels and the rest of the UI then read.
                for (int i = 0; i < 191; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i];
                }
                return true;
            }
        }

       
		/// <summary>
		/// 按鍵為預設值
		/// </summary>
		private void ButtonFunction_Default()
        {
            // Only the leading bytes of the current slot are reset. The remaining parameter bytes
            // keep whatever was staged before. A ButtonNumber outside 0 to 7 writes nothing.
            switch(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60] = 1; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[61] = 1;
					break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[66] = 1; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[67] = 2;
					break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[72] = 1; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[73] = 4;
					break;
                case 3:
                    // Type 255 is the code that ButtonSetting_ChangeButtonString labels as
                    // disabled. Buttons 3 and 4 also keep a second byte here.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[78] = 255; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[79] = 8;
					break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[84] = 255; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[85] = 16;
					break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[90] = 1; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[91] = 8; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[92] = 104;
					break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[96] = 1; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[97] = 16; DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[98] = 105;
					break;
                case 7:
                    // Only the type byte is written for button 7. ButtonSetting_ChangeButtonString
                    // labels type 11 as the cycle DPI plus function.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[102] = 11;
					break;                
            }

        }

        /// <summary>
        /// 按鍵為滑鼠功能
        /// </summary>
        private void ButtonFunction_MouseButtons()
        {
            // The zero defaults match the scroll-up encoding. A selector index with no case, such
            // as -1, therefore stores scroll up.
            byte[] FuncData = new byte[2] { 0, 0 };
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    FuncData[0] = 1;
                    FuncData[1] = 1;
                    break;
                case 1:
                    FuncData[0] = 1;
                    FuncData[1] = 2;
                    break;
                case 2:
                    FuncData[0] = 1;
                    FuncData[1] = 4;
                    break;
                case 3:
                    FuncData[0] = 1;
                    FuncData[1] = 16;
                    break;
                case 4:
                    FuncData[0] = 1;
                    FuncData[1] = 8;
                    break;
                //scroll up
                case 5:
                    FuncData[0] = 0;
                    FuncData[1] = 0;
                    break;
                //scroll down
                case 6:
                    FuncData[0] = 0;
                    FuncData[1] = 1;
                    break;
            }
            // Writes all six bytes of the current slot, and the parameter bytes after the first
            // two are cleared. For ButtonNumber 3, the slot covers bytes 78 to 83.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = FuncData[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = FuncData[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }

        /// <summary>
        /// 按鍵為單一按鍵
        /// </summary>
        private void ButtonFunction_KBFunc()
        {
            // Type 2 with the key code in the third byte is the layout that
            // ButtonSetting_ChangeButtonString reads back as a hotkey name.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = 2;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = 0;
            // Convert.ToByte throws instead of truncating when the HID code lies outside 0 to 255.
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = Convert.ToByte(HookHandle.GM6070HIDCode);
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }

        /// <summary>
        /// 按鍵為多媒體
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            // Without a selection, the slot becomes all zeros, which reads back as scroll up.
            byte[] FuncData = new byte[3] { 0, 0, 0 };
            switch (ComboBox_MultimediaSelector.SelectedIndex)
            {
                case 0:
                    FuncData[0] = 3; FuncData[1] = 226; FuncData[2] = 0;
                    break;
                case 1:
                    FuncData[0] = 3; FuncData[1] = 233; FuncData[2] = 0;
                    break;
                case 2:
                    FuncData[0] = 3; FuncData[1] = 234; FuncData[2] = 0;
                    break;
                case 3:
                    FuncData[0] = 3; FuncData[1] = 205; FuncData[2] = 0;
                    break;
                case 4:
                    FuncData[0] = 3; FuncData[1] = 181; FuncData[2] = 0;
                    break;
                case 5:
                    FuncData[0] = 3; FuncData[1] = 182; FuncData[2] = 0;
                    break;
            }
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = FuncData[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = FuncData[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = FuncData[2];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }

        /// <summary>
        /// 按鍵為設定檔
        /// </summary>
        private void ButtonFunction_Profile()
        {
            byte[] FuncData = new byte[2] { 0, 0 };
            switch (ComboBox_ProfileSelector.SelectedIndex)
            {
                case 0:
                    // Profile numbers start at 0 and come straight from the combo index. An index
                    // of -1 would be stored as 255.
                    FuncData[0] = 23; FuncData[1] = (byte)ComboBox_ProfileNumber.SelectedIndex;
                    break;
                case 1:
                    FuncData[0] = 24;
                    break;
                case 2:
                    FuncData[0] = 25;
                    break;
            }
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = FuncData[0];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = FuncData[1];
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }

        /// <summary>
        /// 按鍵為DPI
        /// </summary>
        private void ButtonFunction_DPI()
        {
            // An index other than 0 or 1 leaves the type byte unchanged, but its parameter bytes
            // are still cleared below.
            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = 11;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = 12;
                    break;
            }
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }
     
    }

    
}
