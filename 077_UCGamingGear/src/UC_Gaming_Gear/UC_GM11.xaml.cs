/*
 * Drives the settings panel for one mouse model: it reads values from the device object held by
 * DataCenter._MainWindow, shows them in button, polling-rate and DPI controls, and writes edits
 * back to the device. Button remapping uses two parallel byte arrays, CurrentButton (committed)
 * and CurrentButton_Temp (pending edits); each button owns a four-byte block at ButtonNumber*4,
 * with offsets 1 to 3 holding an action type, a second byte and a code. Selector handlers write
 * only the pending array. CheckButtonL copies the pending array into the committed one when at
 * least one button stays a left click, and otherwise reverts it. A background thread polls the
 * device every 10 ms and passes feedback to the UI thread, while Apply and Reset send device work
 * back to the UI thread after a short delay, with the panel disabled meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_GM11 : UserControl
    {
        bool bPressShift;
        /// <summary>
        /// Caret rectangle and the text box origin in Canvas_PopContent coordinates, kept between
        /// calls by ChangeCaretPos.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;
        private List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Set by TextBox_GotFocus and cleared by TextBox_LostFocus; ChangeCaretPos reveals the
        /// drawn caret only while this is true.
        /// </summary>
        bool GetTextBoxFocus;

        //---LED Control--//
        Thread Thread_GM11;
        /// <summary>
        /// Worker shared by Apply, Sensor Apply and Reset; each click replaces the reference with a
        /// new thread.
        /// </summary>
        Thread Thread_Reset;

        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Order matters here. The device must be initialised and read before UILoadDataFromProfile
        /// fills the controls. The pending button array must be seeded from the committed one
        /// before any radio button is checked, because checking raises
        /// RatioButton_ButtonSetting_Checked, which runs CheckButtonL against the pending array.
        /// </summary>
        public UC_GM11()
        {
            InitializeComponent();
            //--Slider Detail Style--//
            Slider_DPI_All._slider.Minimum = 1;
            // Slider positions 1 to 50 stand for DPI in steps of 100, so position 16 means 1600;
            // SensorClick and TextBox_DPI_KeyUp use the same factor of 100.
            Slider_DPI_All._slider.Maximum = 50;
            //---Init UI--//
            DataCenter._MainWindow.Device_Mouse_GM11.Init();
            DataCenter._MainWindow.Device_Mouse_GM11.GetFirmwareVersion();
            // The label shows the localized resource string followed directly by the device's
            // Version value; if the resource is missing, the as-cast yields null and only the
            // version text appears.
            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM11.Version;
            LoadDataFromDevice();
            UILoadDataFromProfile();

            //---Init Button Setting Temp--//
            for (int i = 0; i < 8 * 4 + 1; i++)
            {
                // Copies 33 bytes, eight four-byte blocks plus one; this panel edits only the
                // blocks for device indices 0 to 5.
                DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[i];
            }
            RadioButton_Buttons.IsChecked = true;
            // Checking the first button radio raises its Checked handler, which validates,
            // highlights the button and loads its action into the selectors.
            RatioButton_ButtonSetting0.IsChecked = true;
        }
        /// <summary>
        /// Load
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //---Change Mystic Light---//
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D11");
            // Loaded can fire again after Unloaded; the null check keeps a single polling thread,
            // and Unloaded clears the field so the next load starts a fresh one.
            if (Thread_GM11 == null)
            {
                Thread_GM11 = new Thread(new ThreadStart(Illumination));
                // A background thread, so the polling loop does not keep the process alive on
                // exit.
                Thread_GM11.IsBackground = true;
                Thread_GM11.Start();
            }
        }

        /// <summary>
        /// Tears the panel down by emptying the main canvas, hiding the popup host and setting both
        /// the device type and the mouse type to Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// The Buttons tab and the Sensor tab each show their own canvas and their own Apply
        /// button, and hide the other pair.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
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

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws a custom caret: a Border placed over Canvas_PopContent at the caret position of
        /// the given text box.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // This caret rectangle is relative to the text box itself, not to the canvas.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // The rectangle can come back with infinite coordinates, for example before layout has
            // run; in that case the drawn caret stays where it was.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Converts the text box origin into Canvas_PopContent coordinates, so the caret
                // rectangle offset can be added to it.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM11.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;// 減兩邊邊界
                // Height shrinks by 8 and the top moves down by 4, so the caret stays vertically
                // centred: a 24-pixel line gives a 16-pixel caret that starts 4 pixels below the
                // line top.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Losing focus always hides the drawn caret, whatever its earlier state.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// LED
        /// </summary>
        void Illumination()
        {
            // Runs on Thread_GM11 until the device reports that it is disconnected or the thread
            // is aborted in UserControl_Unloaded.
            while (true == DataCenter._MainWindow.Device_Mouse_GM11.IsDeviceConnect())
            {
                // Device reads run on this worker thread; only the UI update is marshalled to the
                // UI thread.
                DataCenter._MainWindow.Device_Mouse_GM11.Feedback();
                DataCenter._MainWindow.Device_Mouse_GM11.Get_DeviceFeedback();
                // Invoke blocks until FeedbackData has run on the UI thread, so each poll finishes
                // before the next one starts.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    FeedbackData();
                }));

                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs on the UI thread after every poll. When byte 1 of GetFeatureData16 equals 0x07, it
        /// re-reads the DPI level and the DPI values and then redraws all settings.
        /// </summary>
        void FeedbackData()
        {
            if (DataCenter._MainWindow.Device_Mouse_GM11.GetFeatureData16[1] == 0x07)
            {
                DataCenter._MainWindow.Device_Mouse_GM11.GetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM11.GetDPI();

                UILoadDataFromProfile();
            }
        }

        /// <summary>
        /// Hover handlers change only unchecked buttons, so a selected button keeps its highlight
        /// style. Radio buttons map to paths as 0 to _1, 1 to _3, 2 to _2, 3 to _5, 4 to _6 and 5
        /// to _4.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }
        /// <summary>
        /// Unchecking always returns the path to the default style, which undoes the highlight set
        /// by the Checked handler.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        /// <summary>
        /// Load Data From Device
        /// </summary>
        void LoadDataFromDevice()
        {
            //---Change Mystic Light---//
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D11");

            // Fills the device object's current DPI level, DPI table, report rate and button
            // array; the UILoad methods read these values afterwards.
            DataCenter._MainWindow.Device_Mouse_GM11.GetDPILevel();
            DataCenter._MainWindow.Device_Mouse_GM11.GetDPI();
            DataCenter._MainWindow.Device_Mouse_GM11.GetReportRate();
            DataCenter._MainWindow.Device_Mouse_GM11.GetButton();

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Load Data From UI
        /// </summary>
        void UILoadDataFromProfile()
        {
            // Radio buttons 3 and 4 show device indices 4 and 3, matching the swapped mapping in
            // the first branch of RatioButton_ButtonSetting_Checked.
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            //--UILoadDataFromProfile_PollingRate--//
            switch (DataCenter._MainWindow.Device_Mouse_GM11.CurrentPollingRate)
            {
                // Maps the polling-rate byte to a list index: 0x08, 0x04, 0x02 and 0x01 give
                // indices 0 to 3, the inverse of 0x08 >> index in
                // ComboBox_PollingRateSwitch_SelectionChanged. Any other byte leaves the selection
                // unchanged.
                case 0x08:
                    ComboBox_PollingRateSwitch.SelectedIndex = 0;
                    break;
                case 0x04:
                    ComboBox_PollingRateSwitch.SelectedIndex = 1;
                    break;
                case 0x02:
                    ComboBox_PollingRateSwitch.SelectedIndex = 2;
                    break;
                case 0x01:
                    ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    break;
            }

            //--UILoadDataFromProfile_DPI--//
            UILoadDataFromProfile_DPI();
        }

        void UILoadDataFromProfile_DPI()
        {
            //--UILoadDataFromProfile_DPI--//
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel - 1;
            // The DPI level is 1-based, so level 2 selects index 1. The slider gets the stored DPI
            // value plus one, so a stored 15 puts the slider at 16, the reverse of the minus one
            // in SensorClick.
            Slider_DPI_All.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPI[DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel] + 1);
        }

        /// <summary>
        /// Sets the action selectors from the committed array for one device index; for button 2,
        /// for example, it reads the type at byte 9 and the code at byte 11.
        /// </summary>
        void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            //---Actions---//
            //Mouse
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + (ButtonNumber * 4)] == 1)
            {
                // Type 1 is a mouse action, and the code chooses the mouse selector entry; codes
                // not listed leave that selector unchanged.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                //---Mouse---//
                if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf0)//Mouse L
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf1)//Mouse R
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf2)//Mouse M
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf3)//Mouse 4
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf4)//Mouse 5
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf7)//Scroll Up
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xf8)//Scroll Down
                {
                    ComboBox_MouseButtonSelector.SelectedIndex = 6;
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + (ButtonNumber * 4)] == 3)
            {
                // Type 3 is a multimedia action, decoded the same way into ComboBox_Multimedia.
                ComboBox_ActionsSelector.SelectedIndex = 2;
                if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xcd)//PlayPause
                {
                    ComboBox_Multimedia.SelectedIndex = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xb7)//Stop
                {
                    ComboBox_Multimedia.SelectedIndex = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 182)//Pre
                {
                    ComboBox_Multimedia.SelectedIndex = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 181)//Next
                {
                    ComboBox_Multimedia.SelectedIndex = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xe2)//Mute
                {
                    ComboBox_Multimedia.SelectedIndex = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xea)//Volume -
                {
                    ComboBox_Multimedia.SelectedIndex = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0xe9)//Volume +
                {
                    ComboBox_Multimedia.SelectedIndex = 6;
                }
            }
            else
            {
                // Type 7 selects the DPI entry, and a type and code that are both zero select
                // Disable. Index 0 (Default) is never chosen here, and any other combination
                // leaves the action selector as it was.
                if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + (ButtonNumber * 4)] == 7)
                {
                    ComboBox_ActionsSelector.SelectedIndex = 3;
                }
                else
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + (ButtonNumber * 4)] == 0 && DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + (ButtonNumber * 4)] == 0)
                    {
                        ComboBox_ActionsSelector.SelectedIndex = 4;
                    }
                }
            }
        }

        /// <summary>
        /// Shared Checked handler for the six button radios. It first runs CheckButtonL, which
        /// commits the pending edits, or reverts them when no button would keep a left click.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (true == CheckButtonL())
            {
                //--Choice the ButtonNumber--//
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 5;
                }

                // ButtonNumber must be updated before the selectors are loaded, because setting
                // their SelectedIndex raises SelectionChanged handlers that write into the pending
                // block at ButtonNumber.
                DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber;
                ComboBox_ActionsSelector.Visibility = Visibility.Visible;
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber);
            }
            else
            {
                // Validation failed: this branch re-checks a radio based on the previous
                // ButtonNumber and restores its highlight.
                if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber = 5;
                }
                DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM11.Temp_ButtonNumber;
            }
        }

        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hides both detail canvases first, so only the canvas for the chosen action becomes
            // visible.
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;
            //--Widget--//
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                // Index 0 writes this button's factory mapping into the pending array.
                case 0:
                    ButtonFunction_DefaultTemp();
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    // Re-applies the current sub-selection, so switching the action type at once
                    // writes a full mouse entry for this button; the handler does not read its
                    // null arguments.
                    ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ComboBox_Multimedia_SelectionChanged(null, null);
                    break;
                case 3:
                    // The DPI action is written as type 7, second byte 0 and code 3, the same
                    // value ButtonFunction_DefaultTemp uses for device index 5.
                    ModifyButton_Data((byte)7, (byte)0, (byte)3, true); //Dpi
                    break;
                case 4:
                    // Disable is written as all zeros, which ButtonSetting_ChangeButtonString
                    // shows as the Disable string.
                    ModifyButton_Data((byte)0, (byte)0, (byte)0, true); //Disable
                    break;
            }
        }

        /// <summary>
        /// Writes offsets 1 to 3 of the current button's block: bTemp true targets the pending
        /// array and false the committed one. Offset 0 of each block is never written here.
        /// </summary>
        void ModifyButton_Data(byte Data0, byte Data1, byte Data2, bool bTemp)
        {
            if (bTemp == true)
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
        /// Factory mapping per device index: indices 0 to 4 get mouse codes 0xf0, 0xf1, 0xf2, 0xf4
        /// and 0xf3, and index 5 gets the DPI action. Any other index writes nothing.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM11.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3] = 0xf0;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 4] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + 4] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 4] = 0xf1;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 8] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + 8] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 8] = 0xf2;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 12] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + 12] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 12] = 0xf4;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 16] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + 16] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 16] = 0xf3;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 20] = 7;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[2 + 20] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 20] = 3;
                    break;
            }
        }

        /// <summary>
        /// Builds a radio label of the form "&lt;Button&gt; 2 / &lt;action&gt;" from the committed
        /// array; the ref parameter is used only to set Content.
        /// </summary>
        void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            byte[] GetButtonSetting = new byte[3];
            GetButtonSetting[0] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[1 + ButtonNumber * 4];
            GetButtonSetting[1] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[2 + ButtonNumber * 4];
            GetButtonSetting[2] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[3 + ButtonNumber * 4];
            string GetButtonDesc = "";

            // The all-zero case is checked first. The later type checks overwrite the text only
            // for types 1, 3 and 7, so any other type with a nonzero byte leaves the action part
            // empty.
            if (GetButtonSetting[0] == 0 && GetButtonSetting[1] == 0 && GetButtonSetting[2] == 0)
            {
                GetButtonDesc = TryFindResource("T_String_Disable") as string;
            }

            if (GetButtonSetting[0] == 1) //Mouse
            {
                if (GetButtonSetting[2] == 0xf0)
                {
                    GetButtonDesc = TryFindResource("T_String_ButtonL") as string;
                }
                else if (GetButtonSetting[2] == 0xf1)
                {
                    GetButtonDesc = TryFindResource("T_String_ButtonR") as string;
                }
                else if (GetButtonSetting[2] == 0xf2)
                {
                    GetButtonDesc = TryFindResource("T_String_ButtonM") as string;
                }
                else if (GetButtonSetting[2] == 0xf4)
                {
                    GetButtonDesc = TryFindResource("T_String_Forward") as string;
                }
                else if (GetButtonSetting[2] == 0xf3)
                {
                    GetButtonDesc = TryFindResource("T_String_Backward") as string;
                }
                else if (GetButtonSetting[2] == 0xf7)
                {
                    GetButtonDesc = TryFindResource("T_String_ScrollUp") as string;
                }
                else if (GetButtonSetting[2] == 0xf8)
                {
                    GetButtonDesc = TryFindResource("T_String_ScrollDown") as string;
                }
            }
            if (GetButtonSetting[0] == 3)
            {
                if (GetButtonSetting[2] == 0xcd)//PlayPause
                {
                    GetButtonDesc = TryFindResource("T_String_PlayPause") as string;
                }
                else if (GetButtonSetting[2] == 0xb7)//Stop
                {
                    GetButtonDesc = TryFindResource("T_String_Stop") as string;
                }
                else if (GetButtonSetting[2] == 182)//PreTrack
                {
                    GetButtonDesc = TryFindResource("T_String_PreTrack") as string;
                }
                else if (GetButtonSetting[2] == 181)//NextTrack
                {
                    GetButtonDesc = TryFindResource("T_String_NextTrack") as string;
                }
                else if (GetButtonSetting[2] == 0xe2)//Mute
                {
                    GetButtonDesc = TryFindResource("T_String_Mute") as string;
                }
                else if (GetButtonSetting[2] == 0xea)//VolumeDown
                {
                    GetButtonDesc = TryFindResource("T_String_VolumeDown") as string;
                }
                else if (GetButtonSetting[2] == 0xe9)//VolumeUp
                {
                    GetButtonDesc = TryFindResource("T_String_VolumeUp") as string;
                }
            }
            if (GetButtonSetting[0] == 7) //Dpi
            {
                GetButtonDesc = TryFindResource("T_String_DPIlevelPlus") as string;
            }

            // Device indices 3 and 4 are shown swapped: index 3 is labelled 5 and index 4 is
            // labelled 4, the same swap used by the radio button mapping.
            if (ButtonNumber == 3)
            {
                ButtonNumber = 4;
            }
            else if (ButtonNumber == 4)
            {
                ButtonNumber = 3;
            }
            // The shown number is 1-based, so device index 0 is labelled 1.
            button.Content = (TryFindResource("T_String_Button_") as string) + " " + (ButtonNumber + 1) + " / " + GetButtonDesc;
        }

        /// <summary>
        /// Requires at least one of the six buttons in the pending array to stay a left click (type
        /// 1 and code 240, which is 0xf0). Count grows by one for each button that is not a left
        /// click, so a count of 6 means none is.
        /// </summary>
        bool CheckButtonL()
        {
            int Count = 0;
            if ((DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3] != 240))
            {
                Count++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 1 * 4] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 1 * 4] != 240)
            {
                Count++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 2 * 4] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 2 * 4] != 240)
            {
                Count++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 3 * 4] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 3 * 4] != 240)
            {
                Count++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 4 * 4] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 4 * 4] != 240)
            {
                Count++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[1 + 5 * 4] != 1 || DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[3 + 5 * 4] != 240)
            {
                Count++;
            }
            // On failure it shows the main window's message popup and resets the selectors to a
            // left click. The revert loop runs afterwards, so whatever the selector change
            // handlers wrote into the pending array is overwritten by the committed copy.
            if (Count == 6)
            {
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                for (int i = 0; i < 8 * 4 + 1; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[i];
                }
                return false;
            }
            else
            {
                // On success the pending array becomes the committed one, all 33 bytes, including
                // blocks this panel does not edit.
                for (int i = 0; i < 8 * 4 + 1; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[i] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[i];
                }
                return true;
            }
        }

        /// <summary>
        /// Same label refresh as the first part of UILoadDataFromProfile, without touching the
        /// polling rate or DPI.
        /// </summary>
        void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
        }

        /// <summary>
        /// Validation commits the pending array before the worker starts; when validation fails,
        /// nothing is sent to the device.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (true == CheckButtonL())
            {
                // The panel stays disabled until the worker's UI callback re-enables it, which
                // blocks further edits during the write.
                Canvas_PopContent.IsEnabled = false;
                Thread_Reset = new Thread(new ThreadStart(ApplyClick));
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }
        void ApplyClick()
        {
            // Waits 100 ms on the worker thread before queueing the device work back onto the UI
            // thread.
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Writes the committed button array to the device, refreshes the labels from it,
                // then reads the buttons back from the device.
                DataCenter._MainWindow.Device_Mouse_GM11.SetButton();
                UIButtonStringChange();
                DataCenter._MainWindow.Device_Mouse_GM11.GetButton();

                Canvas_PopContent.IsEnabled = true;
            }));
        }

        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting a DPI level sends it to the device at once; index 0 becomes level 1.
            DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex + 1);
            DataCenter._MainWindow.Device_Mouse_GM11.SetDPILevel(DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel);
            // Waits 100 ms on the UI thread before reading that level's DPI back into the slider.
            Thread.Sleep(100);//for receive fw end index
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Sends the polling rate and DPI together, using the same disable, delay and UI-callback
        /// pattern as Button_Apply_Click.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            //--for Apply Sleep--//
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(new ThreadStart(SensorClick));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        void SensorClick()
        {
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Maps the list index to a rate byte as in
                // ComboBox_PollingRateSwitch_SelectionChanged: indices 0 to 3 send 0x08, 0x04,
                // 0x02 and 0x01 with the 125, 250, 500 and 1000 SDK actions. Any other index sends
                // nothing.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(0x08);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(0x04);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(0x02);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_Mouse_GM11.SetReportRate(0x01);
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM11_1000");
                        break;
                }
                Thread.Sleep(100);//for receive fw end index  

                //--UILoadDataFromProfile_DPI--//
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
                // The line before rounds the text down to a slider step: "1650" gives (1650 - 50)
                // / 100 = 16, and this line rewrites the text as "1600".
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                // The device receives the step minus one for the current DPI level, so 1600 is
                // sent as 15; the level itself comes from ComboBox_DPISwitch.
                DataCenter._MainWindow.Device_Mouse_GM11.SetDPI(DataCenter._MainWindow.Device_Mouse_GM11.CurrentDPILevel, Convert.ToByte((Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) / 100) - 1));
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM11_" + Slider_DPI_All.TextBox_DPI.Text);

                Canvas_PopContent.IsEnabled = true;
            }));
        }
        /// <summary>
        /// Refills an emptied box with "100" on every key release; the value is clamped and applied
        /// to the slider only on Enter.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as TextBox).Text == "")
            {
                (sender as TextBox).Text = "100";
            }
            if (e.Key == Key.Enter)
            {
                // Text that does not parse as a number is left unchanged.
                if (int.TryParse((sender as TextBox).Text, out int number))
                {
                    (sender as TextBox).Text = number.ToString();
                    // The upper bound is applied first, so 7000 becomes 5000.
                    if (number > 5000)
                    {
                        number = 5000;
                        (sender as TextBox).Text = "5000";
                    }
                    // Rounds down to a multiple of 100 before the lower bound is checked: 2345
                    // becomes 2300 (slider 23), while 50 becomes 0 and is then raised to 100.
                    number = number - number % 100;
                    if (number < 100)
                    {
                        number = 100;
                        (sender as TextBox).Text = "100";
                    }
                    // Integer division, so the slider position is the value divided by 100.
                    Slider_DPI_All._slider.Value = number / 100;
                    Slider_DPI_All.TextBox_DPI.Text = number.ToString();
                }
            }
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shifts 0x08 right by the index, so index 0 gives 0x08 and index 3 gives 0x01; the
            // value is only stored here, and SensorClick writes the device.
            DataCenter._MainWindow.Device_Mouse_GM11.CurrentPollingRate = Convert.ToByte(0x08 >> ComboBox_PollingRateSwitch.SelectedIndex);
        }

        /// <summary>
        /// Switches back to the Buttons tab and runs the reset on a worker thread, with the panel
        /// disabled.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            RadioButton_Buttons.IsChecked = true;
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(new ThreadStart(Reset_Illumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        void Reset_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                //--Pre LED--//
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D11");
                // Restores the device defaults, then re-initialises and reads everything back, as
                // the constructor does.
                DataCenter._MainWindow.Device_Mouse_GM11.ResetDefault();

                Thread.Sleep(100);
                DataCenter._MainWindow.Device_Mouse_GM11.Init();
                LoadDataFromDevice();
                UILoadDataFromProfile();

                //--Init Button Setting Temp--//
                for (int i = 0; i < 8 * 4 + 1; i++)
                {
                    // Re-seeds the pending array from the freshly read committed array, so any
                    // earlier unsaved edits are dropped.
                    DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM11.CurrentButton[i];
                }
                // Selects the first button and a left-click action in the selectors.
                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;

                Canvas_PopContent.IsEnabled = true;
            }));
        }
        /// <summary>
        /// Builds a type 1 mouse entry from the selected item and writes it to the pending block at
        /// ButtonNumber. The second byte stays 0, and an index outside 0 to 6 leaves the code at 0.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] GetButtonSetting = new byte[3];
            GetButtonSetting[0] = 1;
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    GetButtonSetting[2] = 0xf0;
                    break;
                case 1:
                    GetButtonSetting[2] = 0xf1;
                    break;
                case 2:
                    GetButtonSetting[2] = 0xf2;
                    break;
                case 3:
                    GetButtonSetting[2] = 0xf3;
                    break;
                case 4:
                    GetButtonSetting[2] = 0xf4;
                    break;
                case 5:
                    GetButtonSetting[2] = 0xf7;//Scroll_Up
                    break;
                case 6:
                    GetButtonSetting[2] = 0xf8;
                    break;
            }
            ModifyButton_Data(GetButtonSetting[0], GetButtonSetting[1], GetButtonSetting[2], true);
        }

        /// <summary>
        /// Does the same for multimedia entries: type 3, with the codes that
        /// ButtonUILoadDataFromProfile decodes.
        /// </summary>
        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] GetButtonSetting = new byte[3];
            GetButtonSetting[0] = 3;
            switch (ComboBox_Multimedia.SelectedIndex)
            {
                case 0:
                    GetButtonSetting[2] = 0xcd;
                    break;
                case 1:
                    GetButtonSetting[2] = 0xb7;
                    break;
                case 2:
                    GetButtonSetting[2] = 182;
                    break;
                case 3:
                    GetButtonSetting[2] = 181;
                    break;
                case 4:
                    GetButtonSetting[2] = 0xe2;
                    break;
                case 5:
                    GetButtonSetting[2] = 0xea;
                    break;
                case 6:
                    GetButtonSetting[2] = 0xe9;
                    break;
            }
            ModifyButton_Data(GetButtonSetting[0], GetButtonSetting[1], GetButtonSetting[2], true);
        }

        /// <summary>
        /// Clears the lighting sync argument and stops the polling thread; the field is reset so
        /// that UserControl_Loaded can start a new one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //---Change Mystic Light---//
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            if (Thread_GM11 != null)
            {
                Thread_GM11.Abort();
                Thread_GM11 = null;
            }
        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // The Tag toggles between "1" (hidden) and "2" (shown); any other Tag value takes the
            // else branch, which hides the grid and sets the Tag to "1".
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
