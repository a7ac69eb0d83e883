/*
 * Records and displays macros for the GM51W mouse. ShowMacro decodes the device's stored MacroData
 * rows into list steps. While recording, low-level keyboard and mouse hooks write the current key
 * into shared HookHandle fields and call ShowMacroList to append a timed step. The record checkbox
 * installs and removes the hooks, locks other controls and unchecks itself when the step limit is
 * reached. The delay TextBox handlers keep its text to digits in 0–16000, export writes the macro
 * table to an encrypted text file, and sensor apply runs ApplySensor on a worker thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ApplicationCommands = System.Windows.Input.ApplicationCommands;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Timer = System.Windows.Forms.Timer;

namespace UC_Gaming_Gear
{
    /// <summary>
    ///     UC_GM51W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W_New : UserControl
    {
        //=================================================事件=================================================
        //=================================================事件=================================================

        #region-*-巨集鍵設定-*-

        private void ShowMacro()
        {
            // Picks the key-name table that matches the current input language (German, UK or
            // default), so the names from GetKeyNameFromHid fit the layout. A failure is logged,
            // and decoding goes on with whatever table is already loaded.
            try
            {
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

            // OutLoop ends both loops at the first record whose action byte is neither press nor
            // release, which ends the stored macro.
            var OutLoop = false;
            var Count = 0;

            // Delay holds the delay read from the previous shown record, so the first step always
            // gets 0.
            var Delay = 0;
            // MacroData is read as 30 rows of 40 bytes, each row as ten 4-byte records: code byte,
            // action byte (0x3c press, 0x5c release), then a two-byte delay with the low byte
            // first.
            for (var j = 0; j < 30; j++)
            {
                for (var i = 0; i < 40; i += 4) // 判斷設定檔長度
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 1] != 0x3c && DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 1] != 0x5c)
                    {
                        OutLoop = true;
                        break;
                    }

                    // Code bytes 0 and 0xff add no step and skip the Delay update, so the pending
                    // delay carries over to the next shown step.
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i] == 0 || DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i] == 0xff)
                        continue;
                    // Count gives shown steps a 1-based index with no gaps, even where records
                    // were skipped.
                    HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    HookHandle.GM51WHIDCode = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i];
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 1] == 0x5c)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                        HookHandle.Mouse_isdown = false;
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 1] == 0x3c)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_isdown = true;
                    }

                    HookHandle.MacroOneStep_Mouse._delaytime = Delay;
                    Count++; // 步驟序列加1

                    // Codes 176–180 are the five mouse-button codes that MouseHookProc and
                    // SetXButtonStep record. Any other value is looked up as a keyboard HID code.
                    switch (HookHandle.GM51WHIDCode)
                    {
                        case 176: // Scroll L
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 177: // Scroll R
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 178: // Scroll M
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                            break;
                        case 179: // Backward
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;
                            break;
                        case 180: // Forward
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;
                            break;
                        default: // 鍵盤按鍵
                            HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM51WHIDCode);
                            break;
                    }

                    HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                    HookHandle.MacroOneStep_Mouse.index = Count;
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                    // Dispatcher.Invoke is synchronous, so the lambda reads MacroOneStep_Mouse and
                    // Delay before they are cleared and updated below. Each step adds four strings
                    // to Mouse_myStringLists: index, text, delay and code.
                    Dispatcher.Invoke(() =>
                    {
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(Delay.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                    }); // 加入巨集步驟到Moues_MacroAllStepList
                    // The delay in bytes 2–3 belongs to the next step and is halved. Example:
                    // bytes 0x20 and 0x03 give (32 + 3 × 256) / 2 = 400.
                    Delay = (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 2] + DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[j][i + 3] * 256) / 2;
                    HookHandle.MacroOneStep_Mouse = null;
                }

                if (OutLoop)
                    break;
            }
        }

        /// <summary>
        /// Builds a comma-separated text: the mouse type, GM51WMacroLength, then all 30 × 40
        /// MacroData bytes, each followed by a comma. It writes the text, encrypted with
        /// CryptorEngine, to a chosen .txt file. Cancelling the dialog writes no file, but
        /// GM51WMacroData has still been rebuilt.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            string GM51WData;
            var SaveFile = new Microsoft.Win32.SaveFileDialog();
            SaveFile.FileName = "Macro";
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // This runs between the type prefix and the length, so the GM51WMacroLength and
            // MacroData it leaves behind are what get written.
            GM51W_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroLength + ",";
            for (var i = 0; i < 30; i++)
            for (var j = 0; j < 40; j++)
                DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j] + ",";
            GM51WData = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData;
            SaveFile.DefaultExt = ".txt";
            SaveFile.Filter = "Text documents (.txt)|*.txt";
            if (SaveFile.ShowDialog() == true)
            {
                // Setting Normal attributes first lets a read-only existing file be deleted before
                // the new text is written.
                if (File.Exists(SaveFile.FileName))
                {
                    File.SetAttributes(SaveFile.FileName, FileAttributes.Normal);
                    File.Delete(SaveFile.FileName);
                }

                File.WriteAllText(SaveFile.FileName, CryptorEngine.Encrypt(GM51WData, true));
            }
        }

        /// <summary>
        /// GetTextBoxFocus tracks whether a TextBox is focused. Losing focus also hides the custom
        /// caret border.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        #endregion

        /// <summary>
        /// Clicking into the delay box selects assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Clears the Shift flag set in TextBox_PreviewKeyDown, so digit keys are accepted again
        /// once Shift is up.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = false;
        }

        /// <summary>
        /// Blocks paste, copy and cut, so text can enter only through the key and text filters
        /// below.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut
               ) e.Handled = true;
        }

        /// <summary>
        /// Marks the right-button release as handled, so the TextBox does not act on it.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clamps the delay text to 0–16000. Empty text becomes "0". Text that Convert cannot read
        /// as an Int32 (for example too many digits) throws, is logged with the input and reset to
        /// "0". Each reset raises TextChanged again, but the new text is in range, so it stops
        /// there.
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
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000) TextBox_AssignDelayTime.Text = "16000";

                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0) TextBox_AssignDelayTime.Text = "0";
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Moves the custom caret to match the TextBox's new selection.
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Lets through only top-row and numpad digits, Backspace, Delete, Left and Right. Every
        /// key is blocked while Shift is held, including Shift itself. ImeProcessedKey is checked
        /// too, so numpad digits handled by an IME still pass.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = true;

            if (bPressShift || (((int)e.Key < (int)Key.D0) || ((int)e.Key > (int)Key.D9)) && (((int)e.Key < (int)Key.NumPad0) || ((int)e.Key > (int)Key.NumPad9)) && (((int)e.ImeProcessedKey < (int)Key.NumPad0) || ((int)e.ImeProcessedKey > (int)Key.NumPad9)) && (e.Key != Key.Back) && (e.Key != Key.Delete) && (e.Key != Key.Left) && (e.Key != Key.Right))
                e.Handled = true;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A second check on the typed characters: any text with a non-digit is rejected,
            // whichever key produced it.
            var re = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// Low-level mouse hook callback. It maps button messages to press or release text and a
        /// button code, sets Mouse_showString, then calls ShowMacroList to append the step. Other
        /// messages, such as moves and wheel, leave Mouse_showString untouched. It returns 0 in
        /// every case.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                // WM_LBUTTONDOWN. Skipped while the pointer is over the record checkbox, so the
                // click on that box is not recorded.
                case 0x0201:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    } // 為了排除按CheckBox會跳兩次，導致巨集累積一次，所以stop錄製時會少兩個的問題

                    break;
                // WM_RBUTTONDOWN. Right and middle buttons are recorded wherever the pointer is.
                case 0x0204:
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;

                    break;
                case 0x0207: // middle button down
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;

                    break;
                // WM_LBUTTONUP, with the same checkbox exclusion as the press.
                case 0x0202:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    } // 為了排除按CheckBox會跳兩次，導致巨集累積一次，所以stop錄製時會少兩個的問題

                    break;
                case 0x0205: // right button up
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;

                    break;
                case 0x0208: // middle button up
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;

                    break;
                // X buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 0x020B:
                    SetXButtonStep(lParam, true);
                    break;
                case 0x020C:
                    SetXButtonStep(lParam, false);

                    break;
            }

            // Same bookkeeping as KeyboardHookProc: copies the last keyboard press or release into
            // the temp fields, and clears all four when Mouse_PressCount is 0.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51W.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)

                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            // Called for every hook message. A step is added only when Mouse_showString is set.
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

        /// <summary>
        /// X buttons use 179 and 180, which ShowMacro shows as Backward and Forward.
        /// HookHandle.RecordXButtonStep reads the rest of the step from lParam.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM51WHIDCode, 179, 180);
        }

        /// <summary>
        ///     鍵盤全局鉤子
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points to the low-level keyboard data. vkCode and scanCode identify the key.
            var _KeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = _KeyboardHookStruct.vkCode;
                // Presses of these virtual-key codes are left out of the recording altogether.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    // Auto-repeat filter: a held key sends repeated key downs with the same
                    // vkCode, and only the first is recorded. Mouse_PressCount counts recorded
                    // presses still down. Example: hold A, then release it. This gives one press
                    // step, ignored repeats, one release step, and the count back at 0.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        ++HookHandle.Mouse_PressCount;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }

                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = _KeyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    // A release matching the last recorded release is not shown again until the
                    // counters reset.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }

                    HookHandle.Mouse_Buttondown = false;
                    // Decremented on each handled release to balance the increment on a new press.
                    // At 0, the temp fields are reset below.
                    --HookHandle.Mouse_PressCount;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                // These scan codes take their name and code from the virtual-key code
                // (Transfrom_string / Transfrom). Several are also sent by numeric keypad keys,
                // and vkCode tells them apart. Other keys use the scan-code tables.
                switch (_KeyboardHookStruct.scanCode)
                {
                    case 1: //Esc
                    case 55: //PrtSc
                    case 71: //Home
                    case 72: //Up arrow
                    case 73: //PageUP
                    case 75: //Left arrow
                    case 77: //Right arrow
                    case 79: //End
                    case 80: //Down arrow
                    case 81: //PageDn
                    case 82: //Insert
                    case 83: //Delete
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(_KeyboardHookStruct.vkCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51W.MaxMacroNumber;
                        HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(_KeyboardHookStruct.vkCode);
                        break;
                    default:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(_KeyboardHookStruct.scanCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51W.MaxMacroNumber;
                        HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(_KeyboardHookStruct.scanCode);
                        break;
                }

                if (HookHandle.Mouse_isdown)

                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                // Once every recorded key is released, the temps reset, so the same key can be
                // recorded again on its next press.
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
        /// Appends one step when Mouse_showString is set, and clears the flag so each hook event
        /// adds at most one step. The delay is the wait before this step: in record mode the
        /// milliseconds since the previous step, in assign mode the typed value on presses and 0 on
        /// releases. It is 0 for the first step, and whenever neither mode is checked.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;

                //--------------------------------ADD HOOK--------------------------------
                double tempTime = 0;
                // beginTime is reset after each added step, so endTime minus beginTime is the gap
                // since the last recorded step.
                DataCenter._MainWindow.endTime = DateTime.Now;

                // Record_DelayTime
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        tempTime = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        tempTime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }

                // AssignDelay
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is reset to "0" and gives delay 0, without clearing
                    // Mouse_bFirstKeyRecord.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            tempTime = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else if (HookHandle.Mouse_isdown)
                        {
                            tempTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                        }
                        else
                        {
                            tempTime = 0;
                        }
                    }
                }

                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                // The step is added before IndexOf so the ListView, whose ItemsSource is this list
                // during recording, can find it. Its 1-based position becomes the index.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse); // 加入巨集步驟到Moues_MacroAllStepList
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds down to a multiple of 10, then caps at 16000. Example: 1237 ms gives 1237
                // − 7 = 1230, and 20000 gives 16000.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(tempTime) - Convert.ToInt32(tempTime % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000) HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                //list增加項目
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                // Like ShowMacro, each step adds index, text, delay and code as four strings.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++; // 步驟序列加1
                HookHandle.MacroOneStep_Mouse = null;

                // A MaxMacroCount of 0 or less means no limit. At the limit, Mouse_MacroStop is
                // set before unchecking, so CheckBox_MacroRecord_Unchecked takes its stop branch
                // and removes the hooks even after keyboard input. The limit message is then
                // shown.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }


        /// <summary>
        /// Starts recording only when the last input was not from the keyboard. A key press on the
        /// focused box therefore does not start it, and the re-check done in Unchecked installs no
        /// second pair of hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == false)
            {
                try
                {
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
                ProfileModule.Button_Rename.IsEnabled = false;

                // Resets the step counter and stop flag that ShowMacroList checks against the
                // limit.
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;

                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); // 先移出foucs 先錄 因為錄製時會存在 foucs

                // The first recorded step gets delay 0 in both modes.
                HookHandle.Mouse_bFirstKeyRecord = true;
                // The list is cleared while bound, so the ListView starts empty for the new
                // recording.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                // Both hooks are global low-level hooks (thread id 0) tied to this process's main
                // module. The callbacks are kept in HookHandle fields so the delegates stay
                // reachable while the hooks are installed.
                using (var curProcess = Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
                    HookHandle.m_KbdHookProc = KeyboardHookProc;
                    HookHandle.m_MsHookProc = MouseHookProc;

                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // Delay mode and value are locked during recording, so every step uses one mode.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Stops recording, except when the uncheck came from the keyboard and the step limit was
        /// not reached. In that case the box is checked again, so a key press during recording
        /// cannot end it.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }

            else
            {
                _Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                ProfileModule.Button_Rename.IsEnabled = true;

                HookHandle.Mouse_MacroCount = 0;

                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); // 先移出foucs 先錄 因為錄製時會存在 foucs

                // Removes both hooks and zeroes the stored handles.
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

        //------------------------------------ADD HOOK DATA END------------------------------------

        private void TestBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter clears ReadFeedbackData, sends the test box text unchanged through the
            // device's send, then empties the box.
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM51W.send(testBox.Text);
                testBox.Text = "";
            }
        }

        /// <summary>
        /// Shows the loading popup and disables the pop-up canvas, then runs ApplySensor on a
        /// separate thread.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;

            Canvas_PopContent.IsEnabled = false;

            // Only one ApplySensor thread is kept: a live earlier one is aborted before a new one
            // starts.
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
            else
            {
                if (Thread_Sensor.IsAlive) Thread_Sensor.Abort();
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }
    }
}
