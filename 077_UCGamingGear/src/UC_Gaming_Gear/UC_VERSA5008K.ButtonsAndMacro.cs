/*
 * Runs the button and macro pages of the mouse settings control: one-step wheel scrolling for
 * combo boxes, loading a macro into the editor, moving and deleting macro steps, and writing
 * button assignments and macros to the device. Each slow device task runs on a new background
 * thread started from a click handler. That thread touches the UI only through Dispatcher.Invoke
 * or InvokeAsync, and it hides the loading popup when it ends. Macro steps are kept twice:
 * HookHandle.Mouse_myStringLists holds them flattened in groups of four strings (index,
 * instruction, delay, HID code), and HookHandle.Mouse_MacroAllStepList holds the MacroOneStep
 * objects shown in the ListView, which is rebuilt from the strings after every edit. Both apply
 * paths run CheckButtonL first, and VERSA5008K_MacroData packs the steps into the 184-byte block
 * passed to SetMacroData.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media.Converters;
using System.Windows.Threading;
using System.Management;
using CommonAPI;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA5008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA5008K : System.Windows.Controls.UserControl
    {
        /*    Multimeida   Function    */
        #region Multimeida

        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Each wheel event moves the selection by one item instead of opening or scrolling the
            // dropdown. A positive Delta moves toward index 0, a negative Delta moves toward the
            // last item, and both ends clamp. With nothing selected (index -1), a downward turn
            // selects item 0 and an upward turn does nothing.
            ComboBox comboBox = sender as ComboBox;

            int SelectedIndex = comboBox.SelectedIndex;

            int MaxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (SelectedIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (SelectedIndex < MaxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            // Marking the event handled keeps the notch from also reaching the parent's scrolling,
            // so the one-step change above is its only effect.
            e.Handled = true;
        }
        #endregion
        /*    Multimeida   Function    */


        /*    DPI-Button   Function    */
        #region DPI-Button

        private void ComboBox_1_DPIButton_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection changes are ignored while firstload or IsReset is set; only otherwise does
            // the new choice go on to ButtonFunction_DPIButton.
            if (!firstload && !IsReset)
            {
                ButtonFunction_DPIButton();
            }
        }
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

            // Same one-step wheel behaviour as the multimedia combo box; a Delta of zero changes
            // nothing but the event is still marked handled.
            ComboBox comboBox = sender as ComboBox;

            int SelectedIndex = comboBox.SelectedIndex;

            int MaxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (SelectedIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (SelectedIndex < MaxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            e.Handled = true;


        }
        #endregion
        /*    DPI-Button   Function    */


        /*    Macro-Button   Function    */
        #region Macro-Button
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            // Skipped while bReset is set, so setting this combo box during a reset does not call
            // ButtonFunction_Macro.
            if (!bReset)
            {
                ButtonFunction_Macro();
            }
        }
        #endregion
        /*    Macro-Button   Function    */



        /*    Macro Editor   Function    */
        #region Macro Editor
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // The loading popup is shown before the worker starts; Macro_Editor_Click_Event hides
            // it once the macro has been read and shown.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // Every click loads on a new thread; if a thread from an earlier click is still alive,
            // it is aborted before the new one is started.
            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(new ThreadStart(Macro_Editor_Click_Event));
                Thread_Marco.Start();
            }
            else
            {
                if (Thread_Marco.IsAlive == true)
                {
                    Thread_Marco.Abort();
                }
                Thread_Marco = new Thread(new ThreadStart(Macro_Editor_Click_Event));
                Thread_Marco.Start();
            }
        }

        private void Macro_Editor_Click_Event()
        {
            // This method runs on a worker thread, so every UI change goes through
            // Dispatcher.Invoke; on UI_Platform 2 the macro canvas also gets an opaque white
            // background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                }));
            }

            // Filled inside the dispatcher call below, because the combo box can only be read on
            // the UI thread; it stays 0 when nothing is selected.
            int selectedMacroIndex = 0;
            Dispatcher.Invoke(new Action(() =>
            {
                // Both step lists are emptied before the device read so ShowMacro starts from an
                // empty editor; ItemsSource points at Mouse_MacroAllStepList, the collection the
                // edit buttons rebuild.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Hidden;
                CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                // The rename panel's Z-index is saved in Zindex_temp and set to -1 so it sits
                // behind the editor; ApplyMacro puts the saved value back when the editor closes.
                Zindex_temp = System.Windows.Controls.Panel.GetZIndex(StackPanel_Rename);
                System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                if (ComboBox_MacroSwitch.SelectedIndex >= 0)
                {
                    selectedMacroIndex = ComboBox_MacroSwitch.SelectedIndex;
                }
            }));

            // Macro slots are grouped by profile: profile 0 starts at 0x01, profile 1 at 0x08, and
            // any other profile at 0x0F. The combo box index is an offset into that group, so
            // profile 1 with index 2 selected gives MacroIndex 0x0A.
            byte Start_Macro_index = 0;
            if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile == 0x00)
            {
                Start_Macro_index = 0x01;
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile == 0x01)
            {
                Start_Macro_index = 0x08;
            }
            else
            {
                Start_Macro_index = 0x0F;
            }

            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex = (byte)(Start_Macro_index + selectedMacroIndex);
            // MacroIndex has to be set before GetMacro reads that slot from the device, and
            // ShowMacro then fills the editor from what was read.
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetMacro();
            ShowMacro();
            Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
        }

        #region Button

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH scroll sss even after a child
            // control has already marked the wheel event handled.
            sss.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            // The selected row number is also the group number in the flattened string list, where
            // row n fills entries 4n to 4n+3 as index, instruction, delay and HID code.
            int iCount = ListView_MacroSetting.SelectedIndex;

            // Only row 1 and later can move up; row 0 or no selection (-1) goes to the else
            // branch.
            if (iCount >= 1)
            {
                // movemacro holds the row above while the swap runs. Its delay and HID code go
                // through int.Parse and byte.Parse, so a non-numeric string or an HID code above
                // 255 throws here.
                HookHandle.MacroOneStep movemacro = new HookHandle.MacroOneStep(0);

                movemacro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 2]);
                movemacro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 3]);
                movemacro.instruction = HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 1];

                // Entries 1 to 3 of the two groups are swapped, while entry 0, the index string,
                // stays in place. For example, moving row 2 up swaps entries 9 to 11 with entries
                // 5 to 7.
                HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(iCount * 4) + 2];
                HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(iCount * 4) + 3];
                HookHandle.Mouse_myStringLists[((iCount - 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(iCount * 4) + 1];

                HookHandle.Mouse_myStringLists[(iCount * 4) + 2] = movemacro._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(iCount * 4) + 3] = movemacro.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(iCount * 4) + 1] = movemacro.instruction;

                // The displayed list is rebuilt from the strings, four entries per MacroOneStep,
                // so both lists hold the same steps again. All four entries, including the index
                // string, are parsed as numbers, and ScrollIntoView is called on each new step in
                // turn.
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count); i = i + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(steps);

                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    steps.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }
                // The selection follows the moved row. UpdateLayout makes the item containers
                // exist so ContainerFromIndex can return the row for keyboard focus, and the
                // null-conditional skips focus if no container is found.
                ListView_MacroSetting.SelectedIndex = iCount - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // When row 0 is selected nothing moves; focus just returns to that row.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
                }
            }
        }

        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int iCount = ListView_MacroSetting.SelectedIndex;

            // Moving down needs a row below the selection: with 5 groups (20 strings), rows 0 to 3
            // qualify and row 4, the last, does not.
            if (iCount >= 0 && iCount < (HookHandle.Mouse_myStringLists.Count / 4) - 1)
            {
                HookHandle.MacroOneStep movemacro = new HookHandle.MacroOneStep(0);

                movemacro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 2]);
                movemacro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 3]);
                movemacro.instruction = HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 1];

                // Mirror of the move up: group iCount+1 is held in movemacro and swapped with
                // group iCount, and each index string again stays where it was.
                HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(iCount * 4) + 2];
                HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(iCount * 4) + 3];
                HookHandle.Mouse_myStringLists[((iCount + 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(iCount * 4) + 1];

                HookHandle.Mouse_myStringLists[(iCount * 4) + 2] = movemacro._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(iCount * 4) + 3] = movemacro.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(iCount * 4) + 1] = movemacro.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count); i = i + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(steps);

                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    steps.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }
                // The selection follows the row to its new position one lower.
                ListView_MacroSetting.SelectedIndex = iCount + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // When the last row is selected nothing moves and focus goes back to it; the last
                // row is found from the displayed list's count.
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
                }
            }
        }

        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int iCount = ListView_MacroSetting.SelectedIndex;

            if (iCount >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();

                // OldLine records the string count before deletion, because the four RemoveAt
                // calls below index from it.
                int OldLine = HookHandle.Mouse_myStringLists.Count;
                int newi = 0;
                int j = 0;
                // Groups after the deleted one shift left by one. i walks the destination groups
                // and newi walks the source, and newi skips four extra when i reaches the deleted
                // row. Deleting row 1 of 3 rows (12 strings) copies group 0 onto itself, then
                // group 2 onto group 1. Only entries 1 to 3 are copied, so the index strings stay
                // where they are.
                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count - 4); i = i + 4)
                {
                    if (i == (iCount * 4))
                        newi = newi + 4;
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[newi + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[newi + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[newi + 3];
                    newi = newi + 4;
                    j++;
                }
                // Entries are removed from the highest position down, so each RemoveAt index is
                // still valid after the previous one; with 12 strings this removes entries 11, 10,
                // 9 and 8.
                HookHandle.Mouse_myStringLists.RemoveAt(OldLine - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(OldLine - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(OldLine - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(OldLine - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(steps);

                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    steps.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }
                // The same row number now holds the step that followed the deleted one. The else
                // branch handles a SelectedIndex of -1 by selecting the new last row.
                ListView_MacroSetting.SelectedIndex = iCount;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else
                {
                    if (ListView_MacroSetting.SelectedIndex == -1)
                    {
                        // If the list is now empty this gives -1, and the focus step is skipped.
                        ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;

                        if (ListView_MacroSetting.SelectedIndex >= 0)
                        {
                            ListView_MacroSetting.UpdateLayout();
                            (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                        }
                    }
                }
            }
        }

        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            // The popup content and the macro apply button stay disabled until ApplyMacro
            // re-enables them, which it does on both its success path and its error path.
            Canvas_PopContent.IsEnabled = false;
            Macro_Apply.IsEnabled = false;
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Button_Back_Click(null, null);
            // As with the editor load, each click starts a new ApplyMacro thread; a thread from an
            // earlier click that is still alive is aborted first.
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(new ThreadStart(ApplyMacro));
                Thread_Macro.Start();
            }
            else
            {
                if (Thread_Macro.IsAlive == true)
                {
                    Thread_Macro.Abort();
                }
                Thread_Macro = null;
                Thread_Macro = new Thread(new ThreadStart(ApplyMacro));
                Thread_Macro.Start();
            }

        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // ApplyButton re-enables Canvas_PopContent and hides the popup when it ends, whether
            // it finishes normally or throws.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(new ThreadStart(ApplyButton));
                Thread_Button.Start();
            }
            else
            {
                if (Thread_Button.IsAlive == true)
                {
                    Thread_Button.Abort();
                }
                Thread_Button = new Thread(new ThreadStart(ApplyButton));
                Thread_Button.Start();
            }
        }
        #endregion

        private void ApplyButton()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");
                // The device's current profile is the default; if an entry in ComboBox_Profile is
                // selected, its index is used as the profile number instead.
                byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
                bool checkL = false;

                // Dispatcher.Invoke waits for the UI thread, so targetProfile and checkL are both
                // set before the checks below. CheckButtonL changes the UI when it refuses, which
                // is why it runs inside this call.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (ComboBox_Profile != null && ComboBox_Profile.SelectedIndex >= 0)
                    {
                        targetProfile = (byte)ComboBox_Profile.SelectedIndex;
                    }
                    checkL = CheckButtonL(targetProfile);
                }));

                // When CheckButtonL refuses, nothing is written to the device; only the final
                // sleep, log line and UI refresh run.
                if (checkL)
                {
                    // On the dongle connection, GetBatteryandFWVersion(true) is called before any
                    // button is written.
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
                    Thread.Sleep(100);
                    // Maps each position in the eight-entry button array to the button code passed
                    // to SetButton; position 6 maps to 0xD7, so 0xD6 is not a target.
                    byte[] ButtonIndex = new byte[] { 0xD0, 0xD1, 0xD2, 0xD3, 0xD4, 0xD5, 0xD7, 0xD8 };

                    for (int i = 0; i < 8; i++)
                    {
                        byte ButtonNumber = i < ButtonIndex.Length ? ButtonIndex[i] : (byte)0xFF;

                        // The stored value decides how it is written. Values 0xD0 to 0xD8, 0xE8 to
                        // 0xEF and 0xFF go straight to SetButton, while 0x00 to 0x1D are macro
                        // numbers written through SetMacroIndex. A value in none of these ranges,
                        // such as 0x50, sends nothing.
                        bool Case_1 = (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] >= 0xD0 && DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] <= 0xD8);
                        bool Case_2 = (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] >= 0xE8 && DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] <= 0xEF);
                        bool Case_3 = (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] <= 0x1D);
                        bool Case_4 = (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i] == 0xFF);

                        // Every button's ButtonData_CurrentMacro entry is reset to 0xFF, so after
                        // the loop it holds a value only for buttons assigned a macro.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[i] != 0xFF)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[i] = 0xFF;
                        }
                        if (Case_1 || Case_2 || Case_4)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetButton(ButtonNumber, DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i]);
                        }
                        else if (Case_3)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i];
                            // MacroIndex is set to this button's macro number around the
                            // SetMacroIndex call and put back afterwards, so the editor's slot is
                            // unchanged when the loop ends.
                            var macroIndexSave = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex;
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[i];
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetMacroIndex(ButtonNumber);
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex = macroIndexSave;
                        }
                    }
                }
                Thread.Sleep(100);
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");

                // InvokeAsync queues the UI refresh without waiting, so the worker can end;
                // UIButtonStringChange relabels all eight buttons from the data just written.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    UIButtonStringChange();
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
            }
            catch (Exception ex)
            {
                // On any exception the UI is unlocked the same way, and the details are written to
                // the error log rather than rethrown.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyButton"
                + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /*    Macro Editor   Function    */
        #endregion

        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // The raw wheel delta is subtracted from the vertical offset, so a +120 notch lowers
            // the offset by 120 and scrolls toward the top.
            double d = ((System.Windows.Input.MouseWheelEventArgs)e).Delta * 1;
            double off = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(off - d);
        }

        #region 指定延遲時間
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The ms label's style follows the assign-delay radio button; if the resource key is
            // missing, TryFindResource returns null and the style is cleared.
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }
        #endregion

        /*    Button_Apply Function    */

        private bool CheckButtonL(byte profile)
        {
            // When 0xD0 appears anywhere in ButtonData_Temp, its first eight entries are copied
            // into ButtonData and the apply may go on. Both callers already run this inside
            // Dispatcher.Invoke, where a nested Invoke on the same thread runs directly.
            if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[profile].ButtonData_Temp.Contains<byte>(0xD0))
            {
                for (int i = 0; i < 8; i++)
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[profile].ButtonData_Temp[i];
                return true;
            }
            else
            {
                // Otherwise the popup is hidden, the T_String_NeedbuttonL message is shown, and
                // the action and mouse-button combo boxes are set to indices 1 and 0. The temp
                // array is then reset from ButtonData, so the refused edit is dropped.
                Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    radioButton_Checked.IsChecked = true;
                    DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                }));
                for (int i = 0; i < 8; i++)
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[profile].ButtonData[i];
                return false;
            }
        }

        private void ApplyMacro()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");
                byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
                bool checkL = false;

                Dispatcher.Invoke(new Action(() =>
                {
                    if (ComboBox_Profile != null && ComboBox_Profile.SelectedIndex >= 0)
                    {
                        targetProfile = (byte)ComboBox_Profile.SelectedIndex;
                    }
                    checkL = CheckButtonL(targetProfile);
                }));

                if (checkL)
                {
                    // GetButtonIndex turns the device's ButtonNumber into the array position used
                    // to index ButtonData and ButtonData_CurrentMacro.
                    byte ButtonIndex = GetButtonIndex(DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber);
                    if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[ButtonIndex] != 0xFF)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[ButtonIndex] = 0xFF;
                    }
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
                    byte[] macrodata = new byte[184];
                    // The block is built from the editor's current steps for the slot in
                    // MacroIndex, with a repeat count of 1 and the default RepeatByCount trigger.
                    macrodata = VERSA5008K_MacroData(DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex, 0x01);
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData_CurrentMacro[ButtonIndex] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[targetProfile].ButtonData[ButtonIndex];
                    // The button is pointed at the macro, the 184-byte block is written, and
                    // GetButtonData reads the buttons back before the labels are refreshed.
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetMacroData(macrodata);
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetButtonData();
                    // On success the editor closes, the saved Z-index is restored, and the rename
                    // checkbox and normal apply button come back.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UIButtonStringChange();
                        CheckBox_RenameMacro.Visibility = Visibility.Visible;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        MacroSettingBorder.Visibility = Visibility.Hidden;
                        System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        Macro_Apply.Visibility = Visibility.Hidden;
                        Button_Apply.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    // When CheckButtonL refuses, nothing goes to the device and the editor closes
                    // the same way, except that the rename checkbox stays hidden.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        MacroSettingBorder.Visibility = Visibility.Hidden;
                        System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        Macro_Apply.Visibility = Visibility.Hidden;
                        Button_Apply.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
                Thread.Sleep(100);
                // Re-enables what Button_MacroApply_Click disabled and hides the popup again.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception ex)
            {
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyMacro"
                + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Layout of the 184-byte block: byte 0 is the trigger mode, 1 the macro index, 2 the
        /// repeat count and 3 the step count. From offset 4 each step takes three bytes: the HID
        /// code; a byte whose bit 7 is set for a release and whose low 7 bits hold the delay's high
        /// part; and the delay's low byte. Sixty steps fill 4 + 180 = 184 bytes, hence the cap of
        /// 60.
        /// </summary>
        public byte[] VERSA5008K_MacroData(byte macroIndex, byte repeatTime, MacroTriggerType trigger = MacroTriggerType.RepeatByCount)
        {
            // 1. 取得巨集內容與數量 (最多 60 步)
            var macroSteps = HookHandle.Mouse_MacroAllStepList;
            // A null list counts as zero steps, which gives a header with count 0 and an all-zero
            // body.
            int stepCount = macroSteps?.Count ?? 0;

            if (stepCount > 60) stepCount = 60;

            byte[] macroData = new byte[184];

            // ========================================================
            // Header 設定
            // ========================================================
            switch (trigger)
            {
                case MacroTriggerType.RepeatByCount: macroData[0] = 0x01; break;
                case MacroTriggerType.RepeatUntilAnyKey: macroData[0] = 0x21; break;
                case MacroTriggerType.RepeatUntilRelease: macroData[0] = 0x11; break;
                default: macroData[0] = 0x01; break;
            }
            macroData[1] = macroIndex;
            macroData[2] = repeatTime;
            macroData[3] = (byte)stepCount;

            // ========================================================
            // Body 設定 (延遲寫入上一個步驟)
            // ========================================================

            int writeOffset = 4;

            // The press text is fetched once on the UI thread. A step counts as a key-down when
            // its instruction contains that text, ignoring case, and as a release otherwise,
            // including when the instruction is null.
            string pressText = Dispatcher.Invoke(new Func<string>(() => this.TryFindResource("T_String_Press") as string));

            for (int i = 0; i < stepCount; i++)
            {
                var step = macroSteps[i];

                // A null step is written as 00 00 02, a key-down of code 0 with a delay of 2. If a
                // step follows it, that step writes its own delay into this slot, replacing the 2.
                if (step == null)
                {
                    // 空步驟
                    macroData[writeOffset] = 0x00;
                    macroData[writeOffset + 1] = 0x00;
                    macroData[writeOffset + 2] = 0x02;
                    writeOffset += 3;
                    continue;
                }

                // 讀取當前行的資訊 (按鍵、Up/Down 方向)
                byte hidCode = step.MouseHIDCode;
                bool isDown = step.instruction?.IndexOf(pressText, StringComparison.OrdinalIgnoreCase) >= 0;

                // 讀取這一行的延遲時間
                int delay = step._delaytime;

                // 邊界檢查
                if (delay < 2) delay = 2;
                // The delay is clamped to 2 through 32767 so it fits the 15 delay bits. A step's
                // delay is the wait before it, so it is stored in the previous step's slot, and
                // the first step's own delay is never used. For steps A then B with B's delay 300
                // (0x012C), A's delay bytes become 0x01 0x2C, or 0x81 0x2C if A is a release.
                if (delay > 32767) delay = 32767;

                // 如果這不是第一個步驟 (i > 0)，將延遲時間寫入上一個步驟
                if (i > 0)
                {
                    // 計算上一步驟(i-1)在資料陣列中的 Offset
                    // Header 大小是 4，每個步驟 3 bytes
                    int prevStepOffset = 4 + (i - 1) * 3;

                    // 確保不越界
                    if (prevStepOffset + 2 < macroData.Length)
                    {
                        // 保留上一個步驟原本的 MSB (Bit 7)
                        byte prevByte1 = (byte)(macroData[prevStepOffset + 1] & 0x80);

                        // 塞入這次讀到的 delay
                        byte delayHigh = (byte)((delay >> 8) & 0x7F);

                        // 合併回去寫入上一步驟
                        macroData[prevStepOffset + 1] = (byte)(prevByte1 | delayHigh);
                        // Only bit 7 of the previous step's middle byte is kept, so its direction
                        // is preserved while its zero delay is replaced.
                        macroData[prevStepOffset + 2] = (byte)(delay & 0xFF);
                    }
                }

                // 寫入當前步驟 (Current Step) - Delay 欄位先歸零
                macroData[writeOffset] = hidCode;

                // Byte 1: 寫入方向 (MSB) & 預留空間給 Delay 高位
                // isDown = 0 (MSB=0), isUp = 0x80 (MSB=1)
                macroData[writeOffset + 1] = isDown ? (byte)0x00 : (byte)0x80;

                // Byte 2: 初始化為 0 (之後的動作會回來這裡填延遲)
                macroData[writeOffset + 2] = 0;

                // The write position advances by three per step; with i at most 59, the last slot
                // ends at byte 183, inside the array.
                writeOffset += 3;
            }

            // 最後一個步驟的結尾補上 2ms 延遲
            if (stepCount > 0)
            {
                // The last step has no following step to supply its delay, so it gets a fixed
                // delay of 2 (bytes 00 02) with its direction bit kept; with 60 steps its slot
                // starts at 4 + 59 * 3 = 181.
                int lastStepOffset = 4 + (stepCount - 1) * 3;
                if (lastStepOffset + 2 < macroData.Length)
                {
                    int lastDelay = 2;

                    byte lastByte1 = (byte)(macroData[lastStepOffset + 1] & 0x80);
                    byte lastDelayHigh = (byte)((lastDelay >> 8) & 0x7F);

                    macroData[lastStepOffset + 1] = (byte)(lastByte1 | lastDelayHigh);
                    macroData[lastStepOffset + 2] = (byte)(lastDelay & 0xFF);
                }
            }

            return macroData;
        }

        private void UIButtonStringChange()
        {
            // Relabels each of the eight button entries in turn.
            for (int i = 0; i < 8; i++)
                ButtonSetting_ChangeButtonString(i);
        }

        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            // Labels come from ButtonData of the device's current Profile, with each known code
            // mapped to a localized string resource.
            byte buttonByte = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].ButtonData[ButtonNumber];
            string str;
            switch (buttonByte)
            {
                case 0xD0:        //左鍵
                    str = this.TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xD1:        //右鍵
                    str = this.TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xD2:        //中鍵
                    str = this.TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xD3:        //滑鼠前進
                    str = this.TryFindResource("T_String_Forward") as string;
                    break;
                case 0xD4:        //滑鼠後退
                    str = this.TryFindResource("T_String_Backward") as string;
                    break;
                case 0xD5:        //DPI+
                    str = this.TryFindResource("T_String_DPIlevelPlus") as string;
                    break;
                case 0xD6:        //DPI-
                    str = this.TryFindResource("T_String_DPIlevelMinus") as string;
                    break;
                case 0xD7:        //上滾輪
                    str = this.TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0xD8:        //下滾輪
                    str = this.TryFindResource("T_String_ScrollDown") as string;
                    break;

                //--------------------------------------
                case 0xEE:        //多媒體播放/暫停
                    str = this.TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xEC:        //多媒體停止
                    str = this.TryFindResource("T_String_Stop") as string;
                    break;
                case 0xED:        //多媒體上一首
                    str = this.TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xEF:       //多媒體下一首
                    str = this.TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xEB:        //多媒體靜音
                    str = this.TryFindResource("T_String_Mute") as string;
                    break;
                case 0xE9:        //多媒體音量-
                    str = this.TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xEA:        //多媒體音量+
                    str = this.TryFindResource("T_String_VolumeUp") as string;
                    break;
                default:
                    // Any other value is treated as a macro number and shown by name: 0x00 and
                    // 0x01 both use MacroName[0], and a value n above 1 uses MacroName[n - 1], so
                    // 0x05 shows MacroName[4].
                    if (buttonByte == 0x00)
                        str = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[buttonByte];
                    else
                        str = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[buttonByte - 1];
                    break;
            }
            // ElementAt takes the entry at position ButtonNumber in the dictionary's enumeration
            // order, and that entry's key control receives the label.
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = str;
        }
    }
}
