/*
 * Records mouse and keyboard macros for the device control and handles a few related input and
 * device actions. Checking CheckBox_MacroRecord loads a scan-code table for the current input
 * language and installs global low-level keyboard and mouse hooks. Each hook callback writes the
 * step's text, direction and HID code into shared static fields on HookHandle, then calls
 * ShowMacroList. ShowMacroList turns that pending state into one entry in Mouse_MacroAllStepList
 * and Mouse_myStringLists, and ends recording by unchecking the box once the device's maximum step
 * count is reached. Unchecking removes both hooks and re-enables the editing controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalleRix;

namespace UC_Gaming_Gear
{
        public partial class UC_VERSA300Elite_MLG : UserControl
    {
                /// <summary>
                /// Keeps the assigned delay text between 0 and 16000. Setting Text re-enters this
                /// handler with the corrected value; for example "20000" becomes "16000", which
                /// then passes. Empty text becomes "0".
                /// </summary>
                private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else
                {
                    // Convert.ToInt32 throws on text that is not a whole number or does not fit an
                    // int, such as "99999999999". The catch below logs that input and resets the
                    // box to "0".
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                    {
                        TextBox_AssignDelayTime.Text = "16000";
                    }
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }
        /// <summary>
        /// Any caret or selection change in a hooked text box is passed to ChangeCaretPos.
        /// </summary>
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Cancels every key except the top-row digits, the numpad digits, Back, Delete, Left and
        /// Right. Marking the event handled stops WPF from delivering the key to the text box.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }

            // The && operators bind before ||, so bPressShift alone is enough to block a key.
            // Otherwise a key is blocked only if it is neither digit range, its IME-processed key
            // is not a numpad digit, and it is not one of the four editing keys.
            if (bPressShift || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)) && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right))
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Second filter at the text-input level: a composed string containing any non-digit
            // character is rejected as a whole.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Low-level mouse hook callback, active only between CheckBox_MacroRecord_Checked and
        /// Unchecked. Each handled button message sets the pending step fields on HookHandle, then
        /// ShowMacroList decides whether a step is added. Unlike the keyboard hook, nCode is not
        /// checked here.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case 513:
                    // Left-button events over the record checkbox are skipped. The click that
                    // unchecks it to stop recording therefore does not become a step.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        // 176, 177 and 178 are the device HID codes stored with left, right and
                        // middle button steps respectively.
                        HookHandle.VERSA300EliteHIDCode = 176;
                        break;
                    }
                    break;

                case 516:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 177;
                    break;

                case 519:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 178;
                    break;

                case 514:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA300EliteHIDCode = 176;
                        break;
                    }
                    break;

                case 517:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 177;
                    break;

                case 520:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 178;
                    break;

                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 523:
                    // SetXButtonStep reads which side button fired from lParam. It may not set
                    // Mouse_showString, so whether a step follows depends on
                    // HookHandle.RecordXButtonStep.
                    SetXButtonStep(lParam, true);
                    break;

                case 524:
                    SetXButtonStep(lParam, false);
                    break;
            }

            // Runs only when a button case marked a step as pending. It syncs the limit and
            // carries the keyboard hook's last press or release code into the temp fields.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MaxMacroNumber;

                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

                // Mouse_PressCount is maintained only by the keyboard hook. When no key is counted
                // as held, all four key-tracking fields are reset to 0.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Low-level keyboard hook callback. It converts each key press or release into
        /// Mouse_keyString plus a device HID code and marks a step pending through
        /// Mouse_showString. Negative nCode values are passed over without recording.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode < 0)
            {
                return 0;
            }
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // Reads the flags word at offset 8 of the low-level keyboard hook structure. Bit 0 is
            // the extended-key flag, which separates keys such as the arrows and the navigation
            // block from numpad keys that share their scan codes.
            int num = Marshal.ReadInt32(lParam, 8);
            bool flag = (num & 1) == 1;
            int scanCode = keyboardHookStruct.scanCode;
            int vkCode = keyboardHookStruct.vkCode;

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                // Mouse_KeyPress keeps the last pressed virtual-key code. The mouse hook copies it
                // into Mouse_tempKeyPress.
                HookHandle.Mouse_KeyPress = vkCode;
                if (vkCode != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_Buttondown = HookHandle.Mouse_isdown;

                    // Auto-repeat sends repeated key-down messages for a held key. Comparing with
                    // Mouse_tempKeyPress records only the first one and counts it once in
                    // Mouse_PressCount.
                    if (HookHandle.Mouse_tempKeyPress != vkCode)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                        HookHandle.Mouse_tempKeyPress = vkCode;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = vkCode;
                if (vkCode != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_Buttondown = HookHandle.Mouse_isdown;
                    // Every release decrements Mouse_PressCount and is always shown. Clearing
                    // Mouse_tempKeyPress lets the next press of the same key be recorded again.
                    HookHandle.Mouse_PressCount--;
                    HookHandle.Mouse_showString = true;

                    if (HookHandle.Mouse_tempKeyPress == vkCode)
                    {
                        HookHandle.Mouse_tempKeyPress = 0;
                    }
                }
            }
            // Picks the step's name and HID code. Pause, Num Lock and Scroll Lock are matched by
            // virtual-key code first, then extended keys by scan code, then non-extended numpad
            // scan codes. Anything left falls back to the Scan2Hid table.
            if (HookHandle.Mouse_showString)
            {
                bool hasSetFlag = false;

                if (vkCode == 19)  // 0x13
                {
                    SetKeyMacro("Pause", 0x48);
                    hasSetFlag = true;
                }
                else if (vkCode == 0x90) // 0x90
                {
                    SetKeyMacro("Num Lock", 0x53);
                    hasSetFlag = true;
                }
                else if (vkCode == 0x91) // 0x91
                {
                    SetKeyMacro("Scroll Lock", 0x47);
                    hasSetFlag = true;
                }                    
                else if (flag)
                {
                    // Only reached with the extended flag set. For example, scan code 0x48 with
                    // the flag becomes "Up" with code 0x52, while the same scan code without the
                    // flag reaches the numpad branch and becomes "Num 8" with code 0x60.
                    switch (scanCode)
                    {
                        case 0x48: SetKeyMacro("Up", 0x52); hasSetFlag = true; break;
                        case 0x50: SetKeyMacro("Down", 0x51); hasSetFlag = true; break;
                        case 0x4B: SetKeyMacro("Left", 0x50); hasSetFlag = true; break;
                        case 0x4D: SetKeyMacro("Right", 0x4F); hasSetFlag = true; break;                            
                        case 0x52: SetKeyMacro("Insert", 0x49); hasSetFlag = true; break;
                        case 0x47: SetKeyMacro("Home", 0x4A); hasSetFlag = true; break;
                        case 0x49: SetKeyMacro("PgUp", 0x4B); hasSetFlag = true; break;
                        case 0x53: SetKeyMacro("Delete", 0x4C); hasSetFlag = true; break;
                        case 0x4F: SetKeyMacro("End", 0x4D); hasSetFlag = true; break;
                        case 0x51: SetKeyMacro("PgDn", 0x4E); hasSetFlag = true; break;
                        case 0x37: SetKeyMacro("PrtSc", 0x46); hasSetFlag = true; break;
                        case 0x35: SetKeyMacro("Num /", 0x54); hasSetFlag = true; break;
                        case 0x1C: SetKeyMacro("Num Enter", 0x58); hasSetFlag = true; break;
                        case 0x1D: SetKeyMacro("Right Ctrl", 0xE4); hasSetFlag = true; break;
                        case 0x38: SetKeyMacro("Right Alt", 0xE6); hasSetFlag = true; break;
                    }
                }
                else if (scanCode == 0x01)
                {
                    SetKeyMacro("Esc", 0x29); hasSetFlag = true;
                }
                else if (scanCode == 0x53)
                {
                    SetKeyMacro("Num .", 0x63); hasSetFlag = true;
                }
                else if (scanCode == 0x37)
                {
                    SetKeyMacro("Num *", 0x55); hasSetFlag = true;
                }
                else if (scanCode == 0x4A)
                {
                    SetKeyMacro("Num -", 0x56); hasSetFlag = true;
                }
                else if (scanCode == 0x4E)
                {
                    SetKeyMacro("Num +", 0x57); hasSetFlag = true;
                }
                else if (scanCode == 0x52)
                {
                    SetKeyMacro("Num 0", 0x62); hasSetFlag = true;
                }
                else if (scanCode == 0x4F)
                {
                    SetKeyMacro("Num 1", 0x59); hasSetFlag = true;
                }
                else if (scanCode == 0x50)
                {
                    SetKeyMacro("Num 2", 0x5A); hasSetFlag = true;
                }
                else if (scanCode == 0x51)
                {
                    SetKeyMacro("Num 3", 0x5B); hasSetFlag = true;
                }
                else if (scanCode == 0x4B)
                {
                    SetKeyMacro("Num 4", 0x5C); hasSetFlag = true;
                }
                else if (scanCode == 0x4C)
                {
                    SetKeyMacro("Num 5", 0x5D); hasSetFlag = true;
                }
                else if (scanCode == 0x4D)
                {
                    SetKeyMacro("Num 6", 0x5E); hasSetFlag = true;
                }
                else if (scanCode == 0x47)
                {
                    SetKeyMacro("Num 7", 0x5F); hasSetFlag = true;
                }
                else if (scanCode == 0x48)
                {
                    SetKeyMacro("Num 8", 0x60); hasSetFlag = true;
                }
                else if (scanCode == 0x49)
                {
                    SetKeyMacro("Num 9", 0x61); hasSetFlag = true;
                }

                // Fallback for keys not listed above. The name and HID code come from the Scan2Hid
                // table that CheckBox_MacroRecord_Checked loaded for German, UK or the default
                // layout.
                if (!hasSetFlag)
                {
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(scanCode);
                    HookHandle.VERSA300EliteHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(scanCode);
                }
            }
            // Refreshed on every callback, because ShowMacroList needs the device's current limit
            // even when the mouse hook has not run.
            HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MaxMacroNumber;

            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Appends the key name after the "Press " or "Release " prefix already in Mouse_keyString,
        /// and sets the HID code the next step will store.
        /// </summary>
        private void SetKeyMacro(string name, byte hidCode)
        {
            HookHandle.Mouse_keyString += name;            
            HookHandle.VERSA300EliteHIDCode = hidCode;            
        }

        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            // Passes 179 and 180 as the two side-button codes. HookHandle.VERSA300EliteHIDCode
            // goes by ref, so RecordXButtonStep can write the chosen code straight into the
            // pending state.
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.VERSA300EliteHIDCode, 179, 180);
        }

        /// <summary>
        /// Consumes the pending step if Mouse_showString is set, clearing it first so the step is
        /// added only once. It works out the delay, appends the step, and stops recording when
        /// MaxMacroCount is positive and reached; a limit of 0 disables the stop.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double num = 0.0;
                // The delay is the time since the previous step, because beginTime is reset below
                // for every added step. In record mode the first step always gets 0.
                DataCenter._MainWindow.endTime = DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked.GetValueOrDefault())
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        num = 0.0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        // Milliseconds are floored here and rounded down to a multiple of 10
                        // further below.
                        num = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime)
                            .TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked.GetValueOrDefault())
                {
                    // Empty text only gets fixed here: num stays 0 and Mouse_bFirstKeyRecord stays
                    // set, so the next step is still treated as the first.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        num = 0.0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown)    // 按下终止的指令写入上次按键的延时，抬起终止的指令没有延时
                    {
                        num = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        num = 0.0;
                    }
                }

                DataCenter._MainWindow.beginTime = DateTime.Now;
                // The step is added to the list before its index is read. The index is its
                // position in ListView_MacroSetting's items plus one, which relies on the
                // ItemsSource binding made when recording starts.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(default(int));
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;

                // Drops the last decimal digit of the delay: 1234 ms becomes 1234 − 4 = 1230. The
                // result is then capped at 16000, the same ceiling the assign text box allows.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(num) - Convert.ToInt32(num % 10.0);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }

                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA300EliteHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // Mouse_myStringLists receives four strings per step, in this order: index,
                // instruction, delay and HID code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                // Clearing the reference leaves the step only in Mouse_MacroAllStepList.
                HookHandle.MacroOneStep_Mouse = null;

                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    // Mouse_MacroStop must be set before unchecking. Otherwise
                    // CheckBox_MacroRecord_Unchecked would see recent keyboard input and re-check
                    // the box instead of removing the hooks.
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// Starts recording only when the check came from a non-keyboard device. A
        /// keyboard-triggered check leaves the box checked without hooks or state resets.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                try
                {
                    // The language-specific scan-code table must be loaded before the hooks run,
                    // since KeyboardHookProc resolves unlisted keys through it. A load failure is
                    // logged and recording still starts.
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else if (Inputcheck.IsUKInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
                }
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Clear.IsEnabled = false;
                ProfileModule.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Moves focus off the delay box, so recorded digit keys are not typed into it
                // while the hooks are running.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Resets the shared recording state. Mouse_bFirstKeyRecord makes the first
                // recorded step carry a delay of 0.
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule mainModule = currentProcess.MainModule)
                    {
                        // The delegates are kept in HookHandle fields so they are not
                        // garbage-collected while Windows still holds the callbacks. The module
                        // handle of the current process is passed to SetWindowsHookEx for the two
                        // low-level hooks.
                        HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                        HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                        HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                    }
                }

                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // An uncheck caused by the keyboard during recording is undone, so recorded keystrokes
            // cannot stop recording. Pointer clicks, or the limit path in ShowMacroList that sets
            // Mouse_MacroStop, reach the teardown below.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !HookHandle.Mouse_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Clear.IsEnabled = true;
                ProfileModule.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Both hooks are removed and their handles zeroed. The recorded list is kept for
                // the editing controls that are re-enabled here.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }
        /// <summary>
        /// Enter sends the test box text to the device and clears the box. ReadFeedbackData is set
        /// to false just before the send.
        /// </summary>
        private void TestBox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.send(testBox.Text);
                testBox.Text = "";
            }
        }

        /// <summary>
        /// Shows the loading popup and disables Canvas_PopContent, then runs ApplySensor on a new
        /// thread. A still-running previous sensor thread is aborted first, so only the latest
        /// apply keeps running.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(new ThreadStart(ApplySensor));
                Thread_Sensor.Start();
            }
            else
            {
                if (Thread_Sensor.IsAlive)
                {
                    Thread_Sensor.Abort();
                }
                Thread_Sensor = new Thread(new ThreadStart(ApplySensor));
                Thread_Sensor.Start();
            }
        }
    }        
}
