/*
 * Runs the settings panel for one mouse: it reads the device through Device_Mouse_GM50 on
 * DataCenter._MainWindow and fills the profile, macro and button controls from that data and from
 * small files under GearPath. The constructor calls Init and Get_Device_Data before anything reads
 * Profile or Version. A profile switch goes through ComboBox_Profile_SelectionChanged, which
 * writes the new index to the device, reloads with LoadDataFromDevice and copies the button arrays
 * into their _Temp arrays again. While the panel is loaded, a background thread polls device
 * feedback and updates the DPI display on the UI thread until Button_Close_Click sets a shared
 * volatile flag.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Caret rectangle and TextBox origin are scratch values that ChangeCaretPos overwrites on
        /// every selection change; nothing else reads them.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;
        /// <summary>
        /// Set while either Shift key is down, between TextBox_PreviewKeyDown and
        /// TextBox_PreviewKeyUp, so that shifted keys are blocked.
        /// </summary>
        bool bPressShift = false;
        /// <summary>
        /// Display items for ComboBox_Profile, one per profile in index order, so item 0 is the
        /// name read from the _Profile1 file.
        /// </summary>
        List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Twenty empty defaults, so with no macro-name file every combo entry falls back to the
        /// localized generic name.
        /// </summary>
        string[] List_MacroName = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        int Zindex_temp = 0;

        bool GetTextBoxFocus = false;

        Thread Thread_GM50 = null;
        /// <summary>
        /// Written on the UI thread and read by the polling thread, so it is volatile and the loop
        /// sees a stop request on its next check.
        /// </summary>
        volatile bool bStopPolling = false;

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

        Thread Thread_Reset = null;

        bool IsEdit = false;


        public UC_GM50()
        {
            InitializeComponent();

            // The slider runs from 1 to 72 in steps that FeedBack_CurDPIVolume multiplies by 100,
            // so 72 shows as 7200.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 72;

            // Init and Get_Device_Data must come first, because Version and Profile used on the
            // next lines come from that read.
            DataCenter._MainWindow.Device_Mouse_GM50.Init();
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();
            Label_Version.Text = this.TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM50.Version;
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

            // Built from the button data just read for the current Profile.
            ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);
            // Each _Temp array gets the first three entries of its live array, so they start equal
            // to what the device reported; ComboBox_Profile_SelectionChanged repeats the same copy
            // after a switch.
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
            string str_List_Macro;
            str_List_Macro = "";
            // The file's first line holds the macro names separated by commas and replaces the
            // twenty defaults as a whole.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    str_List_Macro = sr.ReadLine();
                    sr.Close();
                }
                List_MacroName = str_List_Macro.Split(',');
            }
            ComboBox_MacroStitch.Items.Clear();
            // Empty names get the localized prefix plus a 1-based number, so an empty entry at
            // index 2 shows as the prefix followed by 3.
            for (int i = 0; i < 20; i++)
            {
                str_List_Macro = List_MacroName[i];
                if (str_List_Macro != "")
                    ComboBox_MacroStitch.Items.Add(str_List_Macro);
                else
                    ComboBox_MacroStitch.Items.Add(this.TryFindResource("T_String_Macro_") as string + (i + 1).ToString());
            }
            ComboBox_MacroStitch.SelectedIndex = 0;

            // ListData is a plain List with no change notification, so the ItemsSource is detached
            // before the list is cleared and refilled, then attached again so the combo reads the
            // new items.
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();
            // The files are numbered 1 to 3 while combo indexes run 0 to 2. A missing file leaves
            // str empty and gives the default name with the same number.
            for (int i = 1; i < 4; i++)
            {
                string str = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                    {
                        str = sr.ReadLine();
                        sr.Close();
                    }
                }
                if (str != "")
                    ListData.Add(new ComboData { Value = str });
                else
                    ListData.Add(new ComboData { Value = this.TryFindResource("T_String_Profile_") as string + i.ToString() });
            }
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            // This index already equals Profile, so if SelectionChanged fires here the handler
            // skips the device write and only reloads.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Profile;

            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D50");



            // A thread is created only when none is running, so loading the control again does not
            // start a second poller.
            bStopPolling = false;
            // bStopPolling is cleared first, so a thread left over from an earlier close, still
            // sleeping but alive, keeps running instead of exiting.
            if (Thread_GM50 == null || !Thread_GM50.IsAlive)
            {
                Thread_GM50 = new Thread(Illumination);
                Thread_GM50.IsBackground = true;
                Thread_GM50.Start();
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // The polling loop checks this flag once per pass, so it ends after the current
            // feedback read, dispatch and 10 ms sleep.
            bStopPolling = true;
            // The description grid comes back only when its Tag holds the string "1".
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            // DeviceType is set to Error once the canvas is cleared and the pop-up window is
            // collapsed.
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        private void FeedBack_CurDPIVolume(int OptionIndex, int CurValue)
        {
            // Ignores both arguments and shows the slider value times 100; a value of 16 shows
            // "1600".
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }

        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1, which appears while ItemsSource is detached, is ignored, as are values
            // above 2.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                // The device is written only on a real change; selecting the current profile again
                // just reloads.
                if (DataCenter._MainWindow.Device_Mouse_GM50.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D50");
                    DataCenter._MainWindow.Device_Mouse_GM50.Set_Device_Data();
                }
                // Reloads device data and the per-profile files for the new Profile before the UI
                // reads them.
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

                // A profile reload can leave no button selector checked; the first one is checked
                // again so one button's settings always show.
                if (RatioButton_ButtonSetting0.IsChecked == false && RatioButton_ButtonSetting1.IsChecked == false && RatioButton_ButtonSetting2.IsChecked == false && RatioButton_ButtonSetting3.IsChecked == false && RatioButton_ButtonSetting4.IsChecked == false && RatioButton_ButtonSetting5.IsChecked == false)
                    RatioButton_ButtonSetting0.IsChecked = true;
            }
        }

        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            // With Shift held, every key is blocked. Otherwise a key passes only if its code lies
            // in one of the two numeric ranges (the IME key is also tested against the second
            // range) or it is Back, Delete, Left or Right.
            if (bPressShift == true || ((int)e.Key < 34 || (int)e.Key > 43) && ((int)e.Key < 74 || (int)e.Key > 83) && ((int)e.ImeProcessedKey < 74 || (int)e.ImeProcessedKey > 83) && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)
                e.Handled = true;
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocking paste, copy and cut keeps text from entering by a path that the key filter
            // does not check.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the right-button release as handled so it goes no further in the TextBox.
            e.Handled = true;
        }

        private void TextBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        private void DirectoryDetect()
        {
            // The folder sits under the root of the system drive, so with Windows on C: it becomes
            // C:\PELRAVEL\PELRAVEL Center\Gaming Gear\GM50.
            string DocumentDir = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM50";
            // CreateDirectory also creates any missing parent folders in the path.
            if (!Directory.Exists(DocumentDir))
                Directory.CreateDirectory(DocumentDir);
        }

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;

            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;

            // The rename button is shown when the active action selector is at index 4 of the DPI
            // short-press list for ButtonNumber 5, or at index 3 of the general list for other
            // buttons. It is not hidden here; RadioButton_Sensor_Checked hides it.
            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5 && ComboBox_ActionsSelector_DPIShort.SelectedIndex == 4)
                Button_RenameMacro.Visibility = Visibility.Visible;
            else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber != 5 && ComboBox_ActionsSelector.SelectedIndex == 3)
                Button_RenameMacro.Visibility = Visibility.Visible;
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;

            // The macro editor and rename button are collapsed because they belong to the button
            // page only.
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
            // GetRectFromCharacterIndex gives infinite coordinates when no layout is available,
            // and that case is skipped so the caret border is not moved off the canvas.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The drawn caret appears only while a TextBox has focus; TextBox_LostFocus hides
                // it again.
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                // The TextBox origin is converted into Canvas_PopContent coordinates, so the
                // border's margin can be the origin plus the caret offset.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM50.Canvas_PopContent);

                // The bar is 8 shorter than the line and moved down by 4, which centres it: a
                // caret rect of height 24 at (10,0) in a TextBox at (100,50) gives height 16 and
                // margin (110,54).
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
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs on the background thread until stopped or until IsDeviceConnect returns false. A
        /// disconnect ends the loop, and UserControl_Loaded must run again to restart it.
        /// </summary>
        private void Illumination()
        {
            while (!bStopPolling && DataCenter._MainWindow.Device_Mouse_GM50.IsDeviceConnect() == true)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.Get_DeviceFeedback();
                // Invoke is synchronous, so FeedbackData finishes reading the buffer on the UI
                // thread before the next Get_DeviceFeedback on this thread refills it.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    FeedbackData();
                }));

                Thread.Sleep(10);
            }
        }

        private void FeedbackData()
        {
            // Only feedback whose bytes 2 and 3 match these values is used; then byte 4 becomes
            // DPILevel and the DPI part of the UI is redrawn. All other feedback is ignored.
            if (DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[2] == 0xa5 && DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[3] == 0x00)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.DPILevel = DataCenter._MainWindow.Device_Mouse_GM50.FeedbackData[4];
                UILoadDataFromProfile_DPI();
            }
        }

        /// <summary>
        /// Each selector maps to its own mouse-path shape, not one with the same number: 0→_1,
        /// 1→_3, 2→_2, 3→_5, 4→_6, 5→_4. The MouseLeave and Unchecked handlers below use the same
        /// mapping.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover styling applies only to unchecked selectors, so the style of a checked button
            // is never replaced by the hover style.
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            // The default style returns only if the selector is still unchecked, so a button
            // checked while hovered keeps its style.
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        /// <summary>
        /// Unchecking always resets the shape to the default style, whatever the pointer is doing.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void LoadDataFromDevice()
        {
            // The same sync call runs with an empty argument at the end, so the reads below are
            // enclosed between the two calls.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D50");
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Device_Data();
            // Each read uses the Profile that was just updated, so the caller must set Profile
            // before calling.
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            // Macro data is turned into the list only while the list is empty, so later reloads
            // keep the existing entries.
            if (DataCenter._MainWindow.Device_Mouse_GM50.MacroData.Count == 0)
                DataCenter._MainWindow.Device_Mouse_GM50.MacroDataToList();

            // One button-macro file per profile, named with Profile as the suffix, so profile 0
            // reads _ButtonMacroList0.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString()))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString()))
                {
                    string str_Bottom = sr.ReadLine();
                    string[] buf_Bottom = str_Bottom.Split(',');
                    // The last field is always skipped, which fits a line that ends with a comma:
                    // "3,0,5," splits into four fields and fills entries 0 to 2. A field that is
                    // not a number from 0 to 255 makes Convert.ToByte throw.
                    for (int i = 0; i < buf_Bottom.Length - 1; i++)
                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] = Convert.ToByte(buf_Bottom[i]);
                    sr.Close();
                }
            }

            // Unlike the button-macro file, the macro-length file has no profile suffix, so all
            // three profiles read the same lengths.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                {
                    string str_Bottom = sr.ReadLine();
                    string[] buf_Bottom = str_Bottom.Split(',');
                    for (int i = 0; i < buf_Bottom.Length - 1; i++)
                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(buf_Bottom[i]);
                    sr.Close();
                }
            }

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }
    }
}
