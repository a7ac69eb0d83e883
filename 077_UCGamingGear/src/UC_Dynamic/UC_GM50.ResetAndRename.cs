/*
 * Resets the GM50 mouse settings and handles renaming of profiles and macros in this control.
 * Reset_Illumination waits briefly, then on the UI thread resets lighting and the device, deletes
 * a stored settings folder, reloads device and profile data, and rebuilds the profile and macro
 * selectors along with the default button mappings. Profile and macro renames share one flow: a
 * toggle button's Checked handler shows and focuses a text box, GotFocus seeds it from the current
 * selection, and either the Unchecked handler or Return/Tab in PreviewKeyDown writes the name to a
 * per-device file and refreshes the combo box. Macro names live in List_MacroName and are saved as
 * one comma-separated line, while each profile name is the first line of its own file. The
 * remaining handlers turn combo selections into three-byte button data, swap styles and panels,
 * and route mouse wheel scrolling.
 */
using CommonAPI;
using Newtonsoft.Json;
using System;
using System.Media;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Only the first sleep runs on the calling thread. Everything after it is marshalled
        /// through Dispatcher.Invoke, which blocks the caller until the UI work finishes. The order
        /// matters: the device is reset and the stored folder removed before LoadDataFromDevice and
        /// UILoadDataFromProfile run, so the UI is rebuilt from the reset state.
        /// </summary>
        void Reset_Illumination()
        {
            Thread.Sleep(100);
            string temp_ProfileName = "";

            this.Dispatcher.Invoke((Action)(() =>
            {
                // If the macro settings panel is open, it is hidden and the rename panel gets back
                // the z-order saved in Zindex_temp.
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }

                //reset led
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D50");

                //reset hid data
                DataCenter._MainWindow.Device_Mouse_GM50.Set_reset();
                // The folder sits under the root of the system drive, for example C:\ when the
                // system folder is C:\Windows\System32. It is deleted recursively, so stored
                // settings do not survive the reset.
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50"))
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50", true);

                Thread.Sleep(100);

                LoadDataFromDevice();
                UILoadDataFromProfile();

                //set profile
                ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                // Builds three profile entries for i = 1..3. Each name is the first line of
                // GearPath + MouseType + "\" + MouseType + "_Profile" + i. Without that file, the
                // localized resource text plus i is used instead, such as the resource text
                // followed by "2" for the second entry.
                for (int i = 1; i < 4; i++)
                {
                    temp_ProfileName = "";
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i))
                    {
                        using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath +
                            DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i))
                        {
                            temp_ProfileName = reader.ReadLine();
                            reader.Close();
                        }
                    }
                    if (temp_ProfileName != "")
                        ListData.Add(new ComboData { Value = temp_ProfileName });
                    else
                        ListData.Add(new ComboData { Value = (TryFindResource("T_String_Profile_") as string) + i });
                }
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
                // Setting -1 first makes the next assignment always a change, so SelectionChanged
                // is raised even when the device profile equals the previous index. Profile is
                // used as a zero-based index into the three entries.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.Profile;

                // Returns the button editor to the first button, with action selector index 1 and
                // mouse button index 0.
                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                //set macro
                string Text_List = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        Text_List = reader.ReadLine();
                        reader.Close();
                    }

                    // Macro names come from the file's first line split on commas, so "A,,C" gives
                    // three entries with an empty middle one. The array length follows the file;
                    // without the file there are 30 empty names.
                    List_MacroName = Text_List.Split(new char[] { ',' });
                }
                else
                {
                    List_MacroName = new string[30] { "", "", "", "", "", "", "", "", "", "",
                    "", "", "", "", "", "", "", "", "", "",
                    "", "", "", "", "", "", "", "", "", ""
                    };
                }
                ComboBox_MacroStitch.Items.Clear();
                // The macro combo always gets 20 entries numbered 1 to 20 from the resource
                // string, not from List_MacroName.
                for (int i = 0; i < 20; i++)
                {
                    ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + (i + 1));
                }
                ComboBox_MacroStitch.SelectedIndex = 0;
                //set os button data
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0] = 1;

                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1] = 2;

                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2] = 1;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2] = 2;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2] = 3;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2] = 4;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2] = 5;
                DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2] = 9;

                // The _Temp arrays get copies of the three bytes per button, so the working copy
                // starts equal to the reset values.
                for (int i = 0; i < 3; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i];
                }
                DirectoryDetect();

                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Enters profile rename mode. IsEdit = true makes TextBox_Rename_LostFocus keep the
        /// profile box visible. Focus() raises GotFocus, which fills the box with the current
        /// profile name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;

            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            // The macro rename button and macro recording are disabled, so only one rename can be
            // active at a time.
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Enters macro rename mode. IsEdit = false lets LostFocus hide the box. The macro editor
        /// is hidden, and profile rename and recording are disabled while the name is edited.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            GM50_Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;

            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Commits a profile rename. An empty name becomes "Profile_" plus the 1-based index, so
        /// index 1 gives "Profile_2".
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Hidden;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;

            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            TextBox_Rename.Visibility = Visibility.Hidden;

            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1);

            // The index is captured before ItemsSource is set to null, because that resets
            // SelectedIndex to -1. The file path below still reads SelectedIndex + 1 while it is
            // valid, which matches the _Profile1..3 names Reset_Illumination reads.
            int selectIndex = ComboBox_Profile.SelectedIndex;
            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath +
                DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1), FileMode.OpenOrCreate))
            {
                using (StreamWriter reader = new StreamWriter(fs))
                {
                    reader.WriteLine(TextBox_Rename.Text);
                }
            }

            // Detaching and reattaching ItemsSource makes the combo box re-read the changed Value
            // before the saved index is reselected.
            ComboBox_Profile.ItemsSource = null;
            ListData[selectIndex].Value = TextBox_Rename.Text;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = selectIndex;

            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Commits a macro rename. An empty name becomes "Macro_" plus the 1-based index.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");

            GM50_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;

            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;

            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1);

            DirectoryDetect();

            // The same index addresses both the 20-entry combo and List_MacroName. An index of -1,
            // or one past the end of a shorter name array from the file, throws
            // IndexOutOfRangeException.
            int selectIndex = ComboBox_MacroStitch.SelectedIndex;
            string Data = "";

            List_MacroName[selectIndex] = TextBox_RenameMacro.Text;

            // Joins the names with commas, so ["A","","C"] gives "A,,C". This is the format
            // Reset_Illumination splits when it reads the file.
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0)
                    Data = List_MacroName[i];
                else
                    Data = Data + "," + List_MacroName[i];
            }


            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
            {
                using (StreamWriter reader = new StreamWriter(fs))
                {
                    reader.WriteLine(Data);
                }
            }


            // bRename is true only while the combo item is replaced and reselected, so any code
            // that reads the flag during the resulting selection events sees a rename in progress.
            DataCenter._MainWindow.Device_Mouse_GM50.bRename = true;
            ComboBox_MacroStitch.Items[selectIndex] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = selectIndex;
            DataCenter._MainWindow.Device_Mouse_GM50.bRename = false;

            byte[] temp_data = new byte[3];

            // Reads the three bytes of the button chosen by ButtonNumber. A value outside 0 to 5
            // leaves all three at zero and skips the label refresh below.
            switch (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)
            {
                case 0: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2]; break;
                case 1: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2]; break;
                case 2: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2]; break;
                case 3: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2]; break;
                case 4: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2]; break;
                case 5: temp_data[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0]; temp_data[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1]; temp_data[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2]; break;
            }

            // Only when the first byte is 6 or 4 is that button's radio button label rebuilt
            // through ButtonSetting_ChangeButtonString after the rename.
            if (temp_data[0] == 6 || temp_data[0] == 4)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 0)
                    ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 1)
                    ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 2)
                    ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 3)
                    ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 4)
                    ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
                    ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            }
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Checks the macro box first. The profile box is hidden only when IsEdit is false, so a
        /// profile rename stays open when focus leaves the box.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                TextBox_RenameMacro.Visibility = Visibility.Hidden;
            else if (TextBox_Rename.Visibility == Visibility.Visible && !IsEdit)
                TextBox_Rename.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Seeds the visible box with the current name and selects it all, so typing replaces it.
        /// With no macro selected, SelectedValue is null and ToString() throws.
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

        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space and IME-processed keys are swallowed, so keyboard input cannot put spaces or
            // IME-composed text into a name.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;

            // Return or Tab commits the rename and restores the buttons that Checked disabled.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                _Border.Visibility = Visibility.Hidden;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                // Clearing IsChecked on a checked toggle raises its Unchecked handler right away,
                // and that handler hides the text box and saves. The branches below therefore run
                // only while a text box is still visible, which happens when its toggle was not
                // checked.
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;
                // Repeats the save steps of Button_RenameMacro_Unchecked without the button label
                // refresh.
                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;

                    if (TextBox_RenameMacro.Text == "")
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1);

                    DirectoryDetect();

                    int selectIndex = ComboBox_MacroStitch.SelectedIndex;
                    string Data = "";

                    List_MacroName[selectIndex] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0)
                            Data = List_MacroName[i];
                        else
                            Data = Data + "," + List_MacroName[i];
                    }

                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath +
                        DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter reader = new StreamWriter(fs))
                        {
                            reader.WriteLine(Data);
                        }
                    }
                    DataCenter._MainWindow.Device_Mouse_GM50.bRename = true;
                    ComboBox_MacroStitch.Items[selectIndex] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = selectIndex;
                    DataCenter._MainWindow.Device_Mouse_GM50.bRename = false;

                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    if (TextBox_Rename.Text == "")
                        TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1);
                    int selectIndex = ComboBox_Profile.SelectedIndex;
                    DirectoryDetect();
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath +
                        DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1), FileMode.OpenOrCreate))
                    {
                        using (StreamWriter reader = new StreamWriter(fs))
                        {
                            reader.WriteLine(TextBox_Rename.Text);
                        }
                    }
                    ComboBox_Profile.ItemsSource = null;
                    ListData[selectIndex].Value = TextBox_Rename.Text;
                    ComboBox_Profile.ItemsSource = ListData;
                    ComboBox_Profile.SelectedIndex = selectIndex;
                }
                Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] temp_data = new byte[3];
            // Maps indices 0 to 6 to (1,2,x) with x = 1,2,3,4,5,7,8; for example, index 5 gives
            // (1,2,7). Any other index, such as -1 when the selection is cleared, sends (0,0,0) to
            // ModifyButton_Data for the current button.
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 1; break;
                case 1: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 2; break;
                case 2: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 3; break;
                case 3: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 4; break;
                case 4: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 5; break;
                case 5: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 7; break;
                case 6: temp_data[0] = 1; temp_data[1] = 2; temp_data[2] = 8; break;
            }

            ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, temp_data[0], temp_data[1], temp_data[2], true);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sends (3, 12, index) for the current button. A SelectedIndex of -1 makes
            // Convert.ToByte throw an OverflowException.
            ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 3, 12, Convert.ToByte(ComboBox_Multimedia.SelectedIndex), true);
        }

        /// <summary>
        /// On unload, sends the DPI sync command with an empty payload, then stops Thread_GM50 and
        /// nulls the field so a later load sees no thread.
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
            // Blocks the UI thread for 200 ms on every selection change.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Delta is positive when the wheel turns away from the user. One notch of 120 lowers the
        /// offset by 120 and scrolls up.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            var e_C = e as MouseWheelEventArgs;
            double y = e_C.Delta;
            double ds = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(ds - y);
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // handledEventsToo = true lets MyMouseWheelH receive wheel events that an inner
            // element has already marked as handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the "ms" label to its selected style while this radio button is checked.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// Tag works as a two-state flag: "1" means hidden and "2" means shown. Any other value
        /// takes the else branch and is reset to "1". A null Tag throws.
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
