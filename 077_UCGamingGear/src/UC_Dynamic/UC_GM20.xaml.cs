/*
 * Drives a WPF settings panel for one mouse. It reads the mouse's state through the device object
 * on DataCenter._MainWindow, lets the user edit button bindings, sensor settings and stored
 * macros, and writes the results back. Button edits collect in Button_Data_Temp and reach
 * Button_Data and the device only after CheckButtonL confirms that some button still gives a plain
 * left click. The apply and reset actions disable the canvas and start a short thread that sleeps
 * 100 ms and then does the device work on the UI thread through the Dispatcher. A background
 * thread started on Loaded polls device feedback every 10 ms, so profile or DPI changes made on
 * the mouse itself appear in the panel. Macro steps live in two shared HookHandle lists, one of
 * list-view items and one flat list of four strings per step, which the editor, a low-level
 * keyboard hook and the byte encoder all read and rewrite.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

/// <summary>
/// UC_GM20.xaml 的互動邏輯
/// </summary>
namespace UC_Dynamic
{
    public partial class UC_GM20 : UserControl
    {
        /* 裝置功能選項 */
        bool bPressShift = false;
        /// <summary>
        /// The feedback polling thread. It is created once in UserControl_Loaded and set back to
        /// null when UserControl_Unloaded aborts it, so a later Loaded starts a fresh one.
        /// </summary>
        Thread Thread_GM20 = null;
        /// <summary>
        /// Holds the most recent apply or reset worker. Each click replaces the reference without
        /// waiting for the previous worker, and each worker only sleeps and queues work onto the UI
        /// thread.
        /// </summary>
        Thread Thread_Reset = null;
        /// <summary>
        /// Item type bound to ComboBox_Profile through DisplayMemberPath "Value". Value is a plain
        /// auto-property with no change notification, so the rename handlers detach and reattach
        /// ItemsSource to make the combo box show new text.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        };
        /// <summary>
        /// Holds five entries whose positions 0 to 4 match the profile files _Profile1 to _Profile5
        /// and the 0-based profile index used by the device object.
        /// </summary>
        List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Twenty macro slot names, indexed the same way as ComboBox_MacroStitch. An empty entry
        /// means the label falls back to the localized macro prefix plus the slot number, for
        /// example slot 4 becomes prefix plus "5".
        /// </summary>
        string[] List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Saves the z-index of StackPanel_Rename when the macro editor opens and pushes that panel
        /// to -1. Button_Back_Click and Reset_Illumination put the saved value back.
        /// </summary>
        int Zindex_temp = 0;

        /// <summary>
        /// True only while a profile rename is in progress; the macro rename sets it false.
        /// TextBox_Rename_LostFocus hides TextBox_Rename only when this is false, so losing focus
        /// during a profile rename keeps the box visible.
        /// </summary>
        bool IsEdit = false;
        /// <summary>
        /// Tracks whether one of the rename text boxes has focus. ChangeCaretPos shows the custom
        /// caret border only while this is true.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Caret rectangle inside the focused text box. It is added to Point_Caret, the text box
        /// origin in canvas coordinates, to place Border_Caret.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;

        /// <summary>
        /// Initializes the device object, reads its profile data and firmware version, then fills
        /// the version label, macro slot combo and profile combo. It ends by copying the committed
        /// button bytes into the edit buffer. Selecting the device's profile in the combo box
        /// raises ComboBox_Profile_SelectionChanged, which reloads device data for profile indices
        /// 0 to 2.
        /// </summary>
        public UC_GM20()
        {
            InitializeComponent();
            // The sliders hold DPI in hundreds. A range of 1 to 240 corresponds to 100 to 24000 in
            // the DPI text boxes, which always show the slider value times 100.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 240;
            Slider_DPI_X._slider.Minimum = 1;
            Slider_DPI_X._slider.Maximum = 240;
            Slider_DPI_Y._slider.Minimum = 1;
            Slider_DPI_Y._slider.Maximum = 240;
            // The device is set up and queried here, before any control that reads its fields is
            // filled in the rest of the constructor.
            DataCenter._MainWindow.Device_Mouse_GM20.Init();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Profile_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Read_FW_Version();
            // TryFindResource returns null for a missing key, and `as string` keeps that null.
            // String concatenation treats null as empty, so a missing resource leaves only the
            // version text on the label.
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM20.Version;
            
            //載入MacroName列表
            DirectoryDetect();

            // Scratch string that is reused three times: first for the macro names line, then for
            // each slot label, then for each profile name.
            string ParameterColumn = "";
            // The names file path is GearPath + MouseType + "\" + MouseType + "_Macro"; for a
            // MouseType of X that is "X\X_Macro" under GearPath. Only the first line is read.
            // Without the file, List_MacroName keeps its twenty empty defaults.
            if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (System.IO.StreamReader Loadfile = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    ParameterColumn = Loadfile.ReadLine();
                    Loadfile.Close();
                }
                // Split replaces the whole array. The loop below reads indices 0 through 19, so
                // the stored line must split into at least twenty fields.
                List_MacroName = ParameterColumn.Split(',');
            }

            //MacroName ComboBox
            ComboBox_MacroStitch.Items.Clear();
            // Adds one combo item per slot, so combo index equals slot index.
            // ComboBox_MacroStitch_SelectionChanged, ButtonFunction_MacroTemp and the macro label
            // code all depend on that.
            for (int i = 0; i < 20; i++)
            {
                ParameterColumn = List_MacroName[i];
                if (ParameterColumn != "")
                    ComboBox_MacroStitch.Items.Add(ParameterColumn);
                else
                    ComboBox_MacroStitch.Items.Add((string)this.TryFindResource("T_String_Macro_") + (i + 1).ToString());
            }
            // Selecting slot 0 raises ComboBox_MacroStitch_SelectionChanged, which loads the
            // start-index pair for slot 0 into the device object before any macro is read or
            // encoded.
            ComboBox_MacroStitch.SelectedIndex = 0;

            //載入ProfileName
            ComboBox_Profile.ItemsSource = null;
            // Profiles are numbered 1 to 5 in file names but 0 to 4 in ListData. ParameterColumn
            // is reset to "" at the top of each pass, so a missing file yields the default label
            // rather than the previous profile's name.
            ListData.Clear();
            for (int j = 1; j < 6; j++)
            {
                // Reset for each profile so that a missing file gives the default label instead of
                // carrying the previous profile's name forward.
                ParameterColumn = "";
                if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + j.ToString()))
                {
                    using (System.IO.StreamReader Loadfile = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + j.ToString()))
                    {
                        ParameterColumn = Loadfile.ReadLine();
                        Loadfile.Close();
                    }
                }
                
                // A stored name is shown as read. Otherwise the label is the localized profile
                // prefix plus j, for example prefix plus "3" for the third file.
                if (ParameterColumn != "")
                    ListData.Add(new ComboData { Value = ParameterColumn });
                else
                    ListData.Add(new ComboData { Value = (string)this.TryFindResource("T_String_Profile_") + j.ToString() });
            }

            //綁數據
            ComboBox_Profile.ItemsSource = ListData;
            // The combo box shows each ComboData's Value text. Because Value does not notify,
            // later renames must reset ItemsSource before the new text appears.
            ComboBox_Profile.DisplayMemberPath = "Value";
            // Setting the index to the device's current profile raises
            // ComboBox_Profile_SelectionChanged. For indices 0 to 2 it reloads button, DPI and
            // independent-DPI data and refreshes every control.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.Profile;

            // Checking these raises their Checked events, so the panel starts on the Buttons tab
            // with button 0 selected.
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
            // The edit buffer starts identical to the committed bytes. Every copy in this control
            // moves exactly 118 bytes, which covers the seven button records between index 8 and
            // 35.
            for (int i = 0; i < 118; i++)
                DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i];
        }

        /// <summary>
        /// Sends the lighting-sync command with its fixed argument, then starts the polling thread.
        /// The null check stops a second thread when Loaded fires again, which WPF does each time
        /// the control re-enters the visual tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            if (Thread_GM20 == null)
            {
                Thread_GM20 = new Thread(Illumination);
                // A background thread does not keep the process alive once the foreground threads
                // exit.
                Thread_GM20.IsBackground = true;
                Thread_GM20.Start();
            }
        }

        /* 設定控制項 */
        #region 視窗關閉
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // When the main window's description grid carries Tag "1", it is shown again before
            // this panel is removed.
            if(DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            // Clearing Canvas_Main removes this control from the tree, which raises Unloaded and
            // stops the polling thread. The device type is then set to Error.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility= Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }
        #endregion
        #region MacroName ProfileName ChoosProfile

        /// <summary>
        /// Returns early for -1, which occurs while ItemsSource is briefly null during a rename or
        /// reset, and for indices above 2. Reset, for example, sets -1 and then 0: the first pass
        /// returns at once and the second pass reloads.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex < 0 ||
                ComboBox_Profile.SelectedIndex > 2)
                return;

            // If no button radio is checked, button 0 is checked so that ButtonNumber always
            // refers to a visible button.
            if (RatioButton_ButtonSetting0.IsChecked == false &&
                RatioButton_ButtonSetting1.IsChecked == false &&
                RatioButton_ButtonSetting2.IsChecked == false &&
                RatioButton_ButtonSetting3.IsChecked == false &&
                RatioButton_ButtonSetting4.IsChecked == false &&
                RatioButton_ButtonSetting5.IsChecked == false &&
                RatioButton_ButtonSetting6.IsChecked == false)
                RatioButton_ButtonSetting0.IsChecked = true;

            // Leaving a profile also closes the macro editor and the record checkbox, so no
            // half-edited macro stays on screen for the new profile.
            CheckBox_MacroRecord.IsChecked = false;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            // Setting button 0 false and then true raises Unchecked and Checked even when it was
            // already selected. This reruns the per-button Checked logic for the new profile.
            RatioButton_ButtonSetting0.IsChecked = false;
            RatioButton_ButtonSetting0.IsChecked = true;

            // The 0-based combo index becomes the device's Profile byte. The device is told to
            // switch, after the pre-sync lighting call, only when the value actually differs.
            if (DataCenter._MainWindow.Device_Mouse_GM20.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D20");
                DataCenter._MainWindow.Device_Mouse_GM20.Set_Profile(DataCenter._MainWindow.Device_Mouse_GM20.Profile);
            }

            // The copy into Button_Data_Temp must follow LoadDataFromDevice. Otherwise the edit
            // buffer would still hold the previous profile's buttons while the labels showed the
            // new ones.
            LoadDataFromDevice();
            for (int i = 0; i < 118; i++)
                DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i];
            UILoadDataFromProfile();
            ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber);
        }

        /// <summary>
        /// Allows only the top-row digits, numpad digits (including keys already processed by an
        /// IME), Backspace, Delete, Left and Right. With Shift held, everything is blocked: for
        /// Shift+5, the Shift press sets bPressShift and the 5 is then marked handled.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift itself is not on the allowed list, so pressing it is also marked handled while
            // it sets the flag.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)//判斷是否按著shift
                bPressShift = true;
            if (bPressShift == true || !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9)
                || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Blocks paste, copy and cut so the clipboard cannot slip non-digit text past the key
        /// filter.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        /// <summary>
        /// Swallowing the right-button release keeps the text box's context menu closed, since that
        /// menu offers the same clipboard commands.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clears the Shift flag, so digits are accepted again once Shift is released.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)//判斷是否按著shift
                bPressShift = false;
        }

        /// <summary>
        /// Builds a fixed folder path under the root of the drive that holds the system folder. If
        /// that folder is on C:, the root is "C:\". Directory.CreateDirectory also creates any
        /// missing parent folders. It is called before each file write in this control.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!System.IO.Directory.Exists((string)(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM20")))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20");
        }
        #endregion
        #region SubSketch

        /// <summary>
        /// Shows the button canvas and its Apply button, and hides the sensor and macro Apply
        /// buttons. The record checkbox comes back only if the macro editor is still open, and the
        /// rename-macro button only when the current action is Macro (selector index 5).
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_ActionsSelector.SelectedIndex == 5)
                Button_RenameMacro.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Switching to sensors also closes the macro editor and hides the rename-macro button, so
        /// no macro editing state stays visible on the sensor tab.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Leaving the Buttons tab hides the record checkbox, since recording only makes sense next
        /// to the macro editor.
        /// </summary>
        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Raised on text box selection changes. It repositions the custom caret border so it
        /// follows the real caret.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Positions the custom caret over the pop-up canvas of the panel held in DataCenter. It
        /// uses the caret rectangle inside the text box and the text box origin on that canvas. For
        /// example, a box at (100, 50) with a caret rectangle at X 30, Y 2 and height 28 gives a
        /// border 20 high at margin left 130, top 56.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // Infinite coordinates mean the text box could not give a caret rectangle, so the
            // border keeps its previous place instead of getting an unusable margin.
            if (!(Double.IsInfinity(Rect_Caret.X)) && !(Double.IsInfinity(Rect_Caret.Y)))
            {
                if ((GetTextBoxFocus == true) && (Border_Caret.Visibility != Visibility.Visible))
                    Border_Caret.Visibility = Visibility.Visible;
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(), DataCenter._GM20.Canvas_PopContent);
                // 游标设置
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(
                    Point_Caret.X + Rect_Caret.X,
                    Point_Caret.Y + Rect_Caret.Y + 4,
                    0, 0);
            }

        }
        /// <summary>
        /// Focus arriving lets ChangeCaretPos show the custom caret again.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The custom caret is hidden as soon as focus leaves, even though the text box keeps
            // its caret position.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Runs on the polling thread until the device reports itself disconnected. Each pass reads
        /// device feedback, then uses Invoke to run FeedbackData on the UI thread, waits for it,
        /// and sleeps 10 ms. Because Invoke is synchronous, a busy UI thread delays the next poll
        /// instead of letting calls pile up.
        /// </summary>
        private void Illumination()//內建燈效
        {
            while (DataCenter._MainWindow.Device_Mouse_GM20.IsDeviceConnect())
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Get_DeviceFeedback();
                this.Dispatcher.Invoke(new Action ( () =>
                {
                    FeedbackData();
                }));
                Thread.Sleep(10);
            }
        }
        #endregion
        #region MainSketch
        /// <summary>
        /// Reacts only when feedback byte 0 is 8. Byte 1 equal to 1 puts byte 2 into the profile
        /// combo, whose SelectionChanged handler then reloads the whole profile. Byte 1 equal to 2
        /// reloads and redraws only the DPI controls. Any other feedback does nothing.
        /// </summary>
        private void FeedbackData()//更新Profile
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[0] == 8 && DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[1] == 1)
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[2];
            else if (DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[0] == 8 && DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[1] == 2)
            {
                LoadDataFromDevice_DPI();
                UILoadDataFromProfile_DPI();
            }
        }

        /// <summary>
        /// On hover, each button radio N highlights its mouse-image path _N+1 with the pressed
        /// style, but only while that radio is not selected. A selected button already carries the
        /// style.
        /// </summary>
        private void RatioButton_ButtonSetting0_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting5_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RatioButton_ButtonSetting6_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
                _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        /// <summary>
        /// On leaving, the default style comes back only for unselected buttons, so the selected
        /// button keeps its highlight.
        /// </summary>
        private void RatioButton_ButtonSetting0_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting5_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting6_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
                _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        /// <summary>
        /// Unchecking always restores the default path style. RatioButton_ButtonSetting_Checked
        /// then applies the pressed style to the newly selected button.
        /// </summary>
        private void RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting6_Unchecked(object sender, RoutedEventArgs e)
        {
            _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }
        #endregion
        #region Button_Function

        //讀取
        private void LoadDataFromDevice()
        {
            // Brackets the reads with the lighting-sync command, first with its fixed argument and
            // then with an empty one. Between them it reads profile, button and DPI data from the
            // device, then loads the independent-DPI flags from disk.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Profile_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Button_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_DPI_Data();

            // Fills a 5 by 5 grid indexed [profile, DPI level] from files named MouseType +
            // "_Independent_" + profile + "_" + level; profile 1, level 3 reads
            // "_Independent_1_3". A missing file leaves the cell unchanged. An empty cell becomes
            // "False" so the later comparison against "True" has a definite value.
            for (int j = 0; j < 5; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + j.ToString() + "_" + i.ToString()))
                    {
                        using (System.IO.StreamReader Loadfile = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + j.ToString() + "_" + i.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] = Loadfile.ReadLine();
                            Loadfile.Close();
                        }
                    }
                    if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] == "")
                        DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] = "False";
                }
            }
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        //讀取
        private void LoadDataFromDevice_DPI()
        {
            // A lighter version of LoadDataFromDevice. It reads only the DPI data and the flag
            // files, for callers that changed only the DPI level or got DPI feedback from the
            // mouse.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            DataCenter._MainWindow.Device_Mouse_GM20.Get_DPI_Data();

            for (int j = 0; j < 5; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + j.ToString() + "_" + i.ToString()))
                    {
                        using (System.IO.StreamReader Loadfile = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + j.ToString() + "_" + i.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] = Loadfile.ReadLine();
                            Loadfile.Close();
                        }
                    }
                    if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] == "")
                        DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[j, i] = "False";
                }
            }
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        private void UILoadDataFromProfile_DPI()//DPI設定
        {
            // DPILevel 0 to 4 picks DPI_1 to DPI_5. Element 0 of the pair feeds both the All and X
            // sliders, and element 1 feeds Y. For level 1 with DPI_2 = {1600, 800}, the sliders
            // become 16, 16 and 8 and the texts "1600", "1600" and "800". A level outside 0 to 4
            // leaves the sliders as they were.
            switch (DataCenter._MainWindow.Device_Mouse_GM20.DPILevel)
            {
                case 0:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[1] / 100;
                    break;
                case 1:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[1] / 100;
                    break;
                case 2:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[1] / 100;
                    break;
                case 3:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[1] / 100;
                    break;
                case 4:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[1] / 100;
                    break;
            }

            // This raises ComboBox_DPISwitch_SelectionChanged only when the index changes. That
            // handler writes the level to the device and calls back into this method, where the
            // index then matches and no further event fires.
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.DPILevel;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();
            Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();

            // The flag cell is looked up by the current profile and level, and only the exact
            // string "True" switches to separate X/Y sliders. Setting IsChecked raises the
            // checkbox handlers, which write IsChecked.ToString() back into the same cell, so
            // "True" and "False" stay the only stored values.
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] == "True")
            {
                CheckBox_IndependentDPI.IsChecked = true;
                DPIAll.Visibility = Visibility.Collapsed;
                DPIXY.Visibility = Visibility.Visible;
            }
            else
            {
                CheckBox_IndependentDPI.IsChecked = false;
                DPIAll.Visibility = Visibility.Visible;
                DPIXY.Visibility = Visibility.Collapsed;
            }
            // DPI_X and DPI_Y are set from slider values here, which are in hundreds.
            // Sensor_Illumination sets them later from the full text box values.
            DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_X._slider.Value);
            DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_Y._slider.Value);
        }

        /// <summary>
        /// Redraws the seven button labels from the committed bytes, maps the lift distance and
        /// polling rate back to their combo indices, and finishes with the DPI controls. A stored
        /// value missing from a switch leaves that combo box on its previous choice.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);

            // Stored values 7, 16 and 31 map to combo indices 0, 1 and 2.
            // ComboBox_LiftDistanceSwitch_SelectionChanged applies the reverse mapping, so setting
            // the index here writes the same value straight back.
            switch (DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance)
            {
                case 7://低
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 0;
                    break;
                case 16://中
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 1;
                    break;
                case 31://高
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 2;
                    break;
            }

            // The order is reversed: stored 8 maps to index 0, 4 to 1, 2 to 2 and 1 to 3. Index 0
            // is the one that sends the action ending in "_125" on sensor apply, and index 3 sends
            // the one ending in "_1000".
            switch (DataCenter._MainWindow.Device_Mouse_GM20.PollingRate)
            {
                case 1:
                    ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    break;
                case 2:
                    ComboBox_PollingRateSwitch.SelectedIndex = 2;
                    break;
                case 4:
                    ComboBox_PollingRateSwitch.SelectedIndex = 1;
                    break;
                case 8:
                    ComboBox_PollingRateSwitch.SelectedIndex = 0;
                    break;
            }

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Changing the mouse-button choice immediately rewrites the current button's record in the
        /// edit buffer. Nothing reaches the device until Apply.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_MouseButtons();
        }

        /// <summary>
        /// Reads the committed action code at 8 + 4 × ButtonNumber (button 2 uses index 16) and
        /// selects the matching action and sub-option. The sub-option order follows
        /// ButtonFunction_MouseButtons, so code 5 maps to sub-index 3 and code 4 to sub-index 4.
        /// Changing ComboBox_ActionsSelector raises its handler, which writes the same code back
        /// into Button_Data_Temp.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // Codes 1 to 5, 11 and 12 are plain mouse functions and select action index 1 plus the
            // sub-option with the same meaning.
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 1)//開啟滑鼠鍵   左鍵
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 2)//開啟滑鼠鍵   右鍵
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 3)//開啟滑鼠鍵   滾輪
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 4)//開啟滑鼠鍵   向後鍵
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 5)//開啟滑鼠鍵   向前鍵
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 11)//開啟滑鼠鍵   上滾
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 12)//開啟滑鼠鍵   下滾
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 8)//循環設置DPI+
            {
                // Code 8 selects the DPI-cycle action. Code 13 (0x0D) selects the profile-cycle
                // action, the same value ButtonFunction_ProfileTemp writes.
                ComboBox_ActionsSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 13)//循環設Profile+
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 0 && DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 0)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 26 && DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber] == 0x04)//循環Led樣式+
            {
                // The LED-style action is recognized only by the pair 26 (0x1A), 0x04, matching
                // what ButtonFunction_LEDStyleTemp writes.
                ComboBox_ActionsSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber] == 0x11)//Macro
            {
                // The macro slot is selected before the action index, so that when the action
                // handler runs ButtonFunction_MacroTemp it reads the right slot and the start
                // index for that slot is already loaded.
                ComboBox_MacroStitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber];
                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Before switching buttons, CheckButtonL validates the edit buffer and on success copies
        /// it into Button_Data. On success the new button is highlighted, ButtonNumber is updated,
        /// the macro editor is closed and the action controls are loaded for that button.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL() == true)
            {
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 5;
                }
                else if (RatioButton_ButtonSetting6.IsChecked == true)
                {
                    _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 6;
                }
                // ButtonNumber is what every ButtonFunction_* writer and
                // ButtonUILoadDataFromProfile use to find the button's record, so it has to change
                // before the controls are reloaded.
                DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroSettingBorder.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber);
            }
            else//判斷是否符合發生設定左鍵為普通按鍵
            {
                // On a failed check, the radio for the previous ButtonNumber is checked again.
                // This re-enters this handler, and by then CheckButtonL has already put
                // Button_Data back into Button_Data_Temp, so the nested call validates the
                // restored buffer.
                if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _4.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _5.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _6.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 6)
                {
                    RatioButton_ButtonSetting6.IsChecked = true;
                    _7.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 6;
                }
                DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Hides the mouse-button and macro sub-panels, then shows the one the new action needs and
        /// writes the action into the current button's record. The index mapping is: 0 default, 1
        /// mouse button, 2 profile cycle, 3 DPI cycle, 4 LED style, 5 macro, 6 disabled. Index -1
        /// writes nothing.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    ButtonFunction_DefaultTemp();
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_MouseButtons();
                    break;
                case 2:
                    ButtonFunction_ProfileTemp();
                    break;
                case 3:
                    ButtonFunction_DPITemp();
                    break;
                case 4:
                    ButtonFunction_LEDStyleTemp();
                    break;
                case 5:
                    Button_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_Macro.Visibility = Visibility.Visible;
                    // The slot combo is -1 right after its items are cleared. Falling back to slot
                    // 0 keeps ButtonFunction_MacroTemp from calling Convert.ToByte(-1), which
                    // throws OverflowException.
                    if (ComboBox_MacroStitch.SelectedIndex == -1)
                        ComboBox_MacroStitch.SelectedIndex = 0;
                    ButtonFunction_MacroTemp();
                    break;
                case 6:
                    ButtonFunction_DisableTemp();
                    break;
            }
        }

        /// <summary>
        /// Writes each button's default function at 8 + 4 × ButtonNumber, with the second byte 0
        /// except for button 6. Button 3, for example, gets code 5 at index 20; button 6 gets the
        /// LED-style pair 0x1A, 0x04 at 32 and 33.
        /// </summary>
        public void ButtonFunction_DefaultTemp()//Default
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9] = 0x00;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[12] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[13] = 0x00;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[16] = 0x03;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[17] = 0x00;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[20] = 0x05;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[21] = 0x00;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[24] = 0x04;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[25] = 0x00;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[28] = 0x08;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[29] = 0x00;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[32] = 0x1A;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[33] = 0x04;
                    break;
            }
        }

        /// <summary>
        /// Maps the sub-option to a code: 0 to 1, 1 to 2, 2 to 3, 3 to 5, 4 to 4, 5 to 11 and 6 to
        /// 12, with a second byte of 0. With no sub-option selected (-1), the array stays all zeros
        /// and the button record gets 0, 0, the same bytes as Disable.
        /// </summary>
        private void ButtonFunction_MouseButtons()
        {
            byte[] Abyte = new byte[0x02];
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    Abyte[0] = 1;
                    Abyte[1] = 0;
                    break;
                case 1:
                    Abyte[0] = 2;
                    Abyte[1] = 0;
                    break;
                case 2:
                    Abyte[0] = 3;
                    Abyte[1] = 0;
                    break;
                case 3:
                    Abyte[0] = 5;
                    Abyte[1] = 0;
                    break;
                case 4:
                    Abyte[0] = 4;
                    Abyte[1] = 0;
                    break;
                case 5:
                    Abyte[0] = 11;//滾輪上滾0x0B
                    Abyte[1] = 0;
                    break;
                case 6:
                    Abyte[0] = 12;//滾輪下滾0x0C
                    Abyte[1] = 0;
                    break;
            }
            // The button record starts at 8 + 4 × ButtonNumber. Button 1, for example, uses
            // indices 12 and 13.
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = Abyte[0];
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = Abyte[1];
        }

        /// <summary>
        /// Profile-cycle binding: 0x0D followed by 0 in the current button's record, the code
        /// ButtonUILoadDataFromProfile maps back to action index 2.
        /// </summary>
        private void ButtonFunction_ProfileTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x0D;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
        }

        /// <summary>
        /// DPI-cycle binding: 0x08 followed by 0, mapped back to action index 3 on reload.
        /// </summary>
        private void ButtonFunction_DPITemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x08;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
        }
        
        /// <summary>
        /// LED-style binding: 0x1A followed by 0x04. Reading back needs both bytes to match.
        /// </summary>
        private void ButtonFunction_LEDStyleTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x1A;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x04;
        }

        /// <summary>
        /// Macro binding: 0x11, then the slot index from ComboBox_MacroStitch, then 0x01 in the
        /// record's third byte. Only this writer touches the third byte; the others leave it as it
        /// was.
        /// </summary>
        private void ButtonFunction_MacroTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x11;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = Convert.ToByte(ComboBox_MacroStitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[10 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x01;
        }

        /// <summary>
        /// Disabled binding: 0, 0. This counts as a non-left-click button in CheckButtonL.
        /// </summary>
        private void ButtonFunction_DisableTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
        }

        /// <summary>
        /// 更新button名稱顯示
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            string tiemp = "";
            switch (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber])
            {
                case 1:
                    tiemp = this.TryFindResource("T_String_ButtonL") as string;
                    break;
                case 2:
                    tiemp = this.TryFindResource("T_String_ButtonR") as string;
                    break;
                case 3:
                    tiemp = this.TryFindResource("T_String_ButtonM") as string;
                    break;
                case 5:
                    tiemp = this.TryFindResource("T_String_Forward") as string;
                    break;
                case 4:
                    tiemp = this.TryFindResource("T_String_Backward") as string;
                    break;
                case 8:
                    tiemp = this.TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0x0B:
                    tiemp = this.TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0x0C:
                    tiemp = this.TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0x0D:
                    tiemp = this.TryFindResource("T_String_CycleProfileSwitchPlus") as string;
                    break;
                case 0x1A:
                    tiemp = this.TryFindResource("T_String_LEDStylePlus") as string;
                    break;
                case 0x11:
                    if (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber]] != "")//MacroStitch
                        tiemp = (string)this.TryFindResource("T_String_Macro_") + List_MacroName[DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber]];
                    else
                        tiemp = (string)this.TryFindResource("T_String_Macro_") + (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber] + 1).ToString();
                    break;
                case 0:
                    tiemp = this.TryFindResource("T_String_Disable") as string;
                    break;
                case 6:
                case 7:
                case 9:
                case 0xA:
                case 0xE:
                case 0xF:
                case 0x10:
                    break;
            }
            // Codes listed with no label, and any other unlisted code, end here with tiemp still
            // "", so the radio shows only the button number and the separator.
            button.Content = (this.TryFindResource("T_String_Button_") as string) + (ButtonNumber + 1).ToString() + " / " + tiemp;
        }

        /// <summary>
        /// Relabels all seven buttons from the committed Button_Data, so the labels show what the
        /// device was sent rather than pending edits.
        /// </summary>
        private void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
        }
        #endregion
        #region DPI Function
        /// <summary>
        /// Counts the buttons whose edit record is not exactly (0x01, 0x00). A count of 7 means no
        /// button is a plain left click, so the edit is rejected. Otherwise the edit buffer is
        /// committed. The apply actions and the button-switch handler depend on this commit.
        /// </summary>
        private bool CheckButtonL()//檢查是否至少有一個按鍵設定為左鍵
        {
            int j = 0;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[12] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[13] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[16] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[17] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[20] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[21] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[24] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[25] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[28] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[29] != 0x00)
                j++;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[32] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[33] != 0x00)
                j++;

            // For example, if button 0 is bound to a macro and button 1 to code 2, and every other
            // button is also not (1, 0), then all seven checks add one and the result is a
            // rejection.
            if (j == 7)
            {
                // The rejection closes the macro editor, shows the needs-left-click message and
                // selects mouse/left. Those selector changes write into the edit buffer through
                // their handlers, but the restore copy after them overwrites the buffer with the
                // committed bytes.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                    Button_Back_Click(null, null);
                Button_RenameMacro.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                for (int i = 0; i < 118; i++)
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i];
                return false;
            }
            else
            {
                // On success the edit buffer becomes the committed data, before anything is sent
                // to the device.
                for (int i = 0; i < 118; i++)
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i];
                return true;
            }
        }

        /// <summary>
        /// The mouse state is switched off before the check. On rejection it is switched back on
        /// here; on success the worker switches it back on after sending the buttons.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
            if (CheckButtonL() == true)//判斷是否符合發生設定左鍵為普通按鍵
            {
                Canvas_PopContent.IsEnabled = false;
                Thread_Reset = new Thread(Button_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;//解決內建Macro 設置後會跳回
                Thread_Reset.Start();
            }
            else
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
        }
        
        /// <summary>
        /// Sleeps 100 ms, queues the work on the UI thread with BeginInvoke and ends without
        /// waiting. When the current button is committed as a macro, the slot's macro is read from
        /// the device, decoded into the step lists, re-encoded and sent, and the binding is
        /// rewritten. Then the buttons are committed, sent and relabelled, and input and the mouse
        /// are re-enabled.
        /// </summary>
        private void Button_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber] == 0x11)
                {
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    DataCenter._MainWindow.Device_Mouse_GM20.Get_OneMacroData();
                    ShowMacro();
                    MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
                    DataCenter._MainWindow.Device_Mouse_GM20.Set_MacroData();
                    ButtonFunction_MacroTemp();
                }
                //設定button data
                for (int i = 0; i < 118; i++)
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i];
                // The buttons are sent only after the copy into Button_Data, and the labels are
                // redrawn from those committed bytes.
                DataCenter._MainWindow.Device_Mouse_GM20.Set_Button_Data();
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
            }));
        }
        #endregion
        #region Sensor Function

        /// <summary>
        /// Each level change is written to the device while the mouse state is off. The DPI data
        /// and flags are then reloaded, so the sliders show the values stored for the newly
        /// selected level.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
            DataCenter._MainWindow.Device_Mouse_GM20.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM20.Set_DPI_Data(DataCenter._MainWindow.Device_Mouse_GM20.DPILevel);
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);

            LoadDataFromDevice_DPI();
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// This only stores the value on the device object. Sensor_Illumination sends the matching
        /// action when Sensor Apply is pressed. An index of -1 leaves the old value.
        /// </summary>
        private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_LiftDistanceSwitch.SelectedIndex == 0)
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 7;
            else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 1)
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 16;
            else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 2)
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 31;

        }

        /// <summary>
        /// The reverse of the mapping in UILoadDataFromProfile: index 3 stores 1, 2 stores 2, 1
        /// stores 4, 0 stores 8. As with lift distance, nothing is sent until Sensor Apply.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_PollingRateSwitch.SelectedIndex == 3)
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 1;
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 2)
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 2;
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 1)
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 4;
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 0)
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 8;
        }

        /// <summary>
        /// Stores "True" in the cell for the current profile and level and shows the separate X/Y
        /// sliders. The flag lives only in memory until Sensor Apply writes its file.
        /// </summary>
        private void CheckBox_IndependentDPI_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
            }
            DPIAll.Visibility = Visibility.Collapsed;
            DPIXY.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stores "False" in the same cell and goes back to the single shared slider.
        /// </summary>
        private void CheckBox_IndependentDPI_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
            }
            DPIAll.Visibility = Visibility.Visible;
            DPIXY.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs the sensor write on a worker that, like the other apply actions, sleeps 100 ms and
        /// then queues the real work onto the UI thread while the canvas stays disabled.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(Sensor_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Rounds each DPI text down to a whole hundred and syncs slider and text. It then sends
        /// profile data, lift distance, polling rate and DPI, saves the independent flag for the
        /// current profile and level to its file, and sends the X/Y data, all while the mouse state
        /// is off.
        /// </summary>
        private void Sensor_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //檢查DPI數值
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 240)
                    Slider_DPI_All._slider.Value = 240;
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
                    Slider_DPI_All._slider.Value = 1;

                // The text minus its remainder mod 100, divided by 100, is the slider value. For
                // "1650": (1650 − 50) / 100 = 16, and the text becomes "1600".
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 > 240)
                    Slider_DPI_X._slider.Value = 240;
                if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 < 1)
                    Slider_DPI_X._slider.Value = 1;
                Slider_DPI_X._slider.Value = (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();

                if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 > 240)//不同滑塊數值最大值都是 240
                    Slider_DPI_Y._slider.Value = 240;
                if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 < 1)
                    Slider_DPI_Y._slider.Value = 1;
                Slider_DPI_Y._slider.Value = (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();

                // The device writes happen between turning the mouse state off and back on, just
                // as in the button and macro apply paths.
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);

                DataCenter._MainWindow.Device_Mouse_GM20.Set_Profile_Data();
                switch (ComboBox_LiftDistanceSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_Medium");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_High");
                        break;
                }
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_1000");
                        break;
                }
                // In independent mode the X and Y texts, joined by an underscore, are appended to
                // the DPI action name; X 1600 and Y 800 give a name ending in "1600_800".
                // Otherwise the single All value is appended and used for both X and Y.
                if (CheckBox_IndependentDPI.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text);
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20_" + Slider_DPI_X.TextBox_DPI.Text + "_" + Slider_DPI_Y.TextBox_DPI.Text);
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20_" + Slider_DPI_All.TextBox_DPI.Text);
                }

                DirectoryDetect();
                // One flag file per profile and level; profile 0 at level 2 writes
                // "_Independent_0_2". It holds "True" or "False", which LoadDataFromDevice reads
                // back on the next load.
                using (System.IO.FileStream file = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + DataCenter._MainWindow.Device_Mouse_GM20.Profile.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM20.DPILevel.ToString(), System.IO.FileMode.OpenOrCreate))
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                    {
                        sw.WriteLine(CheckBox_IndependentDPI.IsChecked.Value.ToString());
                    }
                }

                // The X/Y data is sent after DPI_X and DPI_Y have been set from the text boxes
                // above.
                DataCenter._MainWindow.Device_Mouse_GM20.Set_DPI_XY_Data();

                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Any key release on an empty DPI box puts "100" in it right away. Enter parses the text,
        /// caps it at 24000, rounds down to a whole hundred and raises anything below 100 to 100.
        /// For example, 12345 becomes 12300 with slider 123, and 50 becomes 0 and then 100.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as TextBox).Text == "")
                (sender as TextBox).Text = "100";

            if (e.Key == Key.Return)
            {
                int tempNunber;

                if (int.TryParse((sender as TextBox).Text, out tempNunber))
                {
                    (sender as TextBox).Text = tempNunber.ToString();
                    if (tempNunber > 24000)
                    {
                        tempNunber = 24000;
                        (sender as TextBox).Text = tempNunber.ToString();
                    }
                    // Rounding comes after the upper cap, so 24050 is first capped to 24000 and
                    // then left unchanged.
                    tempNunber -= (tempNunber % 100);
                    if (tempNunber < 100)
                    {
                        tempNunber = 100;
                        (sender as TextBox).Text = tempNunber.ToString();
                    }
                    // The focused box decides the scope. The All box pushes its value into X and Y
                    // as well, while the X or Y box changes only itself.
                    if (Slider_DPI_All.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_All._slider.Value = tempNunber / 100;
                        Slider_DPI_All.TextBox_DPI.Text = tempNunber.ToString();
                        Slider_DPI_X._slider.Value = tempNunber / 100;
                        Slider_DPI_X.TextBox_DPI.Text = tempNunber.ToString();
                        Slider_DPI_Y._slider.Value = tempNunber / 100;
                        Slider_DPI_Y.TextBox_DPI.Text = tempNunber.ToString();
                    }
                    else if (Slider_DPI_X.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_X._slider.Value = tempNunber / 100;
                        Slider_DPI_X.TextBox_DPI.Text = tempNunber.ToString();
                    }
                    else if (Slider_DPI_Y.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_Y._slider.Value = tempNunber / 100;
                        Slider_DPI_Y.TextBox_DPI.Text = tempNunber.ToString();
                    }
                }

            }
        }

        #endregion
        #region MacroCode
        /* 巨集設置 */
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Maps macro slot 0 to 19 to a low/high start-index pair on the device object.
            // MacroData writes that pair into header bytes 2 and 3. When the combo is cleared and
            // the index becomes -1, no branch matches and the previous pair stays.
            if (ComboBox_MacroStitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x78;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x04;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 1)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x40;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x05;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 2)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x08;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x06;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 3)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xd0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x06;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 4)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x98;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x07;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 5)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x60;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x08;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 6)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x28;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x09;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 7)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xF0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x09;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 8)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xB8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0A;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 9)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x80;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0B;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 10)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x48;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0C;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 11)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x10;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0D;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 12)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xD8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0D;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 13)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xA0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0E;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 14)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x68;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0F;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 15)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x30;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x10;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 16)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xF8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x10;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 17)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xC0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x11;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 18)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x88;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x12;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 19)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x50;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x13;
            }
        }


        /// <summary>
        /// Decodes the device's macro buffer into both step lists. Records are 6 bytes long and
        /// start at offset 8, and decoding stops at the first record whose type byte is 0. Types
        /// 0x84 and 0x04 are key press and key release, and 0x81 and 0x01 are mouse press and
        /// release. Each step's delay is read from bytes 4 and 5 of the record before it, low byte
        /// first, times 10. With 44 and 1 there, the delay is (44 + 1 × 256) × 10 = 3000 ms.
        /// </summary>
        private void ShowMacro()
        {
            int NumberTime = 1;
            int number = 0;
            while (true)
            {
                // A fresh step object each pass. A record that matches none of the four types
                // still produces a step, with the text from the previous step.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x00)
                {
                    return;
                }
                if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x84 || DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x04) //鍵盤
                {
                    // For keyboard records the second byte is a HID usage, which the main window's
                    // Scan2Hid converts into the key name that follows the press or release word.
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number + 1];
                    if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x84)
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x04)
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number + 1]);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x81 || DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x01) //滑鼠
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number + 1];
                    if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x81)
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number] == 0x01)
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";

                    // Mouse codes 0x01, 0x02, 0x04, 0x08 and 0x10 get the left, right, middle, X1
                    // and X2 labels. Any other code keeps only the press or release word.
                    if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x01)
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x02)
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x04)
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x08)
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX1") as string;
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x10)
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX2") as string;
                }
                //計算DelayTime
                if (number == 0)
                    HookHandle.MacroOneStep_Mouse._delaytime = 0;
                else
                    HookHandle.MacroOneStep_Mouse._delaytime = (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number + 1 - 3] + DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + number + 2 - 3] * 256) * 10;

                // Each step appends exactly four strings in a fixed order: index, instruction,
                // delay, HID code. MacroData, the move and delete handlers and the list rebuilds
                // all read this list in steps of 4.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Step numbers count from 1. The first record has no record before it, so its
                // delay is always 0.
                HookHandle.MacroOneStep_Mouse.index = NumberTime;
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                NumberTime++;
                HookHandle.MacroOneStep_Mouse = null;

                // Moves to the next 6-byte record. The loop ends only at a zero type byte, which
                // is the terminator MacroData leaves after the last step.
                number += 6;
            }
        }
        /// <summary>
        /// Opens the macro editor for the selected slot. It gives the editor a white background on
        /// UI platform 2, clears the step lists, swaps the apply buttons, saves the rename panel's
        /// z-index and pushes that panel behind, binds the list view to the shared step list, and
        /// reads and decodes the slot's macro from the device.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
            Panel.SetZIndex(StackPanel_Rename, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            DataCenter._MainWindow.Device_Mouse_GM20.Get_OneMacroData();
            ShowMacro();
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Encodes the string list into the device macro buffer. The first 208 bytes are cleared,
        /// the 8-byte header is written with the selected slot's start index in bytes 2 and 3, and
        /// each 4-string group becomes a 6-byte record. Whether the instruction contains the
        /// localized Button, Press or Release text decides the type byte. For a step after the
        /// first, its delay divided by 10 is written into the previous record's last three bytes as
        /// 0x06, low byte, high byte.
        /// </summary>
        private void MacroData()
        {
            System.Array.Clear(DataCenter._MainWindow.Device_Mouse_GM20.MacroData, 0, 208);
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[0] = 0x04;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[1] = 0xA2;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[2] = DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[3] = DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[4] = 0xC8;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[5] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[6] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[7] = 0x00;

            int count = 0;
            // The list is read in groups of four, so i is the index string, i + 1 the instruction,
            // i + 2 the delay and i + 3 the HID code.
            for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
            {
                // The first step has no record before it, so only its type, code and a zero byte
                // are written and its delay is not encoded. ShowMacro reads it back as 0.
                if (i == 0)
                {
                    if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Button") as string) > -1)
                    {
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x81;
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x01;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[i + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 2] = 0x00;
                    }
                    else
                    {
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x84;
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x04;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[i + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 2] = 0x00;
                    }
                }
                else
                {
                    if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Button") as string) > -1)
                    {
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x81;
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x01;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[i + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 2] = 0x00;
                        // Example: the second step, at count 6 with a delay of 3000, gives 3000 /
                        // 10 = 300. That puts 0x06 at index 11, 300 mod 256 = 44 at index 12 and
                        // 300 / 256 = 1 at index 13. ShowMacro reads indices 12 and 13 back as (44
                        // + 256) × 10 = 3000.
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 3] = 0x06;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 2] = Convert.ToByte(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 2]) / 10 % 256);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 1] = Convert.ToByte(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 2]) / 10 / 256);
                    }
                    else
                    {
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x84;
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count] = 0x04;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[i + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count + 2] = 0x00;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 3] = 0x06;
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 2] = Convert.ToByte(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 2]) / 10 % 256);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + count - 1] = Convert.ToByte(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 2]) / 10 / 256);
                    }
                }
                // The next step starts 6 bytes later. The terminator is the zero type byte left by
                // the clear after the last record.
                count += 6;
            }
        }

        /// <summary>
        /// Reads a chosen file, decrypts it and splits it on commas. The first field must equal the
        /// current MouseType; otherwise an error message is shown and nothing changes. The
        /// remaining fields are written as bytes into the macro buffer from index 0, header
        /// included, and the lists are rebuilt with ShowMacro. A decrypt or parse failure shows the
        /// same message.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(dialog.FileName))
                {
                    byte[] buffers = new byte[fs.Length];
                    fs.Read(buffers, 0, buffers.Length);
                    try
                    {
                        string Stringbuffer = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(buffers, 0, buffers.Length), true); //解密
                        string[] strarry = Stringbuffer.Split(',');
                        if (strarry[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                        {
                            DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                            return;
                        }
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();
                        // Export ends every byte with a comma, so the split leaves an empty last
                        // field. Starting at 1 and stopping before Length − 1 skips the type field
                        // and that empty tail. For "X,a,b,c," the fields are X, a, b, c and "",
                        // and bytes a, b and c land at indices 0, 1 and 2.
                        for (int i = 1; i < strarry.Length - 1; i++)
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[i - 1] = Convert.ToByte(strarry[i]);
                        ShowMacro();
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Re-encodes the current steps with MacroData and builds "MouseType," followed by every
        /// macro buffer byte, each with a trailing comma. The result is encrypted and written to
        /// the chosen .txt file. The macro slot's combo text is the suggested file name.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string temp = "";

            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.FileName = ComboBox_MacroStitch.Text;//巨集名稱
            DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";//逗號分隔 標示設備type
            MacroData();//組巨集

            // The whole macro buffer is exported, not only the used records, so Import restores
            // the header and trailing zeros exactly.
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM20.MacroData.Length; i++)
                DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData = DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData + DataCenter._MainWindow.Device_Mouse_GM20.MacroData[i] + ",";
            temp = DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData;

            dialog.DefaultExt = ".txt";
            dialog.Filter = "Text documents (.txt)|*.txt";
            if (dialog.ShowDialog() == true)
            {
                if (System.IO.File.Exists(dialog.FileName))
                {
                    // Attributes are reset to Normal before deleting, because File.Delete refuses
                    // a read-only file.
                    System.IO.File.SetAttributes(dialog.FileName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(dialog.FileName);
                }
                // Import reverses this by calling Decrypt with the same true argument, before
                // splitting.
                System.IO.File.WriteAllText(dialog.FileName, CryptorEngine.Encrypt(temp, true)); //加密
            }
        }

        /// <summary>
        /// Moves the selected step up one row by swapping instruction, delay and HID code with the
        /// group before it, leaving the index strings in place. The list view items are then
        /// rebuilt from the strings. Selecting row 2 swaps the groups at string offsets 4 to 7 and
        /// 8 to 11, after which row 1 is selected and focused.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int UpLine;
            UpLine = ListView_MacroSetting.SelectedIndex;

            if (UpLine >= 1)
            {
                HookHandle.MacroOneStep tempaaa = new HookHandle.MacroOneStep(0);
                tempaaa._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 2]);
                tempaaa.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 3]);
                tempaaa.instruction = HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[UpLine * 4 + 2];
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[UpLine * 4 + 3];
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[UpLine * 4 + 1];
                HookHandle.Mouse_myStringLists[UpLine * 4 + 2] = (tempaaa._delaytime).ToString();
                HookHandle.Mouse_myStringLists[UpLine * 4 + 3] = (tempaaa.MouseHIDCode).ToString();
                HookHandle.Mouse_myStringLists[UpLine * 4 + 1] = tempaaa.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                    MacroOneStep_Mouse._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    MacroOneStep_Mouse.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    MacroOneStep_Mouse.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    MacroOneStep_Mouse.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);
                }
                // UpdateLayout forces the item containers to exist, so ContainerFromIndex can
                // return the row to focus.
                ListView_MacroSetting.SelectedIndex = UpLine - 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                // At the top row nothing moves, and the first row only gets keyboard focus again.
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                lvi.Focus();
            }
        }

        /// <summary>
        /// Moves the selected step down one row the same way as moving up. The bound Count / 4 − 1
        /// keeps the last row from swapping past the end: with 5 steps, rows 0 to 3 can move down.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int DownLine;
            DownLine = ListView_MacroSetting.SelectedIndex;

            if (DownLine >= 0 && DownLine < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep tempaaa = new HookHandle.MacroOneStep(0);
                tempaaa._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 2]);
                tempaaa.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 3]);
                tempaaa.instruction = HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[DownLine * 4 + 2];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[DownLine * 4 + 3];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[DownLine * 4 + 1];
                HookHandle.Mouse_myStringLists[DownLine * 4 + 2] = (tempaaa._delaytime).ToString();
                HookHandle.Mouse_myStringLists[DownLine * 4 + 3] = (tempaaa.MouseHIDCode).ToString();
                HookHandle.Mouse_myStringLists[DownLine * 4 + 1] = tempaaa.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                    MacroOneStep_Mouse._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    MacroOneStep_Mouse.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    MacroOneStep_Mouse.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    MacroOneStep_Mouse.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);
                }
                ListView_MacroSetting.SelectedIndex = DownLine + 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                // On the last row nothing moves, and that row only gets focus back.
                ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                lvi.Focus();
            }
        }

        /// <summary>
        /// Deletes the selected step by shifting every later group of four strings back by one
        /// group and renumbering the index strings with a running counter, then dropping the last
        /// four strings. With 3 steps and row 1 deleted, group 0 stays, group 2 moves to offsets 4
        /// to 7, and offsets 8 to 11 are removed.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int DelForm;
            DelForm = ListView_MacroSetting.SelectedIndex;
            if (DelForm >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int tempCount = HookHandle.Mouse_myStringLists.Count;
                int DelCount = 0, Count = 0;
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i = i + 4)
                {
                    // When the copy reaches the deleted group, DelCount jumps ahead four more
                    // strings, so from then on each group is taken from one group further down the
                    // list.
                    if (i == DelForm * 4) DelCount += 4;
                    HookHandle.Mouse_myStringLists[i] = Count.ToString();
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[DelCount + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[DelCount + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[DelCount + 3];
                    DelCount += 4;
                    Count++;
                }
                // Removing from the highest index down keeps the lower indices valid for the later
                // RemoveAt calls.
                HookHandle.Mouse_myStringLists.RemoveAt(tempCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(tempCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(tempCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(tempCount - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep MacroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroOneStep);
                    MacroOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    MacroOneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    MacroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    MacroOneStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroOneStep);
                }
                // The same row index is selected again, which now holds the step that followed the
                // deleted one. If that leaves no selection, as after deleting the last row, the
                // new last row is selected and focused instead.
                ListView_MacroSetting.SelectedIndex = DelForm;

                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (lvi != null) lvi.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (lvi != null) lvi.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the apply buttons back and checks the left-click rule before anything is sent. If
        /// the check passes, the editor closes and a worker encodes and writes the macro. If it
        /// fails, only the editor canvas and the record checkbox are hidden.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            if (CheckButtonL() == true)
            {
                Canvas_PopContent.IsEnabled = false;
                // Button_Back_Click also restores the rename panel's z-index and swaps the apply
                // buttons, so the worker starts from the normal Buttons layout.
                Button_Back_Click(null, null);//先關閉巨集設置視窗在Apply
                Thread_Reset = new Thread(Macro_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else
            {
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// After 100 ms, queues onto the UI thread: encode the step lists, write the macro to the
        /// device while the mouse state is off, and bind the current button to the slot.
        /// Button_Apply_Click then validates and commits, and its worker sees the button committed
        /// as 0x11, so it reads the macro back from the device and rewrites it before sending the
        /// buttons.
        /// </summary>
        private void Macro_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //MacroData(組巨集)
                MacroData();

                //更新巨集
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MacroData();
                ButtonFunction_MacroTemp();

                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
                //綁Button
                Button_Apply_Click(null, null);
                UIButtonStringChange();
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Button_RenameMacro.Visibility = Visibility.Visible;
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        //**FunctionSketch**//
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // The low-level hook passes a pointer to a keyboard hook structure, which is copied
            // into a managed struct. Only the virtual-key codes not in the excluded list count as
            // recorded input.
            HookHandle.KeyboardHookStruct hookStruct = (HookHandle.KeyboardHookStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = hookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)//93 右鍵 193 Xbutton1 235 Xbutton2 236 shift 237 alt 238 ctrl
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    // A key-down for the same key as the last recorded press is held-key repeat.
                    // It is not shown and does not add to the press count, so holding A records a
                    // single press.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = hookStruct.vkCode;
                // A release is recorded only when it differs from the last recorded release. It
                // always lowers the press count, which is what lets the state reset once all keys
                // are up.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)//93 右鍵 193 Xbutton1 235 Xbutton2 236 shift 237 alt 238 ctrl
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }
            }

            // For a recorded event, the key name is appended to the press or release text. The
            // device's step limit and the key's HID code are copied for ShowMacroList.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(hookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM20.MaxMacroNumber;
                HookHandle.GM20HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(hookStruct.vkCode);
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                // When every recorded key is up again, the remembered press and release codes are
                // cleared, so pressing the same key again is recorded as a new step.
                if (HookHandle.Mouse_PressCount == 0)//按壓次數=0時
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Called for every hook event. ShowMacroList does nothing unless the event above set
            // the show flag.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Appends one recorded step when the hook flagged one. It computes the step's delay, adds
        /// it to both lists, counts it and stops recording at the device limit. beginTime is reset
        /// on every recorded event, so each delay is the gap since the previous recorded event.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double delaytime = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                // Recorded-delay mode uses the measured gap in whole milliseconds, and the very
                // first event gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        delaytime = 0;
                    }
                    else
                        delaytime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // Assigned-delay mode uses the typed value for presses and 0 for releases. An
                    // empty box is set to "0" and this event's delay stays 0.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            delaytime = 0;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown) //如果按壓等於真值
                                delaytime = Convert.ToDouble(TextBox_AssignDelayTime.Text); //延遲時間 沒自訂
                            else
                                delaytime = 0;
                        }
                    }
                }
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The list view is bound to the shared step list, so the new object's position
                // plus one is its 1-based step number; the third recorded step becomes 3.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds down to a multiple of 10, matching the device's 10 ms delay units: 1237
                // becomes 1230 and 15 becomes 10.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(delaytime) - Convert.ToInt32(delaytime % 10);
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM20HIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;

                // A limit of 0 or less means no limit. At the limit, recording stops, the checkbox
                // is cleared and the maximum-steps message shows the limit.
                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        // The stop flag is set before the checkbox is cleared, so the Unchecked
                        // handler takes its unhook branch even if the last input came from the
                        // keyboard.
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;//當此頁面CheckBox_MacroRecord勾選時觸發回發lose focus
                        DataCenter._MainWindow._content.Text = (string)this.TryFindResource("T_String_MaxMacro") + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Starts recording unless the checkbox was toggled from the keyboard. It disables the
        /// apply, default and rename buttons and the delay options, clears both step lists and
        /// moves focus away from the delay box. It then installs a process-wide low-level keyboard
        /// hook whose callback is KeyboardHookProc; a thread id of 0 makes the hook global.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice as KeyboardDevice) != null)
            {
                return;
            }
            //按下button記錄巨集時把button再按一次自動回發lose focus*(onchecked)
            Macro_Apply.IsEnabled = false;
            Button_Default.IsEnabled = false;
            Button_Rename.IsEnabled = false;
            HookHandle.Mouse_MacroStop = false;
            HookHandle.Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//鍵盤焦點轉移main window
            HookHandle.Mouse_bFirstKeyRecord = true;
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            using (System.Diagnostics.Process curProcess = System.Diagnostics.Process.GetCurrentProcess())
            using (System.Diagnostics.ProcessModule curModule = curProcess.MainModule)
            {
                // The delegate is stored in a static field so the garbage collector cannot collect
                // it while the native hook still calls through it.
                HookHandle.m_KbdHookProc = new HookHandle.HookProc(this.KeyboardHookProc);//高功能寫法的改版
                HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, (IntPtr)HookHandle.GetModuleHandle(curModule.ModuleName), (UInt32)0);//for 全局的鍵盤消息
            }

            RadioButton_RecordDelayTime.IsEnabled = false;
            RadioButton_AssignDelayTime.IsEnabled = false;
            TextBox_AssignDelayTime.IsEnabled = false;
        }

        /// <summary>
        /// A keyboard-caused uncheck during recording checks the box again, so typing into the
        /// recording cannot stop it. Any other uncheck, or one after the step limit, removes the
        /// hook, zeroes its handle and re-enables the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (((InputManager.Current.MostRecentInputDevice as KeyboardDevice) != null) && (HookHandle.Mouse_MacroStop == false))
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                //取消記錄巨集時把button設定回恢復lose focus*(onchecked)
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//鍵盤焦點轉移main window

                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the delay box switches to assigned-delay mode, so a typed value is
            // always used.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box becomes "0", and that assignment raises this handler again with "0",
            // which parses. An all-digit text too long for an int, such as "9999999999", fails
            // TryParse and is set to "65535" instead of "0".
            if (TextBox_AssignDelayTime.Text == "")
                TextBox_AssignDelayTime.Text = "0";
            else
            {
                // The assigned delay is capped at 65535 ms. Text that is not a number is reset
                // to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535)
                    TextBox_AssignDelayTime.Text = "65535";
            }
        }

        /// <summary>
        /// Closes the macro editor and returns the layout to the Buttons state: the rename panel's
        /// z-index is restored and the button Apply replaces the macro Apply.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the macro editor if it is open, forces the Buttons tab and runs the reset on a
        /// worker while the canvas is disabled.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {

            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);
            Canvas_PopContent.IsEnabled = false;
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Waits 100 ms, then runs the reset synchronously on the UI thread. It resets the device,
        /// deletes the whole settings folder, reloads device data and controls, rebuilds the
        /// profile names, selects profile 0 and button 0 with mouse/left, resets the macro slot
        /// labels to defaults, and recreates the folder.
        /// </summary>
        private void Reset_Illumination()
        {
            string temp_ProfileName = "";
            Thread.Sleep(100);
            this.Dispatcher.Invoke((Action)(() =>
            {
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D20");
                //reset設備資料
                DataCenter._MainWindow.Device_Mouse_GM20.Set_reset();

                //清除檔案目錄
                if (System.IO.Directory.Exists(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\GM20"))
                    System.IO.Directory.Delete(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20", true);

                //讀取DLL資料
                LoadDataFromDevice();
                UILoadDataFromProfile();

                //載入ProfileName
                ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                for (int j = 1; j < 6; j++)
                {
                    if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + j.ToString()))
                    {
                        using (System.IO.StreamReader Loadfile = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + j.ToString()))
                        {
                            temp_ProfileName = Loadfile.ReadLine();
                            Loadfile.Close();
                        }
                    }

                    if (temp_ProfileName != "")
                        ListData.Add(new ComboData { Value = temp_ProfileName });
                    else
                        ListData.Add(new ComboData { Value = (string)this.TryFindResource("T_String_Profile_") + j.ToString() });
                }

                //綁數據
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
                // Setting -1 and then 0 raises SelectionChanged even when profile 0 was already
                // selected. The -1 pass returns early and the 0 pass reloads everything.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;

                //Button
                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                // The edit buffer is synced to the freshly loaded committed bytes, overwriting
                // anything the selector changes above wrote into it.
                for (int i = 0; i < 118; i++)
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[i];

                //MacroName ComboBox
                ComboBox_MacroStitch.Items.Clear();
                // Slot labels go back to the default prefix plus number, matching the deleted
                // names file.
                for (int i = 0; i < 20; i++)
                {
                    ComboBox_MacroStitch.Items.Add((string)this.TryFindResource("T_String_Macro_") + (i + 1).ToString());
                }
                ComboBox_MacroStitch.SelectedIndex = 0;

                DirectoryDetect();
                Canvas_PopContent.IsEnabled = true;
            }));
        }
        #endregion
        #region RenameMacro/Profile

        /// <summary>
        /// Opens profile rename mode. The text box is moved 630 pixels left, overlays disable the
        /// rest of the panel, macro rename and recording are disabled, and focus goes to the text
        /// box. Getting focus fills in the current profile name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);//往左移
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;//disable button功能
            BottomLine.Visibility = Visibility.Visible;
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Opens macro rename mode the same way. The editor button is hidden and profile rename and
        /// recording are disabled until it is saved.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;//disable button功能
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Saves the profile name and leaves rename mode. An empty name becomes "Profile_" plus the
        /// 1-based number. The name is written to the _Profile file for that number (index 2 writes
        /// _Profile3), and the combo box is refreshed.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();

            //Apply
            int _Profile = ComboBox_Profile.SelectedIndex;//*先紀錄選定Profile再做改變
            DirectoryDetect();//若目錄不存在則建立
            using (System.IO.FileStream file = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), System.IO.FileMode.OpenOrCreate))
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                {
                    sw.WriteLine(TextBox_Rename.Text);
                }
            }
            // Clearing ItemsSource also clears the selection, which is why the index was saved
            // first and is selected again afterwards.
            ComboBox_Profile.ItemsSource = null;
            ListData[_Profile].Value = TextBox_Rename.Text;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = _Profile;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Saves the macro name and leaves rename mode. An empty name becomes "Macro_" plus the
        /// slot number. All twenty names are rewritten to the names file, the combo item is
        /// replaced and reselected, and the label of the current button is refreshed if it is bound
        /// to a macro.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();

            //Apply
            DirectoryDetect();
            int _key = ComboBox_MacroStitch.SelectedIndex;
            string strTemp = "";
            List_MacroName[_key] = TextBox_RenameMacro.Text;

            // Joins all twenty names with commas, for example "A,,B,…" when slot 1 has no name,
            // which is the format the constructor splits.
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0)
                    strTemp = List_MacroName[i];
                else
                    strTemp += "," + List_MacroName[i];
            }

            using (System.IO.FileStream file = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", System.IO.FileMode.OpenOrCreate))
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                {
                    sw.WriteLine(strTemp);
                }
            }

            DataCenter._MainWindow.Device_Mouse_GM20.bRename = true;
            // The bRename flag is set only while the item is replaced and reselected, so the
            // device object can tell this selection apart from a real slot change.
            ComboBox_MacroStitch.Items[_key] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = _key;//改名字不會更新MacroData
            DataCenter._MainWindow.Device_Mouse_GM20.bRename = false;

            //若改名之按鍵有Macro功能則更新"UI&Data"
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[(8 + (4 * DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber))] == 0x11)
            {
                // Only the current button's label is redrawn, because it is the only one checked
                // here for a macro binding.
                if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 0)
                    ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 1)
                    ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 2)
                    ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 3)
                    ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 4)
                    ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 5)
                    ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 6)
                    ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
            }
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Losing focus always hides the macro rename box. The profile rename box is hidden only
        /// when profile rename mode is not active.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            else if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
                TextBox_Rename.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the visible rename box with the current macro or profile name and selects all of
        /// it, so typing replaces the old name.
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
            // Space and IME-processed keys are blocked in rename boxes.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            // Return or Tab re-enables the controls, clears both rename toggles and saves
            // whichever rename box is still visible, with the same file writes and combo refresh
            // as the Unchecked handlers.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;

                if (TextBox_RenameMacro.Visibility == Visibility.Visible)//如果TextBox_RenameMacro
                {
                    TextBox_RenameMacro.Visibility = Visibility.Collapsed;
                    if (TextBox_RenameMacro.Text == "")
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
                    //Apply
                    DirectoryDetect();
                    int _key = ComboBox_MacroStitch.SelectedIndex;
                    string strTemp = "";
                    List_MacroName[_key] = TextBox_RenameMacro.Text;

                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0)
                            strTemp = List_MacroName[i];
                        else
                            strTemp += "," + List_MacroName[i];
                    }
                    using (System.IO.FileStream file = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", System.IO.FileMode.OpenOrCreate))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                        {
                            sw.WriteLine(strTemp);
                        }
                    }
                    DataCenter._MainWindow.Device_Mouse_GM20.bRename = true;
                    ComboBox_MacroStitch.Items[_key] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = _key;//改名字不會更新MacroData
                    DataCenter._MainWindow.Device_Mouse_GM20.bRename = false;
                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    if (TextBox_Rename.Text == "")
                        TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();

                    int _Profile = ComboBox_Profile.SelectedIndex;
                    DirectoryDetect();
                    using (System.IO.FileStream file = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), System.IO.FileMode.OpenOrCreate))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                        {
                            sw.WriteLine(TextBox_Rename.Text);
                        }
                    }
                    ComboBox_Profile.ItemsSource = null;
                    ListData[_Profile].Value = TextBox_Rename.Text;
                    ComboBox_Profile.ItemsSource = ListData;
                    ComboBox_Profile.SelectedIndex = _Profile;


                }
                Border_Caret.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        /// <summary>
        /// Sends the lighting-sync command with an empty argument and stops the polling thread,
        /// setting its field to null so the next Loaded can start a new one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            if (Thread_GM20 != null)
            {
                Thread_GM20.Abort();
                Thread_GM20 = null;
            }
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change in the macro list.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls the ScrollViewer sss by the wheel delta. The offset drops by the delta, so a
        /// downward turn of −120 adds 120 to the offset. The cast to MouseWheelEventArgs holds
        /// because this handler is registered only for MouseWheelEvent.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs EventInfo = (MouseWheelEventArgs)(object)e;
            double d = EventInfo.Delta;
            double p = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(p - d);
        }
        
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registering with handledEventsToo set to true makes the wheel scroll sss even after
            // the list view has marked the event handled.
            sss.AddHandler(UIElement.MouseWheelEvent, (RoutedEventHandler)(this.MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // For rows 7 and later, scrolls so the selected row sits seven rows from the top at 72
            // units per row. Row 10 scrolls to 216.
            if (ListView_MacroSetting.SelectedIndex >= 7)
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
        }

        #region TextBox_RecordDelayTime
        /* TextBox_RecordDelayTime */
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The "ms" text switches to the selected style whenever the assigned-delay option is
            // checked, and back to the normal style when it is not.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag works as a two-state toggle: "1" opens the DPI settings grid and sets "2", and
            // any other value closes it and sets "1".
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";


            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }
        }

        #endregion
    }
}
