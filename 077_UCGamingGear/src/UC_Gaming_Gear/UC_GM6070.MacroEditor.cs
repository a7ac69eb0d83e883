/*
 * Edits the macro stored for one GM6070 mouse macro slot, using a shared byte buffer (MacroData).
 * In that buffer, bytes 7 and 8 hold the byte length of the step area, byte 9 and the bytes from
 * 10 hold the UTF-8 name, and 4-byte steps start at offset 52. ShowMacro decodes the buffer into a
 * flat string list of four entries per step and rebuilds the bound step objects, and MacroData()
 * encodes the step objects back into the buffer. The row buttons reorder or delete steps in the
 * flat list, import and export move the buffer through encrypted text files, and Apply writes the
 * result to the button settings through the UI dispatcher. The keyboard hooks turn keystrokes into
 * the same byte codes that the decoder reads.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using static RalleRix.HookHandle;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {
        /// <summary>
        /// Decodes the step area of MacroData into Mouse_myStringLists and Mouse_MacroAllStepList.
        /// It appends to the flat list without clearing it, so callers clear that list first, as
        /// the editor-open and import handlers do.
        /// </summary>
        private void ShowMacro()
        {
            byte recordDelayFlag = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[9];
            // Little-endian byte count of the step area, not a step count. For example, [7]=12 and
            // [8]=0 give 12 bytes, which is three 4-byte steps.
            int recordMacroData_Length = (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8]*256);
            int index = 1;
            int delaytime = 0, j = 0;
            // Each step normally takes four bytes: the loop's own i++ plus the i += 3 in the
            // branches below.
            for (int i = 0; i < recordMacroData_Length; i++)
            {
                string instruction = "";
                int HidValue = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i];
                j = i;
                // The first step's delay is always shown as 0. The encoder writes 1, 0, 0 after
                // the first HID code and never stores a delay for it.
                if (i == 0)
                {
                    delaytime = 0;
                    i += 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 1] == 1)
                {
                    // A later step's delay sits in the two bytes just before its HID code (low,
                    // then high), which are the tail of the previous 4-byte slot. For example, the
                    // second step has i=4, so delay = [54] + [55]*256, and bytes 0x2C,0x01 give
                    // 300 ms.
                    delaytime = (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 2 -4] + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 3 - 4] * 256);
                    i += 3;
                }
                else
                {
                    // When the byte after the code is not the marker 1, the entry is treated as a
                    // 2-byte step with no delay.
                    i++;
                }
                // Code ranges: 0x70–0x77 press and 0xF0–0xF7 release the modifier HID codes
                // 0xE0–0xE7 (e.g. 0x71 → 224+0x71−112 = 225). 0x78–0x7C and 0xF8–0xFC are
                // mouse-button press and release, and 0x7E and 0xFE are scroll down and up. Any
                // other value from 0x84 up releases HID value−0x80, and anything lower presses the
                // HID value itself (0x84 releases 0x04).
                if (HidValue >= 0x70 && HidValue <= 0x77) //Key press.
                {
                    instruction = TryFindResource("T_String_Press") as string + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(224 + HidValue - 112).ToString();
                }
                else if (HidValue >= 0xF0 && HidValue <= 0xF7) //Key release.
                    instruction = TryFindResource("T_String_Release") as string + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(224 + HidValue - 240).ToString();
                else if (HidValue == 0x78) //Mouse key press.	
                    instruction = TryFindResource("T_String_Press") as string + " " + TryFindResource("T_String_ButtonL")?.ToString();
                else if (HidValue == 0x79) //Mouse key press.	
                    instruction = TryFindResource("T_String_Press") as string + " " + TryFindResource("T_String_ButtonR")?.ToString();
                else if (HidValue == 0x7A) //Mouse key press.	
                    instruction = TryFindResource("T_String_Press") as string + " " + TryFindResource("T_String_ButtonM")?.ToString();
                else if (HidValue == 0x7B) //Mouse key press.	
                    instruction = TryFindResource("T_String_Press") as string + " " + TryFindResource("T_String_ButtonX1")?.ToString();
                else if (HidValue == 0x7C) //Mouse key press.	
                    instruction = TryFindResource("T_String_Press") as string + " " + TryFindResource("T_String_ButtonX2")?.ToString();
                else if (HidValue == 0x7E) //Scroll down.	
                    instruction = TryFindResource("T_String_ScrollDown") as string; 
                else if (HidValue == 0xF8) //Mouse key release.	
                    instruction = TryFindResource("T_String_Release") as string + " " + TryFindResource("T_String_ButtonL")?.ToString();
                else if (HidValue == 0xF9) //Mouse key release.	
                    instruction = TryFindResource("T_String_Release") as string + " " + TryFindResource("T_String_ButtonR")?.ToString();
                else if (HidValue == 0xFA) //Mouse key release.	
                    instruction = TryFindResource("T_String_Release") as string + " " + TryFindResource("T_String_ButtonM")?.ToString();
                else if (HidValue == 0xFB) //Mouse key release.	
                    instruction = TryFindResource("T_String_Release") as string + " " + TryFindResource("T_String_ButtonX1")?.ToString();
                else if (HidValue == 0xFC) //Mouse key release.	
                    instruction = TryFindResource("T_String_Release") as string + " " + TryFindResource("T_String_ButtonX2")?.ToString();
                else if (HidValue == 0xFE) //Scroll up.	
                    instruction = TryFindResource("T_String_ScrollUp") as string;
                else if (HidValue >= 0x84) //Release key
                    instruction = TryFindResource("T_String_Release") as string + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+j] - 0x80).ToString();
                else //Press key
                    instruction = TryFindResource("T_String_Press") as string + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+j]).ToString();
                // Four entries per step in a fixed order: step number, display text, delay, raw
                // code. The row handlers address them as step*4 + 0..3.
                Mouse_myStringLists.Add(index.ToString());
                Mouse_myStringLists.Add(instruction);
                Mouse_myStringLists.Add(delaytime.ToString());
                // The raw byte is kept so that MacroData() can write the step back unchanged,
                // without re-deriving it from the text.
                Mouse_myStringLists.Add(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+j].ToString());
                index++;
            }
            // Rebuilds the bound step objects from the flat list; the ListView shows
            // Mouse_MacroAllStepList, so this is what the user sees.
            Mouse_MacroAllStepList.Clear();
            for (int i = 0; i < Mouse_myStringLists.Count; i += 4)
            {
                MacroOneStep cls_oneStep = new MacroOneStep(0);
                Mouse_MacroAllStepList.Add(cls_oneStep);
                cls_oneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                cls_oneStep.index = int.Parse(Mouse_myStringLists[i]);
                cls_oneStep.instruction = Mouse_myStringLists[i + 1];
                cls_oneStep.MouseHIDCode = Byte.Parse(Mouse_myStringLists[i + 3]);
                MacroOneStep_Mouse = null;
            }
        }
        /// <summary>
        /// Opens the macro editor. It resets all editor state, reloads the saved buffer for the
        /// current MacroName if a file exists, and shows it.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // UI platform 2 also gets a white editor background; platforms 1 and 2 get the framed
            // border thickness, and all others get the zero-thickness one.
            if(DataCenter.PlatformInfo.UI_Platform == 2u)
            {
                this.Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
            if (DataCenter.PlatformInfo.UI_Platform == 1u || DataCenter.PlatformInfo.UI_Platform == 2u)
                this.Border_MacroSetting.BorderThickness = (Thickness)this.TryFindResource("Gaming_popwindow_thickness");
            else
                this.Border_MacroSetting.BorderThickness = (Thickness)this.TryFindResource("Gaming_popwindow_thickness_0");
            // Both lists and the whole buffer are emptied. If no saved file exists, the length
            // bytes stay 0 and ShowMacro produces an empty list.
            Mouse_MacroAllStepList.Clear();
            Mouse_myStringLists.Clear();
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData.Length);
            this.Macro_Apply.Visibility = Visibility.Visible;
            this.Button_Apply.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            // The rename panel's z-index is saved and pushed behind the editor; both apply paths
            // restore it from Zindex_temp.
            Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
            Panel.SetZIndex(StackPanel_Rename,-1);
            this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
            this.RadioButton_RecordDelayTime.IsChecked = true;
            this.ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            byte[] temp = new byte[650];
            // Macro file path: GearPath + mouse type + "\" + mouse type + "_" + MacroName, the
            // same path Macro_Illumination writes to.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
                {
                    // Only the first line is read, as comma-separated decimal bytes. The last
                    // field is skipped because the trailing comma leaves an empty string there.
                    string[] s = sr.ReadLine().Split(',');
                    for (int i = 0; i < s.Length - 1; i++)
                    {
                        // Field i goes to buffer byte i. A non-numeric or above-255 field makes
                        // Convert.ToByte throw, and nothing in this handler catches it.
                        DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = Convert.ToByte(s[i]);
                    }
                    sr.Close();
                }
            }
            ShowMacro();
            this.Button_RenameMacro.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Encodes the name and Mouse_MacroAllStepList into MacroData, in the same layout ShowMacro
        /// reads, and sets the length bytes. It does not clear the buffer, so callers that need a
        /// fresh buffer clear it first.
        /// </summary>
        private void MacroData()
        {
            int MacroName_Length = DataCenter._MainWindow.Device_Mouse_GM6070.MacroName.Length;
            // Byte 9 gets the UTF-8 byte count, which can exceed the character count. The name
            // occupies bytes 10 onward, so only 42 bytes fit before the step area at 52.
            var chars = Encoding.UTF8.GetBytes(DataCenter._MainWindow.Device_Mouse_GM6070.MacroName);
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[9] = Convert.ToByte(chars.Length);
            for (int i = 0; i < chars.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i+10] = chars[i];
            }
            int LineCount = 0;
            foreach (var item in Mouse_MacroAllStepList)
            {
                // LineCount is a running byte offset into the step area; every step writes its raw
                // code first.
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++] = Convert.ToByte(item.MouseHIDCode);
                // The layout is chosen by the step's number field, not its list position. Step 1
                // gets the marker and two zero bytes; those zeros are later overwritten by step
                // 2's delay.
                if (item.index == 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++] = 0;
                }
                // For later steps, the marker follows the code, then the delay low and high bytes
                // go four back into the previous slot's tail. Trace: LineCount=4 puts the code at
                // 56, the marker at 57, the low byte at 54 and the high byte at 55, leaving
                // LineCount=8.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++-4] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52+LineCount++-4] = item.delayHighByte;
                }
            }
            // Stores the byte length little-endian. For example, 70 steps give 280 bytes, so [8]=1
            // and [7]=24. Convert.ToByte throws if the length reaches 65536.
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8] = Convert.ToByte(LineCount / 256);
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] = Convert.ToByte(LineCount % 256);
        }
        /// <summary>
        /// Loads an encrypted export file into the buffer and redisplays it.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                using (FileStream openStream = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] data = new byte[openStream.Length];
                    // Takes whatever a single Read call returns into a buffer sized to the whole
                    // file.
                    openStream.Read(data, 0, data.Length);
                    try
                    {
                    // The file text is decrypted as UTF-8. Decrypt or parse failures are caught
                    // below and shown as a data error.
                    string FileContent = CryptorEngine.Decrypt(Encoding.UTF8.GetString(data, 0, data.Length), true);
                    string[] Finished_string = FileContent.Split(',');
                    // The first field must match this mouse type. On a mismatch the handler
                    // returns before clearing anything, so the current editor content stays.
                    if(Finished_string[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    Mouse_MacroAllStepList.Clear();
                    Mouse_myStringLists.Clear();
                    // This is the inverse of export: field i (from 1) becomes buffer byte i−1, and
                    // the trailing empty field is skipped.
                    for (int i = 1; i < Finished_string.Length-1; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i-1] = Convert.ToByte(Finished_string[i]);
                    }
                    ShowMacro();
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged, then the same data-error popup as a type
                        // mismatch is shown.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Re-encodes the current steps and writes the buffer to a user-chosen file as encrypted
        /// text.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string buffer = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = ComboBox_MacroStitch.Text;
            // The export text is the mouse type, then buffer bytes 0–2047 in decimal, each
            // followed by a comma; import expects exactly this shape.
            DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // Runs before the dialog opens, so the buffer, MacroData2 and GM6070MacroData are
            // updated even when the user cancels.
            MacroData();
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2.Length);
            for (int i = 0; i < 2048; i++)
            {
                // MacroData2 receives the buffer shifted by four (MacroData2[0] = MacroData[4]),
                // so MacroData must hold at least 2052 bytes.
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2[i] = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i + 4];
                DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] + ",";
            }
            buffer = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData;
            saveFileDialog.DefaultExt = ".txt";
            saveFileDialog.Filter = "Text documents (.txt)|*.txt";
            if (saveFileDialog.ShowDialog() == true)
            {
                // An existing file is set to Normal attributes first, so a read-only file can
                // still be deleted and rewritten.
                if (File.Exists(saveFileDialog.FileName))
                {
                    File.SetAttributes(saveFileDialog.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog.FileName);
                }
                // Encrypt uses the same flag as Decrypt in the import handler, so exported files
                // can be read back.
                File.WriteAllText(saveFileDialog.FileName, CryptorEngine.Encrypt(buffer, true));
            }
        }
        /// <summary>
        /// Moves the selected step one row up by swapping it with the row above in the flat list,
        /// then rebuilding the view.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int index = this.ListView_MacroSetting.SelectedIndex;

            // Row 0 cannot move up, and −1 (no selection) does nothing.
            if (index >= 1)
            {
                int tempDelayTime;
                byte tempHID;
                string tempAction;
                MacroOneStep cls_oneStep = new MacroOneStep(0);
                // Only entries 1–3 (text, delay, code) are swapped, so numbering stays 1..n and
                // each delay travels with its action. For index 2, entries 5–7 swap with 9–11.
                tempDelayTime = int.Parse(Mouse_myStringLists[(index - 1) * 4 + 2]);
                tempHID = Byte.Parse(Mouse_myStringLists[(index - 1) * 4 + 3]);
                tempAction = Mouse_myStringLists[(index - 1) * 4 + 1];
                Mouse_myStringLists[(index - 1) * 4 + 2] = Mouse_myStringLists[index * 4 + 2];
                Mouse_myStringLists[(index - 1) * 4 + 3] = Mouse_myStringLists[index * 4 + 3];
                Mouse_myStringLists[(index - 1) * 4 + 1] = Mouse_myStringLists[index * 4 + 1];
                Mouse_myStringLists[index * 4 + 2] = tempDelayTime.ToString();
                Mouse_myStringLists[index * 4 + 3] = tempHID.ToString();
                Mouse_myStringLists[index * 4 + 1] = tempAction;
                // Every step object is recreated. ScrollIntoView runs per item, so the view ends
                // on the last row.
                Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < Mouse_myStringLists.Count; i += 4)
                {
                    cls_oneStep = new MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(cls_oneStep);
                    cls_oneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    cls_oneStep.index = int.Parse(Mouse_myStringLists[i]);
                    cls_oneStep.instruction = Mouse_myStringLists[i + 1];
                    cls_oneStep.MouseHIDCode = Byte.Parse(Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(cls_oneStep);
                }
                // Selection follows the moved step. UpdateLayout makes the container exist, so
                // ContainerFromIndex can return it for Focus.
                this.ListView_MacroSetting.SelectedIndex = index - 1;
                this.ListView_MacroSetting.UpdateLayout();
                (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the top row, the button only returns keyboard focus to that row.
                if (this.ListView_MacroSetting.SelectedIndex == 0)
                {
                    (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
                }
            }

        }
        /// <summary>
        /// Mirror of the up handler: swaps the selected step with the row below.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int index = this.ListView_MacroSetting.SelectedIndex;
            // Count/4 − 1 is the last row. For example, with 5 steps only rows 0–3 can move down.
            if (index >= 0 && index < Mouse_myStringLists.Count / 4 - 1)
            {
                int tempDelayTime;
                byte tempHID;
                string tempAction;
                MacroOneStep cls_oneStep = new MacroOneStep(0);
                // As in the up handler, the number field stays in place and only text, delay and
                // code trade places.
                tempDelayTime = int.Parse(Mouse_myStringLists[(index + 1) * 4 + 2]);
                tempHID = Byte.Parse(Mouse_myStringLists[(index + 1) * 4 + 3]);
                tempAction = Mouse_myStringLists[(index + 1) * 4 + 1];
                Mouse_myStringLists[(index + 1) * 4 + 2] = Mouse_myStringLists[index * 4 + 2];
                Mouse_myStringLists[(index + 1) * 4 + 3] = Mouse_myStringLists[index * 4 + 3];
                Mouse_myStringLists[(index + 1) * 4 + 1] = Mouse_myStringLists[index * 4 + 1];
                Mouse_myStringLists[index * 4 + 2] = tempDelayTime.ToString();
                Mouse_myStringLists[index * 4 + 3] = tempHID.ToString();
                Mouse_myStringLists[index * 4 + 1] = tempAction;
                Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < Mouse_myStringLists.Count; i += 4)
                {
                    cls_oneStep = new MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(cls_oneStep);
                    cls_oneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    cls_oneStep.index = int.Parse(Mouse_myStringLists[i]);
                    cls_oneStep.instruction = Mouse_myStringLists[i + 1];
                    cls_oneStep.MouseHIDCode = Byte.Parse(Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(cls_oneStep);
                }
                // Selection moves down with the step, and the layout pass precedes focusing its
                // container.
                this.ListView_MacroSetting.SelectedIndex = index + 1;
                this.ListView_MacroSetting.UpdateLayout();
                (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // With the last row selected, it is only refocused.
                if (this.ListView_MacroSetting.SelectedIndex >= 0)
                {
                    if (this.ListView_MacroSetting.SelectedIndex == Mouse_MacroAllStepList.Count - 1)
                    {
                        (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Removes the selected step by shifting every later step up one slot, renumbering, and
        /// trimming the now-duplicate last four entries.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int index = this.ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                Mouse_MacroAllStepList.Clear();
                int size = Mouse_myStringLists.Count;
                // j is the destination offset, k the source offset, and i the new step number.
                int k = 0, i = 1;
                // Fills n−1 slots. With 3 steps and row 1 deleted: slot 0 copies step 0, then j=4
                // equals 4 so k jumps to 8, slot 1 copies step 2, and the loop stops at j=8.
                for (int j = 0; j < Mouse_myStringLists.Count - 4; j += 4)
                {
                    if (j == index * 4)
                    {
                        k += 4;
                    }
                    Mouse_myStringLists[j] = i.ToString();
                    Mouse_myStringLists[j + 1] = Mouse_myStringLists[k + 1];
                    Mouse_myStringLists[j + 2] = Mouse_myStringLists[k + 2];
                    Mouse_myStringLists[j + 3] = Mouse_myStringLists[k + 3];
                    k += 4;
                    i++;
                }
                // Removes from the highest index down, so each removal leaves the lower positions
                // unchanged.
                Mouse_myStringLists.RemoveAt(size - 1);
                Mouse_myStringLists.RemoveAt(size - 2);
                Mouse_myStringLists.RemoveAt(size - 3);
                Mouse_myStringLists.RemoveAt(size - 4);
                // Rebuilds the step objects from the compacted list.
                for (int j = 0; j < Mouse_myStringLists.Count; j += 4)
                {
                    MacroOneStep cls_oneStep = new MacroOneStep(0);
                    Mouse_MacroAllStepList.Add(cls_oneStep);
                    cls_oneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[j + 2]);
                    cls_oneStep.index = int.Parse(Mouse_myStringLists[j]);
                    cls_oneStep.instruction = Mouse_myStringLists[j + 1];
                    cls_oneStep.MouseHIDCode = Byte.Parse(Mouse_myStringLists[j + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(cls_oneStep);
                }
                // Keeps the same row number, which now holds the step that followed the deleted
                // one.
                this.ListView_MacroSetting.SelectedIndex = index;
                this.ListView_MacroSetting.UpdateLayout();
                if (this.ListView_MacroSetting.SelectedIndex >= 0)
                    (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                else
                {
                    // When the selection reads −1 afterwards, selection falls back to the new last
                    // row; an empty list leaves no row to focus.
                    if (this.ListView_MacroSetting.SelectedIndex == -1)
                    {
                        ListView_MacroSetting.SelectedIndex = Mouse_MacroAllStepList.Count - 1;
                        this.ListView_MacroSetting.UpdateLayout();
                        if (this.ListView_MacroSetting.SelectedIndex >= 0)
                            (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Commits the edit. It restores the normal Apply button and either hands off to
        /// Macro_Illumination or just closes the editor.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Macro_Apply.Visibility = Visibility.Hidden;
            this.Button_Apply.Visibility = Visibility.Visible;
            // CheckButtonL decides whether the macro is written. If it returns false, the editor
            // closes and nothing is saved.
            if (CheckButtonL())
            {
                // The popup stays disabled until Macro_Illumination re-enables it on the UI
                // thread.
                this.Canvas_PopContent.IsEnabled = false;
                Button_Back_Click(null, null);
                // The worker thread only waits 100 ms and then queues the real work onto the
                // dispatcher.
                Thread_Reset = new Thread(Macro_Illumination) { Priority = ThreadPriority.AboveNormal };
                Thread_Reset.Start();
            }
            else
            {
                // This closes the editor and restores the rename panel's z-index saved when the
                // editor opened.
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                MacroSettingBorder.Visibility = Visibility.Hidden;
                Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                if(Canvas_MacroSetting.Visibility == Visibility.Visible)
                    this.Button_RenameMacro.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Runs on Thread_Reset. All control and buffer access happens in the BeginInvoke lambda on
        /// the UI thread, and the closing steps at its end run whether or not CheckButtonL passes
        /// the second time.
        /// </summary>
        void Macro_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
           {
               string tempString = "";
               if (CheckButtonL())
               {
                   // The macro slot is the combo-box index plus one; for example, the third entry
                   // stores 3 for the current ButtonNumber.
                   DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = Convert.ToByte(ComboBox_MacroStitch.SelectedIndex + 1);
                   tempString = "";
                   // All 8 button slots are joined with trailing commas and written to a
                   // per-profile file.
                   for (int i = 0; i < 8; i++)
                   {
                       tempString = tempString + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i].ToString() + ",";
                   }
                   DirectoryDetect();
                   using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString(), FileMode.OpenOrCreate))
                   {
                       using (StreamWriter sw = new StreamWriter(fs))
                       {
                           sw.WriteLine(tempString);
                       }
                   }
                   // The buffer is cleared so no bytes from a longer earlier macro remain, fixed
                   // header bytes are set, and MacroData() then fills in the name, steps and
                   // length.
                   Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData.Length);
                   DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0] = 0x58;
                   DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[1] = 0x01;
                   DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[3] = 0x08;
                   DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[5] = 0x01;
                   DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[6] = 0x01;
                   MacroData();
                   // Every button bound to this slot, not only the edited one, is reconfigured
                   // through ButtonFunction_Macro.
                   for (byte i = 0; i < 8; i++)
                   {
                       if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] == ComboBox_MacroStitch.SelectedIndex + 1)
                       {
                           ButtonFunction_Macro(i);
                       }
                   }
                   // Sent after all matching buttons have been set up.
                   DataCenter._MainWindow.Device_Mouse_GM6070.Set_Button_Data();
                   DirectoryDetect();
                   // Writes GM6070MacroData as it currently stands to the same path the editor
                   // loads from.
                   using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName, FileMode.OpenOrCreate))
                   {
                       using (StreamWriter sw = new StreamWriter(fs))
                       {
                           sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData);
                       }
                   }
                   UIButtonStringChange();
               }
               // These closing steps run in every case and re-enable the popup disabled in the
               // apply handler.
               Canvas_MacroSetting.Visibility = Visibility.Hidden;
               MacroSettingBorder.Visibility = Visibility.Hidden;
               Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
               this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
               this.Button_RenameMacro.Visibility = Visibility.Visible;
               Canvas_PopContent.IsEnabled = true;
           }), null);
        }
        /// <summary>
        /// Single-key capture: converts the virtual-key code to a HID code in GM6070HIDCode and
        /// shows its name. It does this for every hook call, down or up, without checking nCode,
        /// and returns 0.
        /// </summary>
        int GM6070_KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // lParam points to the hook's keyboard record, copied here into KeyboardHookStruct.
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            HookHandle.GM6070HIDCode = (Byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
            TextBox_KBFunc.Text = DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
            return 0;
        }
        /// <summary>
        /// Records macro steps from keystrokes. Its state (last press and release, press count,
        /// flags) lives in HookHandle fields that persist between calls.
        /// </summary>
        int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // Key-down and system key-down messages are handled alike.
            if (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = (Int32)keyboardHookStruct.vkCode;
                // A fixed set of virtual-key codes is never recorded.
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    // A repeat key-down for the key already pressed sets showString false, so
                    // holding a key adds one step. Only a different key raises PressCount.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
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
                // Release handling mirrors press, but the filter below tests Mouse_KeyPress, the
                // last pressed key.
                HookHandle.Mouse_KeyRelease = (Int32)keyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    // A second release event for the same key produces no new text.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;
                    // Each release that passes the filter lowers the count of held keys.
                    HookHandle.Mouse_PressCount--;
                }
            }
            #region KeySet
            // The name and HID code are built only for events flagged above.
            if (HookHandle.Mouse_showString == true)
            {
                // For the listed scan codes, the name and HID code come from the virtual-key code;
                // for all others, they come from the scan code.
                switch (keyboardHookStruct.scanCode)
                {                   
                    case 0x01:
                    case 0x37:
                    case 0x47:
                    case 0x48:
                    case 0x49:
                    case 0x4B:
                    case 0x4D:
                    case 0x4F:
                    case 0x50:
                    case 0x51:
                    case 0x52:
                    case 0x53:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM6070.MaxMacroNumber;
                        HookHandle.GM6070HIDCode = (Byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
                        break;
                    default:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(keyboardHookStruct.scanCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM6070.MaxMacroNumber;
                        HookHandle.GM6070HIDCode = (Byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(keyboardHookStruct.scanCode);
                        break;
                }
                // Encoding matches ShowMacro's decoder. Modifier HID codes 0xE0–0xE7 become
                // 0x70–0x77, and a release adds 0x80. Example: 0xE1 presses as 0x71 and releases
                // as 0xF1, and 0x04 releases as 0x84.
                if (HookHandle.GM6070HIDCode >= 0xE0 && HookHandle.GM6070HIDCode <= 0xE7)
                {
                    HookHandle.GM6070HIDCode = Convert.ToByte(HookHandle.GM6070HIDCode - 0x70);
                }
                if (HookHandle.Mouse_isdown == false)
                {
                    HookHandle.GM6070HIDCode = Convert.ToByte(HookHandle.GM6070HIDCode + 0x80);
                }
                // The last press or release is remembered for the repeat check above.
                if (HookHandle.Mouse_isdown == true)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                // Once every held key is released, the trackers reset, so pressing the same key
                // again counts as new. Example: press then release one key takes the count from 1
                // to 0 and resets.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            #endregion
            // Called on every hook event, including ignored or repeated ones, with the last stored
            // MaxMacroNumber.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
    }
}
