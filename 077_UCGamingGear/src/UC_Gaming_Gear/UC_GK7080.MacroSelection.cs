/*
 * Drives profile and macro renaming and macro switching on the keyboard panel. Each Checked rename
 * handler puts the panel into an edit mode: the button takes the save style, Border_Disable is
 * shown, the other rename button and the record checkbox are disabled, and the textbox is shown
 * and focused. Each Unchecked handler undoes that, fills a blank name with a default, writes the
 * name or the comma-joined macro list to a file under GearPath, and swaps the new text into the
 * combo box while bRename is true. Changing the macro selection is refused and reverted while
 * HookHandle.Keyboard_bSaved is false; otherwise it resets the recording state, calls ChangeMacro
 * to load the chosen macro, and clears every key highlight for the current layout.
 */
using HidSharp;
using Microsoft.Win32;
using System;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Starts profile rename mode. Button_RenameMacro and CheckBox_MacroRecord are disabled so
        /// a macro rename or a recording cannot start while this edit is open.
        /// StackPanel_Disable_Rename gets z-index 999 so it draws above its lower-indexed siblings,
        /// and Button_Rename_Unchecked puts it back to 0.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as System.Windows.Style;//SaveStyle;
            TextBox_Rename.Margin = new Thickness(-570, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Disable_Rename, 999);
            TextBox_Rename.Visibility = Visibility.Visible;
            // Focus lets the user type at once, without clicking into the textbox first.
            TextBox_Rename.Focus();

        }

        /// <summary>
        /// Macro counterpart of Button_Rename_Checked: it disables Button_Rename instead and raises
        /// StackPanel_Disable_MacroRename to 999, which Button_RenameMacro_Unchecked resets to 0.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as System.Windows.Style;//SaveStyle;
            TextBox_RenameMacro.Margin = new Thickness(-570, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Disable_MacroRename, 999);
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();

        }

        /// <summary>
        /// Ends profile rename mode and saves the name. Style, overlay, z-index and enabled states
        /// go back to the values that Button_Rename_Checked changed, and then the name is written
        /// to disk and into the profile combo box.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as System.Windows.Style;//EditStyle;
            Border_Disable.Visibility = Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Disable_Rename, 0);
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_Rename.Visibility = Visibility.Hidden;

            // A blank or whitespace-only name is replaced by the T_String_Profile_ resource text,
            // a space and the 1-based slot number. For example, SelectedIndex 2 gives the resource
            // text followed by " 3".
            if (String.IsNullOrEmpty(TextBox_Rename.Text) || String.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = (this.TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }
            DirectoryDetect();
            // The slot index is saved so the same entry can be selected again after its item text
            // is replaced below.
            Int32 oriIndex = ComboBox_Profile.SelectedIndex;
            // The profile name file is GearPath + KeyboardType + "\" + KeyboardType + "_Profile" +
            // 1-based number, one file per profile slot. Create truncates, so a name shorter than
            // the one already stored leaves no trailing characters of the old contents after it.
            using (FileStream fsProfile_Name = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
            {
                // WriteLine puts the name and a newline into the file. Disposing the writer
                // flushes it before the stream closes.
                using (StreamWriter swProfile_Name = new StreamWriter(fsProfile_Name))
                {
                    swProfile_Name.WriteLine(TextBox_Rename.Text);
                }

            }

            // bRename is true only across the two combo box updates that follow, so any handler
            // they trigger sees it set, and it is cleared again straight after.
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
            // Replacing the selected item can drop the selection, which is why the next line
            // assigns oriIndex again.
            ComboBox_Profile.Items[oriIndex] = TextBox_Rename.Text;
            ComboBox_Profile.SelectedIndex = oriIndex;
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Ends macro rename mode. It restores the controls that Button_RenameMacro_Checked
        /// changed, then saves the new name into the current profile's name array, into that
        /// profile's macro file and into the macro combo box.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as System.Windows.Style;//EditStyle;
            Border_Disable.Visibility = Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Disable_MacroRename, 0);
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;

            if (String.IsNullOrEmpty(TextBox_RenameMacro.Text) || String.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                // A blank name becomes the T_String_Macro_ resource text, a space and the 1-based
                // macro slot. Macro index 0 gives the resource text followed by " 1".
                TextBox_RenameMacro.Text = (this.TryFindResource("T_String_Macro_") as string) + " " + (ComboBox_Macro.SelectedIndex + 1).ToString();
            }

            DirectoryDetect();
            // oriIndex is the macro slot. It indexes both the per-profile name array and
            // ComboBox_Macro.Items.
            Int32 oriIndex = ComboBox_Macro.SelectedIndex;
            // ALL gathers every macro name of the current profile, joined by commas. If no branch
            // below matches, it stays empty and the file gets an empty line.
            string ALL = "";
            // Profile indices 0 to 4 each have their own GK70 and GK80 name arrays. Each branch
            // stores the new name, then rebuilds ALL from the whole array.
            if (ComboBox_Profile.SelectedIndex == 0)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_1[oriIndex] = TextBox_RenameMacro.Text;

                    // The first element starts ALL and each later one is added after a comma, the
                    // same result as string.Join(","). With names A, B, C and B renamed to X, ALL
                    // becomes "A,X,C".
                    for (int i = 0; i < List_MacroName_GK70_1.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK70_1[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK70_1[i];
                        }
                    }
                }



                // This is a separate if rather than an else. Only one of the two tests can pass
                // because KeyboardType holds a single value.
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_1[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK80_1.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK80_1[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK80_1[i];
                        }
                    }
                }
            }
            else if (ComboBox_Profile.SelectedIndex == 1)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_2[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK70_2.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK70_2[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK70_2[i];
                        }
                    }
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_2[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK80_2.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK80_2[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK80_2[i];
                        }
                    }
                }
            }
            else if (ComboBox_Profile.SelectedIndex == 2)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_3[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK70_3.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK70_3[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK70_3[i];
                        }
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_3[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK80_3.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK80_3[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK80_3[i];
                        }
                    }
                }
            }
            else if (ComboBox_Profile.SelectedIndex == 3)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_4[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK70_4.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK70_4[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK70_4[i];
                        }
                    }
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_4[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK80_4.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK80_4[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK80_4[i];
                        }
                    }
                }
            }
            else if (ComboBox_Profile.SelectedIndex == 4)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_5[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK70_5.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK70_5[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK70_5[i];
                        }
                    }
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_5[oriIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName_GK80_5.Length; i++)
                    {
                        if (i == 0)
                        {
                            ALL = List_MacroName_GK80_5[i];
                        }
                        else
                        {
                            ALL = ALL + "," + List_MacroName_GK80_5[i];
                        }
                    }
                }
            }
            // The macro name file uses the same path pattern with "_Macro" and the 1-based profile
            // number. Create truncates, so no old bytes remain past the new end, as with the profile file.
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_Macro" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // The whole list goes out as a single line, so the file holds the names of
                    // every macro in this profile, not only the renamed one.
                    sw.WriteLine(ALL);
                }

            }
            // Same bRename bracket as in the profile rename: the flag is raised for the item
            // replacement and re-selection of oriIndex, then cleared.
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = true;
            ComboBox_Macro.Items[oriIndex] = TextBox_RenameMacro.Text;
            ComboBox_Macro.SelectedIndex = oriIndex;
            DataCenter._MainWindow.Device_Keyboard_GK7080.bRename = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Switches the edited macro when the user picks another entry in ComboBox_Macro.
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReturn is set only while this handler resets the selection itself. The nested
            // SelectionChanged that the reset raises then stops here instead of repeating the
            // check.
            if (bReturn)
            {
                return;
            }

            // With unsaved changes the switch is refused: the StringCheckApply message is shown
            // and the selection goes back to the current macro. MacroNumber is 1-based, so macro 3
            // maps back to index 2.
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                bReturn = true;
                ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;
                bReturn = false;
                return;
            }

            // Only indices 0 to 11 (twelve macro slots) are handled. An index of -1, where nothing
            // is selected, changes nothing.
            if (ComboBox_Macro.SelectedIndex >= 0 && ComboBox_Macro.SelectedIndex < 12)
            {
                // selectedKeyIndex is set to 255, above every layout size used below (largest is 106), so the
                // selectedKeyIndex != i test never skips a key and every highlight is cleared.
                selectedKeyIndex = 255;
                // Recording is stopped and both step lists are emptied before ChangeMacro, so no
                // steps of the previous macro are left in them when the new one loads.
                CheckBox_MacroRecord.IsChecked = false;
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                // Marks the macro combo box as the active one on the device object before
                // ChangeMacro runs.
                DataCenter._MainWindow.Device_Keyboard_GK7080.ComboBox = Class_Keyboard_GK7080.EnumComboBox.Macro;
                ChangeMacro();

                // Each case walks a fixed key count for its layout: GK80 US 102, EU 103, JP 106,
                // and GK70 US 85, EU 86, JP 89. Every key gets a fully transparent Fill and Stroke
                // (ARGB 0,0,0,0), each a new brush. A Language value not listed here leaves the
                // highlights as they are.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }

                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int i = 0; i < 103; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }

                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int i = 0; i < 106; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }

                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int i = 0; i < 85; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int i = 0; i < 86; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int i = 0; i < 89; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                        break;
                }


            }
        }

        /// <summary>
        /// 右側 MacroSteps
        /// </summary>
        private void ChangeMacro()
        {
            // The macro number is the 1-based selected index: index 0 gives 1 and index 11 gives
            // 12. Convert.ToByte throws OverflowException for a value outside 0 to 255, but the
            // only shown caller passes 1 to 12. The copy into MacroNumber_Temp keeps both fields
            // equal.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber = Convert.ToByte(ComboBox_Macro.SelectedIndex + 1);
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber;
            // ReadMacroKey, ReadMacroKeyIndex and MacroEdit run in this order, and only after
            // MacroNumber has been set for the newly chosen macro.
            ReadMacroKey();
            ReadMacroKeyIndex();

            MacroEdit();
        }
    }

}
