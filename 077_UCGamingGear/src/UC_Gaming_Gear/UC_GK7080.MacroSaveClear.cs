/*
 * Edits, saves and clears the keyboard macro shown in ListView_MacroSetting, and handles renaming
 * of macros and profiles. Macro steps are held twice in shared HookHandle state:
 * Keyboard_myStringLists is a flat list with four strings per step (index, instruction, delay, HID
 * code), and Keyboard_MacroAllStepList holds MacroOneStep objects rebuilt from it after every
 * reorder or delete. Save and clear start a worker thread that waits briefly, then marshals the
 * device calls and list resets back onto the UI thread through the Dispatcher, with
 * SetBorder(true) before and SetBorder(false) after. Recording installs a low-level keyboard hook
 * when the record box is checked and removes it on uncheck. Committing a rename writes
 * comma-joined macro names, or a profile name, to files under GearPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Moves the selected step one row down by swapping its instruction, delay and HID code
        /// with the next step's. The index strings at offset 0 stay in place, so numbering stays 0,
        /// 1, 2 in row order. For example, with steps A, B, C and B selected (num 1), slots 8 to 11
        /// receive B's data, slots 4 to 7 receive C's, and the selection follows B to row 2.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int num = ListView_MacroSetting.SelectedIndex;
            // Count / 4 is the number of steps, so the swap runs only when a row is selected and
            // it isn't the last one: with 3 steps (Count 12), num may be 0 or 1. Selecting the
            // last row instead just refocuses that row.
            if ((num >= 0 && num < HookHandle.Keyboard_myStringLists.Count / 4 - 1))
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                // The next step's fields are parsed into a temporary MacroOneStep before they are
                // overwritten, then written back as strings into the selected step's slots.
                macroOneStep._delaytime = int.Parse((string)HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 2]);
                macroOneStep.KeyboardHIDCode = byte.Parse((string)HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 3]);
                macroOneStep.instruction = (string)HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[num * 4 + 2];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[num * 4 + 3];
                HookHandle.Keyboard_myStringLists[(num + 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[num * 4 + 1];
                HookHandle.Keyboard_myStringLists[num * 4 + 2] = macroOneStep._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 3] = macroOneStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 1] = macroOneStep.instruction;
                // The object list is rebuilt from scratch out of the flat list, one MacroOneStep
                // per four strings, so the ListView reflects the swap; each new step is passed to
                // ScrollIntoView as it is added.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(macroOneStep2);
                    macroOneStep2._delaytime = int.Parse((string)HookHandle.Keyboard_myStringLists[i + 2]);
                    macroOneStep2.index = int.Parse((string)HookHandle.Keyboard_myStringLists[i]);
                    macroOneStep2.instruction = (string)HookHandle.Keyboard_myStringLists[i + 1];
                    macroOneStep2.KeyboardHIDCode = byte.Parse((string)HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep2);
                }
                // The selection moves with the swapped step, and that row's container is focused
                // if one has been generated for it.
                ListView_MacroSetting.SelectedIndex = num + 1;
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex))?.Focus();
            }
            else if ((num >= 0 && num == HookHandle.Keyboard_MacroAllStepList.Count - 1))
            {
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1)).Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by shifting every later step one group of four up the flat
        /// list, renumbering all index strings from 0, and then cutting the last four entries.
        /// Example: steps A, B, C (Count 12) with num 1. At i 0, A is copied onto itself. At i 4
        /// the read position jumps from 4 to 8, so C lands in group 1. The loop stops before i 8,
        /// and entries 11 to 8 are removed, leaving A and C numbered 0 and 1.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int num = ListView_MacroSetting.SelectedIndex;
            if (num >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                // count is taken before any removal, so the four RemoveAt calls below target the
                // original last group.
                int count = HookHandle.Keyboard_myStringLists.Count;
                // num2 is the read position in the flat list and num3 is the new index written
                // into each kept step. Once the deleted step is passed, the write position i runs
                // one group behind num2.
                int num2 = 0;
                int num3 = 0;
                // Stopping four entries short of the end leaves exactly one step's worth of slots
                // to drop. With a single step (Count 4) the loop does not run and the list ends up
                // empty.
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count - 4; i += 4)
                {
                    // Reaching the deleted step's group moves the read position past it, so that
                    // group is overwritten by the step after it.
                    if (i == num * 4)
                    {
                        num2 += 4;
                    }
                    HookHandle.Keyboard_myStringLists[i] = num3.ToString();
                    HookHandle.Keyboard_myStringLists[i + 1] = HookHandle.Keyboard_myStringLists[num2 + 1];
                    HookHandle.Keyboard_myStringLists[i + 2] = HookHandle.Keyboard_myStringLists[num2 + 2];
                    HookHandle.Keyboard_myStringLists[i + 3] = HookHandle.Keyboard_myStringLists[num2 + 3];
                    num2 += 4;
                    num3++;
                }
                // Removing from the highest index down keeps the lower indexes valid; removing
                // count - 4 first would shift the other three.
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(count - 4);
                // Rebuilds the MacroOneStep list from the compacted strings, in the same way as
                // the move-down handler.
                for (int j = 0; j < HookHandle.Keyboard_myStringLists.Count; j += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse((string)HookHandle.Keyboard_myStringLists[j + 2]);
                    macroOneStep.index = int.Parse((string)HookHandle.Keyboard_myStringLists[j]);
                    macroOneStep.instruction = (string)HookHandle.Keyboard_myStringLists[j + 1];
                    macroOneStep.KeyboardHIDCode = byte.Parse((string)HookHandle.Keyboard_myStringLists[j + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }
                // Reselects the same row number, which now holds the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = num;
                if ((ListView_MacroSetting.SelectedIndex >= 0))
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex))?.Focus();
                }
                else if ((ListView_MacroSetting.SelectedIndex == -1))
                {
                    // A selection of -1, as when the deleted step was the last row, falls back to
                    // the new last row. With no steps left this is also -1, and nothing is
                    // focused.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    if ((ListView_MacroSetting.SelectedIndex >= 0))
                    {
                        // UpdateLayout lets the ListView generate the row container, since
                        // ContainerFromIndex returns null for a row that has none yet.
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the edited macro by starting a worker thread, or deletes the macro on the device
        /// when no steps are left; bImport is cleared first. SetBorder(true) is applied here on the
        /// UI thread and undone by the worker's dispatched callback.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
            if ((HookHandle.Keyboard_myStringLists.Count > 0))
            {
                SetBorder(true);
                // Thread_Reset is shared by the save and clear handlers, so each start replaces
                // the reference to the previous thread.
                this.Thread_Reset = new Thread(new ThreadStart(this.MacroIllumination));
                this.Thread_Reset.Priority = ThreadPriority.AboveNormal;
                this.Thread_Reset.Start();
            }
            else if ((HookHandle.Keyboard_myStringLists.Count == 0))
            {
                SetBorder(true);
                this.Thread_Reset = new Thread(new ThreadStart(this.MacroIllumination_Delete));
                this.Thread_Reset.Priority = ThreadPriority.AboveNormal;
                this.Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Worker body for a non-empty save. The 100 ms sleep runs off the UI thread, so the
        /// dispatcher is free to process the SetBorder(true) change before the save work is
        /// marshalled back. Invoke blocks this thread until that work finishes.
        /// </summary>
        private void MacroIllumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                // MacroKeyIndexPre is copied into MacroKeyIndexReal before SetMacro runs, and into
                // the per-macro array afterwards. MacroNumber is 1-based, so macro 1 is stored at
                // index 0.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre;
                DataCenter._MainWindow.Device_Keyboard_GK7080.SetMacro();
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre;
                SetBorder(false);
            }));
        }

        /// <summary>
        /// Worker body for saving an empty macro. After the same pause, it deletes the macro for
        /// the current Profile and MacroNumber on the device and empties both step lists, all on
        /// the UI thread.
        /// </summary>
        private void MacroIllumination_Delete()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK7080.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber);
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                SetBorder(false);
            }));
        }

        /// <summary>
        /// Clears the current macro however many steps it has, using the same worker-thread pattern
        /// as save.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
            SetBorder(true);
            this.Thread_Reset = new Thread(new ThreadStart(this.ClearIllumination));
            this.Thread_Reset.Priority = ThreadPriority.AboveNormal;
            this.Thread_Reset.Start();
        }

        /// <summary>
        /// Deletes the macro on the device and empties both step lists. It resets this macro's key
        /// assignment to 0 in MacroKeyIndex and in array slot MacroNumber - 1, and sets
        /// selectedKeyIndex to 255. It then paints every key shape of the active layout transparent
        /// and disables the record box.
        /// </summary>
        private void ClearIllumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK7080.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber);
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = 0;
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = 0;
                this.selectedKeyIndex = 255;
                Class_Keyboard_GK7080.EnumLanguage language = DataCenter._MainWindow.Device_Keyboard_GK7080.Language;
                // Only the shape list for the current Language is reset. Each loop bound is the
                // number of shapes cleared for that layout, so the matching list must hold at
                // least that many entries. A Language outside the six cases leaves all shapes as
                // they are.
                switch (language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            // Color.FromArgb(0, 0, 0, 0) has zero alpha, so both the fill and the
                            // outline become invisible; a new brush is made for each property.
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int j = 0; j < 103; j++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int k = 0; k < 106; k++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int l = 0; l < 85; l++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[l].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[l].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int m = 0; m < 86; m++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[m].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[m].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int n = 0; n < 89; n++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[n].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[n].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                        break;
                }
                // Recording is disabled after a clear; TextBox_Rename_PreviewKeyDown is one place
                // that enables it again.
                CheckBox_MacroRecord.IsEnabled = false;
            }));
        }

        /// <summary>
        /// Moves Border_Caret to follow the caret of TextBox_AssignDelayTime, at the fixed canvas
        /// offset (813, 1191) plus the caret rectangle's position. The null check covers calls made
        /// while Border_Caret is not yet set. GetRectFromCharacterIndex returns Rect.Empty, whose
        /// coordinates are infinite, when no layout is available; the old position is then kept for
        /// that axis.
        /// </summary>
        private void extBox_AssignDelayTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if ((this.Border_Caret != null))
            {
                this.Border_Caret.Visibility = Visibility.Visible;
                Point location = TextBox_AssignDelayTime.GetRectFromCharacterIndex(TextBox_AssignDelayTime.CaretIndex).Location;
                if ((!double.IsInfinity(location.X)))
                {
                    Canvas.SetLeft(this.Border_Caret, 813 + location.X);
                }
                if ((!double.IsInfinity(location.Y)))
                {
                    Canvas.SetTop(this.Border_Caret, 1191 + location.Y);
                }
            }
        }

        /// <summary>
        /// Hides the caret border once the delay box loses focus.
        /// </summary>
        private void TextBox_AssignDelayTime_LostFocus(object sender, RoutedEventArgs e)
        {
            this.Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Marks paste, copy and cut as handled in the preview phase, so these commands never reach
        /// the text box, including when they come from shortcuts such as Ctrl+V.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the right-button release handled keeps the text box from acting on it, such as
        /// by opening a context menu.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Ends a rename without committing it. The macro box is checked first, so if both boxes
        /// were visible only TextBox_RenameMacro is hidden. GetTextBoxFocus is cleared here and set
        /// again by the GotFocus handler.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = false;
            this.Border_Caret.Visibility = Visibility.Hidden;
            if ((this.TextBox_RenameMacro.Visibility == Visibility.Visible))
            {
                this.TextBox_RenameMacro.Visibility = Visibility.Hidden;
            }
            else if ((this.TextBox_Rename.Visibility == Visibility.Visible))
            {
                this.TextBox_Rename.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Loads the current macro or profile name into whichever rename box is visible and selects
        /// all of it, so typing replaces the whole name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
            if ((this.TextBox_RenameMacro.Visibility == Visibility.Visible))
            {
                this.TextBox_RenameMacro.Text = ComboBox_Macro.SelectedValue.ToString();
                this.TextBox_RenameMacro.Select(0, this.TextBox_RenameMacro.Text.Length);
            }
            else if ((this.TextBox_Rename.Visibility == Visibility.Visible))
            {
                this.TextBox_Rename.Text = ComboBox_Profile.SelectedValue.ToString();
                this.TextBox_Rename.Select(0, this.TextBox_Rename.Text.Length);
            }
        }

        /// <summary>
        /// Same caret tracking as for the delay box, but for TextBox_Rename at offset (703, 34).
        /// When the caret rectangle is infinite, the border goes to the fixed point (723, 48)
        /// instead of keeping its old place. It reads TextBox_Rename's caret even when another box
        /// raises the event.
        /// </summary>
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this.Border_Caret.Visibility = Visibility.Visible;
            Point location = this.TextBox_Rename.GetRectFromCharacterIndex(this.TextBox_Rename.CaretIndex).Location;
            if ((!double.IsInfinity(location.X)))
            {
                Canvas.SetLeft(this.Border_Caret, 703 + location.X);
            }
            else
            {
                Canvas.SetLeft(this.Border_Caret, 723);
            }
            if ((!double.IsInfinity(location.Y)))
            {
                Canvas.SetTop(this.Border_Caret, 34 + location.Y);
            }
            else
            {
                Canvas.SetTop(this.Border_Caret, 48);
            }
        }

        /// <summary>
        /// Creates the folder for the current keyboard type, named by appending the type name
        /// directly to GearPath, before a name file is written into it; CreateDirectory also
        /// creates any missing parent folders.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString()))
            {
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
            }
        }

        /// <summary>
        /// Enter or Tab commits a rename: the command controls and rename toggles come back, and
        /// the visible rename box is hidden and its text saved. Other keys pass through untouched.
        /// The macro box takes priority over the profile box.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.Canvas_Commands_MainItem.IsEnabled = true;
                this.Button_Rename.IsEnabled = true;
                this.Button_RenameMacro.IsEnabled = true;
                this.CheckBox_MacroRecord.IsEnabled = true;
                this.Button_Rename.IsChecked = new bool?(false);
                this.Button_RenameMacro.IsChecked = new bool?(false);
                this.Border_Caret.Visibility = Visibility.Hidden;
                if ((this.TextBox_RenameMacro.Visibility == Visibility.Visible))
                {
                    this.TextBox_RenameMacro.Visibility = Visibility.Hidden;
                    // A blank or whitespace-only name is replaced by the resource string
                    // T_String_Macro_ followed by the 1-based macro number; for example, the text
                    // for macro index 2 ends in " 3".
                    if ((string.IsNullOrEmpty(this.TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(this.TextBox_RenameMacro.Text)))
                    {
                        this.TextBox_RenameMacro.Text = this.TryFindResource("T_String_Macro_") as string + " " + (this.ComboBox_Macro.SelectedIndex + 1).ToString();
                    }
                    this.DirectoryDetect();
                    // num is the macro's row in ComboBox_Macro and indexes the name array of the
                    // selected profile. value stays empty if the profile index is outside 0 to 4
                    // or the keyboard type is neither GK70 nor GK80, and an empty line is then
                    // written.
                    int num = this.ComboBox_Macro.SelectedIndex;
                    string value = "";
                    // Each profile index from 0 to 4 has its own GK70 and GK80 name array. The new
                    // name is stored at num and the whole array is joined with commas, so names
                    // ["A", "B", "C"] give "A,B,C".
                    if ((this.ComboBox_Profile.SelectedIndex == 0))
                    {
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70))
                        {
                            this.List_MacroName_GK70_1[num] = this.TextBox_RenameMacro.Text;
                            for (int i = 0; i < this.List_MacroName_GK70_1.Length; i++)
                            {
                                if ((i == 0))
                                {
                                    value = this.List_MacroName_GK70_1[i];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK70_1[i];
                                }
                            }
                        }
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80))
                        {
                            this.List_MacroName_GK80_1[num] = this.TextBox_RenameMacro.Text;
                            for (int j = 0; j < this.List_MacroName_GK80_1.Length; j++)
                            {
                                if ((j == 0))
                                {
                                    value = this.List_MacroName_GK80_1[j];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK80_1[j];
                                }
                            }
                        }
                    }
                    else if ((this.ComboBox_Profile.SelectedIndex == 1))
                    {
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70))
                        {
                            this.List_MacroName_GK70_2[num] = this.TextBox_RenameMacro.Text;
                            for (int k = 0; k < this.List_MacroName_GK70_2.Length; k++)
                            {
                                if ((k == 0))
                                {
                                    value = this.List_MacroName_GK70_2[k];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK70_2[k];
                                }
                            }
                        }
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80))
                        {
                            this.List_MacroName_GK80_2[num] = this.TextBox_RenameMacro.Text;
                            for (int l = 0; l < this.List_MacroName_GK80_2.Length; l++)
                            {
                                if ((l == 0))
                                {
                                    value = this.List_MacroName_GK80_2[l];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK80_2[l];
                                }
                            }
                        }
                    }
                    else if ((this.ComboBox_Profile.SelectedIndex == 2))
                    {
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70))
                        {
                            this.List_MacroName_GK70_3[num] = this.TextBox_RenameMacro.Text;
                            for (int m = 0; m < this.List_MacroName_GK70_3.Length; m++)
                            {
                                if ((m == 0))
                                {
                                    value = this.List_MacroName_GK70_3[m];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK70_3[m];
                                }
                            }
                        }
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80))
                        {
                            this.List_MacroName_GK80_3[num] = this.TextBox_RenameMacro.Text;
                            for (int n = 0; n < this.List_MacroName_GK80_3.Length; n++)
                            {
                                if ((n == 0))
                                {
                                    value = this.List_MacroName_GK80_3[n];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK80_3[n];
                                }
                            }
                        }
                    }
                    else if ((this.ComboBox_Profile.SelectedIndex == 3))
                    {
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70))
                        {
                            this.List_MacroName_GK70_4[num] = this.TextBox_RenameMacro.Text;
                            for (int num2 = 0; num2 < this.List_MacroName_GK70_4.Length; num2++)
                            {
                                if ((num2 == 0))
                                {
                                    value = this.List_MacroName_GK70_4[num2];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK70_4[num2];
                                }
                            }
                        }
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80))
                        {
                            this.List_MacroName_GK80_4[num] = this.TextBox_RenameMacro.Text;
                            for (int num3 = 0; num3 < this.List_MacroName_GK80_4.Length; num3++)
                            {
                                if ((num3 == 0))
                                {
                                    value = this.List_MacroName_GK80_4[num3];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK80_4[num3];
                                }
                            }
                        }
                    }
                    else if ((this.ComboBox_Profile.SelectedIndex == 4))
                    {
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70))
                        {
                            this.List_MacroName_GK70_5[num] = this.TextBox_RenameMacro.Text;
                            for (int num4 = 0; num4 < this.List_MacroName_GK70_5.Length; num4++)
                            {
                                if ((num4 == 0))
                                {
                                    value = this.List_MacroName_GK70_5[num4];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK70_5[num4];
                                }
                            }
                        }
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80))
                        {
                            this.List_MacroName_GK80_5[num] = this.TextBox_RenameMacro.Text;
                            for (int num5 = 0; num5 < this.List_MacroName_GK80_5.Length; num5++)
                            {
                                if ((num5 == 0))
                                {
                                    value = this.List_MacroName_GK80_5[num5];
                                }
                                else
                                {
                                    value = value + "," + this.List_MacroName_GK80_5[num5];
                                }
                            }
                        }
                    }
                    // One file per profile, for example "<GearPath>GK80\GK80_Macro2" for profile
                    // index 1. Create truncates an existing file, so a shorter line replaces the
                    // whole previous content.
                    using (FileStream fileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + (this.ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(fileStream))
                        {
                            streamWriter.WriteLine(value);
                        }
                    }
                    // bRename is true only while the combo item is replaced and reselected, and
                    // false again afterwards. Replacing Items[num] can drop the selection, so num
                    // is selected again.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
                    this.ComboBox_Macro.Items[num] = this.TextBox_RenameMacro.Text;
                    this.ComboBox_Macro.SelectedIndex = num;
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
                }
                else if ((this.TextBox_Rename.Visibility == Visibility.Visible))
                {
                    // The profile branch follows the same steps, with T_String_Profile_ as the
                    // default name and a single name per file.
                    this.TextBox_Rename.Visibility = Visibility.Hidden;
                    if ((string.IsNullOrEmpty(this.TextBox_Rename.Text) || string.IsNullOrWhiteSpace(this.TextBox_Rename.Text)))
                    {
                        this.TextBox_Rename.Text = this.TryFindResource("T_String_Profile_") as string + " " + (this.ComboBox_Profile.SelectedIndex + 1).ToString();
                    }
                    this.DirectoryDetect();
                    int selectedIndex = this.ComboBox_Profile.SelectedIndex;
                    // The profile name goes to <type>_Profile<n>, with the same Create rule
                    // as the macro names file.
                    using (FileStream fileStream2 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + (this.ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
                    {
                        using (StreamWriter streamWriter2 = new StreamWriter(fileStream2))
                        {
                            streamWriter2.WriteLine(this.TextBox_Rename.Text);
                        }
                    }
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
                    this.ComboBox_Profile.Items[selectedIndex] = this.TextBox_Rename.Text;
                    this.ComboBox_Profile.SelectedIndex = selectedIndex;
                    DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
                }
                this.Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Starts recording only when the box was checked by something other than keyboard input,
        /// so a key press that toggles the box does not start it. Both step lists are emptied, the
        /// list view is bound to Keyboard_MacroAllStepList, and delay settings, save, clear, import
        /// and export are disabled until recording stops.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                HookHandle.Keyboard_MacroStop = false;
                this.Button_Rename.IsEnabled = false;
                HookHandle.Keyboard_MacroCount = 0;
                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule mainModule = currentProcess.MainModule)
                    {
                        // The hook delegate is kept in the static m_KbdHookProc field so it stays
                        // reachable while Windows holds a pointer to it; a collected delegate
                        // would break the callback. WH_KEYBOARD_LL with thread id 0 hooks keyboard
                        // input for the whole desktop, and the module handle comes from the main
                        // module's name.
                        HookHandle.m_KbdHookProc = new HookHandle.HookProc(this.KeyboardHookProc);
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                    }
                }
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
                this.Button_MacroSettingSave.IsEnabled = false;
                this.Button_MacroSettingClear.IsEnabled = false;
                this.Button_Macro_Import.IsEnabled = false;
                this.Button_Macro_Export.IsEnabled = false;
            }
        }

        /// <summary>
        /// Stops recording, unless the uncheck came from the keyboard while Keyboard_MacroStop is
        /// false; in that case the box is set back to checked. That raises Checked again, whose
        /// body is skipped for keyboard input, so the running hook and the recorded steps are kept.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) && !HookHandle.Keyboard_MacroStop)
            {
                this.CheckBox_MacroRecord.IsChecked = new bool?(true);
            }
            else
            {
                this.Button_Rename.IsEnabled = true;
                HookHandle.Keyboard_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // The hook is removed and its handle reset to 0, and the controls disabled in the
                // Checked handler are enabled again; SetBorder(false) is also applied here.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                this.RadioButton_RecordDelayTime.IsEnabled = true;
                this.RadioButton_AssignDelayTime.IsEnabled = true;
                this.TextBox_AssignDelayTime.IsEnabled = true;
                this.Button_MacroSettingSave.IsEnabled = true;
                this.Button_MacroSettingClear.IsEnabled = true;
                this.Button_Macro_Import.IsEnabled = true;
                this.Button_Macro_Export.IsEnabled = true;
                SetBorder(false);
            }
        }
    }
}
