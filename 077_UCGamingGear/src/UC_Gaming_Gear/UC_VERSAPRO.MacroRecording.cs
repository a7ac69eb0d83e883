/*
 * Manages the device's macro table, which holds 200 rows of 4 bytes each. It imports and exports
 * the table as an encrypted comma-separated text file, rebuilds the on-screen step list from it,
 * and records new steps from low-level keyboard and mouse hooks. Checking the record box clears
 * the shared HookHandle step lists and installs both hooks. Each hook callback then sets the
 * shared key string, press flag and device code in HookHandle and calls ShowMacroList, which turns
 * them into one step with a delay. Unchecking removes the hooks. The remaining handlers keep the
 * delay text box numeric, send test text and start ApplySensor on a new thread.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.Serialization.Json;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using CommonAPI;
using System.Threading;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO : System.Windows.Controls.UserControl
    {
        # region Macro_Import
        /// <summary>
        /// Loads a file written by Button_Macro_Export_Click back into MacroData and redraws the
        /// list. The decrypted text is split on commas: field 0 must match the current mouse type,
        /// field 1 is the step count, and fields from 2 on are the table bytes in row order.
        /// Nothing in MacroData or the step lists changes unless the whole parse succeeds.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                using (FileStream sourceStream = File.OpenRead(openFileDialog.FileName))
                {
                    // The whole file is read into one buffer and decoded as UTF-8 before
                    // decryption.
                    byte[] result = new byte[sourceStream.Length];
                    sourceStream.Read(result, 0, result.Length);

                    // 800 bytes is the full table, 200 rows of 4 bytes, laid out as MacroData is.
                    byte[] ImportData = new byte[800];
                    try
                    {
                        String Importstr = CryptorEngine.Decrypt(Encoding.UTF8.GetString(result, 0, result.Length), true);
                        String[] MacroString = Importstr.Split(',');

                        // A file saved for a different mouse type shows the data error popup and
                        // leaves the current table as it was.
                        if (MacroString[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                        {
                            DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                            return;
                        }

                        // Convert.ToByte throws for counts above 255 or non-numeric text, and the
                        // catch below turns that into the same error popup. A file with too few
                        // fields fails the same way, through an index past the end of MacroString.
                        int MacroLength = Convert.ToByte(MacroString[1]);
                        for (int k = 0; k < 800 && k / 4 <= MacroLength; k++)
                            ImportData[k] = Convert.ToByte(MacroString[2 + k]);
                    }
                    catch (Exception ex)
                    {
                        // Parse failures are logged and the method returns before the step lists
                        // are cleared.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Macro_Import", ex);
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }

                    // The lists are cleared only after parsing succeeded, so ShowMacro rebuilds
                    // them from scratch rather than appending to old steps.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();

                    // ImportData holds the values of rows 0 to the step count (a count of 3 gives
                    // rows 0 to 3) and zeros after them, so every row is overwritten from it.
                    for (int i = 0; i < 200; i++)
                    {
                        // Each 4-byte slice of ImportData becomes one MacroData row. Row i takes
                        // bytes i*4 to i*4+3.
                        Array.Copy(ImportData, i * 4, DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i], 0, 4);
                    }
                    byte ApplyMacroIndex = 0;
                    // The combo index is read on the UI thread. Adding 1 makes the value at least
                    // 1, so ShowMacro does not fall back to CurrentMacroIndex.
                    this.Dispatcher.Invoke(() => { ApplyMacroIndex = (byte)(ComboBox_MacroSwitch.SelectedIndex + 1); });
                    ShowMacro(ApplyMacroIndex);
                } 
            }
        }
        /// <summary>
        /// Turns MacroData into display steps. Byte 1 of a row is the action (1 press, 2 release),
        /// byte 0 is the key or button code, and bytes 2 and 3 are a high and a low delay byte.
        /// Reading stops at the first row whose action is neither 1 nor 2. Rows with code 0 or 255
        /// produce no step and leave the running delay unchanged.
        /// </summary>
        private void ShowMacro(Byte macroIndex=0)
        {
            // A zero argument is replaced by CurrentMacroIndex.
            if (macroIndex == 0)
                macroIndex = CurrentMacroIndex;

            try
            {
                // The key-name table is chosen by the current input language so that
                // GetKeyNameFromHid names keys by the active layout. A load failure is only
                // logged, and the rows are still listed.
                if (Inputcheck.IsGermanInputLanguage())
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                else if (Inputcheck.IsUKInputLanguage())
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                else
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
            }
            catch (Exception e)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", e);
            }

            Boolean bBreak = false;
            int index = 0;
            Int32 Delay = 0;
            for (int i = 0; i < 200; i++)
            {
                // Any action byte other than 1 or 2, such as the zero rows an import leaves after
                // the last step, ends the list.
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][1] != 1 && DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][1] != 2)
                {
                    bBreak = true;
                    break;
                }

                // Codes 0 and 255 are passed over: no step is added and the index is not advanced.
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][0] == 0 || DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][0] == 255)
                {

                }
                else
                {
                    HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    HookHandle.VERSAPROHIDCode = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][0];
                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][1] == 2)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_isdown = false;
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][1] == 1)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_isdown = true;
                    }
                    // A row's delay bytes belong to the next shown step. The first step therefore
                    // gets 0. If a row has bytes 2 and 3 of 1 and 44, the following step gets
                    // 1*256+44 = 300.
                    HookHandle.MacroOneStep_Mouse._delaytime = Delay;
                    // The index counts only rows that became steps, so it starts at 1 and has no
                    // gaps for skipped rows.
                    index++;

                    // Codes 0xB0 to 0xB4 are the mouse buttons, named left, right, middle, X1 and
                    // X2 from resources. Any other code is treated as a key and named through
                    // Scan2Hid.
                    switch (HookHandle.VERSAPROHIDCode)
                    {
                        case 0xB0: HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string); break;
                        case 0xB1: HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string); break;
                        case 0xB2: HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string); break;
                        case 0xB3: HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonX1") as string); break;
                        case 0xB4: HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonX2") as string); break;
                        default: HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.VERSAPROHIDCode); break;
                    }
                    HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                    HookHandle.MacroOneStep_Mouse.index = index;
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSAPROHIDCode;

                    // Dispatcher.Invoke runs the lambda synchronously, so it stores the Delay
                    // value from before this row's bytes replace it. The four strings are index,
                    // instruction, delay and code, the same order ShowMacroList uses.
                    this.Dispatcher.Invoke(() =>
                    {
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(Delay.ToString());//Delay
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                    });
                    //only when know the next event, Delay could be decided.
                    Delay = (Int32)(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][3] +
                                (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][2] * 256));
                    // The shared step field is cleared so the next row, or a hook callback, starts
                    // from a new object.
                    HookHandle.MacroOneStep_Mouse = null;
                }
                if (bBreak)
                    break;
            }
        }
        #endregion
        #region Macro_Export
        /// <summary>
        /// Writes the table as text: the mouse type, the DeviceMacroLength value, then all 800
        /// bytes of MacroData. Every field is followed by a comma, so splitting gives 803 entries
        /// with an empty last one, and the import reads fields from index 2 on.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            String Export_Macro_Data;
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Macro";

            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // VERSAPRO_MacroData runs after the type field is written and before DeviceMacroLength
            // and the table rows are read.
            VERSAPRO_MacroData();
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroData +=DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroLength.ToString() + ",";

            // All 200 rows are always written, including rows after the last step, so the file
            // holds a full table.
            for (int i = 0; i < 200; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroData += DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j].ToString() + ",";
                }
            }
            Export_Macro_Data = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroData;

            saveFileDialog.DefaultExt = ".txt";
            saveFileDialog.Filter = "Text documents (.txt)|*.txt";

            bool? DataSet = saveFileDialog.ShowDialog();
            if (DataSet == true)
            {
                // The attributes are reset to Normal before deleting, so a read-only file at the
                // chosen path can still be replaced.
                if (File.Exists(saveFileDialog.FileName))
                {
                    File.SetAttributes(saveFileDialog.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog.FileName);
                }
                // The text is encrypted with the same CryptorEngine flag the import passes to
                // Decrypt.
                File.WriteAllText(saveFileDialog.FileName, CryptorEngine.Encrypt(Export_Macro_Data, true));
            }
        }
        #endregion
        #region ValidationTextBox
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus tracks whether a validated text box has keyboard focus.
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The caret border is hidden when the box loses focus. ChangeCaretPos places it while
            // a box is being edited.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        #region PreviewMouseLeftButtonDown
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the delay box switches recording to the assigned-delay mode that
            // ShowMacroList reads.
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        #endregion
        #region TextBox_PreviewKeyUp
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                // Clears the Shift flag that TextBox_PreviewKeyDown sets, so digits are accepted
                // again once Shift is released.
                bPressShift = false;
            }
        }
        #endregion PreviewKeyUp
        #region TextBox_PreviewCtrlV
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are swallowed, so the box only receives text through keys that
            // TextBox_PreviewKeyDown and TextBox_PreviewTextInput allow.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Copy)
            {
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        #endregion TextBox_PreviewCtrlV
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release handled stops its default handling in the text box.
            e.Handled = true;

        }
        /// <summary>
        /// Keeps the delay text within 0 to 16000. Each rewrite of Text raises this handler again,
        /// and the rewritten value passes the checks the second time. Typing 20000 becomes 16000,
        /// and clearing the box gives 0.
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
                    // Convert.ToInt32 throws for text outside the Int32 range. The catch logs the
                    // error and the input, then resets the box to 0.
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                        TextBox_AssignDelayTime.Text = "16000";
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                        TextBox_AssignDelayTime.Text = "0";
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
            // Moves the custom caret to follow the selection in the box that raised the event.
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Filters keys before they reach the box. In the WPF Key enum, 34 to 43 are D0 to D9 and
        /// 74 to 83 are NumPad0 to NumPad9. Those, plus digits processed by the IME, Back, Delete,
        /// Left and Right, pass through. Every key is blocked while Shift is held, so shifted digit
        /// symbols never reach the box.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {         
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }
            if (!bPressShift)
            {
                if (((int)e.Key >= 34 && (int)e.Key <= 43) || ((int)e.Key >= 74 && (int)e.Key <= 83))
                {
                }
                else if ((int)e.ImeProcessedKey >= 74 && (int)e.ImeProcessedKey <= 83)
                {
                }
                else if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)
                {
                }
                else e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }

        }
        #region PreviewTextInput
        private void TextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // A second filter on the composed text: any non-digit character rejects the whole
            // input.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        #endregion
        #endregion
        #region Hook
        /// <summary>
        /// Handles each global mouse message while recording. Button messages set the shared press
        /// or release text, the direction flag, the show flag and the button code, and
        /// ShowMacroList then turns them into a step. Messages that match no case leave the show
        /// flag unchanged. The callback returns 0 after every message.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case HookHandle.WM_LBUTTONDOWN:
                    // Left-button events over the record check box are not recorded, so the click
                    // that stops recording does not become a step.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSAPROHIDCode = 0xB0;
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSAPROHIDCode = 0xB1;
                    break;
                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSAPROHIDCode = 0xB2;
                    break;
                case HookHandle.WM_LBUTTONUP:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSAPROHIDCode = 0xB0;
                    }
                    break;
                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSAPROHIDCode = 0xB1;
                    break;
                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSAPROHIDCode = 0xB2;
                    break;
                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case HookHandle.WM_XBUTTONDOWN:
                    SetXButtonStep(lParam, true);
                    break;
                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
            }

            // For a recorded button event, the last keyboard press or release code is copied into
            // the temporary fields. When no key is held (PressCount 0), all four keyboard tracking
            // values are reset instead.
            if (HookHandle.Mouse_showString)
            {
                // The device's step limit is refreshed before ShowMacroList compares it with the
                // recorded count.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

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
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            // The X-button codes 0xB3 and 0xB4 match the X1 and X2 names ShowMacro uses.
            // HookHandle.RecordXButtonStep reads which button it was from lParam and sets
            // VERSAPROHIDCode through the ref argument.
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.VERSAPROHIDCode, 0xB3, 0xB4);
        }
        /// <summary>
        /// Handles each global keyboard message while recording. It turns a press or release into a
        /// step text and a device code and suppresses auto-repeat. A few keys are named by a fixed
        /// table here, and the rest through Scan2Hid.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // A negative nCode means the message must not be processed, so the method returns
            // before reading lParam.
            if (nCode < 0)
            {
                return 0;
            }
            HookHandle.KeyboardHookStruct keyboardHookObject =
                (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            int scanCode = keyboardHookObject.scanCode;
            // Offset 8 of the low-level keyboard struct is the flags field, after vkCode and
            // scanCode. Bit 0 marks an extended key, which the scan-code tables below depend on.
            int keyIsExtended = Marshal.ReadInt32(lParam, 8) & 0x1;
            bool isExtentedKey = (keyIsExtended == 1);

            int vkCode = keyboardHookObject.vkCode;
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = vkCode;

                // A virtual key code of 0xFF produces no step and leaves the press count
                // unchanged.
                if (vkCode != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_Buttondown = true;
                    // Held keys repeat key-down messages. Only the first one for a given key adds
                    // a step and raises PressCount; the repeats clear the show flag. For example,
                    // holding A gives one press step, then one release step.
                    if (HookHandle.Mouse_tempKeyPress != vkCode)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount += 1;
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

                if (vkCode != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_Buttondown = false;
                    // Every key-up is shown and lowers PressCount, the count of held keys the
                    // mouse hook checks against zero.
                    HookHandle.Mouse_PressCount -= 1;

                    HookHandle.Mouse_showString = true;

                    // Clearing the remembered key lets the next press of the same key be recorded
                    // again.
                    if (HookHandle.Mouse_tempKeyPress == vkCode)
                        HookHandle.Mouse_tempKeyPress = 0;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                Boolean bFindKey = false;
                // Pause, Num Lock and Scroll Lock are matched by virtual key code. All other fixed
                // names are matched by scan code.
                if (vkCode == 0x13) //Pause
                {
                    SetKeyMacro("Pause", 0x48);
                    bFindKey = true;
                }
                else
                if (vkCode == 0x90) //Num Lock
                {
                    SetKeyMacro("Num Lock", 0x53);
                    bFindKey = true;
                }
                else
                if (vkCode == 0x91) //Scroll Lock
                {
                    SetKeyMacro("Scroll Lock", 0x47);
                    bFindKey = true;
                }
                else
                {
                    // Extended keys share scan codes with keypad keys. 0x48 is Up when extended
                    // and Num 8 otherwise, so the extended flag decides which table applies.
                    if (isExtentedKey)
                    {
                        switch (scanCode)
                        {
                            case 0x48: SetKeyMacro("Up", 0x52); bFindKey = true; break;
                            case 0x50: SetKeyMacro("Down", 0x51); bFindKey = true; break;
                            case 0x4B: SetKeyMacro("Left", 0x50); bFindKey = true; break;
                            case 0x4D: SetKeyMacro("Right", 0x4F); bFindKey = true; break;
                            case 0x52: SetKeyMacro("Insert", 0x49); bFindKey = true; break;
                            case 0x47: SetKeyMacro("Home", 0x4A); bFindKey = true; break;
                            case 0x49: SetKeyMacro("PgUp", 0x4B); bFindKey = true; break;
                            case 0x53: SetKeyMacro("Delete", 0x4C); bFindKey = true; break;
                            case 0x4F: SetKeyMacro("End", 0x4D); bFindKey = true; break;
                            case 0x51: SetKeyMacro("PgDn", 0x4E); bFindKey = true; break;
                            case 0x37: SetKeyMacro("PrtSc", 0x46); bFindKey = true; break;
                            case 0x35: SetKeyMacro("Num /", 0x54); bFindKey = true; break;
                            case 0x1C: SetKeyMacro("Num Enter", 0x58); bFindKey = true; break;
                            case 0x1D: SetKeyMacro("Right Ctrl", 0xE4); bFindKey = true; break;
                            case 0x38: SetKeyMacro("Right Alt", 0xE6); bFindKey = true; break;
                        }
                    }
                    else
                    {
                        if (scanCode == 0x01) { SetKeyMacro("Esc", 0x29); bFindKey = true; }
                        else if (scanCode == 0x53) { SetKeyMacro("Num .", 0x63); bFindKey = true; }
                        else if (scanCode == 0x37) { SetKeyMacro("Num *", 0x55); bFindKey = true; }
                        else if (scanCode == 0x4A) { SetKeyMacro("Num -", 0x56); bFindKey = true; }
                        else if (scanCode == 0x4E) { SetKeyMacro("Num +", 0x57); bFindKey = true; }
                        else if (scanCode == 0x52) { SetKeyMacro("Num 0", 0x62); bFindKey = true; }
                        else if (scanCode == 0x4F) { SetKeyMacro("Num 1", 0x59); bFindKey = true; }
                        else if (scanCode == 0x50) { SetKeyMacro("Num 2", 0x5A); bFindKey = true; }
                        else if (scanCode == 0x51) { SetKeyMacro("Num 3", 0x5B); bFindKey = true; }
                        else if (scanCode == 0x4B) { SetKeyMacro("Num 4", 0x5C); bFindKey = true; }
                        else if (scanCode == 0x4C) { SetKeyMacro("Num 5", 0x5D); bFindKey = true; }
                        else if (scanCode == 0x4D) { SetKeyMacro("Num 6", 0x5E); bFindKey = true; }
                        else if (scanCode == 0x47) { SetKeyMacro("Num 7", 0x5F); bFindKey = true; }
                        else if (scanCode == 0x48) { SetKeyMacro("Num 8", 0x60); bFindKey = true; }
                        else if (scanCode == 0x49) { SetKeyMacro("Num 9", 0x61); bFindKey = true; }
                    }
                }
                // Keys not in the fixed tables are named and coded through Scan2Hid, using the
                // layout loaded when recording started. The code is cast to a byte to fit a table
                // row.
                if (!bFindKey)
                {                    
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(scanCode);
                    HookHandle.VERSAPROHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(scanCode);
                }
            }

            // ShowMacroList runs after every keyboard message and adds a step only if the show
            // flag was set above.
            HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MaxMacroNumber;
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        private void SetKeyMacro(String name, Byte mouseHIDCode)
        {
            // Appends the key name to the Press or Release prefix the caller already put in
            // Mouse_keyString.
            HookHandle.Mouse_keyString += name;
            HookHandle.VERSAPROHIDCode = mouseHIDCode;
        }
        /// <summary>
        /// Turns the current shared hook state into one list step. It clears the show flag first,
        /// so each event yields at most one step. The step's delay comes from the selected mode,
        /// and recording stops once MaxMacroCount steps exist.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double difference = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                // Recorded mode: the first step gets 0, and later steps get the whole milliseconds
                // since the previous step. 1234.7 ms becomes 1234.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        difference = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                        difference = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // Assigned mode with an empty box sets the text to "0". The delay stays 0, and
                    // the first-step flag is left set.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else
                    {
                        // Assigned mode: the first step gets 0, later presses get the typed value
                        // and releases get 0. Pressing then releasing with 50 typed gives 0, 0 for
                        // the first pair and 50, 0 for each pair after.
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            difference = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else if (HookHandle.Mouse_isdown)
                            difference = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                        else
                            difference = 0;
                    }
                }
                // The start time is reset on every step, so recorded delays measure the gap
                // between consecutive steps.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                // The step is added before its index is read. Its position in the ListView, plus
                // 1, is correct only because ItemsSource is this same list, as set when recording
                // starts.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(difference);
                // Delays are capped at 16000, the same maximum the delay text box allows.
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSAPROHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                // Four strings per step are stored in the same order ShowMacro uses: index,
                // instruction, delay, code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount += 1;
                HookHandle.MacroOneStep_Mouse = null;

                // A limit of 0 or less means no limit. Setting MacroStop before unchecking makes
                // CheckBox_MacroRecord_Unchecked remove the hooks, even when the last input came
                // from the keyboard.
                if ((MaxMacroCount > 0) && (HookHandle.Mouse_MacroCount >= MaxMacroCount))//max count
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;

                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        #endregion
        #region MacroRecord
        /// <summary>
        /// Starts recording only when the last input did not come from the keyboard. It locks the
        /// editing buttons, resets the shared counters and lists, loads the key-name table and
        /// installs the hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                try
                {
                    if (Inputcheck.IsGermanInputLanguage())
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    else if (Inputcheck.IsUKInputLanguage())
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    else
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
                }

                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Clear.IsEnabled = false;
                Button_Rename.IsEnabled = false;

                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Focus leaves the delay box, so keys typed while recording are not also entered
                // into it.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // The first step after this point gets a delay of 0 in both delay modes.
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates are kept in HookHandle fields, so they stay reachable for as
                    // long as the native hooks can call them.
                    HookHandle.m_KbdHookProc = KeyboardHookProc;
                    HookHandle.m_MsHookProc = MouseHookProc;
                    // Thread id 0 with the low-level hook types installs hooks for the whole
                    // desktop, so input outside the window is recorded too.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                // The delay mode controls stay locked during recording, so the mode cannot change
                // partway through.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Stops recording. A keyboard-triggered uncheck is undone by re-checking the box, unless
        /// the step limit set MacroStop, so a key press cannot end recording. On stop, both hooks
        /// are removed and the editing controls are enabled again.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) && (!HookHandle.Mouse_MacroStop))
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Clear.IsEnabled = true;
                Button_Rename.IsEnabled = true;

                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // The handles are zeroed after unhooking, so a later uncheck does not reuse them.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;

                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;

                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;

                Button_Macro_Import.IsEnabled = true; ;
                Button_Macro_Export.IsEnabled = true; ;
            }
        }
        #endregion
        #region VERSAPRO TestFunction
        private void TestBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter sends the test box text to the device and empties the box.
                // ReadFeedbackData is cleared first.
                ReadFeedbackData = false;                
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.send(testBox.Text);
                testBox.Text = "";
            }
        }
        #endregion
        /// <summary>
        /// Shows the loading popup, disables the popup content and runs ApplySensor on a new
        /// thread. A sensor thread that is still alive from an earlier click is aborted first, so
        /// only one runs at a time.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;

            if ((Thread_Sensor != null) && Thread_Sensor.IsAlive)
            {
                Thread_Sensor.Abort();
            }
            Thread_Sensor = new Thread(() => { 
                ApplySensor(); });
            Thread_Sensor.Start();
        }
    }
}
