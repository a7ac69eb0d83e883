/*
 * Implements the macro editor for the GM6070 mouse: it decodes the shared MacroData byte buffer
 * into a list of steps, lets the user reorder or delete steps, and encodes the list back into the
 * buffer for export, import and applying to a button. Each step is kept twice: as a flat group of
 * four strings in Mouse_myStringLists (index, display name, delay, raw code), which the edit
 * handlers change, and as MacroOneStep objects in Mouse_MacroAllStepList, which is the ListView
 * source and is rebuilt from the strings after every edit. Keyboard hook callbacks turn live key
 * events into the same one-byte codes. Applying a macro starts a background thread that hands all
 * its work back to the UI dispatcher.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Media;
using System.Text;
using System.IO;

namespace UC_Dynamic
{
	public partial class UC_GM6070 : UserControl
	{
        /// <summary>
        /// Decodes MacroData into step rows. Each row is appended as four strings to
        /// Mouse_myStringLists, and the bound step list is then rebuilt from those strings. The
        /// method never clears Mouse_myStringLists itself, so callers must clear it first or the
        /// old rows stay ahead of the new ones.
        /// </summary>
        private void ShowMacro()
        {
            int IntNum = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[9]; //encode length
            // Byte count of the step area, stored little-endian in bytes 7 (low) and 8 (high). For
            // example, 44 and 1 give 44 + 1*256 = 300 bytes, read from offset 52 onward.
            int ActionCount = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8] * 256;
            int totalMultLen = 1;
            int tempdelay = 0;
            int tempdelaybackup = 0;
            // i is a byte offset into the step area, not a step number. It advances by 4 for a
            // record whose second byte is 1 and by 1 otherwise, so the loop ends once i reaches
            // ActionCount.
            for (int i = 0; i < ActionCount; )
            {
                string Record = "";
                int HidCode = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i];
                tempdelaybackup = i;

                // The first record has no bytes before it to hold a delay, so it gets delay 0 and
                // is always taken as a 4-byte record.
                if (i == 0)
                {
                    tempdelay = 0;
                    i = i + 4;
                }
                else
                {
                    // A record's delay is not in its own bytes. It sits in the two bytes just
                    // before its code, which are the third and fourth bytes of the previous
                    // record; MacroData() writes it there. Example: a code at offset 4 with bytes
                    // 54=44 and 55=1 gets 44 + 256 = 300.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 1] == 1)
                    {
                        tempdelay = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 2 - 4] + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + i + 3 - 4] * 256;
                        i = i + 4;
                    }
                    else
                        i = i + 1;
                }
                // Codes 112–119 are keyboard HID codes 224–231 folded down, and 240–247 are the
                // same codes plus 128 for release, matching KeyboardHookProc. For mouse buttons
                // and the wheel, each release code is its press code plus 128 (120→248, 126→254).
                if (HidCode >= 112 && HidCode <= 119)//KeyBoard_Press keyDown
                    Record = (TryFindResource("T_String_Press") as string) + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(Convert.ToInt32(224 + HidCode - 112)).ToString();
                else if (HidCode >= 240 && HidCode <= 247)//KeyBoard_Release keyUp
                    Record = (TryFindResource("T_String_Release") as string) + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(Convert.ToInt32(224 + HidCode - 240)).ToString();
                else if (HidCode == 120)//LButton_Down
                    Record = (TryFindResource("T_String_Press") as string) + " " + TryFindResource("T_String_ButtonL");
                else if (HidCode == 121)//RButton_Down
                    Record = (TryFindResource("T_String_Press") as string) + " " + TryFindResource("T_String_ButtonR");
                else if (HidCode == 122)//MButton_Down
                    Record = (TryFindResource("T_String_Press") as string) + " " + TryFindResource("T_String_ButtonM");
                else if (HidCode == 123)//X1Button_Down
                    Record = (TryFindResource("T_String_Press") as string) + " " + TryFindResource("T_String_ButtonX1");
                else if (HidCode == 124)//X2Button_Down
                    Record = (TryFindResource("T_String_Press") as string) + " " + TryFindResource("T_String_ButtonX2");
                else if (HidCode == 126)//WheelDown
                    Record = (TryFindResource("T_String_ScrollDown") as string);
                else if (HidCode == 248)//LButton_Up
                    Record = (TryFindResource("T_String_Release") as string) + " " + TryFindResource("T_String_ButtonL");
                else if (HidCode == 249)//RButton_Up
                    Record = (TryFindResource("T_String_Release") as string) + " " + TryFindResource("T_String_ButtonR");
                else if (HidCode == 250)//MButton_Up
                    Record = (TryFindResource("T_String_Release") as string) + " " + TryFindResource("T_String_ButtonM");
                else if (HidCode == 251)//X1Button_Up
                    Record = (TryFindResource("T_String_Release") as string) + " " + TryFindResource("T_String_ButtonX1");
                else if (HidCode == 252)//X2Button_Up
                    Record = (TryFindResource("T_String_Release") as string) + " " + TryFindResource("T_String_ButtonX2");
                else if (HidCode == 254)//WheelUp
                    Record = (TryFindResource("T_String_ScrollUp") as string);
                else
                {
                    // Any other code is a plain key. Values from 132 up are read as the release of
                    // (code − 128), and lower values as a press. For example, 132 shows as the
                    // release of HID 4 and 4 as its press. tempdelaybackup still holds this
                    // record's start offset because i has already moved on.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + tempdelaybackup] >= 132)//KeyBoard_Release keyUp
                        Record = (TryFindResource("T_String_Release") as string) + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(Convert.ToInt32(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + tempdelaybackup] - 128)).ToString();
                    else
                        Record = (TryFindResource("T_String_Press") as string) + " " + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(Convert.ToInt32(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + tempdelaybackup])).ToString();
                }
                // Row layout that UpLine, DownLine and DeleteLine depend on: 1-based step number,
                // display text, delay, raw code. The step number later controls how MacroData()
                // encodes the step.
                HookHandle.Mouse_myStringLists.Add(totalMultLen.ToString());//multiple index
                HookHandle.Mouse_myStringLists.Add(Record);//HID NAME
                HookHandle.Mouse_myStringLists.Add(tempdelay.ToString());
                HookHandle.Mouse_myStringLists.Add(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + tempdelaybackup].ToString());
                totalMultLen++;
            }
            // The bound list is cleared and filled again, so the ListView shows exactly the rows
            // now in Mouse_myStringLists. Each step is added before its fields are set.
            HookHandle.Mouse_MacroAllStepList.Clear();
            for (int k = 0; k < HookHandle.Mouse_myStringLists.Count; k = k + 4)
            {
                HookHandle.MacroOneStep OneStep = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(OneStep);
                OneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[k + 2]);
                OneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[0 + k]);
                OneStep.instruction = (HookHandle.Mouse_myStringLists[1 + k]);
                OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[k + 3]);
                HookHandle.MacroOneStep_Mouse = null;
            }
        }


        /// <summary>
        /// Opens the editor for the macro named in MacroName. It resets both step lists and the
        /// byte buffer, shows the editor panels, loads the saved macro file if one exists, and
        /// decodes it into the list.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(WM_INPUT, WM_INPUT, WM_INPUT));

            if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2)
                Border_MacroSetting.BorderThickness = (Thickness)TryFindResource("Gaming_popwindow_thickness");
            else
                Border_MacroSetting.BorderThickness = (Thickness)TryFindResource("Gaming_popwindow_thickness_0");
            // Both lists and the buffer are emptied before loading. ShowMacro appends to
            // Mouse_myStringLists, and a missing file must leave a zero length, which gives an
            // empty list.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData.Length);
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;

            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            // The rename panel's z-order is saved here and pushed behind the editor.
            // Button_MacroApply_Click and Macro_Illumination restore it from Zindex_temp when the
            // editor closes.
            Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
            Panel.SetZIndex(StackPanel_Rename, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;

            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            byte[] LoadByteArray = new byte[650];
            // The file path is GearPath + MouseType + "\" + MouseType + "_" + MacroName. Only its
            // first line is read: comma-separated decimal byte values.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
                {
                    // 讀一行
                    string sArray = sr.ReadLine();
                    string[] sArray1 = sArray.Split(',');
                    // The last field is skipped. A line built with a trailing comma, as the export
                    // string is, splits into an empty final field. Each remaining field i goes
                    // into MacroData[i], and a value above 255 or a non-number throws.
                    for (int i = 0; i < (sArray1.Length - 1); i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = Convert.ToByte(sArray1[i]);
                    }
                    sr.Close();
                }
            }
            // With no file, the cleared buffer has length 0, so the list stays empty.
            ShowMacro();
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Encodes Mouse_MacroAllStepList into MacroData. The macro name's UTF-8 bytes go from
        /// offset 10, with their count in byte 9. The steps go from offset 52, with the total step
        /// byte count in bytes 7–8. Bytes 0–6 are left as the caller set them, and bytes past the
        /// new length are not cleared here.
        /// </summary>
        private void MacroData()
        {
            byte DouByte = (byte)DataCenter._MainWindow.Device_Mouse_GM6070.MacroName.Length;
            byte[] DataTestByte2 = Encoding.UTF8.GetBytes(DataCenter._MainWindow.Device_Mouse_GM6070.MacroName);
            // The count is the UTF-8 byte count, not the character count, so a name with
            // multi-byte characters stores more bytes than MacroName.Length.
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[9] = Convert.ToByte(DataTestByte2.Length);
            for (int i = 0; i < DataTestByte2.Length; i++)
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i + 10] = DataTestByte2[i];
            int j = 0;
            // Step number 1 writes four bytes: code, 1, 0, 0. Steps numbered above 1 write their
            // code and a 1, then put their delay into the two preceding bytes. A step numbered 0
            // writes only its code byte, which ShowMacro reads back as a 1-byte record.
            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++] = Convert.ToByte(item.MouseHIDCode);
                if (item.index == 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++] = 0;
                }
                // Trace with j = 4 before a step with delay 300: code goes to 56 (j=5), 1 goes to
                // 57 (j=6), low byte 44 goes to 52+6−4 = 54 (j=7), high byte 1 goes to 55 (j=8).
                // This step's own third and fourth bytes stay free for the next step's delay.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++ - 4] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[52 + j++ - 4] = item.delayHighByte;
                }
            }

            // j is the step byte count. For 300 this writes byte 8 = 1 and byte 7 = 44.
            // Convert.ToByte throws if j/256 exceeds 255.
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8] = Convert.ToByte(j / 256);//length
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] = Convert.ToByte(j % 256);
        }
        /// <summary>
        /// Loads an exported macro file. The file is decrypted, checked for the current mouse type,
        /// copied into MacroData and decoded into the list. Any failure shows the generic
        /// data-error popup.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == true)
            {
                using (FileStream fs = File.OpenRead(ofd.FileName))
                {
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);
                    try
                    {
                    string Temp_cipherText = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(b, 0, b.Length), true);
                    string[] xString = Temp_cipherText.Split(',');
                    // The first field must equal the current MouseType as text. A file exported
                    // for another mouse type is rejected before anything is changed.
                    if (xString[0] != System.Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = (TryFindResource("StringDataError") as string);
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();

                        // Fields are shifted down by one so the type prefix is dropped. The empty
                        // field after the trailing comma is skipped. An export of 2048 bytes gives
                        // fields 1..2048, which land in MacroData[0..2047].
                        for (int i = 1; i < xString.Length - 1; i++)
                            DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i - 1] = Convert.ToByte(xString[i]);
                        ShowMacro();
                    }
                    }
                    catch (Exception)
                    {
                        // Reached on a decrypt failure, a field that is not a byte, or more fields
                        // than MacroData holds. Lists already cleared in the try block stay
                        // cleared.
                        DataCenter._MainWindow._content.Text = (TryFindResource("StringDataError") as string);
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Encodes the current list and saves it, encrypted, as "MouseType," followed by the first
        /// 2048 bytes of MacroData, each with a trailing comma. Button_Import_Click reads this
        /// layout back.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string Shtring_MacroList="";
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = ComboBox_MacroStitch.Text;

            // The type prefix is what Button_Import_Click compares against MouseType on import.
            DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = Convert.ToString(DataCenter._MainWindow.MouseType)+",";
            // MacroData is not cleared first. Header bytes 0–6 and any bytes past the new step
            // length keep whatever the buffer already held, and they are exported too.
            MacroData();
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2.Length);
            // MacroData2 gets a copy shifted by 4 bytes (MacroData[4..2051]), so MacroData must
            // hold at least 2052 bytes. The exported text uses the unshifted MacroData[0..2047].
            for (int j = 0; j < 2048; j++)
            {
                    DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2[j] = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j + 4];
                    DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j] + ",";
            }//Increase by length 2048
            Shtring_MacroList = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData;
            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text documents (.txt)|*.txt";
            if (sfd.ShowDialog() == true)
            {
                // An existing file has its attributes reset to Normal before it is deleted, so a
                // read-only target can still be replaced.
                if (File.Exists(sfd.FileName))
                {
                    File.SetAttributes(sfd.FileName, FileAttributes.Normal);
                    File.Delete(sfd.FileName);
                }
                // Encrypt is called with the same true flag that Decrypt uses on import, so the
                // two match.
                File.WriteAllText(sfd.FileName, CryptorEngine.Encrypt(Shtring_MacroList, true));
            }
        }

        /// <summary>
        /// Moves the selected step one row up by swapping it with the row above in
        /// Mouse_myStringLists. It then rebuilds the bound list and keeps the moved step selected
        /// and focused.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int indexst = ListView_MacroSetting.SelectedIndex;

            if (indexst >= 1)
            {
                HookHandle.MacroOneStep UpOneStep = new HookHandle.MacroOneStep(0);
                UpOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 2]);
                UpOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 3]);
                UpOneStep.instruction = (HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 1]);
                
                // Only fields 1–3 (text, delay, raw code) are swapped. Field 0, the step number,
                // stays with the position, so numbering stays 1..n. The delay moves with its step.
                HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[indexst * 4 + 2];
                HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[indexst * 4 + 3];
                HookHandle.Mouse_myStringLists[(indexst - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[indexst *  4 + 1];
                HookHandle.Mouse_myStringLists[indexst * 4 + 2] = UpOneStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[indexst * 4 + 3] = UpOneStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[indexst * 4 + 1] = UpOneStep.instruction;

                // Rebuilt from the strings because the ListView shows Mouse_MacroAllStepList, not
                // the string list.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int k = 0; k < HookHandle.Mouse_myStringLists.Count; k = k + 4)
                {
                    HookHandle.MacroOneStep OneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(OneStep);
                    OneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[k + 2]);
                    OneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[0 + k]);
                    OneStep.instruction = (HookHandle.Mouse_myStringLists[1 + k]);
                    OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[k + 3]);
                    ListView_MacroSetting.ScrollIntoView(OneStep);
                }
                ListView_MacroSetting.SelectedIndex = indexst - 1;
                // UpdateLayout is called so the ListView creates the item container before
                // ContainerFromIndex. Without it the lookup can return null and focus is lost.
                ListView_MacroSetting.UpdateLayout();
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                // The top row cannot move. It is only refocused, and the cast result is used
                // without a null check.
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as System.Windows.Controls.ListViewItem;
                lvi.Focus();
            }
        }
        /// <summary>
        /// Mirror of Button_UpLine_Click: swaps the selected row with the one below it and moves
        /// the selection down.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int indexsd = ListView_MacroSetting.SelectedIndex;
            // The row count is the string count / 4. The selection must not be the last row, so
            // with 5 rows indexes 0–3 move and index 4 takes the else branch.
            if (indexsd >= 0 && indexsd < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep DownOneStep = new HookHandle.MacroOneStep(0);
                DownOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 2]);
                DownOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 3]);
                DownOneStep.instruction = (HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 1]);

                HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[indexsd * 4 + 2];
                HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[indexsd * 4 + 3];
                HookHandle.Mouse_myStringLists[(indexsd + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[indexsd * 4 + 1];
                HookHandle.Mouse_myStringLists[indexsd * 4 + 2] = DownOneStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[indexsd * 4 + 3] = DownOneStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[indexsd * 4 + 1] = DownOneStep.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int k = 0; k < HookHandle.Mouse_myStringLists.Count; k = k + 4)
                {
                    HookHandle.MacroOneStep OneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(OneStep);
                    OneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[k + 2]);
                    OneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[0 + k]);
                    OneStep.instruction = (HookHandle.Mouse_myStringLists[1 + k]);
                    OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[k + 3]);
                    ListView_MacroSetting.ScrollIntoView(OneStep);
                }
                ListView_MacroSetting.SelectedIndex = indexsd + 1;
                ListView_MacroSetting.UpdateLayout();
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
            {
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as System.Windows.Controls.ListViewItem;
                lvi.Focus();
            }
        }
        /// <summary>
        /// Deletes the selected step. It compacts the four-string rows over it, renumbers the rows
        /// from 1, trims the last row, and rebuilds the bound list.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                System.Windows.Controls.ListViewItem lvi;
                int CountIndex = HookHandle.Mouse_myStringLists.Count;
                int tempindex = 0;
                int j = 1;

                // k walks destination rows and tempindex walks source rows. When k reaches the
                // deleted row, tempindex jumps one row ahead. With 3 rows and index 1: slot 0
                // takes row 0, slot 1 takes row 2 and is numbered 2, and the loop stops before
                // slot 2.
                for (int k = 0; k < HookHandle.Mouse_myStringLists.Count - 4; k = k + 4)
                {
                    if (k == index * 4)
                        tempindex = tempindex + 4;
                    HookHandle.Mouse_myStringLists[k] = j.ToString();
                    HookHandle.Mouse_myStringLists[k + 1] = HookHandle.Mouse_myStringLists[tempindex + 1];
                    HookHandle.Mouse_myStringLists[k + 2] = HookHandle.Mouse_myStringLists[tempindex + 2];
                    HookHandle.Mouse_myStringLists[k + 3] = HookHandle.Mouse_myStringLists[tempindex + 3];
                    j++; tempindex = tempindex + 4;
                }
                // The four strings of the now-duplicate last row are removed from the end
                // backward, so each RemoveAt index is still valid when it runs.
                HookHandle.Mouse_myStringLists.RemoveAt(CountIndex - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(CountIndex - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(CountIndex - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(CountIndex - 4);

                for (int q = 0; q < HookHandle.Mouse_myStringLists.Count; q = q + 4)
                {
                    HookHandle.MacroOneStep OneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(OneStep);
                    OneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[q + 2]);
                    OneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[0 + q]);
                    OneStep.instruction = (HookHandle.Mouse_myStringLists[1 + q]);
                    OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[q + 3]);
                    ListView_MacroSetting.ScrollIntoView(OneStep);
                }
                // The same index is reselected, so the row that slid into the deleted position
                // gets focus. The else branch handles an index that no longer selects an item, as
                // after deleting the last row, by selecting the new last row. An emptied list
                // leaves nothing focused.
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                    if (lvi != null) lvi.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;

                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as System.Windows.Controls.ListViewItem;
                        if (lvi != null) lvi.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the editor. If CheckButtonL() is true, it locks the popup and runs
        /// Macro_Illumination on a separate thread to save and apply the macro. Otherwise it only
        /// hides the editor and restores the rename panel's z-order.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            if (CheckButtonL()) 
            {
                // The popup stays disabled until Macro_Illumination re-enables it at the end of
                // its dispatched work.
                Canvas_PopContent.IsEnabled = false;
                Button_Back_Click(null, null);
                Thread_Reset = new Thread(Macro_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else
            {
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroSettingBorder.Visibility = Visibility.Collapsed;
                Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                    Button_RenameMacro.Visibility = Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Runs on Thread_Reset. After a 100 ms pause, all its work is queued to the UI dispatcher,
        /// because it reads and writes WPF controls. It writes the button-to-macro map and the
        /// macro file and sends the data to the mouse, then closes the editor whether or not
        /// CheckButtonL() passes.
        /// </summary>
        private void Macro_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            string Shtring_MacroList = "";
            if (CheckButtonL())
            {
                // The button at ButtonNumber is assigned macro slot SelectedIndex + 1, so the
                // first combo entry is slot 1.
                DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = Convert.ToByte(ComboBox_MacroStitch.SelectedIndex + 1);
                Shtring_MacroList = "";

                // All 8 button slots are joined as comma-terminated values into one line, saved
                // per profile in the "_ButtonMacroList" file.
                for (int i = 0; i < 8; i++)
                    Shtring_MacroList = Shtring_MacroList + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] + ",";

                DirectoryDetect();
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString(), FileMode.OpenOrCreate))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(Shtring_MacroList);
                    }
                }
                //Macro apply to mouse
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData.Length);
                // The buffer is rebuilt from zero so bytes from an earlier, longer macro do not
                // remain past the new length. The fixed header bytes are set before MacroData()
                // adds the name and steps.
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0x00] = (byte)0x58;
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0x01] = (byte)0x01;
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0x03] = (byte)0x08;
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0x05] = (byte)0x01;
                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[0x06] = 0x01;
                MacroData();

                // Every button mapped to the selected slot gets ButtonFunction_Macro, not just the
                // one being edited. Set_Button_Data runs only after all of them.
                for (byte i = 0; i < 8; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] == ComboBox_MacroStitch.SelectedIndex + 1)
                        ButtonFunction_Macro(i);
                }
                DataCenter._MainWindow.Device_Mouse_GM6070.Set_Button_Data();
                DirectoryDetect();
                // The macro file is written to the same path that Button_Macro_Editor_Click reads
                // when the editor is next opened.
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName, FileMode.OpenOrCreate))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData);
                    }
                }
                UIButtonStringChange();
            }
                // These lines run even when CheckButtonL() fails. They restore the rename panel's
                // z-order and re-enable the popup disabled in Button_MacroApply_Click.
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroSettingBorder.Visibility = Visibility.Collapsed;
                Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Button_RenameMacro.Visibility = Visibility.Visible;
                Canvas_PopContent.IsEnabled = true;
            }));
        }
        /// <summary>
        /// Hook callback for choosing a single key. It reads the hook struct from lParam, stores
        /// the key's HID code in GM6070HIDCode and shows its name. It returns 0 for every event,
        /// whatever nCode is.
        /// </summary>
        private int GM6070_KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct kbh = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            HookHandle.GM6070HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(kbh.vkCode);
            TextBox_KBFunc.Text = DataCenter._MainWindow.Scan2Hid.Transfrom_string(kbh.vkCode);
            return 0;
        }
        /// <summary>
        /// Hook callback for macro recording. It tracks key down/up state in HookHandle fields,
        /// builds the display text and one-byte code for each new event, then refreshes the list
        /// through ShowMacroList.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct kbh = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = kbh.vkCode;
                // Key-down events with the listed virtual-key codes are ignored, so they change no
                // state and produce no entry.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 0x00FF)//0x00FF - State of Mute
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // A held key sends repeated key-down events with the same code. Only a code
                    // different from the last pressed one is shown and counted in
                    // Mouse_PressCount.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = kbh.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 0x00FF)//0x00FF - State of Mute
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;

                    // The release check is made against Mouse_KeyPress, the last pressed key, not
                    // the released one. A release is shown only when it differs from the last
                    // recorded release.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                        HookHandle.Mouse_showString = true;
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    // The count drops on every accepted key-up. When it returns to 0 below, all
                    // tracking resets so the same keys can be recorded again.
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_keyString = HookHandle.Mouse_keyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(kbh.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM6070.MaxMacroNumber;
                HookHandle.GM6070HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(kbh.vkCode);
                // HID codes 224–231 are folded to 112–119, the range ShowMacro reads as modifier
                // presses. For example, 225 becomes 113.
                if (HookHandle.GM6070HIDCode >= 224 && HookHandle.GM6070HIDCode <= 231) HookHandle.GM6070HIDCode = Convert.ToByte(HookHandle.GM6070HIDCode - 112);
                // Release is press + 128: 113 becomes 241, and a plain key 4 becomes 132, which
                // matches ShowMacro's decoding.
                if (HookHandle.Mouse_isdown == false)
                    HookHandle.GM6070HIDCode = Convert.ToByte(HookHandle.GM6070HIDCode + 128);//release is press + 128
                if (HookHandle.Mouse_isdown) HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                // Once every pressed key is released, the last-key memory is cleared. Without
                // this, pressing the same key again would be treated as a repeat and skipped.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            // Called on every hook event, including repeats and ignored keys, with the last stored
            // MaxMacroNumber.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
    }
}
