/*
 * Resets the GM50 panel to its defaults, handles renaming of profiles and macros, and holds a few
 * small UI handlers. Reset_Illumination resets the device and deletes the stored GM50 folder under
 * the system drive root. It then reloads device and profile data and rebuilds the profile and
 * macro lists from files under GearPath\MouseType, and seeds the six three-byte button mappings.
 * Profile names are kept as the first line of the files MouseType_Profile1 to 3, and macro names
 * as one comma-joined line in MouseType_Macro, held in List_MacroName. The rename toggles and the
 * Enter/Tab key handler write the edited name back to its file and refresh the matching combo box
 * in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Sleeps 100 ms on the calling thread, then runs everything else on the UI thread through
        /// Dispatcher.Invoke, because nearly every step touches controls; Invoke blocks the caller
        /// until the whole reset is done.
        /// </summary>
        void Reset_Illumination()
        {
            Thread.Sleep(100);
            string temp_ProfileName = "";
            this.Dispatcher.Invoke((Action)(() =>
            {
                // An open macro settings panel is hidden, and the rename stack panel's z-order is
                // set back to Zindex_temp so the panel sits at that level after the reset.
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                // Sends the pre-sync LED command through the main window, then resets the device
                // object it owns; the string argument is passed through as given.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D50");
                DataCenter._MainWindow.Device_Mouse_GM50.Set_reset();

                // Recursively deletes the GM50 folder under the root of the system drive (for
                // example C:\ when Windows is on C:), so the lists below are rebuilt without any
                // files that were stored there.
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50"))
                {
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50", true);
                }

                Thread.Sleep(100);
                // Values are read from the device first, then applied to the UI from the profile;
                // the 100 ms sleep before them runs on the UI thread and freezes it briefly.
                LoadDataFromDevice();
                UILoadDataFromProfile();

                //ComboBox_Profile
                ComboBox_Profile.ItemsSource = null;
                // ItemsSource is detached before ListData is cleared, so the combo box is not
                // bound to the list while it is emptied and refilled.
                ListData.Clear();
                // Builds exactly three entries, for profiles 1 to 3. For example, if only
                // _Profile2 exists and its first line is "FPS", the list becomes the localized
                // "Profile 1", "FPS", and the localized "Profile 3".
                for (int i = 1; i < 4; i++)
                {//Read Profile Name
                    temp_ProfileName = "";
                    // The path is GearPath + MouseType + "\" + MouseType + "_ProfileN", so
                    // GearPath must end with a separator for the file to be found.
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                    {
                        using (StreamReader file = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                        {
                            temp_ProfileName = file.ReadLine();
                            file.Close();
                        }
                    }

                    // An empty first line, or a missing file, falls back to the localized profile
                    // label followed by the one-based number.
                    if (temp_ProfileName != "")
                    {
                        ListData.Add(new ComboData()
                        {
                            Value = temp_ProfileName
                        });
                    }
                    else
                    {
                        ListData.Add(new ComboData()
                        {
                            Value = this.TryFindResource("T_String_Profile_") as string + " " + i.ToString()
                        });
                    }
                }
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
                // Setting -1 first forces a selection change even when the device profile equals
                // the previous index, so selection logic runs again against the rebuilt list; the
                // device Profile value is used directly as the zero-based index.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.Profile;

                // Puts the button page back on the first button, with the action selector on index
                // 1 and the mouse-button selector on its first entry.
                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;//Mouse Button

                string tempRRR = "";
                //Macro set
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader file = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        tempRRR = file.ReadLine();
                        file.Close();
                    }

                    // All macro names sit on one comma-separated line, so the array length comes
                    // from the file: a name that contains a comma splits into two entries.
                    List_MacroName = tempRRR.Split(',');
                }
                else
                {
                    // With no macro file, 30 empty names are used. The combo box below lists only
                    // 20 slots, and every empty entry is written back as an empty field on the
                    // next save.
                    List_MacroName = new string[30] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""};
                }

                ComboBox_MacroStitch.Items.Clear();
                // After a reset the combo box always shows the localized labels Macro 1 to 20,
                // whatever names List_MacroName holds.
                for (int i = 0; i < 20; i++)
                {
                    ComboBox_MacroStitch.Items.Add(this.TryFindResource("T_String_Macro_") as string + " " + (i + 1).ToString());
                }
                ComboBox_MacroStitch.SelectedIndex = 0;

                //Init Default
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0] = 0x01;
                // Every button gets the same first two bytes, 0x01 and 0x02, and only the third
                // byte differs: 1 to 5 for buttons one to five and 9 for the sixth. This is the
                // same three-byte layout that the macro rename handler reads back.
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0] = 0x01;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0] = 0x01;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0] = 0x01;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0] = 0x01;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0] = 0x01;

                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1] = 0x02;

                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2] = (byte)0x01;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2] = (byte)0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2] = (byte)0x03;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2] = (byte)0x04;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2] = (byte)0x05;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2] = (byte)0x09;

                // Copies the three default bytes into the _Temp arrays, so the working copies
                // start out equal to the defaults just set.
                for (int i = 0; i < 3; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i];
                }

                // DirectoryDetect runs after the folder delete above; the rename handlers also
                // call it before each file write.
                DirectoryDetect();

                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Enters profile edit mode. IsEdit true makes the LostFocus handler leave the profile text
        /// box visible, the disable borders cover other input, and the macro rename toggle and
        /// record checkbox are turned off so only one edit runs at a time.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style =  (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            // The negative left margin moves the text box 630 units to the left of its normal
            // place.
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_Rename.Visibility = Visibility.Visible;
            // Focus is set only after the box is made visible, because WPF does not give keyboard
            // focus to a hidden element.
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Enters macro edit mode. Unlike the profile toggle, it sets IsEdit false, hides the macro
        /// editor and disables the profile rename toggle.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            GM50_Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Leaves profile edit mode and saves the name. Blank text is replaced by the localized
        /// default, the name is written as the first line of the selected profile's file, and the
        /// matching ListData item is updated.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Hidden;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;  
            BottomLine.Visibility = Visibility.Hidden;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            TextBox_Rename.Visibility = Visibility.Hidden;
            // IsNullOrWhiteSpace also covers the empty case; for example, "   " at index 1 becomes
            // the localized "Profile 2".
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = this.TryFindResource("T_String_Profile_") as string + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }
            // The index is captured before ItemsSource is cleared below, because clearing the
            // source resets SelectedIndex to -1.
            int temp_index = ComboBox_Profile.SelectedIndex;
            DirectoryDetect();
            // The file number is SelectedIndex + 1, the same one-based numbering that
            // Reset_Illumination reads.
            using (FileStream fs1 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs1))
                {
                    sw.WriteLine(TextBox_Rename.Text);
                }
            }
            // Detaching and reattaching the source makes the combo box redisplay the edited Value;
            // the saved index is then reselected.
            ComboBox_Profile.ItemsSource = null;
            ListData[temp_index].Value = TextBox_Rename.Text;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = temp_index;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Leaves macro edit mode and stores the new name in List_MacroName at the selected slot.
        /// It then rewrites the whole macro file as one comma-joined line, refreshes the combo
        /// entry and, for certain button codes, rebuilds the current button's caption.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM50_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;

            TextBox_RenameMacro.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                // A blank name falls back to "Macro_N", where N is the one-based slot; this label
                // is not localized.
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
            }
            DirectoryDetect();

                int temp_index = ComboBox_MacroStitch.SelectedIndex;

                string context = "";
                List_MacroName[temp_index] = TextBox_RenameMacro.Text;
                // Joins all names with commas, as string.Join would: ["A", "", "C"] gives "A,,C",
                // which Reset_Illumination later splits back into three entries.
                for (int i = 0; i < List_MacroName.Length; i++)
                {
                    if(i==0)
                    {
                        context = List_MacroName[i];
                    }
                    else
                    {
                        context = context + "," + List_MacroName[i];
                    }
                }

                using (FileStream fs1 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                {
                    using (StreamWriter sw = new StreamWriter(fs1))
                    {
                        sw.WriteLine(context);
                    }
                }
                // bRename is true only while the combo item is replaced and reselected, so any
                // selection handler fired by those two steps sees it set.
                DataCenter._MainWindow.Device_Mouse_GM50.bRename = true;
                ComboBox_MacroStitch.Items[temp_index] = TextBox_RenameMacro.Text;
                ComboBox_MacroStitch.SelectedIndex = temp_index;
                DataCenter._MainWindow.Device_Mouse_GM50.bRename = false;
                // Copies the three bytes of the current button's mapping. If ButtonNumber is
                // outside 0 to 5, the buffer stays all zero and no caption update follows.
                byte[] temp_Send_Buffer = new byte[3];
                switch (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)
                {
                    case 0:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2];
                        break;
                    case 1:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2];
                        break;
                    case 2:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2];
                        break;
                    case 3:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2];
                        break;
                    case 4:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2];
                        break;
                    case 5:
                        temp_Send_Buffer[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0];
                        temp_Send_Buffer[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1];
                        temp_Send_Buffer[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2];
                        break;
                }
                // The caption is rebuilt only when the first byte is 0x06 or 0x04. ButtonNumber
                // picks which RatioButton is passed by ref to ButtonSetting_ChangeButtonString.
                if (temp_Send_Buffer[0] == 0x06 || temp_Send_Buffer[0] == 0x04)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 0)
                    {
                        ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 1)
                    {
                        ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 2)
                    {
                        ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 3)
                    {
                        ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 4)
                    {
                        ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
                    {
                        ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
                    }
                }
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clears the focus flag and hides the caret. The macro box is always hidden when focus is
        /// lost, while the profile box stays up if IsEdit is true; the two checks exclude each
        /// other, so at most one box is hidden per call.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Visibility = Visibility.Hidden;
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible && !IsEdit)
            {
                TextBox_Rename.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Fills whichever rename box is visible with the current name and selects all of it, so
        /// typing replaces it; the macro box is checked first. ComboBox_MacroStitch.SelectedValue
        /// must not be null here, or ToString throws.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.SelectedValue.ToString();
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible)
            {
                TextBox_Rename.Text = ComboBox_Profile.Text;
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
            }
        }

        /// <summary>
        /// Enter or Tab commits whichever rename is open. Setting IsChecked to false on a checked
        /// toggle raises its Unchecked event before the visibility checks below run.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                _Border.Visibility = Visibility.Hidden;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;
                // Visibility decides which save runs, the macro box first and the profile box
                // otherwise. Each repeats the save steps of the matching Unchecked handler, but
                // without the macro caption refresh.
                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;
                    if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                    {
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
                    }
                    DirectoryDetect();

                        // Same comma-joined rewrite of the whole macro file as in
                        // Button_RenameMacro_Unchecked, keyed on the selected macro slot.
                        int temp_index = ComboBox_MacroStitch.SelectedIndex;

                    string context = "";
                    List_MacroName[temp_index] = TextBox_RenameMacro.Text;
                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0)
                        {
                            context = List_MacroName[i];
                        }
                        else
                        {
                            context = context + "," + List_MacroName[i];
                        }
                    }

                    using (FileStream fs1 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs1))
                        {
                            sw.WriteLine(context);
                        }
                    }
                    DataCenter._MainWindow.Device_Mouse_GM50.bRename = true;
                    ComboBox_MacroStitch.Items[temp_index] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = temp_index;
                    DataCenter._MainWindow.Device_Mouse_GM50.bRename = false;
                }
                else
                {
                    if (TextBox_Rename.Visibility == Visibility.Visible)
                    {
                        if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
                        {
                            TextBox_Rename.Text = this.TryFindResource("T_String_Profile_") as string + " " + (ComboBox_Profile.SelectedIndex + 1).ToString(); ;
                        }
                        // Same profile save as in Button_Rename_Unchecked: the first line of file
                        // SelectedIndex + 1, then the ListData item is updated and the source
                        // rebound.
                        int temp_index = ComboBox_Profile.SelectedIndex;
                        DirectoryDetect();
                        using (FileStream fs1 = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
                        {
                            using (StreamWriter sw = new StreamWriter(fs1))
                            {
                                sw.WriteLine(TextBox_Rename.Text);
                            }
                        }

                        ComboBox_Profile.ItemsSource = null;
                        ListData[temp_index].Value = TextBox_Rename.Text;
                        ComboBox_Profile.ItemsSource = ListData;
                        ComboBox_Profile.SelectedIndex = temp_index;
                    }
                }
                Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Maps the seven entries to three-byte codes. All share 0x01 and 0x02, and the third byte
        /// is 1 to 5 for the first five entries, then 7 and 8. The code is applied to the device's
        /// current button through ModifyButton_Data. An index of -1 or above 6 leaves all three
        /// bytes zero, and that zero code is still applied.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] Send_Buffer = new byte[3];
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x01;
                    break;
                case 1:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x02;
                    break;
                case 2:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x03;
                    break;
                case 3:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x04;
                    break;
                case 4:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x05;
                    break;
                case 5:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x07;
                    break;
                case 6:
                    Send_Buffer[0] = 0x01;
                    Send_Buffer[1] = 0x02;
                    Send_Buffer[2] = 0x08;
                    break;
            }
            ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, Send_Buffer[0], Send_Buffer[1], Send_Buffer[2], true);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The multimedia index becomes the third byte directly, after 0x03 and 0x0C;
            // Convert.ToByte throws OverflowException for -1, so a cleared selection throws here.
            ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, (byte)0x03, (byte)0x0C, Convert.ToByte(ComboBox_Multimedia.SelectedIndex), true);
        }

        /// <summary>
        /// On unload, sends the DPI sync LED command with an empty argument, then aborts the worker
        /// thread if one exists and clears the field.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            if (Thread_GM50 != null)
            {
                Thread_GM50.Abort();
                Thread_GM50 = null;
            }
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only blocks the UI thread for 200 ms on each selection change.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the wheel Delta: one notch up (Delta +120) moves the vertical offset 120
        /// units toward the top, and one notch down moves it the same amount toward the bottom.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // Mouse Wheel can be manually scrolled 
            var MouseWheelH_temp = e as MouseWheelEventArgs;
            var ValueH = MouseWheelH_temp.Delta;
            var HRofH = sss.VerticalOffset; // Where we are up 
            sss.ScrollToVerticalOffset(HRofH - ValueH); // scrolls up when we spin the wheel up  
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true also delivers wheel events that inner elements have already marked
            // handled, so MyMouseWheelH still runs over the list.
            sss.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The ms label takes the selected style while this radio button is checked and the
            // normal style when it is unchecked.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// Tag works as a two-state switch: "1" shows the DPI grid and sets the tag to "2", and any
        /// other value hides the grid and sets it to "1". A null Tag throws on Equals.
        /// </summary>
        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Hidden;
                Button_DPISetting.Tag = "1";
            }
        }
    }
}
