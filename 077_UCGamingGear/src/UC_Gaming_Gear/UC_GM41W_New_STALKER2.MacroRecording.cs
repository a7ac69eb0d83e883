/*
 * Records keyboard and mouse input into a list of macro steps, lets the user reorder or delete
 * those steps, and applies, exports or resets the device's macro settings. Checking
 * CheckBox_MacroRecord installs system-wide low-level keyboard and mouse hooks. Each hook callback
 * builds a step description in shared HookHandle fields, and ShowMacroList then turns it into a
 * step. Unchecking the box removes the hooks. Steps are kept twice in HookHandle: as objects in
 * Mouse_MacroAllStepList, which is the ListView's ItemsSource, and as a flat Mouse_myStringLists
 * holding five strings per step (index, instruction, delay, isMouseButton, code). The move and
 * delete handlers edit the string list first and then rebuild the object list from it. Applying
 * and resetting run their device work on background threads and return to the UI through the
 * Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RalleRix;
using System.Diagnostics;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Windows.Media.Effects;
using System.Timers;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM41W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM41W_New_STALKER2 : UserControl
    {
        /// <summary>
        /// Builds the export text before the dialog opens, so it is built even when the user
        /// cancels. With GM41WMacroLength 12 the text reads "GM41WIRELESS,12,v0,v1,…,v359,", and
        /// every value is followed by a comma, the last one included.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "Macro";
            // Assigning the header, rather than appending to it, drops whatever an earlier export
            // left in GM41WMacroData, so repeated exports do not pile up.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroData = "GM41WIRELESS,";

            GM41W_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength.ToString() + ",";
            // Always writes exactly 360 entries, so MacroData must hold at least 360 items or the
            // indexer throws.
            for (int i = 0; i < 360; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i].ToString() + ",";
            }
            string va = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroData;
            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text documents (.txt)|*.txt";

            bool? result = sfd.ShowDialog();

            if (result == true)
            {
                // Clearing the attributes first lets a read-only file be replaced, because
                // File.Delete throws on a read-only file.
                if (File.Exists(sfd.FileName))
                {
                    File.SetAttributes(sfd.FileName, FileAttributes.Normal);
                    File.Delete(sfd.FileName);
                }
                // The file holds the text returned by CryptorEngine.Encrypt, not the plain
                // comma-separated string, so an importer has to reverse that call before parsing.
                File.WriteAllText(sfd.FileName, CryptorEngine.Encrypt(va, true));
            }
        }

        /// <summary>
        /// Swaps the selected step with the one above it. Step k occupies entries k*5 to k*5+4 of
        /// Mouse_myStringLists. Only fields 1 to 4 are exchanged, so the index strings at k*5 stay
        /// put and the numbering stays 1, 2, 3… For example, selecting row 2 swaps entries 6–9 with
        /// entries 11–14.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;
            if (selectindex > 0)
            {
                // Holds the upper step's fields while they are overwritten. The parse calls rely
                // on the string list keeping the bool and byte text that ShowMacroList wrote.
                HookHandle.MacroOneStep instruction_index = new HookHandle.MacroOneStep() { };
                instruction_index.instruction = HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 1];
                instruction_index._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 2]);
                instruction_index.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 3]);
                instruction_index.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 4]);


                // Copies the selected step's fields into the slot above, then writes the saved
                // fields into the selected slot.
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 1] = HookHandle.Mouse_myStringLists[selectindex * 5 + 1];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 2] = HookHandle.Mouse_myStringLists[selectindex * 5 + 2];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 3] = HookHandle.Mouse_myStringLists[selectindex * 5 + 3];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 5 + 4] = HookHandle.Mouse_myStringLists[selectindex * 5 + 4];

                HookHandle.Mouse_myStringLists[selectindex * 5 + 1] = instruction_index.instruction;
                HookHandle.Mouse_myStringLists[selectindex * 5 + 2] = instruction_index._delaytime.ToString();
                HookHandle.Mouse_myStringLists[selectindex * 5 + 3] = instruction_index.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[selectindex * 5 + 4] = instruction_index.MouseHIDCode.ToString();

                // The ListView shows Mouse_MacroAllStepList, so that list is rebuilt from the
                // edited strings to make the swap visible.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int ii = 0; ii < HookHandle.Mouse_myStringLists.Count; ii += 5)
                {
                    HookHandle.MacroOneStep mystep = new HookHandle.MacroOneStep() { };
                    HookHandle.Mouse_MacroAllStepList.Add(mystep);
                    mystep.index = int.Parse(HookHandle.Mouse_myStringLists[ii]);
                    mystep.instruction = HookHandle.Mouse_myStringLists[ii + 1];
                    mystep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[ii + 2]);
                    mystep.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[ii + 3]);
                    mystep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[ii + 4]);
                    ListView_MacroSetting.ScrollIntoView(mystep);
                }
                // Selection follows the moved step to its new row. UpdateLayout makes the row
                // container exist before ContainerFromIndex looks for it.
                ListView_MacroSetting.SelectedIndex = selectindex - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Mirror of Button_UpLine_Click, swapping the selected step with the one below.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;
            // Count / 5 is the number of steps, so the last row cannot move down. With 4 steps (20
            // strings), rows 0 to 2 qualify; a selected last row only gets focus.
            if (selectindex >= 0 && (selectindex < HookHandle.Mouse_myStringLists.Count / 5 - 1))
            {
                HookHandle.MacroOneStep instruction_index = new HookHandle.MacroOneStep() { };
                instruction_index.instruction = HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 1];
                instruction_index._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 2]);
                instruction_index.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 3]);
                instruction_index.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 4]);


                // Moves the selected step's fields into the next slot; the index strings again
                // stay in place.
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 1] = HookHandle.Mouse_myStringLists[selectindex * 5 + 1];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 2] = HookHandle.Mouse_myStringLists[selectindex * 5 + 2];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 3] = HookHandle.Mouse_myStringLists[selectindex * 5 + 3];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 5 + 4] = HookHandle.Mouse_myStringLists[selectindex * 5 + 4];

                HookHandle.Mouse_myStringLists[selectindex * 5 + 1] = instruction_index.instruction;
                HookHandle.Mouse_myStringLists[selectindex * 5 + 2] = instruction_index._delaytime.ToString();
                HookHandle.Mouse_myStringLists[selectindex * 5 + 3] = instruction_index.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[selectindex * 5 + 4] = instruction_index.MouseHIDCode.ToString();

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int ii = 0; ii < HookHandle.Mouse_myStringLists.Count; ii += 5)
                {
                    HookHandle.MacroOneStep mystep = new HookHandle.MacroOneStep() { };
                    HookHandle.Mouse_MacroAllStepList.Add(mystep);
                    mystep.index = int.Parse(HookHandle.Mouse_myStringLists[ii]);
                    mystep.instruction = HookHandle.Mouse_myStringLists[ii + 1];
                    mystep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[ii + 2]);
                    mystep.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[ii + 3]);
                    mystep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[ii + 4]);
                    ListView_MacroSetting.ScrollIntoView(mystep);
                }
                // Selection follows the step down one row.
                ListView_MacroSetting.SelectedIndex = selectindex + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1) && (ListView_MacroSetting.SelectedIndex >= 0))
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }

        }

        /// <summary>
        /// Removes the selected step by shifting every later step's fields 1 to 4 up by one record
        /// and then dropping the last five strings. The index strings are never shifted, so
        /// numbering stays continuous.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;
            if (selectindex >= 0)
            {
                // The object list is cleared up front and refilled from the shortened string list
                // below.
                HookHandle.Mouse_MacroAllStepList.Clear();
                int mycount = HookHandle.Mouse_myStringLists.Count;
                int mycount2 = 0;
                int mycount3 = 0;
                int mycount4 = 0;
                // mycount2 walks the destination records and mycount3 the source records, covering
                // the first n-1 records. Example with 3 steps (15 strings) and row 1 selected:
                // record 0 copies onto itself; at record 1 the source jumps to record 2, so record
                // 2's fields land in slot 1; the loop ends at offset 10.
                while (mycount2 < HookHandle.Mouse_myStringLists.Count - 5)
                {
                    // Reaching the deleted record makes the source skip one record ahead, which is
                    // what closes the gap.
                    if (mycount2 == (selectindex * 5))
                    {
                        mycount3 += 5;
                    }
                    for (int m = 1; m <= 4; m++)
                    {
                        HookHandle.Mouse_myStringLists[mycount2 + m] = HookHandle.Mouse_myStringLists[mycount3 + m];
                    }
                    mycount2 += 5;
                    mycount3 += 5;
                    mycount4++;
                }
                // Removing from the end downward (count-1, count-2, …) keeps each remaining index
                // valid while the list shrinks.
                for (int m = 1; m <= 5; m++)
                {
                    HookHandle.Mouse_myStringLists.RemoveAt(mycount - m);
                }
                // Rebuilds the displayed steps from the string list, which now holds one record
                // fewer.
                for (int ii = 0; ii < HookHandle.Mouse_myStringLists.Count; ii += 5)
                {
                    HookHandle.MacroOneStep mystep = new HookHandle.MacroOneStep() { };
                    HookHandle.Mouse_MacroAllStepList.Add(mystep);
                    mystep.index = int.Parse(HookHandle.Mouse_myStringLists[ii]);
                    mystep.instruction = HookHandle.Mouse_myStringLists[ii + 1];
                    mystep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[ii + 2]);
                    mystep.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[ii + 3]);
                    mystep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[ii + 4]);
                    ListView_MacroSetting.ScrollIntoView(mystep);
                }
                // Keeps the same row number, which now shows the step that followed the deleted
                // one.
                ListView_MacroSetting.SelectedIndex = selectindex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // When the selection reads back as -1, the last remaining step is selected. If
                    // no steps are left, the count is 0 and SelectedIndex stays -1, so nothing is
                    // focused.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }


        /// <summary>
        /// Low-level mouse hook callback. Each button message builds the display text in
        /// Mouse_keyString and updates the GM41W_MouseButtonCode bitmask (left 0x01, right 0x02,
        /// middle 0x04). It sets Mouse_showString so ShowMacroList adds a step. Moves and other
        /// messages leave Mouse_showString as the previous ShowMacroList call left it, false, so
        /// they add nothing. The callback always returns 0.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case HookHandle.WM_LBUTTONDOWN:
                    // Left clicks made while the pointer is over the record checkbox are not
                    // recorded, so clicking the box to stop recording does not add steps.
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        // OR keeps other buttons that are still held. For example, pressing right
                        // while left is down gives 0x03.
                        HookHandle.GM41W_MouseButtonCode |= 0x01;
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode |= 0x02;
                    break;
                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode |= 0x04;
                    break;
                case HookHandle.WM_LBUTTONUP:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = "    " + this.TryFindResource("T_String_Release") + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        // AND with the inverted bit clears only this button. For example, 0x03 &
                        // 0xFE gives 0x02.
                        HookHandle.GM41W_MouseButtonCode &= 0xFE;
                    }
                    break;
                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = "    " + this.TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode &= 0xFD;
                    break;
                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = "    " + this.TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode &= 0xFB;
                    break;
                // Side buttons are recorded here, from the hook data.
                case HookHandle.WM_XBUTTONDOWN:
                    SetXButtonStep(lParam, true);
                    break;
                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
            }

            // Only a recognised button event refreshes the step limit from the device object and
            // snapshots the current keyboard press or release code.
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

                // When no keyboard key is counted as held, all press and release bookkeeping is
                // zeroed.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Called even when nothing was recognised; ShowMacroList only acts when
            // Mouse_showString is true.
            ShowMacroList(true);
            return 0;
        }
        /// <summary>
        /// Records a side-button press or release. Any value from ReadXButton other than 1 or 2
        /// returns before Mouse_showString is set, so no step is added.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            int xButton = HookHandle.ReadXButton(lParam);
            if (xButton != 1 && xButton != 2)
            {
                return;
            }
            // X1 is bit 0x08 and X2 bit 0x10 of the mouse code; a press sets it and a release clears it.
            byte bit = (byte)(xButton == 1 ? 0x08 : 0x10);
            HookHandle.Mouse_keyString = isDown ? (this.TryFindResource("T_String_Press") as string) + " " : "    " + this.TryFindResource("T_String_Release") + " ";
            HookHandle.Mouse_keyString += (this.TryFindResource(xButton == 1 ? "T_String_ButtonX1" : "T_String_ButtonX2") as string);
            // For example, with left and X1 held (0x09), releasing X1 gives 0x01.
            HookHandle.GM41W_MouseButtonCode = (byte)(isDown ? HookHandle.GM41W_MouseButtonCode | bit : HookHandle.GM41W_MouseButtonCode & ~bit);
            HookHandle.Mouse_showString = true;
            HookHandle.Mouse_isdown = isDown;
        }
        /// <summary>
        /// Low-level keyboard hook callback. It tracks held keys in Mouse_PressKeys and
        /// Mouse_PressCount so auto-repeated key-downs are not recorded twice. It then hands the
        /// key to ShowMacroList as a keyboard step.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points to the hook's native struct. It is copied into a managed
            // KeyboardHookStruct to read vkCode.
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = keyboardHookStruct.vkCode;
                // Key-downs whose virtual-key code is one of the listed values are skipped
                // entirely. They change neither the text, the counters nor Mouse_showString.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193
                    && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236
                    && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238
                    && HookHandle.Mouse_KeyPress != 255
                    )
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // A key already in Mouse_PressKeys is an auto-repeat of a held key. It sets
                    // Mouse_showString false, so holding a key produces one press step rather than
                    // one step per repeat.
                    if (HookHandle.Mouse_PressKeys.Contains(HookHandle.Mouse_KeyPress) == false)//not contains in list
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
                HookHandle.Mouse_KeyRelease = keyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193
                    && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236
                    && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238
                    && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = "    " + this.TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_isdown = false;
                    // A release is shown only for a key whose press was recorded.
                    if (HookHandle.Mouse_PressKeys.Contains(HookHandle.Mouse_KeyRelease) == true)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;
                    // The count drops on every release that passes the filter, even when no step
                    // is shown.
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString == true)
            {
                // Scan2Hid turns the virtual-key code into the key name for the step text and into
                // the code stored in the step. Its table is the one loaded for the input language
                // when recording starts.
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MaxMacroNumber;
                // The conversion result is cast to byte, so only its low eight bits are stored as
                // the step's code.
                HookHandle.GM41WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
                if (HookHandle.Mouse_isdown == true)
                {
                    HookHandle.Mouse_PressKeys.Add(HookHandle.Mouse_KeyPress);
                }
                else
                {
                    HookHandle.Mouse_PressKeys.Remove(HookHandle.Mouse_KeyRelease);
                }

                // Once every counted key is released, the press and release state is cleared for
                // the next chord.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            ShowMacroList(false);


            return 0;
        }

        /// <summary>
        /// Turns the pending event into a step when Mouse_showString is set. It computes the delay
        /// and appends the step both to Mouse_MacroAllStepList and as five strings to
        /// Mouse_myStringLists, then stops recording once the step limit is reached. isMouse
        /// chooses whether the mouse bitmask or the key code is stored.
        /// </summary>
        private void ShowMacroList(bool isMouse)
        {
            // Clearing the flag first means each hook event adds at most one step.
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.Mouse_showString = false;
                double delay = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                // With neither radio button checked, delay stays 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        delay = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        // The delay is the whole milliseconds since the previous step; for
                        // example, 1234.7 ms is stored as 1234. The first step of a recording
                        // always gets 0.
                        delay = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is set to "1" and the step gets delay 0. Mouse_bFirstKeyRecord
                    // stays set in that case, so the next step is still treated as the first.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "1";
                    }
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            delay = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else
                        {
                            // In assigned-delay mode only press steps carry the typed delay;
                            // release steps get 0.
                            if (HookHandle.Mouse_isdown)
                            {
                                delay = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            }
                            else
                            {
                                delay = 0;
                            }
                        }
                    }

                }
                // beginTime is reset after every step, so each recorded delay measures the gap
                // since the previous step, not since recording began.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                //超過60秒不論按住或釋放均寫入60秒
                if (delay > 60000) delay = 60000;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep() { };
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The step is added to the bound list before this lookup, so IndexOf finds it at
                // the end. The third step, for example, gets index 3.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = (int)delay;
                HookHandle.MacroOneStep_Mouse.isMouseButton = isMouse;
                // For mouse steps the code is the whole button bitmask at that moment, not a
                // single button.
                if (isMouse)
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41W_MouseButtonCode;
                }
                else
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41WHIDCode;
                }

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // These five Add calls produce the five-strings-per-step layout that the move and
                // delete handlers index with k*5+1 to k*5+4.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.isMouseButton.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // A MaxMacroNumber of 0 or less means no limit.
                if (HookHandle.MaxMacroNumber > 0 && HookHandle.Mouse_MacroCount >= HookHandle.MaxMacroNumber)
                {
                    HookHandle.Mouse_MacroStop = true;
                    // Setting Mouse_MacroStop before unchecking lets
                    // CheckBox_MacroRecord_Unchecked take its teardown branch and remove the
                    // hooks.
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " " + HookHandle.MaxMacroNumber.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }


            }
        }


        /// <summary>
        /// Starts recording only when the most recent input did not come from the keyboard.
        /// Toggling the box from the keyboard therefore does not install hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice as KeyboardDevice == null)
            {
                try
                {
                    // Picks the key-name table matching the current input language. If loading
                    // fails, the error is logged and recording still starts with whatever table
                    // Scan2Hid already holds.
                    if (Inputcheck.IsGermanInputLanguage() == true)
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else if (Inputcheck.IsUKInputLanguage() == true)
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception ErrorMessage)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ErrorMessage);
                }
                _Border.Visibility = Visibility.Visible; //Macro Record Mask
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                ProfileModule.Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                HookHandle.GM41W_MouseButtonCode = 0;
                // Both hooks get the module handle of this process's main module and thread id 0,
                // which makes them system-wide rather than tied to one thread.
                using (Process Curryprocess = Process.GetCurrentProcess())
                {
                    using (ProcessModule CurryprocessModule = Curryprocess.MainModule)
                    {
                        // Keeping the delegates in static HookHandle fields keeps them reachable
                        // while native code holds pointers to them. A delegate referenced only by
                        // a local could be garbage collected while the hook is still installed.
                        HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                        HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);

                        // Set system-wide hook  
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL,
                                HookHandle.m_KbdHookProc,
                                HookHandle.GetModuleHandle(CurryprocessModule.ModuleName),
                                0);
                        HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL,
                               HookHandle.m_MsHookProc,
                               HookHandle.GetModuleHandle(CurryprocessModule.ModuleName),
                                0);
                    }
                }
                // The delay options are locked for the whole recording, so ShowMacroList sees a
                // fixed mode.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops recording, unless the uncheck came from the keyboard while the step limit has not
        /// been reached.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // Re-checking raises Checked again. Because the keyboard is still the most recent
            // device, that handler does nothing, so the existing hooks stay installed and
            // recording goes on.
            if (InputManager.Current.MostRecentInputDevice as KeyboardDevice != null && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Collapsed; //Macro Record Mask
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                ProfileModule.Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

                // Each handle is zeroed after it is unhooked so the fields no longer hold a handle
                // that has been released.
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
        /// Clicking into the delay box switches to assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assigned delay between 0 and 16000. Empty or negative text becomes "1",
        /// "20000" becomes "16000", and "0" is left as is. Each correction sets Text again, which
        /// raises this handler once more with a value that now passes.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text that is not a number makes Convert.ToInt32 throw, and the catch below
                // replaces it with "1".
                if (TextBox_AssignDelayTime.Text == "" || Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                {
                    TextBox_AssignDelayTime.Text = "1";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                {
                    TextBox_AssignDelayTime.Text = "16000";
                }
            }
            catch (Exception ErrorMessage)
            {
                // Both the error and the rejected input are logged before the reset.
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ErrorMessage.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "1";
            }
        }
        /// <summary>
        /// Leaves the macro editing view and restores the normal apply view. The profile module
        /// goes back to the z-order saved in Zindex_temp.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(this.ProfileModule, Zindex_temp);
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;  //20210610
            MacroModule.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// GM41W_MacroData runs on the UI thread before the worker starts. The popup canvas stays
        /// disabled until the worker finishes.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            GM41W_MacroData();
            System.Threading.Thread a = new System.Threading.Thread(ApplyMacro);
            a.Start();
        }

        /// <summary>
        /// Runs on the background thread. SetMacro executes off the UI thread, and all control
        /// changes are marshalled back through Dispatcher.Invoke, since WPF controls may only be
        /// touched from their own thread.
        /// </summary>
        private void ApplyMacro()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetMacro();

            // Waits 100 ms after SetMacro returns before the UI is updated.
            System.Threading.Thread.Sleep(100);
            // Invoke blocks this worker until Button_Apply_Click and the visibility changes have
            // run on the UI thread.
            this.Dispatcher.Invoke(new Action(delegate
            {
                Button_Apply_Click(null, null);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Macro_Apply.Visibility = Visibility.Collapsed;
                Button_Apply.Visibility = Visibility.Visible;  //20210610
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Resets the device settings. It first leaves the macro view if that view is open, then
        /// shows a loading image and runs Reset_Click on a new thread so the UI thread is not
        /// blocked.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);

            Canvas_PopContent.IsEnabled = false;
            radioButton_Checked.IsChecked = false;
            RadioButton_Buttons.IsChecked = true;
            // The loading image is shown through the main window's Dispatcher, which runs the
            // change synchronously before the worker starts.
            DataCenter._MainWindow.Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }));
            System.Threading.Thread a = new System.Threading.Thread(Reset_Click);
            a.Start();
        }
    }

}
