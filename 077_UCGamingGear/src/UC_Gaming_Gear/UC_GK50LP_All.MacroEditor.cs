/*
 * Drives the macro editor of this keyboard settings control. It loads the chosen macro slot from
 * the device, records keystrokes caught by a global keyboard hook as steps, lets the user move or
 * delete steps, saves them back to the device, and imports or exports a macro as an encrypted
 * comma-separated text file. Each step is held twice in HookHandle: as a MacroOneStep in
 * Keyboard_MacroAllStepList, which the ListView shows, and as four strings (index, text, delay,
 * HID code) in the flat Keyboard_myStringLists. The line-editing handlers edit the flat list and
 * rebuild the step list from it, so both lists must stay aligned at four strings per step.
 * ChangeMacro must run first, because it binds the ListView that recording and editing index into.
 */
using CS_CommonAPI;
using HidSharp;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Switches the editor to the slot picked in MacroModule's combo box. It stores the slot
        /// number on the device, empties both step lists, resets recording to measured delays,
        /// reads the macro from the device and shows it. Nothing happens while bReset is set.
        /// </summary>
        private void ChangeMacro()
        {
            if (bReset)
                return;

            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber = MacroModule.ComboBox_MacroSwitch.SelectedIndex;

            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
            // Both lists are cleared together so the four-strings-per-step pairing starts from
            // empty.
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            // This binding is what lets ShowMacroList find a new step's position through
            // ListView_MacroSetting.Items.
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;

            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();

            // For the GK41, GK41_Lite and GK41_STALKER2 types, the macro is read a second time on
            // the first call only. Clearing firstin makes later slot switches read it once.
            if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
            {
                if (firstin)
                {
                    firstin = false;
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();
                }
            }
            else if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41_Lite)
            {
                if (firstin)
                {
                    firstin = false;
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();
                }
            }
            else if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41_STALKER2)
            {
                if (firstin)
                {
                    firstin = false;
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();
                }
            }

            ShowMacro();
        }

        /// <summary>
        /// Choosing macro mode turns the other modes off through SetOthers and leaves recording
        /// enabled but not running.
        /// </summary>
        private void RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            SetOthers(false);
            CheckBox_MacroRecord.IsEnabled = true;
            CheckBox_MacroRecord.IsChecked = false;
        }

        /// <summary>
        /// Loads an exported macro file into the device's MacroData buffer. The file text is
        /// decrypted with CryptorEngine and split on commas: field 0 must equal the current
        /// keyboard type's name, field 1 is a length, and the following fields are byte values.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            // importing stays above zero for three seconds after a file is chosen, and is reset at
            // once if the dialog is cancelled or the file cannot be read as a macro.
            importing++;
            var MacroReader = new Microsoft.Win32.OpenFileDialog();
            if (MacroReader.ShowDialog() == true)
            {
                try
                {
                using (var readfile = File.OpenRead(MacroReader.FileName))
                {
                    byte[] Macro = new byte[readfile.Length];
                    readfile.Read(Macro, 0, Macro.Length);
                    // The file bytes are taken as UTF-8 text before decryption, using the same
                    // flag value that Button_Export_Click passes to Encrypt.
                    string macroString = CryptorEngine.Decrypt(Encoding.UTF8.GetString(Macro, 0, Macro.Length), true);
                    string[] macroStringArray = macroString.Split(',');
                    // A file from another keyboard type is refused with the data-error popup, and
                    // the lists and MacroData are left untouched.
                    if (macroStringArray[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        // All 20 rows of 40 bytes are zeroed first, so bytes past the imported
                        // length read as 0.
                        for (int row = 0; row < 20; row++)
                        {
                            Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[row], 0, 40);
                        }
                        // Convert.ToByte throws on non-numbers and on values above 255, which
                        // lands in the catch below.
                        int macroLength = Convert.ToByte(macroStringArray[1]);
                        int dataIndex = 0;
                        for (int row = 0; row < 20; row++)
                        {
                            for (int column = 0; column < 40; column++)
                            {
                                // Copying stops once dataIndex reaches 4 × (macroLength + 1). For
                                // a length of 2, values 0 to 11 are copied into row 0, columns 0
                                // to 11. The break leaves only the inner loop, but every later row
                                // breaks at once because dataIndex no longer grows.
                                if (dataIndex / 4 > macroLength)
                                    break;
                                // Values are taken row by row from field 2 on. A file with too few
                                // fields throws an index error that the catch handles.
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[row][column] = Convert.ToByte(macroStringArray[2 + dataIndex]);
                                dataIndex++;
                            }
                        }
                        ShowMacro();
                    }
                }
                }
                catch (Exception)
                {
                    // Decryption, index and number-format errors all end here, and the timer is
                    // not started for them.
                    DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    importing = 0;
                    return;
                }
                // _TimersTimer_Elapsed stops the timer on its first tick, so the timer fires once
                // per successful import.
                timer.Interval = 3000;
                timer.Elapsed += _TimersTimer_Elapsed;
                timer.Start();
            }
            else
            {
                importing = 0;
            }
        }

        /// <summary>
        /// Runs on the import timer's tick: clears importing and stops the timer so it does not
        /// repeat.
        /// </summary>
        private void _TimersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            importing = 0;
            timer.Stop();
        }

        /// <summary>
        /// Writes the current slot to an encrypted text file in the format Button_Import_Click
        /// reads. The file holds the keyboard type name, then MacroLength, then all bytes of
        /// MacroData row by row, each field followed by a comma.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            var ExportString = "";

            // The dialog suggests the slot's name, as shown in the combo box, as the file name.
            var MacroDialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = MacroModule.ComboBox_MacroSwitch.Text
            };

            // The text is built in the device's GK50MacroData field, starting from the type name.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = Convert.ToString(DataCenter._MainWindow.KeyboardType) + ",";
            // MacroLength is read only after GM30_MacroData has run.
            GM30_MacroData();
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroLength.ToString() + ",";
            // Export always writes all 20 × 40 bytes, while import stops after 4 × (length + 1)
            // values. The empty field after the trailing comma is therefore never read back, since
            // import uses at most 800 data fields.
            for (int row = 0; row < 20; row++)
            {
                for (int column = 0; column < 40; column++)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[row][column].ToString() + ",";
                }
            }
            ExportString = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData;

            MacroDialog.DefaultExt = ".txt";
            MacroDialog.Filter = "Text documents (.txt)|*.txt";
            if (MacroDialog.ShowDialog() == true)
            {
                // An existing target is set to normal attributes before it is deleted, so a
                // read-only file does not block the overwrite.
                if (File.Exists(MacroDialog.FileName))
                {
                    File.SetAttributes(MacroDialog.FileName, FileAttributes.Normal);
                    File.Delete(MacroDialog.FileName);
                }
                File.WriteAllText(MacroDialog.FileName, CryptorEngine.Encrypt(ExportString, true));
            }
        }

        /// <summary>
        /// Clicking the delay box switches recording to the fixed delay typed there.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Blocks every key in the delay box except the top-row digits (Key values 34 to 43, D0 to
        /// D9), the keypad digits (74 to 83, NumPad0 to NumPad9, also checked through
        /// ImeProcessedKey), Backspace, Delete and the left and right arrows. While Shift is held,
        /// Keyboard_bApplyShift blocks every key, so shifted digit keys cannot type symbols.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = true;
            }
            if (HookHandle.Keyboard_bApplyShift || (((int)e.Key < 34 || (int)e.Key > 43) && ((int)e.Key < 74 || (int)e.Key > 83) && ((int)e.ImeProcessedKey < 74 || (int)e.ImeProcessedKey > 83) && (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Second filter on the text itself: any input holding a non-digit is rejected.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new System.Text.RegularExpressions.Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Clears the Shift flag set in the PreviewKeyDown handler. Without this, the delay box
        /// would stay locked after Shift is released.
        /// </summary>
        private void extBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }

        /// <summary>
        /// Keeps the fixed delay between 0 and 16000: an emptied box becomes "0" and any larger
        /// number becomes "16000". Each assignment raises this handler again, which then leaves the
        /// value alone.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                {
                    TextBox_AssignDelayTime.Text = "16000";
                }
            }
            catch (Exception ex)
            {
                // A number too large for Int32, such as 99999999999, throws here. The error and
                // the rejected text are logged before the box is reset.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" + "\n\tFunction : AssignDelayTime_TextChanged" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);

                TextBox_AssignDelayTime.Text = "0"; //The box can't contain anything but an int type
            }
        }

        /// <summary>
        /// Listen to Keyboard Events only for GK50LP_All
        /// </summary>
        public int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Called for every low-level keyboard event; lParam points to the key data, copied
            // here into a KeyboardHookStruct. The results go into HookHandle state, and
            // ShowMacroList turns them into a step.
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Keyboard_KeyPress = keyboardHookStruct.vkCode;

                // A virtual-key code of 255 is told apart by its scan code: 112, 121 and 125
                // become 256, 257 and 258. The struct's vkCode is overwritten so the Scan2Hid
                // lookups below see the new code. Any other scan code stays 255 and is filtered
                // out next.
                if (HookHandle.Keyboard_KeyPress == 255)
                {
                    if (keyboardHookStruct.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyPress = 256;
                    }
                    else if (keyboardHookStruct.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyPress = 257;
                    }
                    else if (keyboardHookStruct.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyPress = 258;
                    }
                    keyboardHookStruct.vkCode = HookHandle.Keyboard_KeyPress;
                }

                // Codes 93, 236, 237, 238 and 255 never produce a press step.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Keyboard_IsDown = true;
                    HookHandle.Keyboard_ButtonDown = true;

                    // A held key repeats key-down with the same code. Only a press that differs
                    // from the remembered key sets ShowString, so holding a key records one step.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount = HookHandle.Keyboard_PressCount + 1;
                        HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                // Key-up gets the same 255 remapping as key-down.
                HookHandle.Keyboard_KeyRelease = keyboardHookStruct.vkCode;

                if (HookHandle.Keyboard_KeyRelease == 255)
                {
                    if (keyboardHookStruct.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyRelease = 256;
                    }
                    else if (keyboardHookStruct.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyRelease = 257;
                    }
                    else if (keyboardHookStruct.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyRelease = 258;
                    }
                    keyboardHookStruct.vkCode = HookHandle.Keyboard_KeyRelease;
                }

                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Release") as string) + " ";
                    // Each accepted release records a step and lowers PressCount.
                    HookHandle.Keyboard_IsDown = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount--;
                    HookHandle.Keyboard_ShowString = true;

                    // Forgetting the remembered key once it is released lets the next press of
                    // that same key count as new.
                    if (HookHandle.Keyboard_tempKeyPress == HookHandle.Keyboard_KeyRelease)
                    {
                        HookHandle.Keyboard_tempKeyPress = 0;
                    }
                }
            }

            // The step text is the localized press or release prefix plus the key's name. The HID
            // code byte comes from the same code, and the device's step limit is copied for
            // ShowMacroList.
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MaxMacroNumber;
                HookHandle.GK50LPAllHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
            }

            // Called on every event, but it adds nothing unless ShowString is set.
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

        /// <summary>
        /// Turns the pending key event into one macro step and appends it to both lists. A step's
        /// delay is the pause before it, and the first step of a recording gets 0.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Keyboard_ShowString)
            {
                // Clearing the flag first means each key event adds at most one step.
                HookHandle.Keyboard_ShowString = false;
                double ms = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                // Record mode uses the real gap since the previous step, floored to whole
                // milliseconds.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Keyboard_bFirstKeyRecord)
                    {
                        HookHandle.Keyboard_bFirstKeyRecord = false;
                        ms = 0;
                    }
                    else
                    {
                        ms = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // In fixed-delay mode, a key-down uses the typed delay and a key-up uses 10
                    // ms. An empty box is refilled with "0", and that step gets 0 without using up
                    // the first-key flag.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Keyboard_bFirstKeyRecord)
                    {
                        HookHandle.Keyboard_bFirstKeyRecord = false;
                        ms = 0;
                    }
                    else if (HookHandle.Keyboard_IsDown)
                    {
                        ms = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        ms = 10;
                    }
                }

                // beginTime is reset after every step, so each delay is measured from the previous
                // step.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                // The index is the step's 1-based position in the ListView. This works because
                // ChangeMacro bound the ListView to this list.
                HookHandle.MacroOneStep_Keyboard.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Keyboard) + 1;
                HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                // The delay is cut down to a multiple of 10 and capped at 16000. For example, 1237
                // ms gives 1237 - 7 = 1230, and 17004 gives 17000, then 16000.
                HookHandle.MacroOneStep_Keyboard._delaytime = Convert.ToInt32(ms) - Convert.ToInt32(ms % 10);
                if (HookHandle.MacroOneStep_Keyboard._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Keyboard._delaytime = 16000;
                }
                HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GK50LPAllHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Keyboard);

                // The same four values go into the flat list in fixed order (index, text, delay,
                // HID code), which the line-editing handlers read at offsets 0 to 3 of each
                // record.
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());

                HookHandle.Keyboard_MacroCount++;
                HookHandle.MacroOneStep_Keyboard = null;
                // When the device reports a positive step limit and it is reached, recording is
                // stopped and a popup shows the limit. A limit of 0 or less skips this check.
                if (MaxMacroCount > 0 && HookHandle.Keyboard_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Moves the selected step up one row. Fields 1 to 3 of the selected record and the record
        /// above are swapped in the flat list, while the index strings stay in place so numbering
        /// stays 1, 2, 3. For example, selecting row 2 swaps strings 5 to 7 with strings 9 to 11.
        /// The step list is then rebuilt and the selection follows the moved step.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            // The macro is marked unsaved even when no row can move.
            HookHandle.Keyboard_bSaved = false;
            int num = ListView_MacroSetting.SelectedIndex;
            if (num >= 1)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                macroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 2]);
                macroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 3]);
                macroOneStep.instruction = HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[num * 4 + 2];
                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[num * 4 + 3];
                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[num * 4 + 1];
                HookHandle.Keyboard_myStringLists[num * 4 + 2] = macroOneStep._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 3] = macroOneStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 1] = macroOneStep.instruction;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(macroOneStep2);
                    macroOneStep2._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    macroOneStep2.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    macroOneStep2.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    macroOneStep2.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep2);
                }
                ListView_MacroSetting.SelectedIndex = num - 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                return;
            }
            // The first row cannot move up, so it only regains focus.
            if (num == 0)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Moves the selected step down one row, using the same swap as Button_UpLine_Click against
        /// the record below. The last row, at Count / 4 - 1, is left out of the swap.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int num = ListView_MacroSetting.SelectedIndex;
            if (num >= 0 && num < HookHandle.Keyboard_myStringLists.Count / 4 - 1)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                macroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 2]);
                macroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 3]);
                macroOneStep.instruction = HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[num * 4 + 2];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[num * 4 + 3];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[num * 4 + 1];
                HookHandle.Keyboard_myStringLists[num * 4 + 2] = macroOneStep._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 3] = macroOneStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 1] = macroOneStep.instruction;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(macroOneStep2);
                    macroOneStep2._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    macroOneStep2.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    macroOneStep2.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    macroOneStep2.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep2);
                }
                ListView_MacroSetting.SelectedIndex = num + 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                return;
            }
            // The last row cannot move down, so it only regains focus.
            if (num >= 0 && num == HookHandle.Keyboard_MacroAllStepList.Count - 1)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by sliding the text, delay and HID code of each later record
        /// one record forward, then dropping the last four strings, so the index strings keep
        /// counting from 1. For steps A, B and C with B selected, record 1 takes C's fields and
        /// strings 8 to 11 are removed, leaving A and C numbered 1 and 2.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int SelectedItemIndex = ListView_MacroSetting.SelectedIndex;
            if (SelectedItemIndex >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.Keyboard_MacroAllStepList.Clear();

                int num = HookHandle.Keyboard_myStringLists.Count;
                int num2 = 0;
                int num3 = 0;
                // num2 is the source offset. It skips one extra record when the loop reaches the
                // selected one.
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count - 4; i += 4)
                {
                    if (i == SelectedItemIndex * 4)
                    {
                        num2 += 4;
                    }
                    HookHandle.Keyboard_myStringLists[i + 1] = HookHandle.Keyboard_myStringLists[num2 + 1];
                    HookHandle.Keyboard_myStringLists[i + 2] = HookHandle.Keyboard_myStringLists[num2 + 2];
                    HookHandle.Keyboard_myStringLists[i + 3] = HookHandle.Keyboard_myStringLists[num2 + 3];
                    num2 += 4;
                    num3++;
                }
                // Removing from the end first keeps the lower positions valid for each following
                // RemoveAt.
                HookHandle.Keyboard_myStringLists.RemoveAt(num - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(num - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(num - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(num - 4);
                for (int j = 0; j < HookHandle.Keyboard_myStringLists.Count; j += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[j + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Keyboard_myStringLists[j]);
                    macroOneStep.instruction = HookHandle.Keyboard_myStringLists[j + 1];
                    macroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[j + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }
                // The same row stays selected, now holding the step that followed the deleted one.
                ListView_MacroSetting.SelectedIndex = SelectedItemIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                    return;
                }
                // A selection of -1 falls back to the last remaining step. UpdateLayout makes sure
                // that step's ListViewItem exists before it is focused.
                if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the edited slot to the device, or deletes the device macro when no steps remain.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_myStringLists.Count > 0)
            {
                HookHandle.Keyboard_bSaved = true;
                // GM30_MacroData runs before SetMacro. MacroKeyIndex is then stored in
                // MacroKeyIndexReal_Array under the current slot number.
                GM30_MacroData();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.SetMacro();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex;
                return;
            }
            if (HookHandle.Keyboard_myStringLists.Count == 0)
            {
                // An empty step list removes the macro from the device and resets both lists.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeleteMacro();
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                HookHandle.Keyboard_bSaved = true;
            }
        }
    }
}
