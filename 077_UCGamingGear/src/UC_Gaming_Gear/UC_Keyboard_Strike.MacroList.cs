/*
 * Records, edits, saves and clears keyboard macros in the macro panel of this user control. A
 * low-level keyboard hook is installed when recording starts; ShowMacroList then turns each
 * captured key into one step. Each step is kept twice: as an object in Keyboard_MacroAllStepList,
 * which the list view shows, and as four strings in Keyboard_myStringLists (1-based index,
 * instruction, delay, HID code). The move and delete buttons edit the string list and then rebuild
 * the object list from it. Saving copies the string list aside and writes the macro to the device
 * on a worker thread.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : System.Windows.Controls.UserControl
    {
        #region MacroList
        /// <summary>
        /// Does nothing unless Keyboard_ShowString is set, and clears that flag so each captured
        /// key adds exactly one step. MaxMacroCount of zero or less means there is no step limit.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_ShowString = false;
                // Stays 0 if neither delay mode is selected, or if the assigned-delay box was
                // empty, so the step is still added with no delay.
                double delayTime = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                // In recording mode the delay is the whole milliseconds since beginTime, which the
                // previous step set. The first key of a recording always gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Keyboard_bFirstKeyRecord)
                    {
                        HookHandle.Keyboard_bFirstKeyRecord = false;
                        delayTime = 0;
                    }
                    else
                        delayTime = Math.Floor((((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds)));
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is filled with "0". Its delay stays 0 and the first-key flag is
                    // not cleared on this pass.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        // An assigned delay is only applied to key-down steps that are not the
                        // first one. Other steps get 0.
                        if (HookHandle.Keyboard_bFirstKeyRecord)
                        {
                            HookHandle.Keyboard_bFirstKeyRecord = false;
                            delayTime = 0;
                        }
                        else if (HookHandle.Keyboard_IsDown)
                            delayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                        else
                            delayTime = 0;
                    }
                }
                // Sets the reference time for the next step's recorded delay.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                // The step is added before its index is read, so IndexOf finds it. The index is
                // its position in the list view plus one, so the first step gets 1.
                HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                HookHandle.MacroOneStep_Keyboard.index = (ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Keyboard)) + 1;
                HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                // Truncates the delay to a multiple of 10 ms. For example, 1237 becomes 1237 - 7 =
                // 1230.
                HookHandle.MacroOneStep_Keyboard._delaytime = Convert.ToInt32(delayTime) - Convert.ToInt32(delayTime % 10);
                // The delay is capped at 16000 ms.
                if (HookHandle.MacroOneStep_Keyboard._delaytime >= 16000)
                    HookHandle.MacroOneStep_Keyboard._delaytime = 16000;
                HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GK50LPAllHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Keyboard);
                // Appends the step as four consecutive strings, so step n always takes slots 4n to
                // 4n+3. The move and delete handlers depend on this layout.
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                HookHandle.Keyboard_MacroCount++;
                // Clears the shared reference so the next key starts a new step object.
                HookHandle.MacroOneStep_Keyboard = null;
                // Once the limit is reached, MacroStop is set before the checkbox is unchecked.
                // This lets CheckBox_MacroRecord_Unchecked unhook the keyboard even when the last
                // input came from the keyboard.
                if ((MaxMacroCount > 0) && (HookHandle.Keyboard_MacroCount >= MaxMacroCount))
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region MacroListUpDown
        /// <summary>
        /// Moves the selected step up one row by swapping its instruction, delay and HID code with
        /// the row above. Slot 0 (the index string) is left in place, so numbering stays 1..n.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int index = ListView_MacroSetting.SelectedIndex;
            // Rows 1 and above can move. Row 0 only gets focus, and no selection (-1) does
            // nothing.
            if (index >= 1)
            {
                HookHandle.Keyboard_bSaved = false;
                // Saves the upper row's fields before they are overwritten. For example, with
                // index 2 it holds slots 5 to 7, which then take slots 9 to 11.
                HookHandle.MacroOneStep _MacroOneStepTemp = new HookHandle.MacroOneStep(0);
                _MacroOneStepTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 2]);
                _MacroOneStepTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 3]);
                _MacroOneStepTemp.instruction = HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 1];
                HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 2] = HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 2];
                HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 3] = HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 3];
                HookHandle.Keyboard_myStringLists[((index - 1) * 4) + 1] = HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 1];
                HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 2] = _MacroOneStepTemp._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 3] = _MacroOneStepTemp.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[((index - 0) * 4) + 1] = _MacroOneStepTemp.instruction;
                // Rebuilds the displayed objects from the string list so the view matches the
                // swapped data.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep OOLTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(OOLTemp);
                    OOLTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    OOLTemp.index = int.Parse(HookHandle.Keyboard_myStringLists[i + 0]);
                    OOLTemp.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    OOLTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(OOLTemp);
                }
                // Keeps the moved step selected. UpdateLayout makes its container exist before
                // focus is requested.
                ListView_MacroSetting.SelectedIndex = index - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (index == 0)
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
        }

        /// <summary>
        /// Mirrors Button_UpLine_Click, swapping the selected row's fields with the row below.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int index = ListView_MacroSetting.SelectedIndex;
            // Only rows with another row below can move down. With 3 steps, indexes 0 and 1 can
            // move.
            if ((index >= 0) && (index < (HookHandle.Keyboard_myStringLists.Count / 4) - 1))
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep _MacroOneStepTemp = new HookHandle.MacroOneStep(0);
                _MacroOneStepTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 2]);
                _MacroOneStepTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 3]);
                _MacroOneStepTemp.instruction = HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 1];
                HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 2] = HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 2];
                HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 3] = HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 3];
                HookHandle.Keyboard_myStringLists[((index + 1) * 4) + 1] = HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 1];
                HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 2] = _MacroOneStepTemp._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 3] = _MacroOneStepTemp.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[((index + 0) * 4) + 1] = _MacroOneStepTemp.instruction;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep OOLTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(OOLTemp);
                    OOLTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    OOLTemp.index = int.Parse(HookHandle.Keyboard_myStringLists[i + 0]);
                    OOLTemp.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    OOLTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(OOLTemp);
                }
                ListView_MacroSetting.SelectedIndex = index + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if ((index >= 0) && (index == HookHandle.Keyboard_MacroAllStepList.Count - 1))
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem).Focus();
        }

        /// <summary>
        /// Deletes the selected step. It shifts the fields of every later row up by one record and
        /// then drops the last four strings. Index strings are not moved, so numbering stays
        /// continuous.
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
                int k = 0;
                int AfterDeleteCount = 0;
                // j is the target record and k is the source record; k jumps ahead by 4 at the
                // deleted row. For example, with 3 steps and index 1: j=0 copies itself, and j=4
                // copies from slot 8.
                for (int j = 0; j < HookHandle.Keyboard_myStringLists.Count - 4; j += 4)
                {
                    if (j == index * 4)
                        k += 4;
                    HookHandle.Keyboard_myStringLists[j + 1] = HookHandle.Keyboard_myStringLists[k + 1];
                    HookHandle.Keyboard_myStringLists[j + 2] = HookHandle.Keyboard_myStringLists[k + 2];
                    HookHandle.Keyboard_myStringLists[j + 3] = HookHandle.Keyboard_myStringLists[k + 3];
                    k += 4;
                    AfterDeleteCount++;
                }
                // Removes from the highest slot down, so each RemoveAt still points at a valid
                // position.
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 0 - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 1 - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 2 - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(Count - 3 - 1);
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep OOLTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(OOLTemp);
                    OOLTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    OOLTemp.index = int.Parse(HookHandle.Keyboard_myStringLists[i + 0]);
                    OOLTemp.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    OOLTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(OOLTemp);
                }

                // Tries to keep the same row selected. If SelectedIndex then reads -1, as after
                // deleting the last row, the new last row is selected. With no rows left, Count -
                // 1 is -1 and nothing gets focus.
                ListView_MacroSetting.SelectedIndex = index;
                ListView_MacroSetting.UpdateLayout();
                if (ListView_MacroSetting.SelectedIndex >= 0)
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    ListView_MacroSetting.UpdateLayout();
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                }
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Shows the loading image, then runs SaveMacro on a new thread. A save thread that is
        /// still running is aborted before the new one starts.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Thread.Sleep(50);
            if (Thread_MacroSave == null)
            {
                Thread_MacroSave = new Thread(() => SaveMacro(sender, e));
                Thread_MacroSave.Start();
            }
            else
            {
                if (Thread_MacroSave.IsAlive)
                    Thread_MacroSave.Abort();
                Thread_MacroSave = new Thread(() => SaveMacro(sender, e));
                Thread_MacroSave.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Controls are only touched through Dispatcher.Invoke. The
        /// finally block always hides the loading image, even after a logged error.
        /// </summary>
        private void SaveMacro(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps a copy of the saved steps in Keyboard_myStringLists_Temp.
                HookHandle.Keyboard_myStringLists_Temp = HookHandle.Keyboard_myStringLists.ToList();
                if (HookHandle.Keyboard_myStringLists.Count > 0)
                {
                    HookHandle.Keyboard_bSaved = true;
                    // Key indexes 192, 193 and 194 are pinned to macro numbers 30, 31 and 32, and
                    // their entries (29 to 31) in MacroIndexArray are set. Other keys keep the
                    // current MacroNumber.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex == 192)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 30;
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[29] = 192;
                    }
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex == 193)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 31;
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[30] = 193;
                    }
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex == 194)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 32;
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[31] = 194;
                    }
                    GM30_MacroData();
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetMacro();
                    // Called after SetMacro. Afterwards, MacroKeyIndex is recorded at MacroNumber
                    // - 1 in MacroKeyIndexReal_Array.
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetMacroIndex(DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest, (byte)DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber);
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1] = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex;
                }
                else if (HookHandle.Keyboard_myStringLists.Count == 0)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro();
                    HookHandle.Keyboard_bSaved = true;
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();
                }

                // Waits 1.5 s before the back navigation below and before the loading image is
                // hidden.
                Thread.Sleep(1500);
                Dispatcher.Invoke(() =>
                {
                    // Only when the panel was reached from the shortcuts view: clears the step
                    // canvas background, resets MacroKeyIndexPreTest to 0xFF and goes back.
                    if (FromShortcutstoMacro)
                    {
                        Canvas_Step.Background = new SolidColorBrush(Colors.Transparent);
                        FromShortcutstoMacro = false;
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = 0xFF;

                        Button_M_MacroSetting_Back_Click(sender, e);
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Macro Save Error", ex);
            }
            finally
            {
                Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// Deletes the macro on the device, empties both step lists and zeros this macro's entry in
        /// MacroKeyIndexReal_Array. It then turns off key highlighting and disables saving and
        /// recording.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = true;
            DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro();
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1] = 0;

            // 0xFF marks that no key is selected.
            selectedKeyIndex = 0xFF;
            // For GK50 and STK boards, every key shape in the current layout gets transparent fill
            // and stroke. That is 103 shapes for US and KR, 104 for EU and 107 for JP.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
            {
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STK)
                        for (int i = 0; i < 103; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STK)
                        for (int i = 0; i < 104; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STK)
                        for (int i = 0; i < 107; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    break;
            }
            SetBorder(true);

            Button_MacroSettingSave.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
        }
        #endregion

        #region Caret_Move
        /// <summary>
        /// Moves the Border_Caret element to the text caret of the delay box. The caret offset is
        /// added to the fixed canvas position 813, 1191.
        /// </summary>
        private void extBox_AssignDelayTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (Border_Caret != null)
            {
                Border_Caret.Visibility = Visibility.Visible;
                Point DelayTCaretPosition = TextBox_AssignDelayTime.GetRectFromCharacterIndex(TextBox_AssignDelayTime.CaretIndex).Location;
                // GetRectFromCharacterIndex can return Rect.Empty, whose coordinates are infinite.
                // An axis with an infinite value is skipped and keeps its old position.
                if (!Double.IsInfinity(DelayTCaretPosition.X))
                    Canvas.SetLeft(Border_Caret, (813 + DelayTCaretPosition.X));
                if (!Double.IsInfinity(DelayTCaretPosition.Y))
                    Canvas.SetTop(Border_Caret, (1191 + DelayTCaretPosition.Y));
            }
        }

        private void TextBox_AssignDelayTime_LostFocus(object sender, RoutedEventArgs e)
        {
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        #region TextBox_Function_ControlVDisable
        /// <summary>
        /// Blocks paste, copy and cut on the text box, including the Ctrl+V, Ctrl+C and Ctrl+X
        /// shortcuts.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut))
                e.Handled = true;
        }

        /// <summary>
        /// Marks right-button-up as handled, so the text box gets no further right-click
        /// processing.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region Check Uncheck Function
        /// <summary>
        /// Starts recording only when the toggle did not come from the keyboard. A key press such
        /// as Space that toggles the box does nothing here.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            UC_NoMacroSign.Visibility = Visibility.Hidden;
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                // Copies the current steps into Keyboard_myStringLists_Temp before both lists are
                // cleared for the new recording.
                HookHandle.Keyboard_myStringLists_Temp = HookHandle.Keyboard_myStringLists.ToList();
                HookHandle.Keyboard_MacroStop = false;
                HookHandle.Keyboard_MacroCount = 0;
                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                // Moves focus off the delay box so recorded keys are not typed into it.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Keyboard_bFirstKeyRecord = true;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a HookHandle field. This keeps it reachable for as
                    // long as native code can call it through the hook.
                    HookHandle.m_KbdHookProc = (HookHandle.HookProc)(KeyboardHookProc);
                    HookHandle.m_KbdHookHandle =
                        HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc,
                        HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                SetOthers(true);
            }
        }

        /// <summary>
        /// If the last input was a keyboard and the step limit did not stop recording, the box is
        /// re-checked and nothing else happens. That re-check fires CheckBox_MacroRecord_Checked,
        /// which ignores keyboard input, so recording goes on unchanged.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) && !HookHandle.Keyboard_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
                return;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                HookHandle.Keyboard_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Removes the hook installed by CheckBox_MacroRecord_Checked and zeros the stored
                // handle.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                // The "no macro" sign is shown only when nothing was recorded.
                if (ListView_MacroSetting.Items.Count == 0)
                {
                    SetOthers(false);
                    UC_NoMacroSign.Visibility = Visibility.Visible;
                }
                else if (ListView_MacroSetting.Items.Count > 0)
                    SetOthers(false);
                else
                    UC_NoMacroSign.Visibility = Visibility.Visible;
                Button_MacroSettingSave.IsEnabled = true;
            }
        }
        #endregion
    }
}
