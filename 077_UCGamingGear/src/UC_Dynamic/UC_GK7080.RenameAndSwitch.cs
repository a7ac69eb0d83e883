/*
 * Lets the user rename profiles and macros in place, and switches the macro being edited. Checking
 * a rename toggle swaps its style, shows and focuses an edit box, shows the Border_Disable overlay
 * and disables the other rename toggle and the record checkbox. Unchecking it undoes that, fills
 * an empty name with a numbered default, writes the names to a file under GearPath for the current
 * keyboard type, and puts the new text into the combo box. Changing the macro selection is refused
 * while HookHandle.Keyboard_bSaved is false. Otherwise it clears the recorded macro steps, loads
 * the chosen macro through ChangeMacro and clears the highlight on every key of the current
 * layout.
 */
namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080
    {
        /// <summary>
        /// Starts editing the profile name. The button takes the save style and the edit box is
        /// shown over the layout. Button_Rename_Unchecked reverses every change made here and then
        /// stores the name.
        /// </summary>
        private void Button_Rename_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as System.Windows.Style;
            // A left margin of -570 moves the edit box 570 units left of its layout slot. The
            // unchecked handler leaves this margin as it is.
            this.TextBox_Rename.Margin = new System.Windows.Thickness(-570, 0, 0, 0);
            this.Border_Disable.Visibility = System.Windows.Visibility.Visible;

            // Only one edit can be open at a time. Both controls are enabled again when the
            // profile rename is unchecked.
            this.Button_RenameMacro.IsEnabled = false;
            this.CheckBox_MacroRecord.IsEnabled = false;

            // A ZIndex of 999 draws this panel in front of its siblings with a lower ZIndex.
            // Unchecking sets it back to 0.
            System.Windows.Controls.Panel.SetZIndex(this.StackPanel_Disable_Rename, 999);
            this.TextBox_Rename.Visibility = System.Windows.Visibility.Visible;
            // Focus goes to the edit box so typing lands in it at once.
            this.TextBox_Rename.Focus();
        }

        /// <summary>
        /// Does the same as the profile rename handler, but for the macro name box and
        /// StackPanel_Disable_MacroRename. It disables Button_Rename instead of Button_RenameMacro.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as System.Windows.Style;
            this.TextBox_RenameMacro.Margin = new System.Windows.Thickness(-570, 0, 0, 0);
            this.Border_Disable.Visibility = System.Windows.Visibility.Visible;

            this.Button_Rename.IsEnabled = false;
            this.CheckBox_MacroRecord.IsEnabled = false;

            System.Windows.Controls.Panel.SetZIndex(this.StackPanel_Disable_MacroRename, 999);
            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            this.TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Commits the profile name. The editing visuals are restored first. The name is then
        /// defaulted if needed, written to the profile's name file and shown in ComboBox_Profile.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as System.Windows.Style;
            this.Border_Disable.Visibility = System.Windows.Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(this.StackPanel_Disable_Rename, 0);

            this.Button_RenameMacro.IsEnabled = true;
            this.CheckBox_MacroRecord.IsEnabled = true;

            this.Border_Caret.Visibility = System.Windows.Visibility.Hidden;
            this.TextBox_Rename.Visibility = System.Windows.Visibility.Hidden;
            // Only an exactly empty string is replaced, so a name made of spaces is kept. If
            // SelectedIndex is 2, an empty box becomes "Profile_3".
            if (this.TextBox_Rename.Text == "")
                this.TextBox_Rename.Text = "Profile_" + (this.ComboBox_Profile.SelectedIndex + 1).ToString();

            // DirectoryDetect runs before the file is opened under GearPath.
            DirectoryDetect();
            // The index is saved first. Replacing the selected entry in Items can clear the
            // selection, and the saved value is used afterwards to select the same position again.
            int Cache = this.ComboBox_Profile.SelectedIndex;
            // The name file is opened with Create, which replaces any earlier content, so only
            // the written line remains. Profile 2 of a
            // GK80 goes to GearPath + "GK80\GK80_Profile2".
            using (System.IO.FileStream F_FileStream = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + (this.ComboBox_Profile.SelectedIndex + 1).ToString(), System.IO.FileMode.Create))
            using (System.IO.StreamWriter F_StreamWriter = new System.IO.StreamWriter(F_FileStream))
                F_StreamWriter.WriteLine(this.TextBox_Rename.Text);

            // bRename is true only while the item is replaced and reselected, and false again
            // afterwards. Code that reads the flag during those two steps can tell that the change
            // came from a rename.
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
            this.ComboBox_Profile.Items[Cache] = this.TextBox_Rename.Text;
            this.ComboBox_Profile.SelectedIndex = Cache;
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
            this.Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Commits a macro name for the current profile. The name is stored in the name array for
        /// that profile and keyboard type. The whole array is then written as one line and the
        /// macro combo box entry is updated.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as System.Windows.Style;
            this.Border_Disable.Visibility = System.Windows.Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(this.StackPanel_Disable_MacroRename, 0);

            this.Button_Rename.IsEnabled = true;
            this.CheckBox_MacroRecord.IsEnabled = true;

            this.Border_Caret.Visibility = System.Windows.Visibility.Hidden;
            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Hidden;
            // An empty name becomes "Macro_" plus the one-based position, so index 4 gives
            // "Macro_5".
            if (this.TextBox_RenameMacro.Text == "")
                this.TextBox_RenameMacro.Text = "Macro_" + (this.ComboBox_Macro.SelectedIndex + 1).ToString();

            DirectoryDetect();
            // Cache indexes both the name array and ComboBox_Macro.Items. If it falls outside the
            // array's bounds, the assignment throws IndexOutOfRangeException.
            int Cache = this.ComboBox_Macro.SelectedIndex;
            // Value stays empty when the profile index is not 0 to 4 or the keyboard type is
            // neither GK70 nor GK80. In that case an empty line is written to the macro file.
            string Value = "";
            // Each profile index from 0 to 4 has its own pair of name arrays, suffixed _1 to _5.
            // Inside each branch the keyboard type chooses between the GK70 and GK80 array.
            if (this.ComboBox_Profile.SelectedIndex == 0)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    this.List_MacroName_GK70_1[Cache] = this.TextBox_RenameMacro.Text;
                    // The first entry is taken as it is, and every later one is added with a
                    // leading comma. For {"A","B","C"} this gives "A,B,C". A name that itself
                    // contains a comma is written unchanged.
                    for (int i = 0; i < this.List_MacroName_GK70_1.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK70_1[i];
                        else Value = Value + "," + this.List_MacroName_GK70_1[i];
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    this.List_MacroName_GK80_1[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK80_1.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK80_1[i];
                        else Value = Value + "," + this.List_MacroName_GK80_1[i];
                    }
                }
            }
            else if (this.ComboBox_Profile.SelectedIndex == 1)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    this.List_MacroName_GK70_2[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK70_2.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK70_2[i];
                        else Value = Value + "," + this.List_MacroName_GK70_2[i];
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    this.List_MacroName_GK80_2[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK80_2.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK80_2[i];
                        else Value = Value + "," + this.List_MacroName_GK80_2[i];
                    }
                }
            }
            else if (this.ComboBox_Profile.SelectedIndex == 2)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    this.List_MacroName_GK70_3[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK70_3.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK70_3[i];
                        else Value = Value + "," + this.List_MacroName_GK70_3[i];
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    this.List_MacroName_GK80_3[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK80_3.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK80_3[i];
                        else Value = Value + "," + this.List_MacroName_GK80_3[i];
                    }
                }
            }
            else if (this.ComboBox_Profile.SelectedIndex == 3)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    this.List_MacroName_GK70_4[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK70_4.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK70_4[i];
                        else Value = Value + "," + this.List_MacroName_GK70_4[i];
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    this.List_MacroName_GK80_4[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK80_4.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK80_4[i];
                        else Value = Value + "," + this.List_MacroName_GK80_4[i];
                    }
                }
            }
            else if (this.ComboBox_Profile.SelectedIndex == 4)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    this.List_MacroName_GK70_5[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK70_5.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK70_5[i];
                        else Value = Value + "," + this.List_MacroName_GK70_5[i];
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    this.List_MacroName_GK80_5[Cache] = this.TextBox_RenameMacro.Text;
                    for (int i = 0; i < this.List_MacroName_GK80_5.Length; i++)
                    {
                        if (i == 0) Value = this.List_MacroName_GK80_5[i];
                        else Value = Value + "," + this.List_MacroName_GK80_5[i];
                    }
                }
            }
            // One file per profile holds every macro name of that profile on one comma-joined
            // line, for example GK70_Macro1 with "Macro_1,Macro_2,...". The file is opened with
            // Create, so any earlier content is replaced.
            using (System.IO.FileStream F_FileStream = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + (this.ComboBox_Profile.SelectedIndex + 1).ToString(), System.IO.FileMode.Create))
            using (System.IO.StreamWriter F_StreamWriter = new System.IO.StreamWriter(F_FileStream))
                F_StreamWriter.WriteLine(Value);

            // As in the profile rename, the flag is raised only around the item replacement. The
            // saved index then selects the renamed entry again.
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
            this.ComboBox_Macro.Items[Cache] = this.TextBox_RenameMacro.Text;
            this.ComboBox_Macro.SelectedIndex = Cache;
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
            this.Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Switches the macro being edited. The switch happens only when no re-entry guard is set,
        /// the current macro has been saved, and the new index is between 0 and 11.
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // bReturn is set while this handler resets the selection itself. The SelectionChanged
            // event raised by that reset returns here without doing anything.
            if (this.bReturn)
                return;


            // While changes are unsaved, the main window shows the StringCheckApply message. The
            // selection then goes back to the macro still loaded. MacroNumber is one-based, so a
            // MacroNumber of 3 restores index 2.
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                this.bReturn = true;
                this.ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;
                this.bReturn = false;
                return;
            }

            // A SelectedIndex of -1, meaning nothing is selected, is ignored. So is any index from
            // 12 up.
            if (this.ComboBox_Macro.SelectedIndex >= 0 && this.ComboBox_Macro.SelectedIndex < 12)
            {
                // selectedKeyIndex is the one key index the loops below leave untouched. 255 is above every
                // layout's key count, so every key is cleared.
                this.selectedKeyIndex = 255;
                // Recording is turned off before the step lists are cleared. The next macro then
                // starts with empty step lists.
                this.CheckBox_MacroRecord.IsChecked = false;
                // MacroClear
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                // The device's ComboBox mode is set to Macro before ChangeMacro loads the new
                // macro.
                DataCenter._MainWindow.Device_Keyboard_GK7080.ComboBox = Class_Keyboard_GK7080.EnumComboBox.Macro;
                ChangeMacro();

                // Each layout clears a fixed number of key shapes: GK80 EU 103, JP 106, US 102,
                // and GK70 EU 86, JP 89, US 85. Each loop bound must not exceed the length of its
                // list. A Language value that matches no case clears nothing.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int i = 0; i < 103; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                // ARGB 0,0,0,0 is fully transparent, so both the fill and the
                                // outline disappear. Every key gets its own new brush.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int i = 0; i < 106; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int i = 0; i < 86; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int i = 0; i < 89; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int i = 0; i < 85; i++)
                        {
                            if (this.selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Loads the macro chosen in ComboBox_Macro. The one-based number is stored first, and then
        /// the three loading steps run in this order.
        /// </summary>
        private void ChangeMacro()
        {
            // The zero-based index becomes a one-based byte, so index 0 gives macro 1.
            // Convert.ToByte throws OverflowException for values outside 0 to 255. From the
            // selection handler the index is always between 0 and 11.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber = System.Convert.ToByte(this.ComboBox_Macro.SelectedIndex + 1);
            // MacroNumber_Temp receives the same number. Both fields are set before ReadMacroKey,
            // ReadMacroKeyIndex and MacroEdit run.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber;

            ReadMacroKey();
            ReadMacroKeyIndex();
            MacroEdit();
        }
    }
}
