/*
 * Handles the macro editor of the UC_GM50 control. It imports and exports an encrypted,
 * comma-separated macro file, reorders and deletes steps, records keystrokes through a low-level
 * keyboard hook, and applies a macro to a mouse button. Each step is stored twice: as a
 * MacroOneStep in Mouse_MacroAllStepList, which the list view shows, and as four strings (index,
 * instruction, delay, HID code) in Mouse_myStringLists. Move and delete edit the strings first and
 * then rebuild the object list from them. Checking the record box installs the hook and unchecking
 * it removes it; applying sleeps on a worker thread, then does its file and device work through
 * the UI dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UC_Dynamic;
using static UC_Dynamic.HookHandle;

namespace UC_Dynamic
{
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Reads the chosen file whole, decrypts it and splits it on commas. Field 0 must equal the
        /// current mouse type, field 1 is a key count N, fields 2 to N+1 become ButtonMacroKey
        /// bytes, and the fields after them become macro bytes. With N = 3, fields 2, 3 and 4 fill
        /// ButtonMacroKey[0..2] and field 5 fills Macro[0]. A failure to decrypt, parse or index
        /// lands in the catch and shows the same data-error popup as a type mismatch.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                using (FileStream fs = File.OpenRead(dialog.FileName))
                {
                    // The buffer has the file's length, and its bytes are decoded as UTF-8 text
                    // before being decrypted.
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);
                    try
                    {
                    // 编码模式
                    string read_string = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(b, 0, b.Length), true);
                    string[] split_string = read_string.Split(',');

                    // A file for another mouse type is rejected before anything is cleared, so the
                    // current steps stay in place.
                    if (split_string[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text =
                            (this.TryFindResource("StringDataError") as string);
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Both step stores are emptied before the imported bytes are handed to
                        // ShowMacro.
                        Mouse_MacroAllStepList.Clear();
                        Mouse_myStringLists.Clear();
                        for (int i = 2; i < Convert.ToInt16(split_string[1]) + 2; i++)
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i - 2] =
                                Convert.ToByte(split_string[i]);
                        byte[] Macro = new byte[650];
                        // Reads the 650 bytes that follow the key codes. The upper bound skips
                        // the empty field after the final comma.
                        for (int i = Convert.ToInt16(split_string[1]) + 2; i < split_string.Length - 1; i++)
                            Macro[i - Convert.ToInt16(split_string[1]) -
                                  2] = Convert.ToByte(split_string[i]);
                        // The second argument is one more than the key count read from field 1.
                        ShowMacro(Macro, Convert.ToInt16(split_string[1]) + 1);


                    }
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text =
                            (this.TryFindResource("StringDataError") as string);
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the export text in GM50MacroData in the field order Import reads: mouse type,
        /// MacroLength, GM50MacroKey, then the 10 x 65 = 650 values of MacroData. Each value is
        /// followed by a comma, so the text ends with a comma. The text is encrypted and written to
        /// a .txt file the user picks.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string write_string = "";
            var dialog = new Microsoft.Win32.SaveFileDialog();
            // The suggested file name is the text of the macro selector.
            dialog.FileName = ComboBox_MacroStitch.Text;
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";

            // Runs after the mouse-type prefix is set and before MacroLength, GM50MacroKey and
            // MacroData are read for the appends below.
            GM50_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroLength + ",";
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey;

            // Appends the MacroData table row by row: row 0 items 0 to 64, then row 1, and so on,
            // giving 650 values.
            for (int i = 0; i < 10; i++)
                for (int j = 0; j < 65; j++)
                    DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][j].ToString() + ",";
            // 編碼模式
            write_string = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData;
            dialog.DefaultExt = ".txt";
            dialog.Filter = "Text documents (.txt)|*.txt";
            if (dialog.ShowDialog() == true)
            {
                // An existing file is set to Normal attributes first, because File.Delete refuses
                // a read-only file. The encrypted text is then written to a fresh file.
                if (File.Exists(dialog.FileName))
                {
                    File.SetAttributes(dialog.FileName, FileAttributes.Normal);
                    File.Delete(dialog.FileName);
                }
                File.WriteAllText(dialog.FileName, CryptorEngine.Encrypt(write_string, true));
            }
        }

        /// <summary>
        /// Moves the selected step up one place. It swaps the instruction, delay and HID code
        /// strings with the step before it; step k keeps these at k*4+1, k*4+2 and k*4+3. The index
        /// strings at k*4 are left alone, so the numbering stays 1, 2, 3 in order. For step 2 that
        /// means swapping strings 9 to 11 with strings 5 to 7.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int SelectIndex = ListView_MacroSetting.SelectedIndex;

            // Index 0 cannot move up and -1 means nothing is selected; neither case swaps
            // anything.
            if (SelectIndex >= 1)
            {
                // This step object only holds the earlier step's three fields during the swap; it
                // is never added to a list.
                HookHandle.MacroOneStep StepSwap = new HookHandle.MacroOneStep(0);

                StepSwap._delaytime = int.Parse(Mouse_myStringLists[(SelectIndex - 1) * 4 + 2]);
                StepSwap.MouseHIDCode = byte.Parse(Mouse_myStringLists[(SelectIndex - 1) * 4 + 3]);
                StepSwap.instruction = Mouse_myStringLists[(SelectIndex - 1) * 4 + 1];

                Mouse_myStringLists[(SelectIndex - 1) * 4 + 2] = Mouse_myStringLists[SelectIndex * 4 + 2];
                Mouse_myStringLists[(SelectIndex - 1) * 4 + 3] = Mouse_myStringLists[SelectIndex * 4 + 3];
                Mouse_myStringLists[(SelectIndex - 1) * 4 + 1] = Mouse_myStringLists[SelectIndex * 4 + 1];

                Mouse_myStringLists[SelectIndex * 4 + 2] = StepSwap._delaytime.ToString();
                Mouse_myStringLists[SelectIndex * 4 + 3] = StepSwap.MouseHIDCode.ToString();
                Mouse_myStringLists[SelectIndex * 4 + 1] = StepSwap.instruction;

                // Rebuilds the displayed steps from the strings, four at a time; with 3 steps the
                // loop runs for n = 0, 4 and 8. Each new step is added to the list and then
                // filled.
                Mouse_MacroAllStepList.Clear();
                for (int n = 0; n < Mouse_myStringLists.Count; n += 4)
                {
                    HookHandle.MacroOneStep Step = new HookHandle.MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(Step);
                    Step._delaytime = int.Parse(Mouse_myStringLists[n + 2]);
                    Step.index = int.Parse(Mouse_myStringLists[n]);
                    Step.instruction = Mouse_myStringLists[n + 1];
                    Step.MouseHIDCode = byte.Parse(Mouse_myStringLists[n + 3]);
                    ListView_MacroSetting.ScrollIntoView(Step);
                }
                // Selecting SelectIndex - 1 keeps the highlight on the step that moved.
                // ContainerFromIndex returns null when no container has been generated yet, hence
                // the check before Focus.
                ListView_MacroSetting.SelectedIndex = SelectIndex - 1;
                ListViewItem upItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (upItem != null)
                    upItem.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                // The first step cannot move, so it only gets focus back.
                var firstItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                firstItem?.Focus();
            }
        }

        /// <summary>
        /// Mirror of the up move: swaps the selected step's instruction, delay and HID code with
        /// those of the next step, then rebuilds the list the same way. The bound Count / 4 - 1 is
        /// the last step index, so with 5 steps (20 strings) only indices 0 to 3 can move down.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int LastIndex = ListView_MacroSetting.SelectedIndex;

            if (LastIndex >= 0 && LastIndex < Mouse_myStringLists.Count / 4 - 1)
            {

                HookHandle.MacroOneStep MacroOneStep_Mouse_temp = new HookHandle.MacroOneStep(0);


                MacroOneStep_Mouse_temp._delaytime = int.Parse(Mouse_myStringLists[(LastIndex + 1) * 4 + 2]);
                MacroOneStep_Mouse_temp.MouseHIDCode = byte.Parse(Mouse_myStringLists[(LastIndex + 1) * 4 + 3]);
                MacroOneStep_Mouse_temp.instruction = Mouse_myStringLists[(LastIndex + 1) * 4 + 1];


                Mouse_myStringLists[(LastIndex + 1) * 4 + 2] = Mouse_myStringLists[(LastIndex) * 4 + 2];
                Mouse_myStringLists[(LastIndex + 1) * 4 + 3] = Mouse_myStringLists[(LastIndex) * 4 + 3];
                Mouse_myStringLists[(LastIndex + 1) * 4 + 1] = Mouse_myStringLists[(LastIndex) * 4 + 1];


                Mouse_myStringLists[(LastIndex) * 4 + 2] = MacroOneStep_Mouse_temp._delaytime.ToString();
                Mouse_myStringLists[(LastIndex) * 4 + 3] = MacroOneStep_Mouse_temp.MouseHIDCode.ToString();
                Mouse_myStringLists[(LastIndex) * 4 + 1] = MacroOneStep_Mouse_temp.instruction;

                Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                    MacroOneStep_Mouse._delaytime = int.Parse(Mouse_myStringLists[i + 2]);
                    MacroOneStep_Mouse.index = int.Parse(Mouse_myStringLists[i]);
                    MacroOneStep_Mouse.instruction = Mouse_myStringLists[i + 1];
                    MacroOneStep_Mouse.MouseHIDCode = byte.Parse(Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);
                }
                ListView_MacroSetting.SelectedIndex = LastIndex + 1;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    item?.Focus();
                }
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == Mouse_MacroAllStepList.Count - 1)
            {
                // On the last step nothing moves and only focus is restored.
                var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                item?.Focus();
            }
        }

        /// <summary>
        /// Deletes the selected step by copying each later group of four strings back one group,
        /// renumbering indices from 1, and then dropping the last four strings. temp is the read
        /// position and i the write position; when i reaches the deleted group, temp skips 4 ahead.
        /// With 3 steps and DeleteIndex 1: i = 0 copies group 0 as index 1, i = 4 copies the group
        /// at 8 as index 2, and strings 8 to 11 are removed.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int DeleteIndex = ListView_MacroSetting.SelectedIndex;

            if (DeleteIndex >= 0)
            {
                // The object list is cleared now and refilled from the compacted strings once they
                // are trimmed.
                Mouse_MacroAllStepList.Clear();
                int MaxIndex = Mouse_myStringLists.Count;
                int temp = 0;
                int a = 1;
                for (int i = 0; i < Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == DeleteIndex * 4) temp += 4;
                    Mouse_myStringLists[i] = a.ToString();
                    Mouse_myStringLists[i + 1] = Mouse_myStringLists[temp + 1];
                    Mouse_myStringLists[i + 2] = Mouse_myStringLists[temp + 2];
                    Mouse_myStringLists[i + 3] = Mouse_myStringLists[temp + 3];
                    temp += 4;
                    a++;
                }
                // Removing from the highest index down keeps each of the four positions valid
                // while the list shrinks.
                Mouse_myStringLists.RemoveAt(MaxIndex - 1);
                Mouse_myStringLists.RemoveAt(MaxIndex - 2);
                Mouse_myStringLists.RemoveAt(MaxIndex - 3);
                Mouse_myStringLists.RemoveAt(MaxIndex - 4);
                for (int i = 0; i < Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                    MacroOneStep_Mouse._delaytime = int.Parse(Mouse_myStringLists[i + 2]);
                    MacroOneStep_Mouse.index = int.Parse(Mouse_myStringLists[i]);
                    MacroOneStep_Mouse.instruction = Mouse_myStringLists[i + 1];
                    MacroOneStep_Mouse.MouseHIDCode = byte.Parse(Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);
                }
                // Re-selecting the old index highlights the step that moved into the deleted slot.
                ListView_MacroSetting.SelectedIndex = DeleteIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    item?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // If the selection came back as -1, the new last step is selected instead,
                    // when any steps remain.
                    ListView_MacroSetting.SelectedIndex = Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        item?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Hides the macro Apply button and shows the main Apply button. If CheckButtonL returns
        /// false it stops there. Otherwise it disables the popup canvas and runs Macro_Illumination
        /// on a worker thread stored in Thread_Reset; that method re-enables the canvas as its last
        /// step.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            if (CheckButtonL() == false)
            {
                return;
            }


            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(Macro_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Waits 100 ms on the worker thread, then queues all work through Dispatcher.BeginInvoke
        /// because it changes controls. It assigns the macro to the current button and rebuilds the
        /// macro values. It writes the button list, macro data, length and key files under
        /// GearPath\&lt;MouseType&gt;\, each name prefixed with the mouse type. Finally it updates
        /// button lengths, calls the general apply handler and closes the editor.
        /// </summary>
        private void Macro_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string temp;
                bApply = true;

                // Gives the current button the function code 0x4 before the macro data is
                // gathered.
                ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x4, 0, 0, true);
                GM50_MacroData();
                // Unlike export, GM50MacroData is emptied here, so it ends up holding only the 650
                // macro values with no type, length or key prefix.
                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = "";
                for (int i = 0; i < 10; i++)
                    for (int j = 0; j < 65; j++)
                        DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][j].ToString() + ",";

                // ButtonMacroList stores macro numbers plus one, so MacroNumber 2 is stored as 3.
                // The loop further down compares entries with the selector's SelectedIndex + 1 on
                // the same scale.
                DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber + 1);

                temp = "";
                // Joins the six button entries into one comma-terminated line, such as
                // 0,3,0,0,0,0,
                for (int i = 0; i < 6; i++)
                    temp = temp + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] + ",";

                DirectoryDetect();


                // The files are opened with Create, which truncates any older content.
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString(), FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(temp);
                    }
                }

                // The button-list file name ends with the Profile number and the macro and key
                // files with MacroName. The length file has only the mouse-type prefix.
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName, FileMode.Create))
                {

                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData);

                    }
                }
                // This file receives GM50MacroLength as it stands here, before the loop below
                // rebuilds it.
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength", FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength);
                    }
                }
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey);
                    }
                }
                ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);

                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength = "";
                // Every one of the six buttons whose stored macro number matches the selected
                // macro is refreshed with ButtonFunction_Macro and gets MacroLength as its length
                // entry. All six length entries are joined into GM50MacroLength as a
                // comma-terminated list.
                for (byte i = 0; i < 6; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] == ComboBox_MacroStitch.SelectedIndex + 1)
                    {
                        ButtonFunction_Macro(i);
                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
                    }
                    DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] + ",";
                }

                // The general apply handler runs directly here, with a null sender and null
                // arguments.
                Button_Apply_Click(null, null);

                UIButtonStringChange();
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroSettingBorder.Visibility = Visibility.Collapsed;
                // Restores the rename panel's z-order from Zindex_temp, as Button_Back_Click also
                // does.
                Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Button_RenameMacro.Visibility = Visibility.Visible;


                // Re-enabling the canvas last ends the lock set in Button_MacroApply_Click, so no
                // input reaches it while the work above runs.
                Canvas_PopContent.IsEnabled = true;
            }), null);
        }


        ///////// Record Macro 
        int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // Callback for the low-level keyboard hook; lParam is copied into a KeyboardHookStruct
            // to read the key code. A key down sets the press prefix and counts a press only when
            // the key differs from the last pressed key. A key up sets the release prefix and
            // lowers the count. Mouse_showString tells ShowMacroList whether to add a step.
            KeyboardHookStruct item = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                Mouse_KeyPress = item.vkCode;
                // Key codes in this list change no flags. Comparing with Mouse_tempKeyPress means
                // repeated down events from one held key produce one step, not one per repeat.
                if (Mouse_KeyPress != 93 && Mouse_KeyPress != 193 && Mouse_KeyPress != 235 && Mouse_KeyPress != 236 && Mouse_KeyPress != 237 && Mouse_KeyPress != 238 && Mouse_KeyPress != 255)
                {
                    Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    Mouse_isdown = true;
                    if (Mouse_tempKeyPress != Mouse_KeyPress)
                    {
                        Mouse_showString = true;
                        Mouse_PressCount++;
                    }
                    else
                        Mouse_showString = false;
                    Mouse_Buttondown = true;
                }
            }
            if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                // A release becomes a step only when the released key differs from the last
                // recorded release, and every handled release lowers Mouse_PressCount.
                Mouse_KeyRelease = item.vkCode;
                if (Mouse_KeyPress != 93 && Mouse_KeyPress != 193 && Mouse_KeyPress != 235 && Mouse_KeyPress != 236 && Mouse_KeyPress != 237 && Mouse_KeyPress != 238 && Mouse_KeyPress != 255)
                {
                    Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    Mouse_isdown = false;
                    if (Mouse_tempKeyRelease != Mouse_KeyRelease) Mouse_showString = true;
                    else
                        Mouse_showString = false;
                    Mouse_Buttondown = false;
                    Mouse_PressCount--;
                }
            }

            // For a new step, the text and HID code come from the Scan2Hid translation of the raw
            // key code, and the key is remembered as the last press or release. When the count
            // returns to 0, all remembered keys are cleared. So pressing A, releasing it and
            // pressing A again gives three steps: press A brings the count to 1, release A brings
            // it to 0 and clears, and the next press A no longer matches.
            if (Mouse_showString == true)
            {
                Mouse_keyString = Mouse_keyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(item.vkCode);
                MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM50.MaxMacroNumber;
                //keypressevent
                GM50HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(item.vkCode);
                if (Mouse_isdown) Mouse_tempKeyPress = Mouse_KeyPress;
                else Mouse_tempKeyRelease = Mouse_KeyRelease;
                if (Mouse_PressCount == 0)
                {
                    Mouse_tempKeyPress = 0;
                    Mouse_tempKeyRelease = 0;
                    Mouse_KeyPress = 0;
                    Mouse_KeyRelease = 0;
                }
            }
            // Runs on every hook call but only acts when Mouse_showString is set.
            ShowMacroList(MaxMacroNumber);

            return 0;
        }
        /// <summary>
        /// Adds one recorded step when Mouse_showString is set and clears the flag, so each event
        /// is added once. The delay is either the real time since the previous step or, with
        /// assigned delay, the typed value for presses and 0 for releases. The first step gets 0 in
        /// both modes. The delay is rounded down to a multiple of 10: 1234.7 ms floors to 1234 and
        /// becomes 1234 - 4 = 1230.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (Mouse_showString)
            {
                Mouse_showString = false;
                double _time = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (Mouse_bFirstKeyRecord == true)
                    {
                        Mouse_bFirstKeyRecord = false;
                        _time = 0;
                    }
                    else
                        _time = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty delay box is set to "0". That event then records a delay of 0 and
                    // leaves the first-step flag unchanged.
                    if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (Mouse_bFirstKeyRecord == true)
                        {
                            Mouse_bFirstKeyRecord = false;
                            _time = 0;
                        }
                        else
                        {
                            if (Mouse_isdown == true)
                                _time = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                _time = 0;
                        }
                    }
                }

                // beginTime is reset for every step, so each recorded delay measures from the
                // previous step.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                // The index is the step's position in the list view's Items plus one, looked up
                // after the step has been added to Mouse_MacroAllStepList.
                MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(MacroOneStep_Mouse) + 1;
                MacroOneStep_Mouse.instruction = Mouse_keyString;
                MacroOneStep_Mouse._delaytime = Convert.ToInt32(_time) - Convert.ToInt32(_time % 10);
                MacroOneStep_Mouse.MouseHIDCode = GM50HIDCode;
                ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);


                // The four strings are appended in the index, instruction, delay, code order that
                // the move and delete handlers read by offset.
                Mouse_myStringLists.Add(MacroOneStep_Mouse.index.ToString());
                Mouse_myStringLists.Add(MacroOneStep_Mouse.instruction);
                Mouse_myStringLists.Add(MacroOneStep_Mouse._delaytime.ToString());
                Mouse_myStringLists.Add(MacroOneStep_Mouse.MouseHIDCode.ToString());

                Mouse_MacroCount++;
                MacroOneStep_Mouse = null;

                // A MaxMacroCount of 0 or less means no limit. At the limit, Mouse_MacroStop is
                // set before the box is unchecked, so the Unchecked handler lets recording end
                // even when the last input came from the keyboard.
                if (MaxMacroCount > 0)
                {
                    if (Mouse_MacroCount >= MaxMacroCount)
                    {
                        Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text =
                            (this.TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }

        }
        /// <summary>
        /// Returns at once when the change came from the keyboard. Otherwise it starts a recording:
        /// it locks the apply, default and rename buttons and the delay options, and resets the
        /// counter, stop flag and first-step flag. It then clears both step stores and installs a
        /// WH_KEYBOARD_LL hook that calls KeyboardHookProc.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                return;
            _Border.Visibility = Visibility.Visible;
            Macro_Apply.IsEnabled = false;
            Button_Default.IsEnabled = false;
            Button_Rename.IsEnabled = false;

            Mouse_MacroStop = false;
            Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            Mouse_bFirstKeyRecord = true;

            Mouse_MacroAllStepList.Clear();
            Mouse_myStringLists.Clear();

            using (Process curProcess = Process.GetCurrentProcess())
            {
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in m_KbdHookProc so it stays referenced while unmanaged
                    // code calls it. The module handle comes from the current process's main
                    // module.
                    m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    m_KbdHookHandle = SetWindowsHookEx(WH_KEYBOARD_LL, m_KbdHookProc, GetModuleHandle(curModule.ModuleName), 0);
                }
            }
            RadioButton_RecordDelayTime.IsEnabled = false;
            RadioButton_AssignDelayTime.IsEnabled = false;
            TextBox_AssignDelayTime.IsEnabled = false;

        }
        /// <summary>
        /// A keyboard toggle re-checks the box and returns, unless Mouse_MacroStop is set, so keys
        /// typed while recording cannot end it. Stopping removes the hook, zeroes its handle and
        /// re-enables the controls locked at start, plus import and export.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !Mouse_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
                return;
            }

            _Border.Visibility = Visibility.Collapsed;
            Macro_Apply.IsEnabled = true;
            Button_Default.IsEnabled = true;
            Button_Rename.IsEnabled = true;

            Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            UnhookWindowsHookEx(m_KbdHookHandle);
            m_KbdHookHandle = 0;

            RadioButton_RecordDelayTime.IsEnabled = true;
            RadioButton_AssignDelayTime.IsEnabled = true;
            TextBox_AssignDelayTime.IsEnabled = true;
            Button_Macro_Import.IsEnabled = true;
            Button_Macro_Export.IsEnabled = true;
        }
        /// <summary>
        /// Clicking into the delay box selects the assigned-delay option.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        /// <summary>
        /// Setting Text inside this handler raises it again with the corrected value, which then
        /// passes unchanged. An all-digit entry too long for an int, such as 99999999999, fails
        /// TryParse and becomes 65535, while 12a becomes 0.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
            else
            {
                // The typed delay is capped at 65535. Text that is not a number is reset to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535)
                    TextBox_AssignDelayTime.Text = "65535";
            }
        }

        ////// Reset 
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closes the macro editor, restores the rename panel's saved z-order and shows the
            // main Apply button in place of the macro one.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Disables the popup canvas, leaves the editor first if it is open, and selects the
        /// Buttons option. It then runs Reset_Illumination on a worker thread; Thread_Reset is the
        /// same field the macro apply uses.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible) Button_Back_Click(sender, e);
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
    }
}
