/*
 * A WPF control for setting up a mouse of the GM60/GM70 types. Its constructor sizes the sliders
 * and layout for the mouse type held on the main window. It then reads the firmware version and
 * current settings from the device. Last, it fills the macro and profile combo boxes from per-type
 * text files under the gear path. Picking a profile writes it to the device and reloads device
 * data into the UI. Other handlers keep text boxes to digits, draw a custom caret, switch between
 * the button and sensor panels (reading battery level with retries), and swap hover styles on the
 * button outline shapes.
 */
using System;
using System.IO;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {
#pragma warning disable 1591
        /// <summary>
        /// Set when either Shift key goes down and cleared when it comes up, so while Shift is held
        /// every key is rejected by the digit filter: Shift+D1 is blocked even though D1 alone
        /// passes.
        /// </summary>
        private bool bPressShift = false;

        /// <summary>
        /// Caret rectangle inside the current text box; its X/Y are added to Point_Caret to place
        /// Border_Caret.
        /// </summary>
        Rect Rect_Caret;
        /// <summary>
        /// Origin of the current text box in Canvas_PopContent coordinates, the base that the caret
        /// rectangle is offset from.
        /// </summary>
        Point Point_Caret;

        private const int WM_INPUT = 0x00FF;

        //Custom data class
        class ComboData
        {
            public DateTime Date { get; set; }
            /// <summary>
            /// Text shown for a profile; both profile combo boxes bind to it through
            /// DisplayMemberPath "Value".
            /// </summary>
            public string Value { get; set; }
        }
        /// <summary>
        /// One entry per profile (five in all), shared as ItemsSource by ComboBox_Profile and
        /// ComboBox_ProfileNumber, so both show the same names.
        /// </summary>
        System.Collections.Generic.List<ComboData> ListData = new System.Collections.Generic.List<ComboData>();

        /// <summary>
        /// One name per macro slot; an empty string means the slot shows the default label, the
        /// localized "Macro_" text plus its 1-based number.
        /// </summary>
        string[] List_MacroName = new string[20] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        System.Threading.Thread Thread_Reset = null;
        string Reg_LiveUpdateRelease = "";

        /// <summary>
        /// The order matters: InitializeComponent must run before any named control is touched, and
        /// device reads come before the profile list is bound and selected at the end.
        /// </summary>
        public UC_GM6070()
        {
            this.InitializeComponent();

            // The shared DPI slider range depends on the type: GM60 gets 1..108 and the four GM70
            // types get 1..180; any other type keeps the range from the markup.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM60:
                    {
                        this.Slider_DPI_All._slider.Minimum = 1;
                        this.Slider_DPI_All._slider.Maximum = 108;
                    }
                    break;

                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TI:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    {
                        this.Slider_DPI_All._slider.Minimum = 1;
                        this.Slider_DPI_All._slider.Maximum = 180;
                    }
                    break;
            }

            // The separate X and Y sliders always get 1..180; they are only shown for the GM70
            // types, where DPIXY is made visible below.
            this.Slider_DPI_X._slider.Minimum = 1;
            this.Slider_DPI_X._slider.Maximum = 180;
            this.Slider_DPI_Y._slider.Minimum = 1;
            this.Slider_DPI_Y._slider.Maximum = 180;

            // Angle snapping is set on a 0..9 scale.
            this.Slider_AngleSnapping._slider.Minimum = 0;
            this.Slider_AngleSnapping._slider.Maximum = 9;

            // Tells the static device layer about a connection change before anything is read. The
            // firmware version must then be read before Label_Version uses it two lines down.
            Class_Mouse_GM6070.processDeviceConnectionChanged(new IntPtr(0x8000), 0x0);
            DataCenter._MainWindow.Device_Mouse_GM6070.Read_FW_Version();

            // If the prefix resource is missing, the as-cast yields null, and string concatenation
            // then shows only the version.
            this.Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) +
                            DataCenter._MainWindow.Device_Mouse_GM6070.Version;
            // The profile combo is left without items while device data loads; it is bound and
            // given a selection only after ListData has been built.
            this.ComboBox_Profile.ItemsSource = null;

            // Runs before the ProfileData copy and the Profile-based selection further down, which
            // both read fields of the device object.
            this.LoadDataFromDevice();

            // GM60 hides the independent X/Y DPI controls and the battery, shrinks the DPI grid to
            // 120 and moves the single slider up. The GM70 types show them all in a 320-high grid.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM60:
                    {
                        this.Mouse_Label.Text = "CLUTCH GM60";

                        this.DPIAll.Visibility = Visibility.Visible;
                        this.DPIXY.Visibility = Visibility.Collapsed;
                        this.CheckBox_IndependentDPI.Visibility = Visibility.Collapsed;
                        this.TextBlock_IndependentDPI.Visibility = Visibility.Collapsed;
                        this.Border_IndependentDPI.Visibility = Visibility.Collapsed;

                        this.grid_DPISetting.Height = 120;
                        this.Slider_DPI_All.Margin = new Thickness(75, 35, 0, 0);
                        this.TextBlock_DPI_Min.Margin = new Thickness(30, 35, 0, 0);
                        this.TextBlock_DPI_Max.Margin = new Thickness(585, 35, 0, 0);

                        this.Grid_Battery.Visibility = Visibility.Collapsed;
                    }
                    break;
                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TI:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    {
                        // ND and TI get the plain label, while NDWL and TIWL get the wireless
                        // label text.
                        if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM70_TI ||
                            DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM70_ND)
                            this.Mouse_Label.Text = "CLUTCH GM70";
                        else
                            this.Mouse_Label.Text = "CLUTCH GM70 Wireless";

                        this.DPIAll.Visibility = Visibility.Visible;
                        this.DPIXY.Visibility = Visibility.Visible;
                        this.CheckBox_IndependentDPI.Visibility = Visibility.Visible;
                        this.TextBlock_IndependentDPI.Visibility = Visibility.Visible;
                        this.Border_IndependentDPI.Visibility = Visibility.Visible;

                        this.grid_DPISetting.Height = 320;
                        this.Slider_DPI_All.Margin = new Thickness(100, 175, 0, 0);
                        this.TextBlock_DPI_Min.Margin = new Thickness(30, 180, 0, 0);
                        this.TextBlock_DPI_Max.Margin = new Thickness(610, 180, 0, 0);

                        this.Grid_Battery.Visibility = Visibility.Visible;
                    }
                    break;
            }

            // The per-type folder must exist before the macro and profile files under it are
            // looked up.
            this.DirectoryDetect();

            //目前資料
            string Data_read = "";
            // The path is GearPath, the type name, a backslash, then the type name plus "_Macro",
            // e.g. GearPath + "GM60\GM60_Macro". GearPath is joined as-is, so it must already end
            // with a separator.
            if (System.IO.File.Exists(DataCenter._MainWindow.GearPath +
                DataCenter._MainWindow.MouseType.ToString() +
                "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath +
                    DataCenter._MainWindow.MouseType.ToString() +
                    "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    // ReadLine returns null on an empty file; the fallback to "" makes Split yield
                    // a single empty name, which the padding below extends to 20.
                    Data_read = sr.ReadLine() ?? "";
                    sr.Close();
                }

                // The macro file holds one line of comma-separated names, padded with empty names
                // up to the 20 entries the loop below reads, one per macro slot.
                List_MacroName = Data_read.Split(new char[] { ',' });
                if (List_MacroName.Length < 20)
                {
                    // The count is taken before Array.Resize, because the new slots it adds hold
                    // null. The loop turns them into "" so the != "" test below treats them as
                    // unnamed. For example, "a,b" gives 2 names, and slots 2..19 become "".
                    int nameCount = List_MacroName.Length;
                    Array.Resize(ref List_MacroName, 20);
                    for (int j = nameCount; j < 20; j++)
                    {
                        List_MacroName[j] = "";
                    }
                }
            }

            this.ComboBox_MacroStitch.Items.Clear();

            // Only the first 20 names are used, even if the file holds more. Slot i is shown as
            // number i+1, so an empty third slot (i = 2) gets the default label ending in "3".
            for (int i = 0; i < 20; i++)
            {
                Data_read = List_MacroName[i];
                if (Data_read != "")
                    this.ComboBox_MacroStitch.Items.Add(Data_read);
                else
                    this.ComboBox_MacroStitch.Items.Add((this.TryFindResource("T_String_Macro_") as string) + ((i + 1).ToString()));
            }

            this.ComboBox_MacroStitch.SelectedIndex = 0;

            this.ListData.Clear();

            // Profiles are numbered 1..5 on disk, in files "_Profile1" to "_Profile5" in the type
            // folder; the first line of each file is the profile's display name.
            for (int i = 1; i < 6; i++)
            {
                Data_read = "";

                if (System.IO.File.Exists(DataCenter._MainWindow.GearPath +
                    DataCenter._MainWindow.MouseType.ToString() +
                    "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath +
                                        DataCenter._MainWindow.MouseType.ToString() +
                                        "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + i.ToString()))
                    {
                        Data_read = sr.ReadLine();
                        sr.Close();
                    }


                }


                // A missing file leaves Data_read as "", so that profile shows the localized
                // "Profile_" text plus its number, e.g. the default label ending in "3" for the
                // third.
                if (Data_read != "") this.ListData.Add(new ComboData() { Value = Data_read });
                else
                    this.ListData.Add(new ComboData()
                    {
                        Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString(),
                    });
            }

            //將裝置上目前設定暫時建立的資料為設定值
            for (int i = 0; i < 191; i++) DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];

            // Binding the list first and then setting SelectedIndex raises
            // ComboBox_Profile_SelectionChanged. Since the index equals the device's Profile, no
            // write is sent, but the handler still reloads device data and fills the profile and
            // button UI.
            this.ComboBox_Profile.ItemsSource = this.ListData;
            this.ComboBox_Profile.DisplayMemberPath = "Value";
            this.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.Profile;

            // The second combo shares the same ListData list, so its entries are the same objects
            // as the first.
            this.ComboBox_ProfileNumber.ItemsSource = this.ListData;
            this.ComboBox_ProfileNumber.DisplayMemberPath = "Value";

            // Checking these raises their Checked handlers, so the button panel and the first
            // button's settings are showing when the control opens.
            this.RadioButton_Buttons.IsChecked = true;
            this.RatioButton_ButtonSetting0.IsChecked = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Puts the description grid back only when its Tag reads "1", removes all content from the
        /// main canvas (this control included), hides the pop-up grid and sets the device type to
        /// Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))//判斷是否需要畫大廳
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Only indexes 0..4 are acted on, so a cleared selection (-1) does nothing. The profile is
        /// written to the device only when it differs from the current one, but device data and UI
        /// are reloaded in both cases.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ComboBox_Profile.SelectedIndex >= 0 && this.ComboBox_Profile.SelectedIndex < 5)
            {
                // Leaving a profile turns macro recording off and hides the macro panel, so
                // recording never carries over to another profile.
                this.CheckBox_MacroRecord.IsChecked = false;

                this.Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                this.CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                if (DataCenter._MainWindow.Device_Mouse_GM6070.Profile != Convert.ToByte(this.ComboBox_Profile.SelectedIndex))
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.Profile = Convert.ToByte(this.ComboBox_Profile.SelectedIndex);

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM60:
                            // Before the profile switch, each type sends the same pre-sync LED
                            // command with its own code string; types not listed send nothing.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D60");
                            break;
                        case MainWindow.EnumMouseType.GM70_ND:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7A");
                            break;
                        case MainWindow.EnumMouseType.GM70_NDWL:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D70");
                            break;
                        case MainWindow.EnumMouseType.GM70_TI:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7C");
                            break;
                        case MainWindow.EnumMouseType.GM70_TIWL:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7B");
                            break;
                    }

                    // setCurrentProfile runs after the pre-sync command and after Profile is
                    // updated, so the device gets the new index.
                    Class_Mouse_GM6070.setCurrentProfile(DataCenter._MainWindow.Device_Mouse_GM6070.Profile, true);
                }

                this.LoadDataFromDevice();
                this.UILoadDataFromProfile();
                this.ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);

                // If no button radio is checked after the reload, the first is checked, so the
                // button panel always has a button selected.
                if (RatioButton_ButtonSetting0.IsChecked == false && RatioButton_ButtonSetting1.IsChecked == false &&
                    RatioButton_ButtonSetting2.IsChecked == false && RatioButton_ButtonSetting3.IsChecked == false &&
                    RatioButton_ButtonSetting4.IsChecked == false && RatioButton_ButtonSetting5.IsChecked == false &&
                    RatioButton_ButtonSetting6.IsChecked == false && RatioButton_ButtonSetting7.IsChecked == false)
                    RatioButton_ButtonSetting0.IsChecked = true;
            }
        }

        /// <summary>
        /// Marks as handled, which blocks, every key except top-row digits, keypad digits (also
        /// when IME-processed), Back, Delete, Left and Right. For example, Key.A and Shift+D1 are
        /// blocked, while D5 and NumPad5 pass.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                this.bPressShift = true;

            if (this.bPressShift ||
                ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) &&
                (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)))//限制輸入數字
                e.Handled = true;
        }

        /// <summary>
        /// Blocking paste, copy and cut stops text from reaching the box without passing the digit
        /// filter above.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)//限制使用滑鼠右鍵與貼上
                e.Handled = true;
        }

        /// <summary>
        /// Handling the right-button release keeps the text box context menu from opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clears the flag set in TextBox_PreviewKeyDown, so digits are accepted again once Shift
        /// is released.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                this.bPressShift = false;            
        }

        /// <summary>
        /// Creates GearPath plus the type name as a folder when it is missing; the constructor
        /// calls it before it reads any file there.
        /// </summary>
        void DirectoryDetect()
        {
            if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
        }

        int Zindex_temp = 0;

        /// <summary>
        /// Shows the button canvas and its apply button. The record checkbox comes back only if the
        /// macro canvas was already visible, and the rename button only when the actions selector
        /// is at index 6.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            this.Canvas_Button.Visibility = Visibility.Visible;
            this.Canvas_Sensor.Visibility = Visibility.Collapsed;
            this.Button_Apply.Visibility = Visibility.Visible;
            this.Sensor_Apply.Visibility = Visibility.Collapsed;
            this.Macro_Apply.Visibility = Visibility.Collapsed;

            if (this.Canvas_MacroSetting.Visibility == Visibility.Visible) this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (this.ComboBox_ActionsSelector.SelectedIndex == 6) this.Button_RenameMacro.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the sensor panel and hides all macro UI, then reads the battery level for the
        /// battery bar.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            this.Canvas_Button.Visibility = Visibility.Collapsed;
            this.Canvas_Sensor.Visibility = Visibility.Visible;
            this.Button_Apply.Visibility = Visibility.Collapsed;
            this.Sensor_Apply.Visibility = Visibility.Visible;
            this.Macro_Apply.Visibility = Visibility.Collapsed;

            this.Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            this.MacroSettingBorder.Visibility = Visibility.Collapsed;
            this.Button_RenameMacro.Visibility = Visibility.Collapsed;

            DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife = Class_Mouse_GM6070.getBatteryLife();

            int TryTimes = 0;
            // A result of -1 is treated as a timed-out read. It is retried every 100 ms, at most
            // 10 more times, on the UI thread, so the UI can stall for about a second. If all
            // attempts fail, -1 and "-1%" are shown.
            while (DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife == -1)//抓取資料超時，重新執行
            {
                Thread.Sleep(100);

                DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife = Class_Mouse_GM6070.getBatteryLife();
                TryTimes++;

                if (TryTimes == 10)//嘗試10次後結束
                {
                    break;
                }
            }

            this.Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife;
            this.TextBlock_Battery.Text = DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife + "%";
        }

        /// <summary>
        /// Hides the record checkbox when leaving the button panel; RadioButton_Buttons_Checked
        /// brings it back if the macro canvas is still visible.
        /// </summary>
        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Every caret or selection move in a text box that uses this handler moves the custom
        /// caret too.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this.ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Skips placement when the caret rectangle has infinite coordinates, as Rect.Empty does.
        /// The caret is shown only while a text box has focus. Its position is the text box origin,
        /// taken through the shared DataCenter._GM6070 canvas, plus the caret offset. Height minus
        /// 8 and top plus 4 trim 4 px from each end: a 24-high rect gives a 16-high border.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!Double.IsInfinity(this.Rect_Caret.X) && !Double.IsInfinity(this.Rect_Caret.Y))
            {
                if (this.GetTextBoxFocus && this.Border_Caret.Visibility != System.Windows.Visibility.Visible)
                {
                    this.Border_Caret.Visibility = System.Windows.Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM6070.Canvas_PopContent);
                this.Border_Caret.Height = this.Rect_Caret.Height - 8;
                this.Border_Caret.Margin = new Thickness(this.Point_Caret.X + this.Rect_Caret.X, this.Point_Caret.Y + this.Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// True between GotFocus and LostFocus; ChangeCaretPos shows the caret only while it is
        /// set.
        /// </summary>
        bool GetTextBoxFocus = false;

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hidden rather than Collapsed, so the caret border keeps its place in layout while it
            // is not drawn.
            this.GetTextBoxFocus = false;
            this.Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        bool bSelf = false;

        /// <summary>
        /// On hover an unchecked button's outline shape gets the "pre" style, and a checked one is
        /// left alone. The shapes are not in index order: settings 3 to 7 map to _5, _4, _7, _6 and
        /// _8.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting0.IsChecked == false)
            {
                this._1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting1.IsChecked == false)
            {
                this._2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting2.IsChecked == false)
            {
                this._3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting3.IsChecked == false)
            {
                this._5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting4.IsChecked == false)
            {
                this._4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting5.IsChecked == false)
            {
                this._7.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting6_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting6.IsChecked == false)
            {
                this._6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting7_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting7.IsChecked == false)
            {
                this._8.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        /// <summary>
        /// Restores the default style when the pointer leaves, but only for unchecked buttons, so a
        /// checked button keeps its selected look.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting0.IsChecked == false)
            {
                this._1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting1.IsChecked == false)
            {
                this._2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting2.IsChecked == false)
            {
                this._3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting3.IsChecked == false)
            {
                this._5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting4.IsChecked == false)
            {
                this._4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting5.IsChecked == false)
            {
                this._7.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting6_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting6.IsChecked == false)
            {
                this._6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting7_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.RatioButton_ButtonSetting7.IsChecked == false)
            {
                this._8.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        /// <summary>
        /// Unchecking resets the shape to default whether or not the pointer is over it, clearing
        /// the style the button had while it was checked.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            this._1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            this._2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            this._3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
    }
}
