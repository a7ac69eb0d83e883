/*
 * Runs a WPF settings panel for a GM50 mouse. It reads profile, button, sensor and macro data
 * through the device object on DataCenter._MainWindow, fills the controls from that data and from
 * name files in the gear folder, and writes a new profile choice back to the device. The
 * constructor loads the current profile and the saved names. ComboBox_Profile_SelectionChanged
 * repeats the load through LoadDataFromDevice whenever another profile is picked, then refreshes
 * the button snapshot and the UI. Once the control has loaded, a background thread polls device
 * feedback and passes each report to the UI thread, where one report type updates the shown DPI
 * level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// True while either Shift key is held. TextBox_PreviewKeyDown blocks every key while it is
        /// set, so shifted digit keys such as Shift+1 never put a symbol into a numeric box.
        /// </summary>
        bool bPressShift = false;
        int Zindex_temp;
        /// <summary>
        /// Caret rectangle and the text box origin, both filled by ChangeCaretPos to place
        /// Border_Caret.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;
        /// <summary>
        /// Tracks text box focus, so ChangeCaretPos only shows the custom caret for a focused box.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Backing items for ComboBox_Profile, one per profile slot, rebuilt in the constructor.
        /// </summary>
        List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Polling thread that runs Illumination. It is created at most once, because
        /// UserControl_Loaded checks for null and the field is never cleared.
        /// </summary>
        Thread Thread_GM50;
        bool bSelf = false;
        bool bApply = false;
        bool LeftCtrlPress = false;
        bool RightCtrlPress = false;
        bool LeftAltPress = false;
        bool RightAltPress = false;
        bool LeftShiftPress = false;
        bool RightShiftPress = false;
        bool LeftWinPress = false;
        bool RightWinPress = false;
        Thread Thread_Reset;
        bool IsEdit = false;
        /// <summary>
        /// One display name per macro slot. An empty entry makes the constructor show a localized
        /// default name instead. When the names file exists, this array is replaced by the
        /// comma-split first line of that file.
        /// </summary>
        string[] List_MacroName = new string[20] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public UC_GM50()
        {
            InitializeComponent();

            // The slider works in hundreds of DPI, so 1..72 stands for 100..7200, as
            // FeedBack_CurDPIVolume shows by multiplying by 100.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 72;

            // Order matters: Init comes before any read, and Get_Device_Data fills Version and
            // Profile, which the next lines use.
            DataCenter._MainWindow.Device_Mouse_GM50.Init();
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM50.Version;

            // Loads the button mapping of the active profile before the button UI is built from
            // it.
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);

            // Copies the first three entries of each of the six button arrays into their _Temp
            // twins, so both sets start equal for this profile. ComboBox_Profile_SelectionChanged
            // repeats the same copy after each reload.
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

            string Name_Str = "";

            // The names file holds all macro names on its first line, separated by commas.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Macro"))
            {
                using (StreamReader str = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Macro"))
                {
                    Name_Str = str.ReadLine();
                    str.Close();
                }
                List_MacroName = Name_Str.Split(',');
            }

            ComboBox_MacroStitch.Items.Clear();

            // Fills exactly 20 items. A blank name becomes the localized prefix plus a 1-based
            // number, so slot index 2 shows as "<prefix> 3".
            for (int i = 0; i < 20; i++)
            {
                Name_Str = List_MacroName[i];
                if (Name_Str != "")
                {
                    ComboBox_MacroStitch.Items.Add(Name_Str);
                }
                else
                {
                    ComboBox_MacroStitch.Items.Add((this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString());
                }
            }

            // Selecting index 0 guarantees the macro combo never starts empty.
            ComboBox_MacroStitch.SelectedIndex = 0;

            // Clears the binding before ListData is changed. A plain List sends no change notices,
            // so reassigning ItemsSource later is what makes the combo show the new items.
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();

            // Profile name files are numbered 1..3, while profile indices are 0..2, so file
            // Profile1 holds the name of index 0. When a file is missing, Name stays "" and the
            // default "<prefix> i" label is used.
            for (int i = 1; i < 4; i++)
            {
                string Name = "";

                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Profile" + i.ToString()))
                {
                    using (StreamReader str = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + "Profile" + i.ToString()))
                    {
                        Name = str.ReadLine();
                        str.Close();
                    }
                }

                if (Name != "")
                {
                    ListData.Add(new ComboData
                    {
                        Value = Name,
                    });
                }
                else
                {
                    ListData.Add(new ComboData
                    {
                        Value = (this.TryFindResource("T_String_Profile_") as string) + " " + i.ToString(),
                    });
                }
            }

            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            // Device profiles are 0-based, which matches the list order built above.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Profile;
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Sends the DPI-sync LED command as soon as the panel appears.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D50"); //0D50表示為LED_GM50

            if (Thread_GM50 == null)
            {
                // Illumination is started as a background thread, so it will not keep the process
                // alive when the application exits.
                Thread_GM50 = new Thread(Illumination);
                Thread_GM50.IsBackground = true;
                Thread_GM50.Start();
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing empties the main canvas and hides the pop-up. It also sets both type fields
            // to Error, so no device or mouse type stays selected.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        private void FeedBack_CurDPIVolume(int OptionIndex, int CurValue)
        {
            // Shows the slider value in real DPI. For example, slider 16 becomes "1600". Both
            // parameters are ignored.
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }

        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only indices 0..2 are handled, so the -1 that appears while the list is rebound is
            // ignored.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                // Any macro recording in progress is cancelled and its UI hidden before another
                // profile's data replaces the screen.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                // The device is only written to when the chosen profile really differs, which
                // avoids a write when the index is set to the current profile.
                if (DataCenter._MainWindow.Device_Mouse_GM50.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D50"); //0D50表示為LED_GM50
                    DataCenter._MainWindow.Device_Mouse_GM50.Set_Device_Data();
                }

                // Reads fresh data for the now-active profile. This must happen before the
                // snapshot copy below, or the _Temp arrays would hold the previous profile's
                // values.
                LoadDataFromDevice();

                for (int i = 0; i < 3; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i];
                }

                UILoadDataFromProfile();
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);

                // If reloading left none of the six button radios checked, the first one is
                // checked, so a button is always selected for editing.
                if (RatioButton_ButtonSetting0.IsChecked == false && RatioButton_ButtonSetting1.IsChecked == false && RatioButton_ButtonSetting2.IsChecked == false && RatioButton_ButtonSetting3.IsChecked == false && RatioButton_ButtonSetting4.IsChecked == false && RatioButton_ButtonSetting5.IsChecked == false)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                }
            }
        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Shift is latched here and cleared in TextBox_PreviewKeyUp.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }

            // Lets through only top-row digits, numpad digits (also when an IME handles them),
            // Backspace, Delete, Left and Right. Every other key, and any key while Shift is held,
            // is marked handled and never reaches the box.
            if (bPressShift == true || !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any text input that contains a non-digit character, for example text
            // arriving from an input method that the key filter did not catch.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are all swallowed, so text can only get in through the filtered
            // keyboard path.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Swallows right-clicks so the default text box context menu, which offers paste,
            // never opens.
            e.Handled = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Called from the constructor before the name files are read.
        /// </summary>
        private void DirectoryDetect()
        {
            // The folder sits at the root of the system drive, for example "C:\PELRAVEL\PELRAVEL
            // Center\Gaming Gear\GM50". CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50"))
            {
                Directory.CreateDirectory(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM50");
            }
        }

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;

            // Shows the record check box again only if the macro settings canvas was left open
            // when the user switched away.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }

            // A macro action has a different index in each layout: 4 in the DPI short combo on
            // 5-button layouts, and 3 in the main combo otherwise. Only then is the rename button
            // shown. This handler never hides the button.
            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5 && ComboBox_ActionsSelector_DPIShort.SelectedIndex == 4)
            {
                Button_RenameMacro.Visibility = Visibility.Visible;
            }
            else if(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber != 5 && ComboBox_ActionsSelector.SelectedIndex == 3)
            {
                Button_RenameMacro.Visibility= Visibility.Visible;
            }
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            // The sensor tab hides every macro-related element, so none of it stays over the
            // sensor page.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }

        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Gets the caret's rectangle inside the text box. The box's own caret is replaced by
            // Border_Caret, which is placed on Canvas_PopContent.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // An infinite rectangle, such as Rect.Empty, is skipped so the margin is never set to
            // infinity.
            if (Double.IsInfinity(Rect_Caret.X) == false && Double.IsInfinity(Rect_Caret.Y) == false)
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM50.Canvas_PopContent);
                // The caret is 8 units shorter than the text line, and the +4 top offset below
                // centres it, leaving 4 units above and 4 below.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than Collapsed, which keeps the border in layout, and ChangeCaretPos
            // shows it again on the next focused change.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void Illumination()
        {
            // The loop ends when the device reports it is no longer connected. After that the
            // thread exits and is not restarted, because Thread_GM50 stays non-null.
            while (DataCenter._MainWindow.Device_Mouse_GM50.IsDeviceConnect() == true)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.Get_DeviceFeedback();

                // Invoke is synchronous, so the poll loop waits until FeedbackData has run on the
                // UI thread before sleeping. This keeps one report handled at a time.
                this.Dispatcher.Invoke(() =>
                {
                    FeedbackData();
                });

                // A 10 ms pause gives roughly 100 polls per second at most.
                Thread.Sleep(10);
            }
        }

        private void FeedbackData()
        {
            // Only a report with 0xA5 at index 2 and 0x00 at index 3 is treated as a DPI-level
            // report. Index 4 then becomes the new DPILevel, and the DPI UI is refreshed from it.
            if (DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[2] == 0xA5 && DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[3] == 0x00)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.DPILevel = DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[4];
                UILoadDataFromProfile_DPI();
            }
        }

        /// <summary>
        /// The six radios map to path elements out of order (0→_1, 1→_3, 2→_2, 3→_5, 4→_6, 5→_4).
        /// The same map is used in the MouseLeave and Unchecked handlers.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hover style is only applied to an unchecked button, so a checked button keeps
            // the style it was given when checked.
            if(RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        /// <summary>
        /// Restores the default style on leave, but again only when unchecked, so leaving a checked
        /// button does not undo its selection look.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        /// <summary>
        /// Unchecking always resets the path, even while hovered, because the old selection style
        /// must go.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void LoadDataFromDevice()
        {
            // The DPI-sync command with the device code goes out first, and the same command with
            // an empty string is sent after all reads finish. The reads sit between these two
            // calls.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D50"); //0D50表示為LED_GM50

            DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();
            // All three reads use the profile already set on the device object, so Profile must be
            // updated before this method runs.
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

            // The macro list is only built when it is empty, so later profile changes reuse it
            // rather than rebuilding it.
            if (DataCenter._MainWindow.Device_Mouse_GM50.MacroData.Count == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.MacroDataToList();
            }

            // The file suffix is the 0-based Profile number, so profile index 0 reads
            // "_ButtonMacroList0". This differs from the 1-based profile name files.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile))
            {
                using (StreamReader str = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile))
                {
                    string[] ButtonLine = str.ReadLine().Split(',');

                    // Stops one short of the split length, which drops the last piece. A line such
                    // as "1,2,3," splits into four pieces and only the first three are read. Each
                    // value must parse as a byte (0..255), or Convert.ToByte throws.
                    for (int i = 0; i < ButtonLine.Length - 1; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] = Convert.ToByte(ButtonLine[i]);
                    }

                    str.Close();
                }
            }

            // Unlike the button macro list, this length file has no profile suffix, so one file
            // applies to every profile.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroLength"))
            {
                using (StreamReader str = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroLength"))
                {
                    string[] ButtonLine = str.ReadLine().Split(',');

                    // Same rule as above: the final comma-split piece is skipped, and every other
                    // piece must parse as a byte.
                    for (int i = 0; i < ButtonLine.Length - 1; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(ButtonLine[i]);
                    }

                    str.Close();
                }
            }

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }
    }
}
