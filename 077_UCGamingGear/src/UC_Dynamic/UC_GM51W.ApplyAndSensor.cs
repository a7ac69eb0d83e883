/*
 * Backs the GM51W mouse page: it edits macro steps, applies button assignments and macros to the
 * device, and handles the DPI, profile, LED-sleep and wheel controls. Macro steps are held twice:
 * as HookHandle.Mouse_myStringLists, a flat list of four strings per step (index, instruction,
 * delay, HID code), and as MacroOneStep objects in Mouse_MacroAllStepList that are rebuilt from
 * the strings after each edit. The apply actions disable Canvas_PopContent and start a worker
 * thread. That thread runs CheckButtonL on the UI thread, writes to the device between
 * EnableRemoteControl and DisableRemoteControl with Save before the end, then re-enables the
 * canvas after a 100 ms pause. The one-byte button codes (0xB0-0xB5 mouse buttons, 0xE8-0xEB
 * scroll and DPI, 0xF0-0xF6 media, 0x00-0x1D macro slots, 0xFF disabled) drive both the apply
 * logic and the button label text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    public partial class UC_GM51W : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Moves the selected macro step one row down by swapping its instruction, delay and HID
        /// code with the next step's strings. The index string at offset 0 of each block is not
        /// touched, so step numbers stay in row order after the swap.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int selectedindex = ListView_MacroSetting.SelectedIndex;
            // The selection must exist and must not be the last row. With 3 steps (12 strings),
            // Count/4-1 is 2, so rows 0 and 1 pass, and row 1 swaps strings 5..7 with strings
            // 9..11.
            if (selectedindex >= 0 && selectedindex < (HookHandle.Mouse_myStringLists.Count / 4) - 1)
            {
                // The temporary step keeps the next row's values while the selected row's strings
                // are copied over them. The delay and code strings must parse as int and byte, or
                // int.Parse and byte.Parse throw.
                HookHandle.MacroOneStep macroOneStep_temp = new HookHandle.MacroOneStep(0);
                macroOneStep_temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 2]);
                macroOneStep_temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 3]);
                macroOneStep_temp.instruction = HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[selectedindex * 4 + 2];
                HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[selectedindex * 4 + 3];
                HookHandle.Mouse_myStringLists[(selectedindex + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[selectedindex * 4 + 1];
                HookHandle.Mouse_myStringLists[selectedindex * 4 + 2] = macroOneStep_temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[selectedindex * 4 + 3] = macroOneStep_temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[selectedindex * 4 + 1] = macroOneStep_temp.instruction;
                // Rebuilds every MacroOneStep from the string list. Each object is added to the
                // list first and then filled, four strings per step, and is scrolled into view as
                // it is added.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    macroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    macroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }
                // Selection follows the moved step to its new row. ContainerFromIndex can return
                // null if that row has no generated container, and Focus is then skipped.
                ListView_MacroSetting.SelectedIndex = selectedindex + 1;
                // Forces a layout pass so the container for the newly selected row can be
                // generated before ContainerFromIndex looks it up.
                ListView_MacroSetting.UpdateLayout();
                ListViewItem listViewItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (listViewItem != null)
                    listViewItem.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                // With the last row selected there is nothing below it, so the only action is to
                // move focus back to that row.
                ListViewItem listViewItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                listViewItem.Focus();
            }
        }
        /// <summary>
        /// Deletes the selected macro step by shifting every later step's instruction, delay and
        /// HID code up one block. It then drops the last four strings and rebuilds the step objects
        /// from what is left.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int selectedindex = ListView_MacroSetting.SelectedIndex;
            if (selectedindex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();

                // The original count is kept because the four RemoveAt calls below address
                // positions in the list before it shrinks.
                int orlength = HookHandle.Mouse_myStringLists.Count;
                int j = 0;
                int num = 0;
                // Compacts the list: i walks the destination blocks and j walks the source blocks,
                // one block behind the end. With 3 steps and row 1 deleted: at i=0 block 0 copies
                // onto itself, at i=4 j jumps from 4 to 8 and block 2 is copied into block 1, and
                // the loop stops at i=8.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    // On reaching the deleted block, the source skips one block, so that step's
                    // strings are overwritten by the step after it.
                    if (i == selectedindex * 4)
                        j += 4;
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[j + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[j + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[j + 3];
                    j += 4;
                    num++;
                }
                // Removes the trailing four strings from the highest position down, so each later
                // RemoveAt still points at the intended element. Index strings were never shifted,
                // so the removed block is the one with the highest index and the remaining numbers
                // stay consecutive.
                HookHandle.Mouse_myStringLists.RemoveAt(orlength - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(orlength - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(orlength - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(orlength - 4);
                // Rebuilds the MacroOneStep objects from the shortened string list, in the same
                // way as the move-down handler.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    macroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    macroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }
                // Selects the same position again, which now holds the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = selectedindex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ListViewItem listViewItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (listViewItem != null)
                        listViewItem.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // When the selection is -1 (the branch that covers deleting the last row),
                    // selection falls back to the new last row. If the list is now empty, Count-1
                    // is -1 and no container is focused.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem listViewItem = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (listViewItem != null)
                            listViewItem.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Locks the popup content, runs Button_Back_Click, then applies the edited macro on
        /// Thread_Macro. A previous macro thread that is still running is aborted and replaced, so
        /// each click starts a fresh ApplyMacro.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);

            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
            else
            {
                if (Thread_Macro.IsAlive)
                {
                    Thread_Macro.Abort();
                }
                Thread_Macro = null;
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }
        /// <summary>
        /// Shows the loading image, locks the popup content and runs ApplyButton on Thread_Button.
        /// A still-running earlier run is aborted before the new thread starts.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
            else
            {
                if (Thread_Button.IsAlive)
                {
                    Thread_Button.Abort();
                }
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }
        /// <summary>
        /// Runs on a worker thread and pushes the five pending button assignments to the device.
        /// The UI is restored through the dispatcher at the end.
        /// </summary>
        private void ApplyButton()
        {
            bool checkL = false;
            // CheckButtonL reads and changes controls, so it is marshalled to the UI thread.
            // Invoke blocks until it returns, so checkL is set before it is read.
            Dispatcher.Invoke(new Action(() => { checkL = CheckButtonL(); }));
            if (checkL)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
                // Five physical buttons are handled. For each one, ButtonRealCode[i] is the code
                // sent to the device, and ButtonData[i] is its assigned function.
                for (int i = 0; i < 5; i++)
                {
                    // Commits the edited value from ButtonData_Temp into the live ButtonData
                    // before it is classified.
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i];

                    // Classifies the assigned code by range: 0xB0-0xB5 mouse buttons, 0xF0-0xF6
                    // media keys, 0xE8-0xE9 scroll, 0xEA-0xEB DPI cycle, 0x00-0x1D macro slot
                    // numbers, and 0xFF disabled.
                    bool bnor = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0xB0 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 0xB5;
                    bool bmedia = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0xf0 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 0xf6;
                    bool bch = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0xe8 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 0xe9;
                    bool bdpi = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0xea && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 0xeb;
                    bool bmacro = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 0x1d;
                    bool bdisable = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] == 0xff;

                    // ButtonData_CurrentMacro holds 255 when no macro is bound. Any bound macro is
                    // switched off first, so the button does not keep its old macro after it gets
                    // a new assignment.
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] != 0xff)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i]);
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] = 255;
                    }

                    // Plain functions go to SetButton. Macro slots go to SetMacroIndex and are
                    // recorded as the button's current macro. A code outside every range (for
                    // example 0x50) causes no device call.
                    if (bnor || bdisable || bdpi || bdisable || bch || bmedia)
                        DataCenter._MainWindow.Device_Mouse_GM51W.SetButton(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i]);
                    else if (bmacro)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i]);
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i];
                    }

                }
                // Save stores the new assignments on the device before remote control is released.
                DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            }
            // After a 100 ms pause, the labels are refreshed, the canvas is re-enabled and the
            // loading image is hidden. This runs even when the left-button check failed, so the UI
            // is unlocked in both cases.
            Thread.Sleep(100);
            Dispatcher.InvokeAsync(new Action(() =>
            {
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
            ));
        }
        /// <summary>
        /// Scrolls the sss scroll viewer by the wheel delta, subtracted from its vertical offset.
        /// For example, an offset of 200 and a delta of +120 give an offset of 80, which moves the
        /// view up.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs ss = (MouseWheelEventArgs)e;
            double nowHorizontalOffset = ss.Delta;
            double newHorizontalOffset = sss.VerticalOffset;

            sss.ScrollToVerticalOffset(newHorizontalOffset - nowHorizontalOffset);
        }

        /// <summary>
        /// Highlights the "ms" text while the delay-time option is checked, and restores the normal
        /// style when it is unchecked.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        /// <summary>
        /// Must run on the UI thread. Except during first load, it allows an apply only if some
        /// pending button assignment is still the left button (0xB0). On success it commits the
        /// pending values; on failure it reverts them and shows a message.
        /// </summary>
        private bool CheckButtonL()
        {
            // While firstload is set, the check is skipped and the result is true.
            if (firstload == false)
            {
                // Example: pending codes {0xB1, 0xB0, 0xB2, 0xFF, 0x03} pass because one entry is
                // 0xB0. Codes with no 0xB0 entry fail.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp.Contains(0xb0))
                {
                    for (int i = 0; i < 5; i++)
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i];
                    return true;
                }
                else
                {
                    // Failure path: hides the loading image, shows the need-left-button message,
                    // and resets the first button's selectors (action index 1, mouse button index
                    // 0).
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    radioButton_Checked.IsChecked = true;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                    // Copies the live ButtonData back over ButtonData_Temp, which discards the
                    // pending edits that failed the check.
                    for (int i = 0; i < 5; i++)
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i];
                    return false;
                }
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// Applies the edited macro to the button in ButtonNumber. Its main body runs on the UI
        /// thread through Invoke, so this thread only waits for that body, pauses, and re-enables
        /// the UI.
        /// </summary>
        private void ApplyMacro()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                if (CheckButtonL())
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    // Reduces the button code to a zero-based slot. For example, 0xB3 % 0xB0 gives
                    // 3, which indexes ButtonData_CurrentMacro and ButtonData.
                    byte usingnum = (byte)(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber % 0xb0);
                    DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
                    // Unbinds any macro already on this button before the new macro data is
                    // written.
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[usingnum] != 255)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[usingnum] = 255;
                    }
                    // Fills MacroData from the step list before SetMacroIndex and SetMacroData
                    // send it, so the device receives the current steps.
                    GM51W_MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroData();
                    DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                    // After the save, the button's current-macro slot is set to its assigned code.
                    // GetButtonData then reads the button data back from the device before remote
                    // control is released.
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[usingnum] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[usingnum];
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetButtonData();
                    DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
                    // Refreshes the labels and switches the panel from the macro editor back to
                    // the rename and apply view.
                    UIButtonStringChange();
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
                else
                {
                    // When the check fails, the macro editor is closed without any device writes.
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
            }));
            // After the pause, the canvas is unlocked and the loading image is hidden on both
            // paths.
            Thread.Sleep(100);
            Dispatcher.InvokeAsync(new Action(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }
        /// <summary>
        /// Packs the step list into MacroData: 30 rows of 40 bytes, each row holding 10 steps of 4
        /// bytes. The bytes of each step are the HID code, a press or release marker, and the low
        /// and high delay bytes.
        /// </summary>
        private void GM51W_MacroData()
        {
            // Clears all 30 rows first, so steps left over from a longer earlier macro are not
            // sent again.
            for (int i = 0; i < 30; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i], 0, 40);
            }

            // The step count is cast to byte, which keeps only its low 8 bits.
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                // Step indexes start at 1. Step n goes in row (n-1)/10 at byte (n-1)%10*4; for
                // example, step 13 lands in row 1 at byte 8.
                DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(item.index - 1) / 10][(item.index - 1) % 10 * 4] = item.MouseHIDCode;

                // The second byte is 0x3C when the instruction text contains the localized "press"
                // string, and 0x5C otherwise.
                if (item.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(item.index - 1) / 10][1 + (item.index - 1) % 10 * 4] = 0x3C;
                else
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(item.index - 1) / 10][1 + (item.index - 1) % 10 * 4] = 0x5C;

                // The delay is rebuilt from its two bytes, clamped to 1..16000 and doubled. For
                // example, high 1 and low 44 give 300, then 600, which is stored as low byte 88
                // and high byte 2.
                int _delaytime = item.delayHighByte * 256 + item.delayLowByte;
                if (_delaytime == 0)
                    _delaytime = 1;
                if (_delaytime > 16000)
                    _delaytime = 16000;
                _delaytime *= 2;
                // A step's delay is written into the previous step's bytes 2 and 3, so each delay
                // sits between two steps. The delay of step 1 is not stored.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(item.index - 2) / 10][2 + (item.index - 2) % 10 * 4] = (byte)((int)_delaytime % 256);
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(item.index - 2) / 10][3 + (item.index - 2) % 10 * 4] = (byte)((int)_delaytime / 256);
                }
            }
        }
        /// <summary>
        /// Rebuilds the label text for all five button radio buttons from the live ButtonData.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 5; i++)
            {
                ButtonSetting_ChangeButtonString(i);
            }
        }
        /// <summary>
        /// Sets one button's label to the localized "Button_" text, then the last character of its
        /// radio button's name, then " / ", then the name of its assigned function.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            string buttonstring;

            // Each fixed code maps to a localized string resource. Any other code is treated as a
            // macro slot.
            switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber])
            {
                case 0xb0:
                    buttonstring = TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xb1:
                    buttonstring = TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xb2:
                    buttonstring = TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xb3:
                    buttonstring = TryFindResource("T_String_Backward") as string;
                    break;
                case 0xb4:
                    buttonstring = TryFindResource("T_String_Forward") as string;
                    break;
                case 0xff:
                    buttonstring = TryFindResource("T_String_Disable") as string;
                    break;
                case 0xf0:
                    buttonstring = TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xf1:
                    buttonstring = TryFindResource("T_String_Stop") as string;
                    break;
                case 0xf2:
                    buttonstring = TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xf3:
                    buttonstring = TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xf4:
                    buttonstring = TryFindResource("T_String_Mute") as string;
                    break;
                case 0xf5:
                    buttonstring = TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xf6:
                    buttonstring = TryFindResource("T_String_VolumeUp") as string;
                    break;
                case 0xe8:
                    buttonstring = TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0xe9:
                    buttonstring = TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0xea:
                    buttonstring = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0xeb:
                    buttonstring = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                default:
                    // A code with no fixed case is used directly as an index into List_MacroName,
                    // and the macro's name becomes the label text.
                    buttonstring = List_MacroName[(int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber]].Value;
                    break;
            }
            // The n-th entry of Dict_RadioToPath, in enumeration order, is taken as button n. For
            // example, a radio named "...3" with code 0xF4 gets "<Button_>3 / <Mute>".
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = ((TryFindResource("T_String_Button_")) as string) + Dict_RadioToPath.ElementAt(ButtonNumber).Key.Name.ElementAt(Dict_RadioToPath.ElementAt(ButtonNumber).Key.Name.Length - 1).ToString() + " / " + buttonstring;
        }
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Steps the combo box by one item per wheel notch instead of using its default wheel
        /// handling.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // For the DPI combo box, ModifyDpiIndex_temp_New runs before the index changes.
            if (comboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();
            // _high is the current index and _low is the last valid index; the selection is kept
            // between 0 and _low.
            int _high = comboBox.SelectedIndex;
            int _low = comboBox.Items.Count - 1;

            // Wheel up (positive delta) moves to the previous item, and wheel down moves to the
            // next. A zero delta changes nothing.
            if (e.Delta > 0)
            {
                if (_high > 0)
                    comboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (_high < _low)
                    comboBox.SelectedIndex++;
            }
            // Marking the event handled stops the combo box's own wheel handling from also
            // changing the selection.
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Same stepping logic as the polling-rate wheel handler, applied to the lift combo box.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();
            int _high = comboBox.SelectedIndex;
            int _low = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (_high > 0)
                    comboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (_high < _low)
                    comboBox.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Skipped while bSelf is set. Otherwise it shows the LED auto-sleep "on" message in the
        /// main window's popup.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf) return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Skipped while bSelf is set. Otherwise it shows the LED auto-sleep "off" message.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf) return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sends a newly selected DPI level to the device, except while bFeedback or firstload is
        /// set.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bFeedback) return;
            if (firstload) return;

            // The selected index is stored as the pending DPI level, which SetDPI then sends.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = (byte)this.ComboBox_DPISwitch.SelectedIndex;
            // The device write sequence runs on the thread pool, so the UI thread is not blocked
            // while the mouse is written.
            Task.Run(() =>
            {
            DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51W.SetDPI();
            DataCenter._MainWindow.Device_Mouse_GM51W.Save();
            DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            });
            // The DPI view is reloaded at once on the UI thread and does not wait for the
            // background write to finish.
            UILoadDataFromProfile_DPI_New();
        }

        /// <summary>
        /// Same stepping logic as the other combo-box wheel handlers.
        /// </summary>
        private void ComboBox_DPISwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();
            int _high = comboBox.SelectedIndex;
            int _low = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (_high > 0)
                    comboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (_high < _low)
                    comboBox.SelectedIndex++;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Tag works as a two-state toggle: "1" shows the DPI settings grid and sets "2". Any other
        /// tag value hides the grid and sets "1".
        /// </summary>
        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            if(Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }
        }

        /// <summary>
        /// Shows the loading image and runs ComboBox_Profile_Change on Thread_Profile. A
        /// still-running earlier profile thread is aborted and replaced by a new one.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            if (Thread_Profile == null)
            {
                Thread_Profile = new Thread(ComboBox_Profile_Change);
                // The profile thread is started at the highest thread priority.
                Thread_Profile.Priority = ThreadPriority.Highest;
                Thread_Profile.Start();
            }
            else
            {
                if (Thread_Profile.IsAlive)
                {
                    Thread_Profile.Abort();
                    Thread_Profile = null;
                }

                Thread_Profile = new Thread(ComboBox_Profile_Change);
                Thread_Profile.Priority = ThreadPriority.Highest;
                Thread_Profile.Start();
            }
        }
    }
}
