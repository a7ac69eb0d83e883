/*
 * Code-behind for a WPF page that configures one mouse (in its VERSA5008K_Mouse and
 * VERSA5008K_Dongle modes) through the shared device object on DataCenter._MainWindow. UI events
 * switch between the button, sensor and power canvases and turn the selected actions into byte
 * codes, which are written into ButtonData_Temp of the chosen profile. Battery events from the
 * device are marshalled onto the UI thread, which updates the icons and the matching device cards.
 * A reset runs on its own thread: it sends the device command, then rebuilds names, combo boxes
 * and tabs through Dispatcher.Invoke. The flags firstload, bReset and IsReset gate the edit paths
 * while the page loads or resets. ReadFeedbackData gates the DPI read-back in Illumination, and
 * UsercontrolUnload tears this state down.
 */
namespace UC_Gaming_Gear
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Resources;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Threading;

    public partial class UC_VERSA5008K : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stops the page's background work and closes the device. The steps run in order inside
        /// one try, so an exception stops every later step and is only logged.
        /// </summary>
        private void UsercontrolUnload()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close");

                // Cleared first so Illumination stops polling the device before the threads and
                // the device are shut down.
                ReadFeedbackData = false;

                // Unsubscribing keeps later battery events from updating controls on a page that
                // is no longer shown.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.Handler_Battery -= DataIn_Battery;

                //LED.用來取消任何手動點選過的LED效果
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                
                if (DataCenter._MainWindow.Thread_Mouse != null)
                {
                    if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    {
                        DataCenter._MainWindow.Thread_Mouse.Abort();
                    }

                    DataCenter._MainWindow.Thread_Mouse = null;
                }

                if (Thread_VERSA5008K_Load != null)
                {
                    if (Thread_VERSA5008K_Load.IsAlive)
                    {
                        Thread_VERSA5008K_Load.Abort();
                    }

                    Thread_VERSA5008K_Load = null;
                }


                DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.CloseDevice();

                DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");

                // Restores the loading state, so ModifyButtonData_New and the combo handlers
                // ignore selection events until the next load clears it.
                firstload = true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA500W8K UsercontrolUnload ERROR] | " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the device's battery event. The whole body runs through Dispatcher.Invoke
        /// because it touches WPF controls and the event can come from a non-UI thread.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            Dispatcher.Invoke((Action)(() =>
            {

                // Clamps Battery_cur to 0..100 on the shared device object before it is logged or
                // shown, so 130 becomes 100 and a negative value becomes 0.
                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur >= 100)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur = 100;
                }
                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur <= 0)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur = 0;
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur.ToString() + "%");
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur.ToString();

                try
                {
                    MainWindow.EnumMouseType mouseType = DataCenter._MainWindow.MouseType;
                    switch (mouseType)
                    {
                        // In this mode the charging icon is always shown, and the device cards get
                        // true for charging whatever IsCharging holds.
                        case MainWindow.EnumMouseType.VERSA5008K_Mouse:
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Hidden;

                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                // The foreach casts every child of the panel to UC_DeviceCard. A
                                // child of another type throws InvalidCastException, which the
                                // catch below logs.
                                foreach (UC_DeviceCard item_tmp in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (item_tmp.DeviceType == MainWindow.EnumDeviceType.Mouse && item_tmp.MouseType == MainWindow.EnumMouseType.VERSA5008K_Mouse)
                                    {
                                        item_tmp.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur, true);
                                    }
                                }
                            }
                            break;
                        case MainWindow.EnumMouseType.VERSA5008K_Dongle:
                            if (!DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;

                                // Picks the icon from the clamped level: 0 uses the 0 image,
                                // 81-100 the 100 image, 61-80 the 80 image, 41-60 the 60 image,
                                // 21-40 the 40 image and 1-20 the 20 image. For example, 55 fails
                                // >80 and >60, passes >40 and gets the 60 image.
                                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png", UriKind.Absolute));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png", UriKind.Absolute));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png", UriKind.Absolute));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png", UriKind.Absolute));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png", UriKind.Absolute));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png", UriKind.Absolute));
                                }
                            }
                            else
                            {
                                // This code already runs on the UI thread, so InvokeAsync only
                                // queues the icon swap to run after this handler returns.
                                this.Dispatcher.InvokeAsync(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                });
                            }

                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard item_tmp in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {

                                    // Only cards for the dongle mode are updated here, and they
                                    // get the device's real IsCharging value.
                                    if (item_tmp.DeviceType == MainWindow.EnumDeviceType.Mouse && item_tmp.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                                    {
                                        item_tmp.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n\tFunction : DataIn_Battery\n\tInnerException : " + (ex.InnerException != null ? ex.InnerException.ToString() : "") + "\n\tSource : " + (ex.Source != null ? ex.Source : "") + "\n\tMessage : " + ex.Message + "\n");
                }
            }));
        }

        private void LowbatteryIconShow()
        {
        }

        /// <summary>
        /// Reads the DPI level back from the device while the sensor tab is active. It is skipped
        /// for other mouse types, when ReadFeedbackData is false, or while Thread_Sensor is still
        /// applying sensor settings.
        /// </summary>
        public void Illumination()
        {
            try
            {
                // Both flags are set on entry, before any type or feedback check, so they change
                // even when nothing is read.
                Illumination_Status = true;
                Re_Illumination = false;

                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle ||
                    DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Mouse)
                {
                    if (ReadFeedbackData == true)
                    {
                        bool isApplyingSensor = false;
                        // Thread_Sensor is read inside Dispatcher.Invoke, which reads the field on
                        // the UI thread.
                        Dispatcher.Invoke(() =>
                        {
                            isApplyingSensor = (Thread_Sensor != null && Thread_Sensor.IsAlive);
                        });
                        if (isApplyingSensor)
                            return;

                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetDPIValue();
                        // Each DPI field is indexed by the device's active Profile, not by the
                        // profile selected in ComboBox_Profile.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Mouse ||
                                DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                                return;
                            Dispatcher.Invoke((Action)(() =>
                            {
                                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur);
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur;
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : Illumination\n\tInnerException : " + (ex.InnerException != null ? ex.InnerException.ToString() : "") + "\n\tSource : " + (ex.Source != null ? ex.Source : "") + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Checks the radio button for stages 1 to 5; any other value leaves the radio buttons as
        /// they are.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                switch (stage)
                {
                    case 1:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 5:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }));

            // The slider uses DPIData_Int at DPILevel_cur - 1, not at the stage argument. The int
            // division happens before the cast, so 1650 gives 16, not 16.5.
            Slider_DPI_All_NEW.Value = (double)((DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[(int)(DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur - 1)]) / 100);
        }

        /// <summary>
        /// The folder name is the mouse type's enum name appended directly to GearPath, with no
        /// separator added here.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
            {
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
            }
        }

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Turns off the DPI read-back in Illumination; only the sensor tab turns it back on.
            ReadFeedbackData = false;

            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            // Brings back the macro record check box if the macro settings canvas was left open
            // when the user moved to another tab.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }
            if (ComboBox_1_ActionsSelector.SelectedIndex == 4)
            {
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            CheckBox_RenameMacro.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            // Set last, after the sensor canvas is visible, so Illumination starts syncing DPI
            // only once this tab is showing.
            ReadFeedbackData = true;
        }

        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;

            CheckBox_RenameMacro.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The null checks allow this handler to run even when these named elements have not been
        /// assigned yet. Each popup that is hidden also gets its button's Tag set back to "1".
        /// </summary>
        private void RadioButton_power_Unchecked(object sender, RoutedEventArgs e)
        {
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                if (Button_OSDAlertSetting != null)
                {
                    Button_OSDAlertSetting.Tag = "1";
                }
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                if (Button_OSDOpacitySetting != null)
                {
                    Button_OSDOpacitySetting.Tag = "1";
                }
            }
        }

        /// <summary>
        /// Empties the main canvas, which holds this page, and hides the pop-up layer. Both type
        /// fields are set to Error, so type-gated code such as Illumination no longer matches this
        /// mouse.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            
            //LED.用來取消任何手動點選過的LED效果
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                {
                    DataCenter._MainWindow.Thread_Mouse.Abort();
                }

                DataCenter._MainWindow.Thread_Mouse = null;
            }
        }

        /// <summary>
        /// Shows the loading image on the UI thread, then moves the slow reset work to a new thread
        /// so the window stays responsive.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                // Closes the macro settings view first, so the reset does not leave a half-edited
                // macro on screen.
                Button_Back_Click(sender, e);
            }
            // Stops Illumination from polling the device while it is being reset. ResetClick sets
            // it back to true when it finishes.
            ReadFeedbackData = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
            else
            {
                // Both branches start a new thread. This one first aborts an earlier reset that is
                // still running.
                if (Thread_Reset.IsAlive)
                {
                    Thread_Reset.Abort();
                }

                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Reset body run on Thread_Reset. IsReset stays true throughout, so edit handlers ignore
        /// the selection changes that ResetUI causes.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");
            IsReset = true;

            var currentProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;

            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
            {
                // In dongle mode, battery and firmware data are requested before the reset command
                // is sent.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // The mouse mode sends Reset(false) and the dongle mode Reset(true); any other type
            // sends no reset command.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA5008K_Mouse:
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.Reset(false);
                    break;
                case MainWindow.EnumMouseType.VERSA5008K_Dongle:
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.Reset(true);
                    break;
            }

            // Waits 400 ms after the reset command before the UI is rebuilt from device data.
            Thread.Sleep(400);


            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
            //Reloading 

            ResetUI();

            Dispatcher.Invoke((Action)(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;
        }

        /// <summary>
        /// Rebuilds the page after a reset. Each control change goes through Dispatcher.Invoke
        /// because this runs on Thread_Reset, while the name arrays are changed on the calling
        /// thread.
        /// </summary>
        public void ResetUI()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");

            IsReset = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");

            // Resets the low battery OSD entries in the order 3, 2, 1.
            for (int i = 3; i > 0; i--)
            {
                ResetLowBatteryOSD(i);
            }

            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");


            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");

            Dispatcher.Invoke((Action)(() =>
            {
                ComboBox_1_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
            }));

            Dispatcher.Invoke((Action)(() =>
            {
                radioButton_Checked.IsChecked = false;
            }));

            Dispatcher.Invoke((Action)(() =>
            {
                // Clears the binding first, so the name arrays can be rewritten and then rebound
                // below.
                ComboBox_Profile.ItemsSource = null;
            }));

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName.Length; i++)
            {
                // The stored names are emptied and saved, while the display copies get default
                // names. For example, entry 0 becomes the T_String_Profile_ resource text followed
                // by " 1". A missing resource gives null, which concatenates as empty, so the name
                // is " 1".
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName[i] = "";
            }

            for (int a = 0; a < DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName.Length; a++)
            {

                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[a] = (TryFindResource("T_String_Profile_") as string) + " " + (a + 1).ToString();
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName[i] = "";
            }

            for (int a = 0; a < DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName.Length; a++)
            {

                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[a] = (TryFindResource("T_String_Macro_") as string) + " " + (a + 1).ToString();
            }

            // Saves the emptied stored names under a key equal to the mouse type's enum name.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData);

            Dispatcher.Invoke((Action)(() =>
            {
                // bReset stays true across this block, so the selection events below do not write
                // button data.
                bReset = true;
                ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName;
                // Going to -1 and then to 0 raises a selection change even when index 0 was
                // already selected.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;

                ComboBox_MacroSwitch.Items.Clear();
                byte profile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
                int begin, end;
                // Each profile owns 7 macro names; end is a count, not an end index. Profile 0
                // lists names 0-6, profile 1 lists 7-13, and any other value lists 14-20.
                if (profile == 0)
                {
                    begin = 0;
                    end = 7;
                }
                else if (profile == 1)
                {
                    begin = 7;
                    end = 7;
                }
                else
                {
                    begin = 14;
                    end = 7;
                }
                for (int a = begin; a < (begin + end); a++)
                {
                    ComboBox_MacroSwitch.Items.Add(DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[a]);
                }
                ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;
            }));

            DirectoryDetect();

            // Polls every 200 ms until Thread_Profile has finished, so the tabs are reset only
            // after that thread's work is done.
            while (Thread_Profile.IsAlive)
            {
                Thread.Sleep(200);
            }

            Dispatcher.Invoke((Action)(() =>
            {
                // Checking the Buttons tab runs its handler, which sets ReadFeedbackData to false.
                // The next Invoke then sets it back to true.
                RadioButton_Buttons.IsChecked = true;
            }));

            Dispatcher.Invoke((Action)(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;
        }

        private void ButtonFunction_Buttons()
        {
            // Mouse-button codes are 0xD0 plus the combo index, so index 3 gives 0xD3.
            byte Selected_Data = (byte)(0xD0 + ComboBox_1_MouseButton.SelectedIndex);

            ModifyButtonData_New(Selected_Data);
        }

        /// <summary>
        /// Maps a button number to a slot in ButtonData_Temp. Any other value, including 0xD6, maps
        /// to slot 0.
        /// </summary>
        private byte GetButtonIndex(byte buttonNumber)
        {
            // buttonNumber: 0xD0-0xD5 -> index 0-5 (鼠标按键)
            // buttonNumber: 0xD7 -> index 6 (Fire Button)
            // buttonNumber: 0xD8 -> index 7 (Macro Button)
            if (buttonNumber >= 0xD0 && buttonNumber <= 0xD5)
            {
                return (byte)(buttonNumber - 0xD0);
            }
            else if (buttonNumber == 0xD7)
            {
                return 6;
            }
            else if (buttonNumber == 0xD8)
            {
                return 7;
            }
            return 0;
        }

        /// <summary>
        /// Maps 0xD0-0xD8 directly to combo indexes 0-8, so 0xD7 gives 7. Any other value gives 0.
        /// </summary>
        private int GetComboBoxMouseButtonIndex(byte buttonNumber)
        {
            if (buttonNumber >= 0xD0 && buttonNumber <= 0xD8)
            {
                return buttonNumber - 0xD0;
            }
            return 0;
        }

        /// <summary>
        /// Writes one action code for the button in ButtonNumber into the staged button data. It
        /// does nothing while the page loads or resets, or when ButtonNumber is outside 0xD0-0xD8.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            if (firstload || bReset || IsReset)
                return;

            // 有效按键号范围 0xD0-0xD8 (D0-D5:鼠标按键 D7:FireButton D8:MacroButton)
            if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber < 0xD0 || DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber > 0xD8)
                return;

            // Defaults to the device's active profile, then uses the profile combo's selection
            // instead when one exists. The combo is read on the UI thread because callers may run
            // on other threads.
            byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
            Dispatcher.Invoke(() =>
            {
                if (ComboBox_Profile != null && ComboBox_Profile.SelectedIndex >= 0)
                {
                    targetProfile = (byte)ComboBox_Profile.SelectedIndex;
                }
            });

            // For example, ButtonNumber 0xD7 gives slot 6, so Data is written to
            // ButtonData_Temp[6] of the target profile.
            byte buttonIndex = GetButtonIndex(DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber);
            if (buttonIndex >= 8)
                return;

            // 设备按键数量为 8 (0-7)，写入 ButtonData_Temp[0-7]
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)targetProfile].ButtonData_Temp[buttonIndex] = Data;
        }

        /// <summary>
        /// Checks the typed DPI text against the slider limits, mirrors the text onto the checked
        /// stage's label, and then stores the slider value times 100 for the staged stage.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // Text that is not a whole number is replaced with the slider value times 100, so 16
            // shows as 1600.
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
            else
            {
                // Only the maximum check divides by 100. The text holds raw DPI, so 2600 is
                // compared as 26 against DPI_Max, while the minimum check compares the raw value.
                // Text that does not parse was refilled from the slider above.
                if ((Convert.ToInt32(DPI_All_SliderValue.Text)) / 100 > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }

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
            // Stages are numbered 1 to 5; an out-of-range staged level is reset to 3 and written
            // back before it is used as an index.
            byte DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp;
            if (DPILevel < 1 || DPILevel > 5)
            {
                DPILevel = 3;
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp = DPILevel;
            }
            
            // 确保DPILevel有效才访问数组
            int arrayIndex = DPILevel - 1;
            if (arrayIndex >= 0 && arrayIndex < 5)
            {
                // The slider holds DPI / 100, so 16.5 is stored as 1650 in both the live and
                // staged arrays.
                var ModifyDPIValue = Convert.ToInt32(Slider_DPI_All_NEW.Value * 100);
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[arrayIndex] = ModifyDPIValue;
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int_temp[arrayIndex] = ModifyDPIValue;
            }
        }

        /// <summary>
        /// Each wheel event moves the selection by one item whatever the size of Delta, and the
        /// selection stays between 0 and the last item. With nothing selected, scrolling down
        /// selects item 0.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            int currentIndex = cb.SelectedIndex;
            int maxIndex = cb.Items.Count - 1;

            if (e.Delta > 0)  // 向上滚动
            {
                if (currentIndex > 0)
                    cb.SelectedIndex = currentIndex - 1;
            }
            else if (e.Delta < 0)  // 向下滚动
            {
                if (currentIndex < maxIndex)
                    cb.SelectedIndex = currentIndex + 1;
            }

            e.Handled = true;  // 阻止事件冒泡到外层控件
        }

        /// <summary>
        /// Index 0 restores the button's default code. The action canvases and the rename check box
        /// are hidden first, then the one for the chosen action is shown and its code is written.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region ComboBox_1_ActionsSelector
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }
            Canvas_1_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            CheckBox_RenameMacro.Visibility = Visibility.Hidden;

            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                default:
                    break;
                case 1:
                    Canvas_1_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;

                    CheckBox_RenameMacro.Visibility = Visibility.Visible;

                    ButtonFunction_Macro();
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Macro codes start at 0x01, 0x08 or 0x0F for profiles 0, 1 and others, plus the macro
        /// combo index. For example, profile 1 with index 2 gives 0x0A.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool isKeyPress = false;
            byte profile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
            int beginNumber;
            if (profile == 0)
            {
                beginNumber = 0x01;
            }
            else if (profile == 1)
            {
                beginNumber = 0x08;
            }
            else
            {
                beginNumber = 0x0F;
            }
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex = (byte)(beginNumber + ComboBox_MacroSwitch.SelectedIndex);
            byte Selected_Data = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex;

            // 检查宏按键是否已在其他按钮位置（当前设备支持的按钮索引 0-7）
            for (int index_tmp = 0; index_tmp < 8; index_tmp++)
            {
                // The duplicate check reads the device's active Profile, while
                // ModifyButtonData_New may write to the profile selected in the combo.
                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].ButtonData_Temp[index_tmp] == Selected_Data)
                {
                    isKeyPress = true;
                }
            }

            // A macro code already staged on any of the 8 slots is not written again.
            if (!isKeyPress)
            {
                ModifyButtonData_New(Selected_Data);
            }

        }

        private void ButtonFunction_DPIButton()
        {
        }

        /// <summary>
        /// Writing the button's own number as its data code maps the button back to its default
        /// function.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte Selected_Data = DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber;

            ModifyButtonData_New(Selected_Data);
        }

        /// <summary>
        /// Ignored during first load and during a ResetUI rebuild; ModifyButtonData_New checks
        /// IsReset as well.
        /// </summary>
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !bReset)
            {
                ButtonFunction_Buttons();
            }
        }

        private void ButtonFunction_Multimedia()
        {
            // Each combo index 0-6 selects a fixed code. An index outside that range keeps 0xEE,
            // the same code as index 0.
            byte Selected_Data = 0xEE;

            switch (ComboBox_1_Multimedia.SelectedIndex)
            {
                case 0: Selected_Data = 0xEE; break;
                case 1: Selected_Data = 0xEC; break;
                case 2: Selected_Data = 0xED; break;
                case 3: Selected_Data = 0xEF; break;
                case 4: Selected_Data = 0xEB; break;
                case 5: Selected_Data = 0xE9; break;
                case 6: Selected_Data = 0xEA; break;
            }

            ModifyButtonData_New(Selected_Data);
        }

        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !bReset)
            {
                ButtonFunction_Buttons();
            }
        }

        /// <summary>
        /// Behaves like the actions selector's wheel handler: one step per event, limited to the
        /// list, and the event is marked handled.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            int currentIndex = cb.SelectedIndex;
            int maxIndex = cb.Items.Count - 1;

            if (e.Delta > 0)  // 向上滚动
            {
                if (currentIndex > 0)
                    cb.SelectedIndex = currentIndex - 1;
            }
            else if (e.Delta < 0)  // 向下滚动
            {
                if (currentIndex < maxIndex)
                    cb.SelectedIndex = currentIndex + 1;
            }

            e.Handled = true;  // 阻止事件冒泡到外层控件
        }

        /// <summary>
        /// This handler checks IsReset rather than bReset; ModifyButtonData_New checks all three
        /// flags either way.
        /// </summary>
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !IsReset)
            {
                ButtonFunction_Multimedia();
            }
        }

    }
}
