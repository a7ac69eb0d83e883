/*
 * Shows and edits one mouse's button mappings, DPI level, DPI value and polling rate, all held by
 * the device object at DataCenter._MainWindow.Device_Mouse_GM11. Button mappings use two 33-byte
 * buffers: CurrentButton holds committed values, and CurrentButton_Temp holds pending edits made
 * through the selector combo boxes. CheckButtonL copies pending into committed only while at least
 * one slot still maps to left click; otherwise it throws the edits away. Apply, sensor apply and
 * reset each disable Canvas_PopContent, start a worker that sleeps 100 ms, run the device calls on
 * the UI dispatcher, and then re-enable the panel. A background loop started on Loaded polls
 * device feedback every 10 ms and refreshes the DPI display when the device reports a DPI change;
 * Unloaded aborts it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading;
using UserControl = System.Windows.Controls.UserControl;
using AddLanguage;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM11.xaml 的交互逻辑
    /// </summary>
    public partial class UC_GM11 : UserControl
    {
        /// <summary>
        /// Caret rectangle from GetRectFromCharacterIndex, in the text box's own coordinates. It is
        /// combined with Point_Caret, the text box origin mapped into Canvas_PopContent, to place
        /// Border_Caret.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        public UC_GM11()
        {
            InitializeComponent();
            //initial Ui
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 50;
            //Initial data
            DataCenter._MainWindow.Device_Mouse_GM11.Init();
            DataCenter._MainWindow.Device_Mouse_GM11.GetFirmwareVersion();
            Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM11.Version;

            // Device values are read first because UILoadDataFromProfile only formats what the
            // device object already holds.
            LoadDataFromDevice();
            UILoadDataFromProfile();
            // Seeds the pending buffer from the committed one, so selector edits start from the
            // device state. CheckButtonL later compares and copies these same 33 bytes.
            for (int a = 0; a < 33; a++)
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[a];

            // Opens on the buttons page with the first button slot selected.
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Sends the sync command with "0D11" while the panel is shown. UserControl_Unloaded
            // sends the same command with an empty string.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D11");
            // Starts the feedback loop only once per load. IsBackground stops the loop from
            // keeping the process alive.
            if (Thread_GM11 == null) {
                Thread_GM11 = new Thread(Illumination);
                Thread_GM11.IsBackground = true;
                Thread_GM11.Start();
            }
        }

        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // The description grid is shown again only when its Tag holds "1". The popup canvas is
            // then emptied and collapsed, and DeviceType is reset to Error.
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1")) {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Only the active page's Apply button is visible. Button_Apply commits button
            // mappings, and Sensor_Apply sends polling rate and DPI.
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
        }

        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }


        #region [Illumination]
        private List<ComboData> ListData = new List<ComboData>();

        public class ComboData
        {
            public string Value { set; get; }
        }


        
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret marker follows every selection change, which includes plain caret moves.
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Set by TextBox_GotFocus and cleared by TextBox_LostFocus. ChangeCaretPos shows
        /// Border_Caret only while this is true, so selection changes in an unfocused box move the
        /// marker without revealing it.
        /// </summary>
        private bool GetTextBoxFocus = false;
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex yields infinite coordinates when the box has no layout
            // yet. Returning here keeps infinite values out of the Thickness below.
            if (double.IsInfinity(Rect_Caret.X) | double.IsInfinity(Rect_Caret.Y)) return;
            if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
            {
                Border_Caret.Visibility = Visibility.Visible;
            }
            // Maps the text box origin into the canvas of the instance stored in DataCenter._GM11,
            // so the marker position is relative to that canvas.
            Point_Caret= TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM11.Canvas_PopContent);
            Border_Caret.Height = Rect_Caret.Height - 8;
            // The marker is 8 px shorter than the caret rectangle and starts 4 px lower, trimming
            // 4 px at each end. Example: text box at (100,50) and caret rect at (12,2) with height
            // 24 give height 16 and margin (112,56).
            Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden, not collapsed, so the marker keeps its layout slot until focus returns.
            Border_Caret.Visibility = Visibility.Hidden;
        }
        
        /// <summary>
        /// Handle of the feedback polling thread. Null means none was started since load or since
        /// the last Unloaded.
        /// </summary>
        private Thread Thread_GM11 = null;
        private void Illumination()
        {
            // The loop ends by itself once the device reports it is disconnected. The field stays
            // non-null until Unloaded clears it.
            while (DataCenter._MainWindow.Device_Mouse_GM11.IsDeviceConnect())
            {
                DataCenter._MainWindow.Device_Mouse_GM11.Feedback();
                DataCenter._MainWindow.Device_Mouse_GM11.Get_DeviceFeedback();

                // Invoke is synchronous, so each pass waits until the UI thread has handled the
                // feedback before sleeping 10 ms.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    FeedbackData();
                }));
                Thread.Sleep(10);
            }
        }

        private void FeedbackData()
        {
            // A value of 7 in byte 1 of the feedback report triggers a fresh read of DPI level and
            // DPI values from the device.
            if (DataCenter._MainWindow.Device_Mouse_GM11.GetFeatureData16[1] == 7)
            {
                //DPI Level change or DPI sniper mode active.
                DataCenter._MainWindow.Device_Mouse_GM11.GetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM11.GetDPI();
                // Redraws button labels, polling rate and the DPI controls from the values just
                // read.
                UILoadDataFromProfile();
            }
        }




        /// <summary>
        /// Hover handlers map radio buttons to mouse-diagram paths: 0→_1, 1→_3, 2→_2, 3→_5, 4→_6,
        /// 5→_4. A path gets the highlight style on hover only if its radio is not checked, so a
        /// checked button keeps its highlight.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Leaving the radio restores the default style, again only for unchecked radios. This way
        /// a checked radio's highlight is not cleared by the mouse leaving.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        /// <summary>
        /// Unchecking clears the highlight that RatioButton_ButtonSetting_Checked applied, using
        /// the same radio-to-path mapping as the hover handlers.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }
        /// <summary>
        /// Every read is bracketed by the sync command with "0D11" and then an empty string. The
        /// level is read before DPI values so that the lookup CurrentDPI[CurrentDPILevel] later
        /// uses the fresh level.
        /// </summary>
        private void LoadDataFromDevice()
        {
            //Get Current DPI Level
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D11");
            DataCenter._MainWindow.Device_Mouse_GM11.GetDPILevel();

            //Get Current DPI Value
            DataCenter._MainWindow.Device_Mouse_GM11.GetDPI();

            //Get Current Rate Value
            DataCenter._MainWindow.Device_Mouse_GM11.GetReportRate();

            //Get Button Configuration
            DataCenter._MainWindow.Device_Mouse_GM11.GetButton();
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Radio 3 shows slot 4 and radio 4 shows slot 3. This is the same pairing
        /// RatioButton_ButtonSetting_Checked uses when it sets Temp_ButtonNumber.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            //Load Polling Rate
            switch (DataCenter._MainWindow.Device_Mouse_GM11.CurrentPollingRate)
            {
                case 8:
                    ComboBox_PollingRateSwitch.SelectedIndex = 0;
                    break;
                case 4:
                    ComboBox_PollingRateSwitch.SelectedIndex = 1;
                    break;
                case 2:
                    ComboBox_PollingRateSwitch.SelectedIndex = 2;
                    break;
                case 1:
                    ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    break;
                case 3:
                    break;
            }

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// CurrentDPILevel is 1-based while the combo is 0-based. The slider gets the stored byte
        /// plus one, so a stored 15 becomes slider 16, which the ×100 convention elsewhere treats
        /// as 1600 DPI.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel - 1;
            Slider_DPI_All.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPI[DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel] + 1);
        }

        /// <summary>
        /// Button n uses committed bytes 4n+1 (action type) and 4n+3 (code). For example, n=2 reads
        /// bytes 9 and 11. Type 1 is a mouse button, 3 is multimedia, 7 is DPI level up, and 0 with
        /// code 0 is disabled. Any other combination leaves the selectors as they were, and index 0
        /// (Default) is never chosen here.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            //Load Button selector configuration
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 1] == 1)
            { //Mouse Buttons
                ComboBox_ActionsSelector.SelectedIndex = 1;
                // These code-to-index pairs mirror the table in
                // ComboBox_MouseButtonSelector_SelectionChanged. Reloading a slot therefore
                // selects the entry that would write the same code back.
                if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 240)
                    ComboBox_MouseButtonSelector.SelectedIndex = 0;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 241)
                    ComboBox_MouseButtonSelector.SelectedIndex = 1;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 242)
                    ComboBox_MouseButtonSelector.SelectedIndex = 2;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 243)
                    ComboBox_MouseButtonSelector.SelectedIndex = 3;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 244)
                    ComboBox_MouseButtonSelector.SelectedIndex = 4;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 247)
                    ComboBox_MouseButtonSelector.SelectedIndex = 5;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 248)
                    ComboBox_MouseButtonSelector.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 1] == 3)
            { //Multimedia
                // Multimedia codes follow the table in ComboBox_Multimedia_SelectionChanged, so
                // each stored code selects the entry that writes it.
                ComboBox_ActionsSelector.SelectedIndex = 2;
                if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 205)
                    ComboBox_Multimedia.SelectedIndex = 0;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 183)
                    ComboBox_Multimedia.SelectedIndex = 1;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 182)
                    ComboBox_Multimedia.SelectedIndex = 2;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 181)
                    ComboBox_Multimedia.SelectedIndex = 3;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 226)
                    ComboBox_Multimedia.SelectedIndex = 4;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 234)
                    ComboBox_Multimedia.SelectedIndex = 5;
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 233)
                    ComboBox_Multimedia.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 1] == 7)
            { //DPI Level + 1
                ComboBox_ActionsSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 1] == 0 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[ButtonNumber * 4 + 3] == 0)
            { //Disable fuction
                ComboBox_ActionsSelector.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Runs when a button-slot radio becomes checked. It first validates and commits the
        /// pending edits of the slot being left, then switches ButtonNumber to the new slot and
        /// loads that slot into the selectors.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            //check to l-click button disable or not.
            if (CheckButtonL())
            {
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 5;
                }
                // ButtonNumber chooses which 4-byte slot ModifyButton_Data and
                // ButtonFunction_DefaultTemp write, so it must be set before the selectors are
                // loaded.
                DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber;

                ComboBox_ActionsSelector.Visibility = Visibility.Visible;
                // Setting selector indices raises their SelectionChanged handlers. Those handlers
                // write the shown choice back into the pending slot for this ButtonNumber.
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber);
            }else{
                // Validation failed, so the previously selected slot is kept. Its radio is checked
                // again and its diagram path highlighted, and Temp_ButtonNumber and ButtonNumber
                // keep the old slot number.
                if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 5;
                }
                DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber;
            }
        }

        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both sub-pages are collapsed first, so at most one of them is visible after the
            // switch.
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0: //Default
                    ButtonFunction_DefaultTemp();
                    break;
                case 1: //Mouse Buttons
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    // The sub-handler is called directly because its combo's selection may not
                    // change. Calling it writes the currently shown mouse button into the pending
                    // slot right away.
                    ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                    break;
                case 2: //Multimedia
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ComboBox_Multimedia_SelectionChanged(null, null);
                    break;
                case 3: //DPI Level + 1
                    // Type 7 with code 3 is the same triple ButtonFunction_DefaultTemp gives slot
                    // 5.
                    ModifyButton_Data(7, 0, 3, true);
                    break;
                case 4: //Disable
                    ModifyButton_Data(0, 0, 0, true);
                    break;
            }
        }

        /// <summary>
        /// Writes the type, middle and code bytes of slot ButtonNumber and never touches byte 4n.
        /// Example: ButtonNumber 2 writes indices 9, 10 and 11. Every call shown passes true, so
        /// only the pending buffer changes; the committed buffer is updated through CheckButtonL.
        /// </summary>
        private void ModifyButton_Data(byte Data0, byte Data1, byte Data2, bool bTemp)
        {
            if (bTemp)
            {
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data0;
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data1;
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data2;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data0;
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[2 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data1;
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber * 4] = Data2;
            }
        }
        /// <summary>
        /// Restores the built-in mapping of the current slot in the pending buffer only. Slots 0..4
        /// get mouse codes F0, F1, F2, F4 and F3, and slot 5 gets the DPI-level-up triple.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber)
            {
                case 0: //0x01 , 0x0 , 0xf0
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3] = 0xf0;
                    break;
                case 1: //0x01 , 0x0 , 0xf1
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[5] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[6] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[7] = 0xf1;
                    break;
                case 2: //0x01 , 0x0 , 0xf2
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[9] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[10] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[11] = 0xf2;
                    break;
                case 3: //0x01 , 0x0 , 0xf4
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[13] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[14] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[15] = 0xf4;
                    break;
                case 4: //0x01 , 0x0 , 0xf3
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[17] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[18] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[19] = 0xf3;
                    break;
                case 5: //0x07 , 0x00 , 0x03
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[21] = 0x07;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[22] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[23] = 0x03;
                    break;
            }
        }

        /// <summary>
        /// Builds a radio label such as "&lt;Button_ text&gt;2 / &lt;ButtonR text&gt;" from the
        /// committed slot. Example: slot 1 holding 01 00 F1 gets number 2 and the right-button
        /// title. An unrecognised combination leaves the title empty. Only the radio's Content is
        /// changed.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            byte[] setBuffer = new byte[3];
            setBuffer[0] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + ButtonNumber * 4];
            setBuffer[1] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[2 + ButtonNumber * 4];
            setBuffer[2] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + ButtonNumber * 4];
            string Title = "";
            // All three bytes zero means the slot is disabled. The non-short-circuit & still
            // checks all three.
            if (setBuffer[0] == 0 & setBuffer[1] == 0 & setBuffer[2] == 0) Title = TryFindResource("T_String_Disable") as string; 
            if (setBuffer[0] == 0x01)
            {
                switch (setBuffer[2])
                {
                    case 0xf0:
                        Title = TryFindResource("T_String_ButtonL") as string; break;
                    case 0xf1:
                        Title = TryFindResource("T_String_ButtonR") as string; break;
                    case 0xf2:
                        Title = TryFindResource("T_String_ButtonM") as string; break;
                    case 0xf4:
                        Title = TryFindResource("T_String_Forward") as string; break;
                    case 0xf3:
                        Title = TryFindResource("T_String_Backward") as string; break;
                    case 0xf7:
                        Title = TryFindResource("T_String_ScrollUp") as string; break;
                    case 0xf8:
                        Title = TryFindResource("T_String_ScrollDown") as string; break;
                }
            }
            if (setBuffer[0] == 0x03)
            {
                switch (setBuffer[2])
                {
                    case 0xcd:
                        Title = TryFindResource("T_String_PlayPause") as string; break;
                    case 0xb7:
                        Title = TryFindResource("T_String_Stop") as string; break;
                    case 0xb6:
                        Title = TryFindResource("T_String_PreTrack") as string; break;
                    case 0xb5:
                        Title = TryFindResource("T_String_NextTrack") as string; break;
                    case 0xe2:
                        Title = TryFindResource("T_String_Mute") as string; break;
                    case 0xea:
                        Title = TryFindResource("T_String_VolumeDown") as string; break;
                    case 0xe9:
                        Title = TryFindResource("T_String_VolumeUp") as string; break;
                }
            }
            if (setBuffer[0] == 0x07)
            {
                Title = TryFindResource("T_String_DPIlevelPlus") as string; 
            }
            // Swaps 3 and 4 so the printed number follows radio order. Slot 4, shown on radio 3,
            // reads as button 4, and slot 3, on radio 4, reads as button 5.
            if (ButtonNumber == 3) ButtonNumber = 4;
            else if (ButtonNumber == 4) ButtonNumber = 3;
            button.Content = (TryFindResource("T_String_Button_") as string) + (ButtonNumber + 1).ToString() + " / " + Title;
        }

        /// <summary>
        /// Counts the slots in the pending buffer that are not type 1 with code F0, meaning not
        /// left click. A count of 6 means no slot is left click. Example: changing slot 0 to
        /// Disable while no other slot is F0 gives 6 and returns false.
        /// </summary>
        private bool CheckButtonL()
        {
            int checkError = 0;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(0 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(0 * 4 + 3)] == 0xf0))
                checkError++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(1 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(1 * 4 + 3)] == 0xf0))
                checkError++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(2 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(2 * 4 + 3)] == 0xf0))
                checkError++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(3 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(3 * 4 + 3)] == 0xf0))
                checkError++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(4 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(4 * 4 + 3)] == 0xf0))
                checkError++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(5 * 4 + 1)] == 0x01 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[(5 * 4 + 3)] == 0xf0))
                checkError++;
            if (checkError == 6)
            {
                // Shows the main window's message popup with the left-click warning.
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // These assignments raise the selectors' handlers, which write into the pending
                // buffer. The copy below then overwrites those writes with the committed bytes,
                // discarding all pending edits.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                for (int a = 0; a < 33; a++)
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[a];
                return false;
            }
            else {
                // At least one slot stays left click, so the pending edits are committed as a
                // whole.
                for (int a = 0; a < 33; a++)
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[a] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[a];
                return true;             
            }
        }
        /// <summary>
        /// Refreshes only the six radio labels from the committed buffer, with the same slot
        /// pairing as UILoadDataFromProfile.
        /// </summary>
        private void UIButtonStringChange() {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
        }

        /// <summary>
        /// Shared by apply, sensor apply and reset. Each click replaces it with a new thread.
        /// </summary>
        private Thread Thread_Reset = null;
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Edits are committed and sent only when a left-click slot remains. Otherwise nothing
            // reaches the device and the panel stays enabled.
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Thread_Reset = new Thread(ApplyClick);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }
        /// <summary>
        /// After the delay, the device calls run asynchronously on the UI thread. SetButton writes
        /// the committed mapping, the labels are rebuilt from it, and GetButton reads the mapping
        /// back before the panel is re-enabled.
        /// </summary>
        private void ApplyClick() {
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync((Action)(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM11.SetButton();

                UIButtonStringChange();
                DataCenter._MainWindow.Device_Mouse_GM11.GetButton();
                Canvas_PopContent.IsEnabled = true;
            }));
        }



        /// <summary>
        /// Sends the new level at once, without waiting for Apply. It then pauses the UI thread 100
        /// ms and shows the stored DPI of that level. Example: index 2 gives level 3 and slider
        /// value CurrentDPI[3]+1.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel = Convert.ToByte((ComboBox_DPISwitch.SelectedIndex + 1));

            DataCenter._MainWindow.Device_Mouse_GM11.SetDPILevel(DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel);
            Thread.Sleep(100);
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Unlike Button_Apply_Click there is no validation step. The polling rate and DPI are
        /// always sent.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(SensorClick);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        private void SensorClick() {
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync((Action)(() =>
            {
                // Combo positions 0..3 send rate codes 8, 4, 2 and 1, and report 125, 250, 500 and
                // 1000 to the SDK. With no selection neither is sent.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(8);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(4);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(2);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(1);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_1000");
                        break;
                }
                Thread.Sleep(100);
                //change UI slider and send data to BASE
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100; Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                // The stored byte is DPI/100 − 1, the inverse of the +1 in
                // UILoadDataFromProfile_DPI. Example: 1600 gives 15 for the current level.
                DataCenter._MainWindow.Device_Mouse_GM11.SetDPI(DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel, Convert.ToByte((Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) / 100) - 1));
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM11_" + Slider_DPI_All.TextBox_DPI.Text);
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            // An emptied box is refilled with 100 on any key release, not just Enter.
            if ((sender as TextBox).Text == "") (sender as TextBox).Text = "100";
            // Only Enter applies the value. Typed text is clamped to 100..5000 and rounded down to
            // hundreds, then the slider gets dpi/100. Examples: 2345 gives 2300 and slider 23;
            // 7000 gives 5000 and slider 50; 50 rounds to 0 and is raised to 100.
            if (e.Key == Key.Return)
            {
                int dpi;
                if (int.TryParse((sender as TextBox).Text, out dpi) == true)
                {
                    (sender as TextBox).Text = dpi.ToString();
                    if (dpi > 5000)
                    {
                        dpi = 5000;
                        (sender as TextBox).Text = "5000";
                    }
                    dpi -= dpi % 100;
                    if (dpi < 100)
                    {
                        dpi = 100;
                        (sender as TextBox).Text = "100";
                    }
                    Slider_DPI_All._slider.Value = (dpi / 100);
                    Slider_DPI_All.TextBox_DPI.Text = dpi.ToString();
                }
            }
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the stored rate changes; SensorClick sends it on Sensor_Apply. Positions 0..3
            // give 8, 4, 2 and 1, matching the switch in UILoadDataFromProfile.
            DataCenter._MainWindow.Device_Mouse_GM11.CurrentPollingRate = Convert.ToByte(0x08 >> ComboBox_PollingRateSwitch.SelectedIndex);
        }

        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            // Switches to the buttons page, disables the panel and runs the reset on a worker
            // thread.
            RadioButton_Buttons.IsChecked = true;
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        private void Reset_Illumination()
        {
            Thread.Sleep(100);
            // Invoke is synchronous, so the worker waits for the whole reset. The inner sleep
            // blocks the UI thread for 100 ms between ResetDefault and Init.
            this.Dispatcher.Invoke((Action)(() =>
            {
                // Sends the sync command with PreSync and "0D11", unlike the DPISync command used
                // elsewhere. It then resets the device and re-reads every value in the same order
                // as the constructor.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D11");
                DataCenter._MainWindow.Device_Mouse_GM11.ResetDefault();
                Thread.Sleep(100);
                DataCenter._MainWindow.Device_Mouse_GM11.Init();
                LoadDataFromDevice();
                UILoadDataFromProfile();
                // Re-seeds the pending buffer from the freshly read mapping before the selectors
                // are touched.
                for (int a = 0; a < 33; a++)
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[a];
                // Selects slot 0 with Mouse Buttons and left click. The selector handlers write
                // that choice into the pending slot for the current ButtonNumber.
                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                Canvas_PopContent.IsEnabled = true;
            }));
        }



        /// <summary>
        /// Builds the triple for a mouse-button action: type 1, middle byte 0 and the chosen code.
        /// With no selection the code stays 0, giving 01 00 00. The triple goes to the pending slot
        /// only.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] setBuffer = new byte[3];
            setBuffer[0] = 0x01;
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0: //L-Click
                    setBuffer[2] = 0xf0; break;
                case 1: //R-Click
                    setBuffer[2] = 0xf1; break;
                case 2: //M-Click
                    setBuffer[2] = 0xf2; break;
                case 3: //Back
                    setBuffer[2] = 0xf3; break;
                case 4: //Forward
                    setBuffer[2] = 0xf4; break;
                case 5: //Scroll Up
                    setBuffer[2] = 0xf7; break;
                case 6: //Scroll Down
                    setBuffer[2] = 0xf8; break;
            }
            ModifyButton_Data(setBuffer[0], setBuffer[1], setBuffer[2], true);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same shape as the mouse-button table but with type 3 and multimedia codes. Each
            // entry maps to the code that ButtonUILoadDataFromProfile reads back as the same
            // position.
            byte[] setBuffer = new byte[3];
            setBuffer[0] = 0x03;
            switch (ComboBox_Multimedia.SelectedIndex)
            {
                case 0: //Play/Pause
                    setBuffer[2] = 0xcd; break;
                case 1: //Stop
                    setBuffer[2] = 0xb7; break;
                case 2: //Previous Track
                    setBuffer[2] = 0xb6; break;
                case 3: //Next Track
                    setBuffer[2] = 0xb5; break;
                case 4: //Mute
                    setBuffer[2] = 0xe2; break;
                case 5: //Volume Down
                    setBuffer[2] = 0xea; break;
                case 6: //Volume Up
                    setBuffer[2] = 0xe9; break;
            }
            ModifyButton_Data(setBuffer[0], setBuffer[1], setBuffer[2], true);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the sync value set in UserControl_Loaded, then stops the feedback loop.
            // Setting the field to null lets the next Loaded start a new loop.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            //close thread
            if (Thread_GM11 != null) {
                Thread_GM11.Abort();
                Thread_GM11 = null;
            }
        }


        #endregion

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // The Tag toggles between "1" and "2" to track whether grid_DPISetting is shown: "1"
            // shows it and "2" hides it on the next click.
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
    }
}
