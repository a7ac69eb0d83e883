/*
 * Event handlers for a WPF mouse-settings control that edit button assignments, sensor settings
 * and macros, and send them to the device object at
 * DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2. Handlers write into that object's shared
 * state: the ButtonData table, the *_temp fields and the 360-byte MacroData buffer. Each Apply
 * handler disables Canvas_PopContent and starts a worker thread. That thread calls the device Set
 * methods with pauses between them, then returns to the UI thread through Dispatcher.Invoke to
 * re-enable the panel. The selected button is tracked in the radioButton/path/Line fields and
 * their *_Checked copies, which the hover and check handlers hand between each other. Macros pass
 * between MacroData and HookHandle's step lists: ShowMacro decodes the buffer into steps,
 * GM41W_MacroData encodes steps back, and import fills the buffer from a decrypted file.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New_STALKER2 : UserControl
    {

        #region 按鈕設定

        /// <summary>
        /// When the pointer leaves a button-setting radio, an unchecked radio loses its highlight.
        /// The current trio is then reset to RadioButton_ButtonSetting1, so later handlers that
        /// read radioButton, path and Line see that entry unless something reassigns them first.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit false clears the highlight; true
            // or null leaves it drawn.
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                Line.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            }
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }
        /// <summary>
        /// Selecting a button closes the macro editor, turns the current radio into a button index,
        /// highlights it in the platform colour and reloads the combo boxes for that button.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                // Leaves the macro editor through the back handler before hiding it, so switching
                // to another button does not leave the previous button's macro editor showing.
                Button_Back_Click(null, null);
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
            }
            // The radio's position in the dictionary's enumeration order is the button index; for
            // example, the third key gives SelectedButton 2. A radio that is not among the first
            // five keys leaves SelectedButton at its previous value.
            for (int i = 0; i < 5; i++)
            {
                if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton = i;
                }
            }

            // These copies let the Unchecked handler clear the highlight of this radio even after
            // MouseLeave has pointed radioButton back at the first entry.
            radioButton_Checked = radioButton;
            path_Checked = path;
            Line_Check = Line;
            // Each UI_Platform value gets its own hue: a semi-transparent fill (alpha 30 or 77)
            // with an opaque stroke and line in the same colour. Any value not listed falls to the
            // last branch.
            if(DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            else if(DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
                Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }
            // Must run after SelectedButton is assigned above, because it loads the combo boxes
            // for that index.
            UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton);
        }
        /// <summary>
        /// Uses the *_Checked fields rather than radioButton, because MouseLeave may already have
        /// moved radioButton to another entry.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }
        /// <summary>
        /// 按鈕設定
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Shows the button page and hides the sensor and power pages. The macro module appears
            // only when the action selector is on index 3, the macro action.
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;
            if (ComboBox_ActionsSelector.SelectedIndex == 3)
                MacroModule.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                // When the macro editor is open, the macro module is hidden again even if the
                // check above showed it, and the macro record and apply controls take the place of
                // Button_Apply.
                MacroModule.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Visible;
            }              
            else
            {
                Button_Apply.Visibility = Visibility.Visible;
            }      
        }
        /// <summary>
        /// 改變按鍵功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_ButtonSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Turns the action selector and its sub-combo into four bytes (action, macro index,
            // data, info) and stores them for the selected button in ButtonData rows 1 to 4.
            // Nothing is sent to the device here.
            ComboBox combobox = sender as ComboBox;
            // Selection events can fire while the XAML is still loading; returning early keeps
            // those events from writing into ButtonData.
            if (!combobox.IsInitialized)
            {
                return;
            }
            // Sub-panels are hidden only when the action category actually changes;
            // ActionSelected_temp remembers the last category, and the switch below reveals the
            // panel for the new one.
            if (ComboBox_ActionsSelector.SelectedIndex != ActionSelected_temp)
            {
                Canvas_MouseButtons.Visibility = Visibility.Hidden;
                Canvas_Multimedia.Visibility = Visibility.Hidden;
                Canvas_DPIButton.Visibility = Visibility.Hidden;
                Canvas_Macro.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;
                ActionSelected_temp = ComboBox_ActionsSelector.SelectedIndex;
            }
            // Index 0 and any unlisted index write these defaults: Function.Default with all three
            // bytes zero.
            UC_GM41W_New_STALKER2.Function function_action = UC_GM41W_New_STALKER2.Function.Default;
            byte function_MacroIndex = 0x00, function_Data = 0x00, function_Info = 0x00;
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    function_action = UC_GM41W_New_STALKER2.Function.Change; //更改成滑鼠的基本按鍵
                    // Indexes 0 to 4 map to single bits 0x01, 0x02, 0x04, 0x08 and 0x10. Indexes 5
                    // and 6 switch the action to Wheel with data 0x01 or 0xFF. Index 7 keeps
                    // Change with data 0x00. ShowMacro labels bit 0x01 with T_String_ButtonL, and
                    // CheckLB looks for exactly Change with 0x01.
                    switch (ComboBox_MouseButton.SelectedIndex)
                    {
                        case 0:
                            function_Data = 0x01;
                            break;
                        case 1:
                            function_Data = 0x02;
                            break;
                        case 2:
                            function_Data = 0x04;
                            break;
                        case 3:
                            function_Data = 0x08;
                            break;
                        case 4:
                            function_Data = 0x10;
                            break;
                        case 5:
                            function_action = UC_GM41W_New_STALKER2.Function.Wheel; //更改其他功能
                            function_Data = 0x01;
                            break;
                        case 6:
                            function_action = UC_GM41W_New_STALKER2.Function.Wheel; //更改其他功能
                            function_Data = 0xFF;
                            break;
                        case 7:
                            function_Data = 0x00;
                            break;
                    }
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    function_action = UC_GM41W_New_STALKER2.Function.Media;
                    switch (ComboBox_Multimedia.SelectedIndex)
                    {
                        case 0:
                            function_Data = 0x0CD; //Play_Pause
                            break;
                        case 1:
                            function_Data = 0x0B7; //Stop
                            break;
                        case 2:
                            function_Data = 0x0B6; //Prev Track
                            break;
                        case 3:
                            function_Data = 0x0B5; //Next Track
                            break;
                        case 4:
                            function_Data = 0x0E9; //Volume +
                            break;
                        case 5:
                            function_Data = 0x0EA; //Volume -
                            break;
                        case 6:
                            function_Data = 0x0e2; //Mute
                            break;
                    }
                    break;
                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;
                    function_action = UC_GM41W_New_STALKER2.Function.Macro;
                    // The macro slot is stored 1-based, so combo index 0 becomes MacroIndex 1; the
                    // data byte is fixed at 0x01.
                    function_MacroIndex = (byte)(MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1);
                    function_Data = 0x01;
                    break;
                case 4:
                    Canvas_DPIButton.Visibility = Visibility.Visible;
                    function_action = UC_GM41W_New_STALKER2.Function.Dpi;
                    // Index 0 gives data 0x03, index 1 gives 0x01 and index 2 gives 0x02. Any
                    // later index gives data 0x04 with info equal to index minus 3; for example,
                    // index 5 gives info 2.
                    switch (ComboBox_DPIButton.SelectedIndex)
                    {
                        case 0:
                            function_Data = 0x03;
                            break;
                        case 1:
                            function_Data = 0x01;
                            break;
                        case 2:
                            function_Data = 0x02;
                            break;
                        default:
                            function_Data = 0x04;
                            function_Info = (byte)(ComboBox_DPIButton.SelectedIndex - 3);
                            break;
                    }
                    break;
                default:
                    break;
            }

            // ButtonData is indexed [field, button]. Rows 1 to 4 hold action, macro index, data
            // and info; row 0 is not written here. MacroIndex_temp stays 0 unless the macro action
            // was chosen.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroIndex_temp = function_MacroIndex;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[1, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton] = (byte)function_action;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[2, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton] = function_MacroIndex;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[3, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton] = function_Data;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[4, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton] = function_Info;
        }
        /// <summary>
        /// The apply path runs only when CheckLB passes. It disables the panel, unchecks the
        /// current radio and sends the buttons from a worker thread so the UI thread is not
        /// blocked.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (CheckLB())
            {
                Canvas_PopContent.IsEnabled = false;
                // Unchecking fires the Unchecked handler, which clears the highlight; ApplyButton
                // later re-checks the radio for SelectedButton, which runs the Checked handler
                // again.
                radioButton_Checked.IsChecked = false;
                System.Threading.Thread setbuttons = new System.Threading.Thread(new System.Threading.ThreadStart(ApplyButton));
                setbuttons.Start();
            }
        }
        private void ApplyButton()
        {

            // Runs on the worker thread. The 100 ms pause follows SetButton before control goes
            // back to the UI.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetButton();
            System.Threading.Thread.Sleep(100);


            // WPF controls belong to the UI thread, so every control access after the device call
            // is marshalled through Dispatcher.Invoke.
            Dispatcher.Invoke((Action)delegate
            {
                // Reverses the lookup in the Checked handler: SelectedButton 2 picks the third key
                // of Dict_RadioToPath, along with its path and line.
                radioButton = Dict_RadioToPath.ElementAt(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton).Key;
                path = Dict_RadioToPath[radioButton];
                Line = Dict_RadioToLine[radioButton];
                // Setting IsChecked raises the Checked handler, which redraws the highlight and
                // reloads the combo boxes for this button.
                radioButton.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
            });
        }
        /// <summary>
        /// Passes when button 0 is assigned to Macro, or when any of buttons 0 to 4 is Change with
        /// data 0x01. Otherwise it shows the T_String_NeedbuttonL message and returns false; for
        /// example, five buttons all set to Media fail.
        /// </summary>
        private bool CheckLB()
        {
            bool flag = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[1, 0] == (byte)UC_GM41W_New_STALKER2.Function.Macro;
            if (!flag)
            {
                for (int j = 0; j < 5; j++)
                {
                    // The |= keeps flag true once any button matches, so later buttons cannot
                    // reset it.
                    flag |= DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[1, j] == (byte)UC_GM41W_New_STALKER2.Function.Change && DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[3, j] == 0x01;
                }
            }
            if (flag)
            {
                return true;
            }
            else
            {
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                Canvas_PopContent.IsEnabled = true;
                return false;
            }
        }
        #endregion

        #region 靈敏

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to the sensor page hides every button and macro panel, including the macro
            // editor and its apply control, and shows only Canvas_Sensor.
            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;
        }
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores 2 raised to the selected index: index 0 gives 1, 1 gives 2, 2 gives 4 and 3
            // gives 8. ApplySensor reports the same indexes to the SDK as 1000, 500, 250 and 125.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.PollingRate_temp = (byte)(Math.Pow(2.0, (double)ComboBox_PollingRateSwitch.SelectedIndex));
        }
        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stored 1-based: index 0 gives 1 and index 1 gives 2, which ApplySensor reports as
            // Low and High.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.LOD_temp = (byte)(ComboBox_LiftSwitch.SelectedIndex + 1);
        }
        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
            // Angle snap is kept as 1 or 0 in AngleSnap_temp until Sensor_Apply_Click sends it.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.AngleSnap_temp = 1;
        }
        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.AngleSnap_temp = 0;
        }
        /// <summary>
        /// Brings the DPI text box and slider into agreement before the sensor settings are sent.
        /// The clamped value is copied to the label of each checked DPI level and to DpiIndex_temp
        /// at the current level.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                // The cast applies to Value before multiplying, so a slider value of 123.7 fills
                // the box with "12300".
                DPI_All_SliderValue.Text = ((int)Slider_DPI_All_NEW.Value * 100).ToString();
            }
            if (CheckBox_DPI20000.IsChecked == true)
            {
                // The text box holds DPI and the slider holds DPI divided by 100. For example,
                // "12345" becomes 123 and is clamped to the range DPI_min to DPI_200, or DPI_min
                // to DPI_190 when the checkbox is off. Non-numeric text is first replaced with
                // the current slider value.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_200)
                {
                    Slider_DPI_All_NEW.Value = DPI_200;
                }
                else if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
                else
                {
                    Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
                }
            }
            else
            {
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_190)
                {
                    Slider_DPI_All_NEW.Value = DPI_190;
                }
                else if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
                else
                {
                    Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
                }
            }
            // Writes the clamped value back, so the box always shows a multiple of 100; for
            // example, typed text "12345" becomes slider 123, then "12300".
            DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            // Each checked DPI radio has its label updated; a level whose radio is unchecked keeps
            // its old text.
            if (RadioButton_DPI_1.IsChecked == true)
            {
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_2.IsChecked == true)
            {
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_3.IsChecked == true)
            {
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_4.IsChecked == true)
            {
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_5.IsChecked == true)
            {
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }
            // The device value is the slider value, DPI divided by 100, cast to a byte at index
            // DpiLevel_temp; 12300 DPI is stored as 123.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex_temp[DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel_temp] = (byte)(Slider_DPI_All_NEW.Value);
        }
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The panel is disabled before the DPI fields are read and stays disabled until
            // ApplySensor re-enables it on the UI thread.
            Canvas_PopContent.IsEnabled = false;
            ModifyDpiIndex_temp();
            System.Threading.Thread setsensor = new System.Threading.Thread(new System.Threading.ThreadStart(ApplySensor));
            setsensor.Start();
        }
        private void ApplySensor()
        {
            // The six settings go out in this fixed order with 300 ms pauses between them and 100
            // ms after the last, all on the worker thread.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetDpi();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetPollingRate();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetAngleSnap();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetLOD();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetMotionSync();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetLEDSleepMode();
            System.Threading.Thread.Sleep(100);

            this.Dispatcher.Invoke((Action)delegate
            {
                // The SDK action names are built from the current control states after the device
                // writes, not from the *_temp bytes.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_125");
                        break;
                }
                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_High");
                        break;
                }
                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_Off");
                }
                // Uses the text already normalised by ModifyDpiIndex_temp; for example, the action
                // becomes "Mouse_DPI_GM41Wireless_12300".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM41Wireless_" + DPI_All_SliderValue.Text);
                if (CheckBox_MotionSync.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_Off");
                }
                if (CheckBox_LEDSleepMode.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_Off");
                }
                SaveLowBatteryOSD();

                // Only the two listed mouse types get a device-sync call; any other MouseType
                // skips it.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM41Wired_STALKER2:
                        DataCenter._MainWindow.SetDeviceSync("04E2");
                        break;
                    case MainWindow.EnumMouseType.GM41Wireless_STALKER2:
                        DataCenter._MainWindow.SetDeviceSync("4518");
                        break;
                }
                // Re-enables the panel that Sensor_Apply_Click disabled, completing the apply
                // cycle.
                Canvas_PopContent.IsEnabled = true;
            });
        }
        #endregion

        #region Macro
        /// <summary>
        /// 顯示當下接收到的Macro內容
        /// </summary>
        private void ShowMacro()
        {
            // Chooses the Scan2Hid key-name table for the current input language: German, UK or
            // the default. A failure is logged and decoding continues with whatever table is
            // loaded.
            try
            {
                if (Inputcheck.IsGermanInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
            }
            // previous_Delaytime carries the delay read from the previous record, so each step
            // shows the delay that comes before it and the first step shows 0. beforeMouseCode
            // holds the last mouse-button bitmask seen.
            int previous_Delaytime = 0;
            byte beforeMouseCode = 0;
            // The buffer holds 60 records of 6 bytes (360 bytes). Byte 0 is the type, byte 1 the
            // code, and bytes 3 to 5 the delay type and its low and high bytes; byte 2 is not
            // read.
            for (int i = 0; i < 60; i++)
            {
                byte index = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 6 + 0];
                byte data = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 6 + 1];
                byte delaytype = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 6 + 3];
                byte delaylow = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 6 + 4];
                byte delayhigh = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 6 + 5];
                // Decoding stops at the first unrecognised type byte. A cleared or placeholder
                // buffer, whose first type byte is 0x00, therefore yields no steps.
                if (index != 0x0F && index != 0x01 && index != 0x81 && index != 0x03 && index != 0x0E)
                    break;
                // Each step is built in the static HookHandle.MacroOneStep_Mouse, added to the
                // lists and then set to null at the end of the loop.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                bool isMouseButton;
                int eventCode = 0x00;
                // Type 0x01 is a key press and 0x81 a key release. The types 0x03, 0x0E and 0x0F
                // all fall to the mouse-button branch.
                if (index == 0x01)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    isMouseButton = false;
                    HookHandle.GM41WHIDCode = data;
                }
                else if (index == 0x81)
                {
                    HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_isdown = false;
                    isMouseButton = false;
                    HookHandle.GM41WHIDCode = data;
                }
                else
                {
                    // Mouse records store the whole button bitmask; the difference from the
                    // previous mask gives the direction and the bit. For example, a mask of 0
                    // followed by 1 is a press with eventCode 1, and 1 followed by 0 is a release
                    // with eventCode 1.
                    if (data > beforeMouseCode)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_isdown = true;
                        eventCode = data - beforeMouseCode;
                    }
                    else if (data < beforeMouseCode)
                    {
                        HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                        HookHandle.Mouse_isdown = false;
                        eventCode = beforeMouseCode - data;
                    }
                    isMouseButton = true;
                    HookHandle.GM41W_MouseButtonCode = data;
                    beforeMouseCode = data;
                }
                if (isMouseButton)
                {
                    // A name is added only for a single-bit change. A difference of 3, or any
                    // other sum of bits, adds no button name; for example, mask 0 followed by 3
                    // produces no name.
                    switch (eventCode)
                    {
                        case 3:
                            break;
                        case 1:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 2:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 4:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                            break;
                        case 8:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;
                            break;
                        case 16:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;
                            break;
                    }
                }
                else
                {
                    // Keyboard steps are named through the Scan2Hid table loaded at the top of
                    // this method.
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM41WHIDCode);
                }
                HookHandle.MacroOneStep_Mouse._delaytime = previous_Delaytime;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse.index = i + 1;
                if (isMouseButton)
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41W_MouseButtonCode;
                }
                else
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41WHIDCode;
                }
                HookHandle.MacroOneStep_Mouse.isMouseButton = isMouseButton;
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // Mouse_myStringLists gets five strings per step, in this order: index,
                // instruction, delay, isMouseButton and code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(previous_Delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.isMouseButton.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                // Sets the delay for the next step. Type 0x0E counts in units of 50, so low 20 and
                // high 0 give 1000; type 0x0F is taken as is, so low 0xE8 and high 0x03 give 1000.
                // Any other type keeps the previous value.
                if (delaytype == 0x0E)
                {
                    previous_Delaytime = (delaylow + (delayhigh << 8)) * 50;
                }
                else if (delaytype == 0x0F)
                {
                    previous_Delaytime = delaylow + (delayhigh << 8);
                }

                HookHandle.MacroOneStep_Mouse = null;
            }
        }
        /// <summary>
        /// 開啟編輯Macro頁面
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // Opening the editor clears both step lists before the macro is read from the device,
            // so the new read does not append to earlier steps.
            MacroModule.Visibility = Visibility.Hidden;
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetMacro();
        }
        /// <summary>
        /// 將紀錄到得HookHandle裡的Mouse_MacroAllStepList轉換成可以傳給Device的macro格式
        /// </summary>
        private void GM41W_MacroData()
        {
            // Rebuilds the whole 360-byte buffer from the step list, and sets the length to the
            // step count cast to a byte.
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData, 0, 360);
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            // An empty list becomes one placeholder record, 00 00 00 FF FF FF, with length 1.
            // ShowMacro stops at its 0x00 type byte, so it reads back as an empty macro.
            if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i] = (byte)(i < 3 ? 0x00 : 0xFF);
                }
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength++;
                return;
            }
            foreach (var data in HookHandle.Mouse_MacroAllStepList)
            {
                // Joins the two delay bytes and caps the result at 60000; for example, high 0x03
                // and low 0xE8 give 1000.
                int _delaytime = (data.delayHighByte << 8) + data.delayLowByte;
                if (_delaytime > 60000)
                {
                    _delaytime = 60000;
                }
                byte _deyleType = 0;
                if (data.isMouseButton)
                {
                    _deyleType = 0x03; //mouseButton
                }
                else if (data.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                {
                    _deyleType = 0x01; //keyboard down
                }
                else
                {
                    _deyleType = 0x81; //keyboard up
                }

                // Step indexes are 1-based, so step 1 fills bytes 0 to 5 and step 2 fills bytes 6
                // to 11.
                int _index = data.index - 1;
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[_index * 6 + 0] = _deyleType;
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[_index * 6 + 1] = data.MouseHIDCode;
                // A step's delay goes into bytes 3 to 5 of the previous record, tagged 0x0F for a
                // plain count; ShowMacro applies it the same way, to the step after the record.
                // For example, step 2 with 1000 writes 0F E8 03 at bytes 3 to 5. The first step's
                // delay is not stored.
                if (_index > 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[_index * 6 - 3 + 0] = 0x0F;
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[_index * 6 - 3 + 1] = (byte)(_delaytime & 0xFF);
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[_index * 6 - 3 + 2] = (byte)(_delaytime >> 8);
                }
            }

        }
        #endregion

        #region 滑鼠 宏匯入 / 匯出

        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            // An imported file is read whole, decoded as UTF-8, decrypted and split on commas: a
            // header, the length, then 360 byte values.
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            Nullable<bool> result = openFileDialog.ShowDialog();
            if (result == true)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(openFileDialog.FileName))
                {
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);

                    try
                    {
                    string[] _data = CryptorEngine.Decrypt(Encoding.UTF8.GetString(b, 0, b.Length), true).Split(',');
                    // A wrong header shows the data-error message and returns before the current
                    // macro is touched.
                    if (_data[0] != "GM41WIRELESS")
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }

                    // The stored length must parse as a byte, and 362 fields are required. Fewer
                    // fields, or values outside 0 to 255, make the import fail with a data error.
                    int _length = Convert.ToByte(_data[1]);
                    byte[] _macro = new byte[360];
                    for (int i = 0; i < 360; i++)
                    {
                        _macro[i] = Convert.ToByte(_data[2 + i]);
                    }
                    // The lists and buffer are replaced only after all 360 values have parsed, so
                    // a failed parse leaves the current macro intact.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData, 0, 360);
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength = (byte)_length;
                    Array.Copy(_macro, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData, 360);
                    // ShowMacro rebuilds the steps from the buffer. It stops at the first
                    // unrecognised type byte rather than using the stored length.
                    ShowMacro();
                    }
                    catch (Exception ex)
                    {
                        // Any failure in decryption, a short field list or a bad number is logged
                        // and reported with the same data-error message.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }


                }
            }
        }

        #endregion

    }
}
