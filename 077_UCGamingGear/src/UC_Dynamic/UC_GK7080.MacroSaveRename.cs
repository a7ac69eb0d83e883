/*
 * Edits, saves and clears one keyboard macro on the GK70/GK80 page, and renames macros and
 * profiles. Macro steps are held twice. HookHandle.Keyboard_myStringLists holds them flat, four
 * strings per step (index, instruction, delay, HID code), and Keyboard_MacroAllStepList holds the
 * step objects shown by ListView_MacroSetting. The row-moving and row-deleting handlers edit the
 * flat list and then rebuild the object list from it. Saving and clearing start a worker thread
 * that pauses, then runs the device call and list reset on the UI thread between SetBorder(true)
 * and SetBorder(false). Recording installs a global low-level keyboard hook when the record box is
 * checked and removes it when the box is unchecked, and the rename boxes draw their own caret
 * border and write names to files on Enter or Tab.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Moves the selected step one row down by swapping its instruction, delay and HID code
        /// with the next step's in the flat string list. The index string of each group stays where
        /// it is, so numbering stays in order. The bound list is then rebuilt and the selection
        /// follows the moved row. Example: with 3 steps and row 1 selected, groups 1 and 2 swap
        /// their last three fields and row 2 becomes selected.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            // Any press marks the macro unsaved, even when no row moves.
            HookHandle.Keyboard_bSaved = false;
            int targetIndex = ListView_MacroSetting.SelectedIndex;
            // Count / 4 is the step count, so the last allowed target is the second-to-last row.
            // For example, 20 strings means 5 steps and targets 0 to 3. A selected last row goes
            // to the else branch instead.
            if (targetIndex >= 0 && targetIndex < (HookHandle.Keyboard_myStringLists.Count / 4) - 1)
            {
                HookHandle.Keyboard_bSaved = false;
                // Holds the lower row's fields while the two groups are overwritten; offsets +1,
                // +2 and +3 are instruction, delay and HID code.
                HookHandle.MacroOneStep stepTmp = new HookHandle.MacroOneStep(0);
                stepTmp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 2]);
                stepTmp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 3]);
                stepTmp.instruction = HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 1];

                // The lower group takes the selected row's fields first, and then the saved copy
                // is written back into the selected group.
                HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 2] = HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 2];
                HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 3] = HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 3];
                HookHandle.Keyboard_myStringLists[((targetIndex + 1) * 4) + 1] = HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 1];
                
                HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 2] = stepTmp._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 3] = stepTmp.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(targetIndex * 4) + 1] = stepTmp.instruction;

                // Rebuilds the displayed step list from the flat strings so both lists agree. The
                // parse calls need delay and index to be integers and the HID code to fit in a
                // byte (0-255).
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep stepNot = new HookHandle.MacroOneStep(0);
                    // The step is added before its fields are set, and the same object is filled
                    // in afterwards.
                    HookHandle.Keyboard_MacroAllStepList.Add(stepNot);
                    stepNot._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    stepNot.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    stepNot.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    stepNot.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    // Scrolling each new item into view in turn leaves the last step visible; the
                    // selected row is scrolled to below.
                    ListView_MacroSetting.ScrollIntoView(stepNot);
                }


                // The selection moves with the row that was moved down.
                ListView_MacroSetting.SelectedIndex = targetIndex + 1;
                ListView_MacroSetting.ScrollIntoView(ListView_MacroSetting.SelectedItem);
                // UpdateLayout makes the list generate the container for the scrolled-to row, so
                // ContainerFromIndex below can find it.
                ListView_MacroSetting.UpdateLayout();
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                // ContainerFromIndex returns null when the row's container has not been generated,
                // and then no row is focused.
                if (lvi != null)
                    lvi.Focus();
            }
            else if (targetIndex >= 0 && targetIndex == HookHandle.Keyboard_MacroAllStepList.Count - 1)
            {
                // The selection is already on the last row, so nothing moves and only keyboard
                // focus goes back to that row.
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem;
                lvi.Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by shifting every later group up one slot in the flat list,
        /// renumbering each group's index field and then dropping the last four strings. Example: 3
        /// steps with row 1 selected. Group 0 copies onto itself with index "0", then j skips group
        /// 1, so group 2 lands in slot 1 with index "1". Strings 8-11 are then removed, leaving 2
        /// steps.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int targetIndex = ListView_MacroSetting.SelectedIndex;
            if (targetIndex >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                // The bound list is emptied before the rewrite and rebuilt afterwards from the
                // compacted strings.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                // Count is captured before any removal, so the four RemoveAt calls address the
                // original tail.
                int count = HookHandle.Keyboard_myStringLists.Count;
                int j = 0;
                int k = 0;
                // Runs over every group except the last, since the result has one group fewer. i
                // is the destination, j the source and k the new index.
                for (int i = 0; i < (HookHandle.Keyboard_myStringLists.Count) - 4; i += 4)
                {
                    // Reaching the deleted group moves the source one group ahead. From then on,
                    // each slot takes the following group's data.
                    if (i == (targetIndex * 4)) j += 4;
                    HookHandle.Keyboard_myStringLists[i] = k.ToString();
                    HookHandle.Keyboard_myStringLists[i + 1] = HookHandle.Keyboard_myStringLists[j + 1];
                    HookHandle.Keyboard_myStringLists[i + 2] = HookHandle.Keyboard_myStringLists[j + 2];
                    HookHandle.Keyboard_myStringLists[i + 3] = HookHandle.Keyboard_myStringLists[j + 3];
                    j += 4;
                    k += 1;
                }
                // Removes the tail from the highest position down, so each RemoveAt still targets
                // an existing element of the shrinking list.
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 4);

                // Same rebuild as when moving a row: each group of four strings becomes one
                // displayed step.
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep stepNot = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(stepNot);
                    stepNot._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    stepNot.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    stepNot.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    stepNot.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(stepNot);
                }

                // Reselects the same position, which now shows the step that followed the deleted
                // one.
                ListView_MacroSetting.SelectedIndex = targetIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (lvi != null)
                        lvi.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // A selection of -1 here means no row could be selected at that position, for
                    // instance after deleting the last row. The new last row is chosen instead.
                    // With an empty list that is -1 again, and nothing gets focus.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        // Layout is updated before the container lookup so the row's container can
                        // exist.
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem;
                        if (lvi != null) lvi.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the macro when it has steps and deletes it from the device when the flat list is
        /// empty. Either way the border is turned on first and the work runs through a worker
        /// thread.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            // Clears bImport on the device object before saving or deleting.
            DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
            if (HookHandle.Keyboard_myStringLists.Count > 0)
            {
                SetBorder(true);
                // The thread object is kept in Thread_Reset; the clear handler uses the same
                // field.
                Thread_Reset = new System.Threading.Thread(MacroIllumination);
                Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else if (HookHandle.Keyboard_myStringLists.Count == 0)
            {
                SetBorder(true);
                Thread_Reset = new System.Threading.Thread(MacroIllumination_Delete);
                Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It sleeps 100 ms off the UI thread, then does all device and
        /// control work inside Dispatcher.Invoke, which blocks the worker until the UI thread has
        /// run the delegate.
        /// </summary>
        private void MacroIllumination()
        {
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                // MacroKeyIndexPre is committed as the real index before SetMacro, then stored in
                // MacroKeyIndexReal_Array at MacroNumber - 1, so MacroNumber counts from 1. For
                // example, macro 3 writes slot 2.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre;
                DataCenter._MainWindow.Device_Keyboard_GK7080.SetMacro();
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre;
                // The border is turned off only after the device call returns, as the last step on
                // the UI thread.
                SetBorder(false);
            }));
        }

        /// <summary>
        /// Same pattern as MacroIllumination, but for an empty macro: the stored macro for the
        /// current profile and macro number is deleted and both step lists are emptied.
        /// </summary>
        private void MacroIllumination_Delete()
        {
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK7080.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber);
                HookHandle.Keyboard_MacroAllStepList.Clear(); // 畫面刷新
                HookHandle.Keyboard_myStringLists.Clear(); // 紀錄用
                SetBorder(false);
            }));
        }

        /// <summary>
        /// Clears the current macro whether or not it has steps, using the same worker-thread
        /// pattern as saving.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
            SetBorder(true);
            Thread_Reset = new System.Threading.Thread(ClearIllumination);
            Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Deletes the macro and empties both lists like MacroIllumination_Delete. It also resets
        /// MacroKeyIndex, the array slot at MacroNumber - 1 and selectedKeyIndex, and clears the
        /// key highlight shapes for the active layout.
        /// </summary>
        private void ClearIllumination()
        {
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK7080.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber);  // 呼叫清除的Funtion
                HookHandle.Keyboard_MacroAllStepList.Clear(); // 畫面刷新
                HookHandle.Keyboard_myStringLists.Clear(); // 紀錄用
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = 0;
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = 0;
                selectedKeyIndex = 255;
                // Each layout has its own shape list and a fixed loop count. Only the list for the
                // current Language is reset, and a Language that matches no case leaves every
                // shape unchanged.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            // ARGB (0,0,0,0) has alpha 0, so both fill and outline become fully
                            // transparent. A new brush is created for each property of each shape.
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int i = 0; i < 103; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int i = 0; i < 106; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int i = 0; i < 85; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int i = 0; i < 86; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int i = 0; i < 89; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                }
                // The record box is disabled after a clear; the Enter/Tab rename handler enables
                // it again.
                CheckBox_MacroRecord.IsEnabled = false;
            }));
        }

        /// <summary>
        /// Places the custom caret border over the delay text box by adding fixed canvas offsets
        /// (813, 1191) to the caret's character rectangle. The handler does nothing while
        /// Border_Caret is null.
        /// </summary>
        private void extBox_AssignDelayTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (Border_Caret != null)
            {
                Border_Caret.Visibility = Visibility.Visible;
                // GetRectFromCharacterIndex can return Rect.Empty, whose location is positive
                // infinity. An infinite coordinate is skipped, and the caret keeps its previous
                // place on that axis.
                Point point = TextBox_AssignDelayTime.GetRectFromCharacterIndex(TextBox_AssignDelayTime.CaretIndex).Location;
                if (!double.IsInfinity(point.X)) //X為isInfinity, 不需要設定左邊位置
                {
                    Canvas.SetLeft(Border_Caret, 813 + point.X);
                }
                if (!double.IsInfinity(point.Y))
                {
                    Canvas.SetTop(Border_Caret, 1191 + point.Y);
                }
            }
        }

        private void TextBox_AssignDelayTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the drawn caret whenever the delay box loses focus.
            Border_Caret.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Marking the command handled in the preview stage keeps the text box from running it, so
        /// paste, copy and cut all do nothing here.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            //若是指定的應用程式或是剪下則不予理會
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut))
                e.Handled = true;
        }


        /// <summary>
        /// Handling the right-button release in the preview stage keeps it from reaching the text
        /// box.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus is cleared and the caret hidden. Only one rename box is hidden, and
            // the macro box takes precedence if both are visible.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible) TextBox_RenameMacro.Visibility = Visibility.Hidden;
            else if (TextBox_Rename.Visibility == Visibility.Visible) TextBox_Rename.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Fills whichever rename box is visible with the current macro or profile name and selects
        /// all of it, so typing replaces the old name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_Macro.SelectedValue.ToString();
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length); // 全選
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible)
            {
                TextBox_Rename.Text = ComboBox_Profile.SelectedValue.ToString();
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length); // 全選
            }
        }

        /// <summary>
        /// Moves the caret border for TextBox_Rename by adding offsets 703 and 34 to the caret
        /// rectangle. When a coordinate is infinite, fixed fallback positions 723 and 48 are used
        /// instead of keeping the old one.
        /// </summary>
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            //光標起始位置始終在最左邊,避免亂數字
            Border_Caret.Visibility = Visibility.Visible;
            Point point = TextBox_Rename.GetRectFromCharacterIndex(TextBox_Rename.CaretIndex).Location;
            if (!double.IsInfinity(point.X)) //X為isInfinity, 不需要設定左邊位置
            {
                Canvas.SetLeft(Border_Caret, 703 + point.X);
            }
            else Canvas.SetLeft(Border_Caret, 723);
            if (!double.IsInfinity(point.Y))
            {
                Canvas.SetTop(Border_Caret, 34 + point.Y);
            }
            else Canvas.SetTop(Border_Caret, 48);
        }

        /// <summary>
        /// Makes sure the folder GearPath + keyboard type exists. The two are joined without a
        /// separator, so GearPath must already end with one for the folder to sit inside it.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString()))
                System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space and IME-processed keys are swallowed so neither reaches the rename box; only
            // Enter or Tab goes on to commit the edit.
            if (e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.ImeProcessed) e.Handled = true;

            // Enter 和 上面 Tab 專用 //
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Tab)
            {
                // Re-enables the controls and unchecks the rename toggles before the commit, so
                // the page becomes usable again whichever rename box was open.
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;
                Border_Caret.Visibility = Visibility.Hidden;
                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;
                    // An emptied name falls back to a default built from the 1-based macro slot.
                    // For example, SelectedIndex 2 gives "Macro_3".
                    if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = "Macro_" + (ComboBox_Macro.SelectedIndex + 1).ToString();

                    // Same folder check as DirectoryDetect, done inline before the file is
                    // written.
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
                    if (!di.Exists)
                        System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());

                    // _Pos is captured before the combo items change, because the reselection
                    // after the replacement relies on it.
                    int _Pos = ComboBox_Macro.SelectedIndex;
                    string strDataSetting = "";

                    // Picks the name array by profile (0-4) and keyboard type (GK70 or GK80),
                    // stores the new name at _Pos and joins the array with commas. For example,
                    // {"A","B","C"} gives "A,B,C". With a profile outside 0-4 or any other type,
                    // strDataSetting stays empty and an empty line is written.
                    if (ComboBox_Profile.SelectedIndex == 0)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        {
                            List_MacroName_GK70_1[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK70_1.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK70_1[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK70_1[i];
                            }
                        }
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        {
                            List_MacroName_GK80_1[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK80_1.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK80_1[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK80_1[i];
                            }
                        }
                    }
                    else if (ComboBox_Profile.SelectedIndex == 1)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        {
                            List_MacroName_GK70_2[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK70_2.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK70_2[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK70_2[i];
                            }
                        }
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        {
                            List_MacroName_GK80_2[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK80_2.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK80_2[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK80_2[i];
                            }
                        }
                    }
                    else if (ComboBox_Profile.SelectedIndex == 2)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        {
                            List_MacroName_GK70_3[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK70_3.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK70_3[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK70_3[i];
                            }
                        }
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        {
                            List_MacroName_GK80_3[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK80_3.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK80_3[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK80_3[i];
                            }
                        }
                    }
                    else if (ComboBox_Profile.SelectedIndex == 3)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        {
                            List_MacroName_GK70_4[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK70_4.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK70_4[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK70_4[i];
                            }
                        }
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        {
                            List_MacroName_GK80_4[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK80_4.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK80_4[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK80_4[i];
                            }
                        }
                    }
                    else if (ComboBox_Profile.SelectedIndex == 4)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        {
                            List_MacroName_GK70_5[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK70_5.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK70_5[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK70_5[i];
                            }
                        }
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        {
                            List_MacroName_GK80_5[_Pos] = TextBox_RenameMacro.Text;
                            for (int i = 0; i < List_MacroName_GK80_5.Length; ++i)
                            {
                                if (i == 0) strDataSetting = List_MacroName_GK80_5[i];
                                else strDataSetting = strDataSetting + "," + List_MacroName_GK80_5[i];
                            }
                        }
                    }

                    // FileMode.Create truncates any existing content before the line is written.
                    using (FileStream file = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() +
                        "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(file))
                        {
                            sw.WriteLine(strDataSetting);
                        }
                    }
                    // bRename is true only while the combo item is replaced and reselected, so any
                    // handler these two changes fire during that span sees it set.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
                    // Replacing the item and then setting SelectedIndex back makes the combo show
                    // the new name at the same slot.
                    ComboBox_Macro.Items[_Pos] = TextBox_RenameMacro.Text;
                    ComboBox_Macro.SelectedIndex = _Pos;
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    TextBox_Rename.Visibility = Visibility.Hidden;
                    // An empty profile name defaults to "Profile_" plus the 1-based index; for
                    // example, index 0 gives "Profile_1".
                    if (TextBox_Rename.Text == "") TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();

                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
                    if (!di.Exists)
                        System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());

                    int _Pos = ComboBox_Profile.SelectedIndex;
                    // Each profile name is the only line of <type>\<type>_ProfileN, where N is the
                    // 1-based profile, and FileMode.Create replaces any earlier content.
                    using (FileStream file = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() +
                        "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(file))
                        {
                            sw.WriteLine(TextBox_Rename.Text);
                        }
                    }
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
                    ComboBox_Profile.Items[_Pos] = TextBox_Rename.Text;
                    ComboBox_Profile.SelectedIndex = _Pos;
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
                }
                Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Starts recording only when the box was toggled by a non-keyboard device. A keyboard
        /// toggle leaves the box checked but installs no hook.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                HookHandle.Keyboard_MacroStop = false;
                Button_Rename.IsEnabled = false;
                HookHandle.Keyboard_MacroCount = 0;
                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); // 下面focus會反白
                // Both step lists are emptied, so every recording starts a fresh macro.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                using (System.Diagnostics.Process curProcess = System.Diagnostics.Process.GetCurrentProcess())
                using (System.Diagnostics.ProcessModule curModule = curProcess.MainModule)
                {
                    // The hook delegate is stored in HookHandle.m_KbdHookProc so it stays
                    // referenced while native code holds the hook. A delegate kept only in a local
                    // variable could be collected by the garbage collector, and later callbacks
                    // would then fail.
                    HookHandle.m_KbdHookProc = KeyboardHookProc;
                    // WH_KEYBOARD_LL with thread id 0 installs a system-wide low-level hook tied
                    // to this process's main module. The returned handle is kept for
                    // UnhookWindowsHookEx in the Unchecked handler.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // Delay options, saving, clearing, import and export stay disabled while the hook
                // records.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
                Button_Macro_Import.IsEnabled = false;
                Button_Macro_Export.IsEnabled = false;
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // While Keyboard_MacroStop is false, an uncheck caused by the keyboard is undone by
            // setting the box checked again, so recorded keystrokes cannot end recording. Setting
            // IsChecked back raises Checked, whose keyboard test then skips installing a second
            // hook. A mouse uncheck, or any uncheck once Keyboard_MacroStop is true, stops
            // recording.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Keyboard_MacroStop == false) CheckBox_MacroRecord.IsChecked = true;
            else
            {
                Button_Rename.IsEnabled = true;
                HookHandle.Keyboard_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); // 下面focus會反白
                // Removes the hook and zeroes the stored handle, pairing with the SetWindowsHookEx
                // call in the Checked handler.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;

                // Re-enables the controls disabled when recording started, then turns the border
                // off.
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;

                SetBorder(false);
            }
        }
    }

}
