/*
 * Provides the macro editor part of the keyboard control: it loads a chosen macro slot from the
 * device object, records steps from a low-level keyboard hook, lets the user reorder or delete
 * steps, and saves, clears, imports or exports macros. Recorded steps live in two shared
 * HookHandle collections kept side by side: Keyboard_MacroAllStepList, bound to
 * ListView_MacroSetting, and Keyboard_myStringLists, a flat list holding four strings per step
 * (index, instruction text, delay, HID code). The move and delete handlers edit the flat list and
 * then rebuild the bound list from it, so the flat list is the one to keep consistent. Import and
 * export use a comma-separated text of keyboard type, length and the 20 by 40 MacroData bytes,
 * passed through CryptorEngine with the flag true in both directions.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Timers;
using System.IO;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace UC_Dynamic
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Returns at once while bReset is true; otherwise stores the combo box index as the macro
        /// number and its _Temp copy, empties both step collections, rebinds the list view, asks
        /// the device object for the macro and lets ShowMacro display it.
        /// </summary>
        private void ChangeMacro()
        {
            if (bReset) return;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber = ComboBox_Macro.SelectedIndex;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
            // Both collections are emptied together so the four-strings-per-step pairing between
            // them cannot drift.
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            // Rebinding here matters because ShowMacroList takes each new step's index from
            // ListView_MacroSetting.Items, which must be this list.
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();
            // On a GK41, GetMacro runs a second time only on the first selection; firstin is
            // cleared so later selections read once.
            if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41 && firstin)
            {
                firstin = false;
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetMacro();
            }    
            ShowMacro();

        }

        //Radiobutton Checked
        private void RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            // Recording is enabled but left unchecked, so the user has to tick it before any step
            // is captured.
            SetOthers(false);
            CheckBox_MacroRecord.IsEnabled = true;
            CheckBox_MacroRecord.IsChecked = false;
        }

        //匯入巨集檔
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            // importing is raised here and returns to 0 when the dialog is cancelled, when the
            // file cannot be read as a macro, or when the 3 second timer fires after an import.
            importing++;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                using (FileStream fs = File.OpenRead(openFileDialog.FileName))
                {
                    // The buffer is sized from the file length and read in one call; the bytes are
                    // decoded as UTF-8 before decryption.
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);
                    string a = CryptorEngine.Decrypt((System.Text.Encoding.UTF8.GetString(b, 0, b.Length)), true);
                    // Field layout is s[0] keyboard type name, s[1] length, s[2] onward MacroData
                    // bytes, matching what Button_Export_Click writes.
                    string[] s = a.Split(',');
                    // A file written for another keyboard type is rejected with a message and the
                    // current macro data is left as it was.
                    if (s[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        //清除裡面資料
                        for (int m = 0; m < 20; m++)
                            Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[m], 0, 40);
                        // Convert.ToByte throws for a length above 255 or a non-number, which ends
                        // in the catch block below.
                        int end = Convert.ToByte(s[1]); //取得長度
                        int sum = 0;
                        for (int j = 0; j < 20; j++)
                        {
                            for (int i = 0; i < 40; i++)
                            {
                                // sum counts bytes copied, so copying stops once sum/4 passes end;
                                // for end = 2, bytes 0 to 11 are copied and at sum = 12 the test 3
                                // > 2 breaks. The break leaves only the inner loop, and every
                                // later row breaks at once because sum no longer changes.
                                if (sum / 4 > end)   //如果是最後一個
                                {
                                    break;
                                }
                                else
                                {
                                    // Fields are taken in file order starting at s[2]; too few
                                    // fields or a value outside 0 to 255 throws and is handled by
                                    // the catch block.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[j][i] = Convert.ToByte(s[2 + sum]);
                                    sum++;
                                }
                            }
                        }
                        //將資料從裡面抓出來

                        ShowMacro();
                    }
                }
                }
                catch (Exception)
                {
                    DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    importing = 0;
                    return;
                }
                // After a successful read the 3000 ms timer is started, and _TimersTimer_Elapsed
                // sets importing back to 0 when it fires.
                timer.Interval = 3000;
                timer.Elapsed += new ElapsedEventHandler(_TimersTimer_Elapsed);
                timer.Start();
            }
            else
            {
                importing = 0;
            }
        }

        /// <summary>
        /// Ends the import window by clearing importing and stopping the timer, so it fires once
        /// per start.
        /// </summary>
        void _TimersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            importing = 0;
            timer.Stop();
        }
        //匯出巨集檔
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            // Builds "type,length,b0,b1,...,b799," with a trailing comma; all 800 MacroData bytes
            // are written whatever the length, and import copies back only as many as the length
            // field allows.
            string a = "";
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // The current macro name from the combo box is offered as the default file name.
            saveFileDialog1.FileName = ComboBox_Macro.Text;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = Convert.ToString(DataCenter._MainWindow.KeyboardType) + ",";
            // GM30_MacroData runs before MacroLength is appended, so the length written is the
            // value after that call.
            GM30_MacroData();
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroLength.ToString() + ",";
            //將資料丟入廠商提供格式裡
            for (int j = 0; j < 20; j++)
                for (int i = 0; i < 40; i++)
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[j][i].ToString() + ",";
            a = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50MacroData;
            saveFileDialog1.DefaultExt = ".txt";
            saveFileDialog1.Filter = "Text documents (.txt)|*.txt";
            if (saveFileDialog1.ShowDialog() == true)
            {
                // File.Delete fails on a read-only file, so the attributes are reset to Normal
                // before an existing file is replaced.
                if (File.Exists(saveFileDialog1.FileName))
                {
                    File.SetAttributes(saveFileDialog1.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog1.FileName);
                }
                // Encrypted with the same true flag that import passes to Decrypt, so an exported
                // file can be read back.
                File.WriteAllText(saveFileDialog1.FileName, CryptorEngine.Encrypt(a, true));
            }
        }

        /// <summary>
        /// Clicking into the delay box switches recording to the assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keyboard_bApplyShift is set on Shift down here and cleared on Shift up in the next
        /// handler; while it is set every key is swallowed, so shifted digit keys cannot type
        /// symbols.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) HookHandle.Keyboard_bApplyShift = true;
            // Only top-row digits, numpad digits (also when reported through ImeProcessedKey),
            // Backspace, Delete, Left and Right reach the box; every other key is marked handled.
            if (HookHandle.Keyboard_bApplyShift || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)))
                e.Handled = true;
        }

        private void extBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) HookHandle.Keyboard_bApplyShift = false;
        }

        /// <summary>
        /// Setting Text here raises TextChanged again; for "20000" the first pass writes "16000",
        /// and the second pass finds 16000 not above 16000 and stops.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box is reset to "0" and values are capped at 16000. Text that is not a
            // number, such as pasted text, is reset to "0".
            int value;
            if (TextBox_AssignDelayTime.Text == "")
                TextBox_AssignDelayTime.Text = "0";
            else if (!int.TryParse(TextBox_AssignDelayTime.Text, out value))
                TextBox_AssignDelayTime.Text = "0";
            else
                if (value > 16000)
                    TextBox_AssignDelayTime.Text = "16000";
        }

        //----------KeyboardHook Function----------
        public int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // The hook data is copied out of lParam and wParam tells the message type; key-down
            // steps and key-up steps are handled in separate branches that share the HookHandle
            // press state.
            HookHandle.KeyboardHookStruct KeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            //Keydown = 0x100, Keyup = 0x101, SyskeyDown = 0x104, SysKeyUp = 0x105
            //判定是按下還是放開

            //----------Press----------
            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))
            {
                HookHandle.Keyboard_KeyPress = KeyboardHookStruct.vkCode;
                // A vkCode of 255 is replaced by 256, 257 or 258 according to scanCode 112, 121 or
                // 125; any other scan code leaves 255, which the filter below then ignores.
                if (HookHandle.Keyboard_KeyPress == 255)
                {
                    switch (KeyboardHookStruct.scanCode) { case 112: HookHandle.Keyboard_KeyPress = 256; break; case 121: HookHandle.Keyboard_KeyPress = 257; break; case 125: HookHandle.Keyboard_KeyPress = 258; break; }
                    // The remapped code is written back into the local struct so the Scan2Hid
                    // calls further down see it.
                    KeyboardHookStruct.vkCode = HookHandle.Keyboard_KeyPress;
                }
                // The listed codes produce no step and do not change PressCount.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Keyboard_IsDown = true;
                    //判斷是否為連擊
                    if (!(HookHandle.Keyboard_tempKeyPress == HookHandle.Keyboard_KeyPress))
                    {
                        HookHandle.Keyboard_ShowString = true;
                        // PressCount counts keys currently held that produced a step, and reaching
                        // zero again resets the repeat tracking below.
                        HookHandle.Keyboard_PressCount++;
                    }
                    else HookHandle.Keyboard_ShowString = false;
                    HookHandle.Keyboard_ButtonDown = true;
                }
            }

            //----------Release----------
            else if ((wParam == HookHandle.WM_KEYUP) || (wParam == HookHandle.WM_SYSKEYUP))
            {
                HookHandle.Keyboard_KeyRelease = KeyboardHookStruct.vkCode;
                if (HookHandle.Keyboard_KeyRelease == 255)
                {
                    switch (KeyboardHookStruct.scanCode) { case 112: HookHandle.Keyboard_KeyRelease = 256; break; case 121: HookHandle.Keyboard_KeyRelease = 257; break; case 125: HookHandle.Keyboard_KeyRelease = 258; break; }
                    KeyboardHookStruct.vkCode = HookHandle.Keyboard_KeyRelease;
                }
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Keyboard_IsDown = false;
                    if (HookHandle.Keyboard_tempKeyRelease != HookHandle.Keyboard_KeyRelease)
                        HookHandle.Keyboard_ShowString = true;
                    else HookHandle.Keyboard_ShowString = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    // Each accepted release lowers PressCount, pairing with the increment on
                    // key-down.
                    HookHandle.Keyboard_PressCount--;
                }
            }
            if (HookHandle.Keyboard_ShowString)
            {
                // The step text is the localized press or release word followed by the key name
                // from Scan2Hid, and the HID code is narrowed to a byte.
                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(KeyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MaxMacroNumber;
                HookHandle.GK50LPAllHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(KeyboardHookStruct.vkCode);
                if (HookHandle.Keyboard_IsDown)
                    HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                else HookHandle.Keyboard_tempKeyRelease = HookHandle.Keyboard_KeyRelease;
                // Once every key is released all tracking codes go back to 0, so pressing the same
                // key again counts as a new step: A down (count 1), A up (count 0, reset), A down
                // again gives a new step.
                if (HookHandle.Keyboard_PressCount == 0)
                {
                    HookHandle.Keyboard_tempKeyPress = 0;
                    HookHandle.Keyboard_tempKeyRelease = 0;
                    HookHandle.Keyboard_KeyPress = 0;
                    HookHandle.Keyboard_KeyRelease = 0;
                }
            }

            //判定是下一個新的動作還是同鍵
            ShowMacroList(HookHandle.MaxMacroNumber);
            // Returns 0 in every case after handing any pending step to ShowMacroList.
            return 0;
        }

        /// <summary>
        /// Turns the pending key event into one macro step; the flag is cleared first so one hook
        /// call adds at most one step.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_ShowString = false;
                double delaytime = 0;
                // endTime minus the previous beginTime gives the gap since the last step.
                DataCenter._MainWindow.endTime = DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    // The first step of a recording always gets a delay of 0.
                    if (HookHandle.Keyboard_bFirstKeyRecord)
                    {
                        HookHandle.Keyboard_bFirstKeyRecord = false;
                        delaytime = 0;
                    }
                    else delaytime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // In assigned mode an empty box is set to "0"; this event still adds a step,
                    // with delay 0, and the first-key flag stays set.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Keyboard_bFirstKeyRecord)
                        {
                            HookHandle.Keyboard_bFirstKeyRecord = false;
                            delaytime = 0;
                        }
                        else
                        {
                            // Only key-down steps receive the typed delay; release steps get 0.
                            if (HookHandle.Keyboard_IsDown)
                                delaytime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else delaytime = 0;
                        }
                    }
                }

                // beginTime is reset after each step, so recorded delays measure the gap between
                // consecutive steps.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                //判定是單一動作還是包含多鍵同壓
                HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                // IndexOf works because the list view is bound to Keyboard_MacroAllStepList, and
                // the + 1 makes step numbers start at 1.
                HookHandle.MacroOneStep_Keyboard.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Keyboard) + 1;
                HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                // The delay is cut down to a multiple of 10 and capped at 16000: 1237 becomes 1237
                // - 7 = 1230, and 18000 becomes 16000.
                HookHandle.MacroOneStep_Keyboard._delaytime = Convert.ToInt32(delaytime) - Convert.ToInt32(delaytime % 10);
                if (HookHandle.MacroOneStep_Keyboard._delaytime >= 16000) HookHandle.MacroOneStep_Keyboard._delaytime = 16000;
                HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GK50LPAllHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Keyboard);

                // The four strings are appended in the fixed order index, instruction, delay, HID
                // code; the move and delete handlers read them at offsets 0 to 3 of each group.
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                HookHandle.Keyboard_MacroCount++;
                HookHandle.MacroOneStep_Keyboard = null;
                // A MaxMacroCount of 0 or less means no limit; otherwise reaching it sets
                // Keyboard_MacroStop, unticks recording and shows the limit.
                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Keyboard_MacroCount >= MaxMacroCount)
                    {
                        HookHandle.Keyboard_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Swaps the instruction, delay and HID code of the selected step with the step above in
        /// the flat list, leaving offset 0 alone so numbering stays 1 to n; for index 2 it swaps
        /// entries 5 to 7 with 9 to 11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 1)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep tempMacroOneStep = new HookHandle.MacroOneStep(0);
                tempMacroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 2]);
                tempMacroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 3]);
                tempMacroOneStep.instruction = HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[index * 4 + 2];
                HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[index * 4 + 3];
                HookHandle.Keyboard_myStringLists[(index - 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[index * 4 + 1];
                HookHandle.Keyboard_myStringLists[index * 4 + 2] = tempMacroOneStep._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[index * 4 + 3] = tempMacroOneStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[index * 4 + 1] = tempMacroOneStep.instruction;
                // The bound list is rebuilt from the flat list so the view shows the swapped
                // values.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep tempMacroOneStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(tempMacroOneStep2);
                    tempMacroOneStep2._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    tempMacroOneStep2.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    tempMacroOneStep2.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    tempMacroOneStep2.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(tempMacroOneStep2);
                }
                // The selection follows the moved step; its container is focused so keyboard
                // navigation continues from there.
                ListView_MacroSetting.SelectedIndex = index - 1;
                // The container can be null if the row has not been generated, and then no row
                // is focused.
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else if (index == 0)
            {
                // With the first row selected nothing moves and that row is only focused again.
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                item.Focus();
            }
        }

        /// <summary>
        /// Mirror of Button_UpLine_Click swapping with the step below; the condition leaves out the
        /// last step, so with 5 steps (20 strings) only indexes 0 to 3 move.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int index = ListView_MacroSetting.SelectedIndex;
            if ((index >= 0) && (index < HookHandle.Keyboard_myStringLists.Count / 4 - 1))
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep tempMacroOneStep = new HookHandle.MacroOneStep(0);
                tempMacroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 2]);
                tempMacroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 3]);
                tempMacroOneStep.instruction = HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[index * 4 + 2];
                HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[index * 4 + 3];
                HookHandle.Keyboard_myStringLists[(index + 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[index * 4 + 1];
                HookHandle.Keyboard_myStringLists[index * 4 + 2] = tempMacroOneStep._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[index * 4 + 3] = tempMacroOneStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[index * 4 + 1] = tempMacroOneStep.instruction;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep tempMacroOneStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(tempMacroOneStep2);
                    tempMacroOneStep2._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    tempMacroOneStep2.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    tempMacroOneStep2.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    tempMacroOneStep2.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(tempMacroOneStep2);
                }
                ListView_MacroSetting.SelectedIndex = index + 1;
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else if ((index >= 0) && (index == HookHandle.Keyboard_MacroAllStepList.Count - 1))
            {
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem;
                item.Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by copying each later group one group forward and dropping the
        /// final four strings; offset 0 is not copied, so numbers stay 1 to n-1.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                int Count = HookHandle.Keyboard_myStringLists.Count;
                int A = 0;
                int B = 0;
                // A reads one group ahead of a once the deleted group is passed. With 3 steps and
                // index 1: a = 0 copies group 0 onto itself, a = 4 skips to A = 8 and copies group
                // 2 into group 1, then the loop ends.
                for (int a = 0; a < HookHandle.Keyboard_myStringLists.Count - 4; a += 4)
                {
                    if (a == (index * 4)) A += 4;
                    HookHandle.Keyboard_myStringLists[a + 1] = HookHandle.Keyboard_myStringLists[A + 1];
                    HookHandle.Keyboard_myStringLists[a + 2] = HookHandle.Keyboard_myStringLists[A + 2];
                    HookHandle.Keyboard_myStringLists[a + 3] = HookHandle.Keyboard_myStringLists[A + 3];
                    A += 4;
                    B++;
                }
                // Removing from the highest index down keeps each RemoveAt position valid.
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 4);
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep tempMacroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(tempMacroOneStep);
                    tempMacroOneStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    tempMacroOneStep.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    tempMacroOneStep.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    tempMacroOneStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(tempMacroOneStep);
                }
                // The same position is selected again, which after deletion holds the step that
                // followed; when it reads -1, as after deleting the last step, the new last step
                // is chosen.
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (item != null) item.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        // UpdateLayout makes the list generate its row containers before
                        // ContainerFromIndex is asked for one.
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem;
                        if (item != null) item.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// With steps present, marks the macro saved, runs GM30_MacroData and SetMacro, then stores
        /// MacroKeyIndex for the current slot in MacroKeyIndexReal_Array. With no steps, deletes
        /// the macro on the device object instead.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_myStringLists.Count > 0)
            {
                HookHandle.Keyboard_bSaved = true;
                GM30_MacroData();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.SetMacro();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndex;
            }
            else if (HookHandle.Keyboard_myStringLists.Count == 0)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeleteMacro();
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
            }
        }

        /// <summary>
        /// Deletes the macro, empties both step lists, zeroes the slot's key index and sets
        /// selectedKeyIndex to 0xff, then hides key highlights by giving shapes a fully transparent
        /// fill and stroke. The number of shapes reset depends on language and model: US/KR 103 or
        /// 86, EU 104 or 87, JP 108, 91 or 107; combinations not listed reset none.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = true;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeleteMacro();
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber] = 0x00;
            selectedKeyIndex = 0xff;
            switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
            {
                case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int i = 0; i < 103; i++)
                            {
                                // Color.FromArgb with alpha 0 is fully transparent, so the
                                // highlight disappears without removing the shape.
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int i = 0; i < 86; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                    }
                    break;
                case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int i = 0; i < 104; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int i = 0; i < 87; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                    }
                    break;
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int i = 0; i < 108; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int i = 0; i < 91; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            for (int i = 0; i < 107; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0x00));
                            }
                            break;
                    }
                    break;
            }
            // Afterwards SetBorder(true) runs and the save, clear and record controls are disabled
            // until another action enables them.
            SetBorder(true);
            Button_MacroSettingSave.IsEnabled = false;
            Button_MacroSettingClear.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
        }
    }
}
