/*
 * Edits, records, imports, exports and applies keyboard macros for the GM50 mouse inside this user
 * control. Each recorded step is kept twice in HookHandle. Mouse_myStringLists holds it as four
 * consecutive strings (index, instruction text, delay, HID code), and Mouse_MacroAllStepList holds
 * the MacroOneStep objects that the ListView shows. Reordering and deleting rewrite the string
 * list first and then rebuild the object list from it. Checking the record box installs a
 * low-level keyboard hook whose callback updates the press and release state and appends steps
 * through ShowMacroList, and unchecking removes the hook. Apply starts a worker thread that only
 * waits and then does all of its work on the UI dispatcher: it serializes the macro, writes it to
 * files under GearPath and calls ButtonFunction_Macro.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : System.Windows.Controls.UserControl
    {
        #region GM50

        #region Button
        /// <summary>
        /// Reads a comma-separated macro file that has been passed through CryptorEngine.Decrypt.
        /// Field 0 must match MouseType. Field 1 is a count N. Fields 2 to N+1 go into
        /// ButtonMacroKey, and the fields after them go into the 650-byte macro buffer. For
        /// example, "T,3,k0,k1,k2,d0,d1,...," puts k0..k2 into ButtonMacroKey[0..2] and d0 onward
        /// into data1[0..], and then calls ShowMacro(data1, 4).
        /// </summary>
        private void Button_Import_Click(object sender, System.Windows.RoutedEventArgs e)
       {
           Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
           Nullable<bool> result = openFileDialog.ShowDialog();
           if (result == true)
           {
               using (var file = File.OpenRead(openFileDialog.FileName))
               {
                   // The buffer is sized to the file length, and the whole file is then decoded as
                   // UTF-8 text before decryption.
                   var data = new byte[file.Length];
                   file.Read(data, 0, data.Length);
                   try
                   {
                   string[] receivedata = CryptorEngine.Decrypt(Encoding.UTF8.GetString(data, 0, data.Length), true).Split(new char[] { ',' });
                   // A type mismatch shows the data-error popup and returns before any list or key
                   // array has been touched.
                   if (receivedata[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                   {
                       DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                       DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                       return;
                   }
                   // The step lists are cleared only after the type check passes, so a foreign
                   // file leaves the current steps in place.
                   HookHandle.Mouse_MacroAllStepList.Clear();
                   HookHandle.Mouse_myStringLists.Clear();
                   // The upper bound N+2 covers the N key fields, which start at index 2 because
                   // fields 0 and 1 are the type and the count.
                   for (int i = 2; i < (Convert.ToInt16(receivedata[1]) + 2); i++)
                   {
                       DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i - 2] = Convert.ToByte(receivedata[i]);
                   }
                   // 650 equals the 10 × 65 values that export writes from MacroData. A file with
                   // more data fields than that throws IndexOutOfRangeException, which the catch
                   // below turns into the error popup.
                   byte[] data1 = new byte[650];
                   // Stopping at Length−1 skips the last split element, which is empty because
                   // export ends every value with a comma.
                   for (int ii = (Convert.ToInt16(receivedata[1]) + 2); ii < (receivedata.Length - 1); ii++)
                   {
                       data1[ii - Convert.ToInt16(receivedata[1]) - 2] = Convert.ToByte(receivedata[ii]);
                   }
                   ShowMacro(data1, (Convert.ToInt16(receivedata[1]) + 1));
                   }
                   catch (Exception ex)
                   {
                       // Any decryption, parsing or conversion failure lands here. By that point
                       // the step lists may already be cleared and ButtonMacroKey may be partly
                       // overwritten.
                       DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                       DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                       DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                   }
               }
           }
       }

       /// <summary>
       /// Builds the export text in the same layout that import expects: MouseType, then
       /// MacroLength, then GM50MacroKey as it stands, then all 10 × 65 MacroData values, each
       /// followed by a comma. Import reads field 1 as the number of key fields, so GM50MacroKey
       /// must hold exactly MacroLength comma-terminated entries for the data to line up.
       /// </summary>
       private void Button_Export_Click(object sender, System.Windows.RoutedEventArgs e)
       {
           string MacroData1 = "";
           Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
           saveFileDialog.FileName = this.ComboBox_MacroStitch.Text;
           // GM50MacroData is shared device state. Macro_Illumination also overwrites it, so the
           // value left here reflects the last export.
           DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
           // Runs after the type field is written and before MacroLength, GM50MacroKey and
           // MacroData are read, so the export contains whatever this call leaves in those
           // members.
           GM50_MacroData();
           DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroLength.ToString() + ",";
           DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey;
           for (int i = 0; i < 10; i++)
           {
               for (int a = 0; a < 65; a++)
               {
                   DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][a].ToString() + ",";
               }
           }
           MacroData1 = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData;
           saveFileDialog.DefaultExt = ".txt";
           saveFileDialog.Filter = "Text documents (.txt)|*.txt";
           Nullable<bool> result = saveFileDialog.ShowDialog();
           if (result == true)
           {
               // The existing file is set to Normal attributes before it is deleted, because
               // File.Delete throws on a read-only file.
               if (File.Exists(saveFileDialog.FileName))
               {
                   File.SetAttributes(saveFileDialog.FileName, FileAttributes.Normal);
                   File.Delete(saveFileDialog.FileName);
               }
               // If the dialog is cancelled, nothing is written, but GM50MacroData has already
               // been rebuilt above.
               File.WriteAllText(saveFileDialog.FileName, CryptorEngine.Encrypt(MacroData1, true));
           }
       }

        /// <summary>
        /// Moves the selected step up one row. It swaps only the instruction, delay and HID-code
        /// strings of the selected step and the step above it, and leaves slot 0 of each record in
        /// place, so the numbering stays 1..n. For example, with the third step selected (tempindex
        /// 2), fields 5–7 are swapped with fields 9–11.
        /// </summary>
        private void Button_UpLine_Click(object sender, System.Windows.RoutedEventArgs e) //up
        {
            int tempindex;
            tempindex = ListView_MacroSetting.SelectedIndex;
            // Index 0 (already at the top) and −1 (nothing selected) fall through to the else
            // branch, where the top row only gets focus back.
            if (tempindex >= 1)
            {
                // The MacroOneStep here is just a holder for the upper step's three fields during
                // the swap and is never added to a list.
                HookHandle.MacroOneStep Macromouse = new HookHandle.MacroOneStep(0);
                Macromouse._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 2]);
                Macromouse.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 3]);
                Macromouse.instruction = HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[tempindex * 4 + 2];
                HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[tempindex * 4 + 3];
                HookHandle.Mouse_myStringLists[(tempindex - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[tempindex * 4 + 1];
                HookHandle.Mouse_myStringLists[tempindex * 4 + 2] = Macromouse._delaytime.ToString();
                HookHandle.Mouse_myStringLists[tempindex * 4 + 3] = Macromouse.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[tempindex * 4 + 1] = Macromouse.instruction;
                // The displayed objects are rebuilt from the string list, so the strings are the
                // single source the ListView is refreshed from. Each object is added before its
                // fields are set.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep Macromouse2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Macromouse2);
                    Macromouse2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    Macromouse2.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    Macromouse2.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    Macromouse2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(Macromouse2);
                }
                // The selection follows the moved step to its new row, and that row's container
                // gets keyboard focus.
                ListView_MacroSetting.SelectedIndex = (tempindex - 1);
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem)?.Focus();
                }
            }
        }

        /// <summary>
        /// Mirror of the up button: swaps the selected step with the one below it, keeping the
        /// index fields in place.
        /// </summary>
        private void Button_DownLine_Click(object sender, System.Windows.RoutedEventArgs e) //down
        {
            int tempindex;
            tempindex = ListView_MacroSetting.SelectedIndex;
            // Count/4 − 1 is the last step's position, so only a step that has a successor can
            // move. For example, five steps give 20 strings and allow tempindex 0 to 3.
            if ((tempindex >= 0) && (tempindex < (HookHandle.Mouse_myStringLists.Count / 4 - 1)))
            {
                HookHandle.MacroOneStep Macromouse = new HookHandle.MacroOneStep(0);
                Macromouse._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 2]);
                Macromouse.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 3]);
                Macromouse.instruction = HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[tempindex * 4 + 2];
                HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[tempindex * 4 + 3];
                HookHandle.Mouse_myStringLists[(tempindex + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[tempindex * 4 + 1];
                HookHandle.Mouse_myStringLists[tempindex * 4 + 2] = Macromouse._delaytime.ToString();
                HookHandle.Mouse_myStringLists[tempindex * 4 + 3] = Macromouse.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[tempindex * 4 + 1] = Macromouse.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep Macromouse2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Macromouse2);
                    Macromouse2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    Macromouse2.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    Macromouse2.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    Macromouse2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(Macromouse2);
                }
                ListView_MacroSetting.SelectedIndex = (tempindex + 1);
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // With the last row selected nothing moves; that row just gets focus again. This
                // check counts the object list, whereas the move condition counts the string list.
                if ((ListView_MacroSetting.SelectedIndex >= 0) && (ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1)))
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                }
            }
        }

        private void Button_DeleteLine_Click(object sender, System.Windows.RoutedEventArgs e) //delete
        {
            int tempindex;
            tempindex = ListView_MacroSetting.SelectedIndex;
            if (tempindex >= 0)
            {
                // readPosition is where a step is read from, i where it is written. Once i reaches
                // the deleted step, readPosition runs four ahead, which skips it.
                int readPosition = 0;
                // index1 renumbers the surviving steps from 1 as they are compacted.
                int index1 = 1;
                HookHandle.Mouse_MacroAllStepList.Clear();
                int listcount1 = HookHandle.Mouse_myStringLists.Count;
                // Only Count−4 slots are written, one step fewer than before. For example, with
                // three steps (12 strings) and tempindex 1: i=0 copies step 1 onto itself; at i=4
                // readPosition jumps to 8, so step 3 is copied into slot 4; the loop ends at i=8.
                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count - 4); i = i + 4)
                {
                    if (i == (tempindex * 4))
                    {
                        readPosition = readPosition + 4;
                    }
                    HookHandle.Mouse_myStringLists[i] = index1.ToString();
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[readPosition + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[readPosition + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[readPosition + 3];
                    readPosition = readPosition + 4;
                    index1++;
                }
                // The last four strings, now stale copies, are removed from the highest index
                // downward. After each removal the next target is the new last element, so every
                // index stays valid.
                HookHandle.Mouse_myStringLists.RemoveAt((listcount1 - 1));
                HookHandle.Mouse_myStringLists.RemoveAt((listcount1 - 2));
                HookHandle.Mouse_myStringLists.RemoveAt((listcount1 - 3));
                HookHandle.Mouse_myStringLists.RemoveAt((listcount1 - 4));
                // The object list is rebuilt from the compacted strings, the same way as after a
                // move.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep Macromouse2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Macromouse2);
                    Macromouse2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    Macromouse2.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    Macromouse2.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    Macromouse2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(Macromouse2);
                }
                // The selection stays at the deleted position, which now shows the step that
                // followed it.
                ListView_MacroSetting.SelectedIndex = tempindex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // When the selection reads −1, the last remaining step is selected instead.
                    // With no steps left, Count−1 is −1 and nothing gets focus.
                    ListView_MacroSetting.SelectedIndex = (HookHandle.Mouse_MacroAllStepList.Count - 1);
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the edited macro to the current button. Canvas_PopContent stays disabled until
        /// the dispatched part of Macro_Illumination turns it back on.
        /// </summary>
        private void Button_MacroApply_Click(object sender, System.Windows.RoutedEventArgs e) //Apply
        {
            Macro_Apply.Visibility = System.Windows.Visibility.Hidden;
            Button_Apply.Visibility = System.Windows.Visibility.Visible;
            // The worker starts only when CheckButtonL returns true; otherwise only the two
            // visibility changes above take effect.
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                // Thread_Reset is also used by Button_Reset_Click, so it refers to whichever
                // worker was started last.
                Thread_Reset = new Thread(Macro_Illumination);
                Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            return;

        }

        /// <summary>
        /// The worker thread only sleeps 100 ms. Everything else is queued with BeginInvoke,
        /// because it reads and changes WPF controls, which must happen on the UI thread.
        /// </summary>
        private void Macro_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(
           new Action(
               delegate
               {

                   string message = "";
                   bApply = true;
                   // Assigns the macro function to ButtonNumber before the macro data is
                   // regenerated and serialized below.
                   ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 4, 0, 0, true);
                   GM50_MacroData();
                   DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = "";
                   // Unlike export, this serialization has no type or length header: it is just
                   // the 650 MacroData values, each followed by a comma.
                   for (int i = 0; i < 10; i++)
                   {
                       for (int a = 0; a < 65; a++)
                       {
                           DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][a].ToString() + ",";
                       }
                   }
                   // Macro slots are stored 1-based in ButtonMacroList. For example, MacroNumber 2
                   // is stored as 3, and the loop below compares against
                   // ComboBox_MacroStitch.SelectedIndex + 1 for the same reason.
                   DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber + 1);
                   message = "";
                   // Six comma-terminated button entries, such as "0,3,0,0,0,0,", are written to
                   // the per-profile _ButtonMacroList file.
                   for (int i = 0; i < 6; i++)
                   {
                       message = message + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i].ToString() + ",";
                   }
                   // Called before any of the files below is opened. All four paths follow the
                   // pattern GearPath + MouseType + "\" + MouseType + a suffix.
                   DirectoryDetect();
                   using (var fs = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString(), System.IO.FileMode.OpenOrCreate))
                   {
                       using (var write = new System.IO.StreamWriter(fs))
                       {
                           write.WriteLine(message);
                       }
                   }
                   using (var fs = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName, System.IO.FileMode.Create))
                   {
                       using (var write = new System.IO.StreamWriter(fs))
                       {
                           write.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData);
                       }
                   }
                   // The _MacroLength file receives GM50MacroLength as it stands before the loop
                   // below resets and rebuilds it.
                   using (var fs = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength", System.IO.FileMode.Create))
                   {
                       using (var write = new System.IO.StreamWriter(fs))
                       {
                           write.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength);
                       }
                   }
                   using (var fs = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName, System.IO.FileMode.OpenOrCreate))
                   {
                       using (var write = new System.IO.StreamWriter(fs))
                       {
                           write.WriteLine(DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey);
                       }
                   }
                   ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);
                   DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength = "";
                   // Every button bound to the selected macro gets ButtonFunction_Macro again, and
                   // the current MacroLength is copied into its ButtonMacroLengthList entry.
                   // GM50MacroLength is rebuilt as six comma-terminated lengths, one per button.
                   for (Byte i = 0; i < 6; i++)
                   {
                       if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] == (ComboBox_MacroStitch.SelectedIndex + 1))
                       {
                           ButtonFunction_Macro(i);
                           DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
                       }
                       DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroLength + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i].ToString() + ",";
                   }
                   // Called with null arguments to reuse the regular apply path. The macro editor
                   // is then hidden and Canvas_PopContent is re-enabled as the last step.
                   Button_Apply_Click(null, null);
                   UIButtonStringChange();
                   Canvas_MacroSetting.Visibility = System.Windows.Visibility.Hidden;
                   MacroSettingBorder.Visibility = System.Windows.Visibility.Hidden;
                   Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                   CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Hidden;
                   Button_RenameMacro.Visibility = System.Windows.Visibility.Visible;
                   Canvas_PopContent.IsEnabled = true;
               }
                     )
                     );

        }

        /// <summary>
        /// Low-level keyboard hook callback, installed in CheckBox_MacroRecord_Checked. It updates
        /// the shared HookHandle press state, decides whether the event is a new step
        /// (Mouse_showString), resolves its display text and HID code, and then hands off to
        /// ShowMacroList. It returns 0 on every path.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct khs = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {

                HookHandle.Mouse_KeyPress = khs.vkCode;

                // Key codes in this list are ignored: they change none of the press state and so
                // never produce a step.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 0xc1 && HookHandle.Mouse_KeyPress != 0xeb && HookHandle.Mouse_KeyPress != 0xec && HookHandle.Mouse_KeyPress != 0xed && HookHandle.Mouse_KeyPress != 0xee && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // Auto-repeat sends the same key-down over and over. Only the first one, whose
                    // code differs from Mouse_tempKeyPress, produces a step and increments
                    // Mouse_PressCount. For example, holding a key through three repeats records
                    // one press and gives a count of 1.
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

                HookHandle.Mouse_KeyRelease = khs.vkCode;

                // The release branch tests the last pressed code (Mouse_KeyPress), not the code
                // just released.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 0xc1 && HookHandle.Mouse_KeyPress != 0xeb && HookHandle.Mouse_KeyPress != 0xec && HookHandle.Mouse_KeyPress != 0xed && HookHandle.Mouse_KeyPress != 0xee && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }

                    HookHandle.Mouse_Buttondown = false;
                    // Each accepted release decrements Mouse_PressCount, whether or not it
                    // produces a step.
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                // For the scan codes listed here, the name and HID code are looked up from the
                // virtual-key code; all other keys are looked up by their PS/2 scan code.
                switch (khs.scanCode)
                {
                    case 0x01: //esc
                    case 0x37:
                    case 0x47: //numlock
                    case 0x48: //numlock
                    case 0x49: //numlock
                    case 0x4B: //numlock
                    case 0x4D: //numlock
                    case 0x4F: //numlock
                    case 0x50: //numlock
                    case 0x51: //numlock
                    case 0x52: //Insert
                    case 0x53: //numlock
                        HookHandle.Mouse_keyString = HookHandle.Mouse_keyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(khs.vkCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM50.MaxMacroNumber;
                        HookHandle.GM50HIDCode = (byte)(DataCenter._MainWindow.Scan2Hid.Transfrom(khs.vkCode));
                        break;
                    default:
                        HookHandle.Mouse_keyString = HookHandle.Mouse_keyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(khs.scanCode);

                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM50.MaxMacroNumber;
                        HookHandle.GM50HIDCode = (byte)(DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(khs.scanCode));
                        break;
                }

                // The code just shown is remembered so that a repeat of the same press or release
                // is not recorded twice.
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

                // Once every held key is released, all remembered codes are cleared, so pressing
                // the same key again is treated as new. For example, press A, release A, press A
                // gives three steps.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Runs on every hook event; ShowMacroList does nothing unless Mouse_showString was set
            // above.
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }
        /// <summary>
        /// Appends one step for the pending key event and stops recording once MaxMacroCount steps
        /// exist. The key-name table is reloaded for the current input language on every step.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                double delaytime1;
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
                HookHandle.Mouse_showString = false;
                delaytime1 = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                // Record mode uses the milliseconds elapsed since the previous step's beginTime,
                // with 0 for the first key. Assign mode uses the text box value for presses and 0
                // for releases. If neither mode is checked, the delay is 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        delaytime1 = 0;
                    }
                    else
                    {
                        delaytime1 = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is reset to "0", and this step gets delay 0 without clearing
                    // Mouse_bFirstKeyRecord.
                    if (TextBox_AssignDelayTime.Text == "")
                    { TextBox_AssignDelayTime.Text = "0"; }
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            delaytime1 = 0;
                        }
                        else if (HookHandle.Mouse_isdown == true)
                        {
                            delaytime1 = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                        }
                        else
                        {
                            delaytime1 = 0;
                        }
                    }
                }
                // beginTime is set after the delay is measured, so the next step's delay covers
                // the time since this step.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The index is the step's position among the ListView items plus one, which gives
                // the 1-based numbering that the four-string record repeats.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // The delay is rounded down to a multiple of 10 ms. For example, 1237 becomes 1237
                // − 7 = 1230.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(delaytime1) - Convert.ToInt32((delaytime1 % 10));
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM50HIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // The four strings are appended in the fixed order index, instruction, delay, HID
                // code. The move and delete handlers address fields by exactly these offsets.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;

                // A MaxMacroCount of 0 or less means no limit. Reaching the limit sets
                // Mouse_MacroStop before unchecking, so the Unchecked handler accepts the change
                // and removes the hook.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Recording starts only when the check did not come from the keyboard. A keyboard toggle
        /// leaves the box checked but installs no hook.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {

            if (!(InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice))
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
                Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                // The step counter and the first-key flag are reset, so the first recorded key
                // gets delay 0 and the limit counts from zero.
                HookHandle.Mouse_MacroCount = 0;
                // Binding the ListView to Mouse_MacroAllStepList lets ShowMacroList's additions
                // appear as the keys are recorded.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())

                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is stored in a static field so that it stays referenced while
                    // native code holds a pointer to it. A collected delegate would fail when the
                    // hook fires.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(this.KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 hooks keyboard input system-wide, using the
                    // module handle of this process's main module.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }
        /// <summary>
        /// While recording, a keyboard-driven uncheck is reverted, so keystrokes being recorded
        /// cannot end the recording. A mouse click, or the stop set by reaching the macro limit,
        /// tears recording down instead.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {

            if ((InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice) && (!HookHandle.Mouse_MacroStop))
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                // The hook is removed and its handle zeroed; the controls disabled when recording
                // started are re-enabled.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                // Import and Export are re-enabled here as well, though the Checked handler does
                // not disable them.
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        #endregion

        #region ListView
        /// <summary>
        /// Clicking into the delay box switches the recorder to assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assigned delay within range. Empty text becomes "0", and values above 65535
        /// are clamped; for example, "70000" becomes "65535". Text that does not parse as Int32
        /// throws, is logged and is reset to "0". Each reset changes Text and raises this handler
        /// once more.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                { TextBox_AssignDelayTime.Text = "0"; }
                else
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535)
                    {
                        TextBox_AssignDelayTime.Text = "65535";
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }
        #endregion

        #region UC

        /// <summary>
        /// Leaves the macro editor without applying. It restores the same UI state as the end of
        /// Macro_Illumination, including the saved Z-index of StackPanel_Rename.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = System.Windows.Visibility.Hidden;
            Button_Apply.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Disables Canvas_PopContent, leaves the macro editor first if it is open, and selects the
        /// Buttons tab before starting Reset_Illumination on the shared Thread_Reset field.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            if (Canvas_MacroSetting.Visibility == System.Windows.Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        #endregion
        #endregion
    }
}
