/*
 * Drives the settings panel for one mouse model. It switches between the button, sensor, gear-mode
 * and power canvases, runs device and UI resets, and turns combo-box choices into button-remap
 * codes. Every edit goes to the active profile's entry in
 * DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData. Button remaps are bytes written
 * into ButtonData_Temp, in a slot picked from ButtonNumber. The flags ReadFeedbackData, IsReset,
 * bReset and firstload are shared between handlers: reset code sets them so that the selection
 * handlers it triggers do not write remap data while the UI is rebuilt.
 */
using RawInput_dll;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Management;


namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        /// <summary>
        /// Selects the DPI stage radio button for a zero-based stage (0 picks RadioButton_DPI_1, 4
        /// picks RadioButton_DPI_5); any other value leaves the current choice unchanged. It then
        /// moves the shared slider to the active profile's current DPI level.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                switch (stage)
                {
                    case 0:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 1:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                }
            }));
            // Turns the stored DPI value back into a slider position with (stored + 1) / 2, the
            // reverse of the slider * 2 - 1 encoding in ModifyDpiIndex_temp; a stored 15 gives
            // slider 8.
            this.Slider_DPI_All_NEW.Value = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur] + 1) / 2);
        }
        /// <summary>
        /// Shows the button-remap canvas and its Apply button. Unlike the sensor and gear-mode
        /// tabs, it turns ReadFeedbackData off, and it does so before the canvases change.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            this.ReadFeedbackData = false;

            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;


            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;


            // The other tabs hide CheckBox_MacroRecord, so it comes back only when the macro
            // settings canvas is still open.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }

            // Index 4 of the actions selector is the macro action, so the macro list is shown
            // again only when that action is chosen.
            if (this.ComboBox_1_ActionsSelector.SelectedIndex == 4)
            {
                MacroModule.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Shows the sensor canvas and its Apply button and hides every macro control.
        /// ReadFeedbackData is set to true only after the panel has been switched.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Hidden;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;



            this.MacroModule.Visibility = Visibility.Hidden;
            this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            this.Canvas_MacroSetting.Visibility = Visibility.Hidden;



            this.ReadFeedbackData = true;
        }
        /// <summary>
        /// Shows the power canvas and its Apply button and hides the macro controls.
        /// ReadFeedbackData is left as it was.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_GearMode.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Visible;
            GearMode_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;


            this.MacroModule.Visibility = Visibility.Hidden;
            this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Marks the gear mode stored in the active profile as selected, then shows the gear-mode
        /// canvas and turns ReadFeedbackData on. The two try blocks are separate, so an error while
        /// reading or showing the mode is logged and the canvas still switches.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode)
                {
                    case 0x01:
                        this.Dispatcher.Invoke(new Action(delegate
                        {

                            // Setting IsChecked to true on a button that is already checked raises
                            // no Checked event, so the else branch applies the focus brushes
                            // itself.
                            if ((bool)this.UI_GearMode_Mode1_Button.IsChecked == false)
                            {
                                this.UI_GearMode_Mode1_Button.IsChecked = true;
                            }
                            else
                            {
                                this.UI_GearMode_Mode1_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearI_instructions.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }

                            this.Textbolck_AngleSnap.Style = (Style)this.TryFindResource("Gaming_Style_Sensor");
                            this.CheckBox_AngleSnap.IsEnabled = true;

                        }));
                        break;
                    case 0x02:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if ((bool)this.UI_GearMode_Mode2_Button.IsChecked == false)
                            {
                                this.UI_GearMode_Mode2_Button.IsChecked = true;
                            }
                            else
                            {
                                this.UI_GearMode_Mode2_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearII_instructions.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }

                            this.Textbolck_AngleSnap.Style = (Style)this.TryFindResource("Gaming_Style_Sensor");
                            this.CheckBox_AngleSnap.IsEnabled = true;
                        }));
                        break;
                    case 0x03:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if ((bool)this.UI_GearMode_Mode3_Button.IsChecked == false)
                            {
                                this.UI_GearMode_Mode3_Button.IsChecked = true;
                            }
                            else
                            {
                                this.UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearIII_instructions.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }

                            // Mode 3 disables angle snap and gives its label the disabled style;
                            // modes 1 and 2 enable it.
                            this.Textbolck_AngleSnap.Style = (Style)this.TryFindResource("Gaming_Style_Sensor_Disable");
                            this.CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                    // Any gear mode other than 1, 2 or 3 selects the mode 3 button, leaves the
                    // instruction text colour alone, and disables the angle snap checkbox.
                    default:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if ((bool)this.UI_GearMode_Mode3_Button.IsChecked == false)
                            {
                                this.UI_GearMode_Mode3_Button.IsChecked = true;
                            }
                            else
                            {
                                this.UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                this.UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            this.Textbolck_AngleSnap.Style = (Style)this.TryFindResource("Gaming_Style_Sensor");
                            this.CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                }

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : " + "RadioButton_GearMode_Checked" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }



            try
            {
                Canvas_Button.Visibility = Visibility.Hidden;
                Canvas_Sensor.Visibility = Visibility.Hidden;
                Canvas_GearMode.Visibility = Visibility.Visible;
                Canvas_POWER.Visibility = Visibility.Hidden;

                Button_Apply.Visibility = Visibility.Hidden;
                Sensor_Apply.Visibility = Visibility.Hidden;
                POWER_Apply.Visibility = Visibility.Hidden;
                GearMode_Apply.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Hidden;


                this.MacroModule.Visibility = Visibility.Hidden;
                this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                this.Canvas_MacroSetting.Visibility = Visibility.Hidden;

                this.ReadFeedbackData = true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : " + "RadioButton_GearMode_Checked UI" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Closes the panel. It empties the main window's content canvas, hides the popup grid,
        /// sends the DPI-sync LED command with an empty argument, and marks the device and mouse
        /// types as Error. It then stops and drops the mouse thread if one exists.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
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
        /// Clears the recorded macro: it resets the step counter, points the list view at the
        /// shared step list, and then empties that list and the string list.
        /// </summary>
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
        }
        /// <summary>
        /// Starts a device reset. It shows the loading overlay, first leaves the macro settings
        /// view if it is open, and stops feedback reading. ResetClick then runs on a new
        /// highest-priority thread, which replaces any reset thread still running.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }

            this.ReadFeedbackData = false;

            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
            else
            {
                if (Thread_Reset.IsAlive)
                {
                    Thread_Reset.Abort();
                }
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
        }
        /// <summary>
        /// Runs on the reset thread. IsReset stays true for the whole run, so the multimedia and
        /// DPI combo handlers skip writing button data while it lasts.
        /// </summary>
        private void ResetClick()
        {

            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");

            IsReset = true;
            var pro = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile;

            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // The wired mouse is reset with Reset(false) and the dongle with Reset(true). For any
            // other MouseType no reset is sent, but the save and the remote-control step below
            // still run.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Reset(false);
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Reset(true);
                    break;
            }
            // Each device command is followed by a fixed pause (400 ms after the reset, 100 ms
            // after the save) before the next step.
            Thread.Sleep(400);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            //Save Current Setting
            DataCenter._MainWindow.ProgramLogMessagePrint("Save current setting");
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();
            Thread.Sleep(100);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();
            // Overlay and flag changes go through the dispatcher because this method is not on the
            // UI thread.
            this.Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                this.ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;
        }
        /// <summary>
        /// Brings the panel back to factory state after a reset. UI changes are wrapped in
        /// Dispatcher.Invoke so the method can run from a worker thread, and IsReset is held true
        /// until the end.
        /// </summary>
        public void ResetUI()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");

            IsReset = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Resets the low-battery OSD entries for j = 3, 2 and 1, in that order.
            for (int j = 3; j > 0; j--)
            {
                ResetLowBatteryOSD(j);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");


            // Both combo boxes go back to index 0. Because IsReset is true, their SelectionChanged
            // handlers do not write remap codes for that change.
            this.Dispatcher.Invoke(new Action(delegate
            {
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    // Closing the macro border puts ProfileModule back at the z-index saved in
                    // Zindex_temp.
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                }
            }));


            this.Dispatcher.Invoke(new Action(delegate { radioButton_Checked.IsChecked = false; }));
            this.Dispatcher.Invoke(new Action(delegate { ProfileModule.SetItemsSource(null); }));

            // Stored profile and macro names are cleared to empty strings. Display names become
            // the matching resource string, a space and the 1-based index. Only the stored names
            // are saved, under devicename.
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
            }


            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
            }

            NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData);

            this.Dispatcher.Invoke(new Action(delegate
            {
                // bReset makes ComboBox_MacroSwitch_SelectionChanged skip ButtonFunction_Macro
                // while the lists are rebound.
                this.bReset = true;

                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName);
                // Selecting -1 before 0 forces a real selection change, even when item 0 was
                // already selected before the rebind.
                ProfileModule.SetSelectedIndex(-1);
                ProfileModule.SetSelectedIndex(0);

                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(0);
                this.bReset = false;
            }));


            // Checks Thread_Profile every 200 ms and returns to the buttons tab only once that
            // thread has ended.
            while (Thread_Profile.IsAlive)//確保 SET Profile 執行完 
            {
                Thread.Sleep(200);
            }
            this.Dispatcher.Invoke(new Action(delegate { RadioButton_Buttons.IsChecked = true; }));

            this.Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                this.ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;
        }

        /// <summary>
        /// Maps the mouse-button choice to a code. Indexes 0 to 4 give 0xB0 to 0xB4. Index 5 and
        /// above give 0xE8 + (index - 5), so index 6 gives 0xE9.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte data = 0x00;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
            {
                data = (byte)(0xB0 + ComboBox_1_MouseButton.SelectedIndex);
            }
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
            {
                data = (byte)(0xE8 + (ComboBox_1_MouseButton.SelectedIndex - 5));
            }
            ModifyButtonData_New(data);
        }
        /// <summary>
        /// Writes a remap code into the active profile's ButtonData_Temp, in the slot for the
        /// button being edited. ButtonNumber 0xEA uses slot 5, 0xE8 uses slot 6 and 0xE9 uses slot
        /// 7. Any other value uses ButtonNumber % 0xB0, so 0xB2 goes to slot 2. The three special
        /// cases are needed because 0xE8 % 0xB0 would give 0x38.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xEA)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[5] = Data;

            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xE8)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[6] = Data;
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xE9)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[7] = Data;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber % 0xB0] = Data;
            }
        }
        /// <summary>
        /// Checks the DPI text box against the slider, shows the text on the checked stage's label,
        /// and stores the slider value for the stage at DPILevel_temp.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // Text that is not an integer is replaced with the slider value times 100. Text
            // outside the limits pulls the slider to DPI_Max or DPI_min.
            if (!int.TryParse(this.DPI_All_SliderValue.Text, out _))
            { this.DPI_All_SliderValue.Text = (this.Slider_DPI_All_NEW.Value * 100).ToString(); }
            else
            {
                if ((Convert.ToInt32(this.DPI_All_SliderValue.Text) / 100) > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (Convert.ToInt32(this.DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }

            if ((bool)RadioButton_DPI_1.IsChecked == true)
            {
                this.Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if ((bool)RadioButton_DPI_2.IsChecked == true)
            {
                this.Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if ((bool)RadioButton_DPI_3.IsChecked == true)
            {
                this.Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if ((bool)RadioButton_DPI_4.IsChecked == true)
            {
                this.Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if ((bool)RadioButton_DPI_5.IsChecked == true)
            {
                this.Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }
            // The same value goes into both DPIData_Int and DPIData_Int_temp, encoded as slider *
            // 2 - 1; slider 8 is stored as 15. SetDPIStageUI decodes it.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp] =
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int_temp[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp] =
            Convert.ToInt32(Slider_DPI_All_NEW.Value * 2 - 1);
        }
        /// <summary>
        /// Handles the wheel over a combo box: up moves to the previous item and down to the next,
        /// stopping at the first and last items. Marking the event handled stops the default wheel
        /// behaviour.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var selectedIndex = comboBox.SelectedIndex;
            var maxIndex = comboBox.Items.Count - 1;
            if (e.Delta > 0)      //滾輪向上滾動
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex = selectedIndex - 1;
                }
            }
            else if (e.Delta < 0) //滾輪向下滾動
            {
                if (selectedIndex < maxIndex)
                {
                    comboBox.SelectedIndex = selectedIndex + 1;
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Index 0 puts back the button's default code before anything else. All sub-canvases are
        /// then hidden, and only the one for the chosen action is shown. Indexes 1 to 4 write a
        /// code from that action's own choice, and index 5 writes 0xFF.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }

            Canvas_1_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = Visibility.Hidden;
            Canvas_1_DPIButton.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Hidden;
            switch (this.ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 1:
                    this.Canvas_1_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    this.Canvas_1_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    this.Canvas_1_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5:
                    ModifyButtonData_New(0xff);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Assigns the selected macro number to the edited button, but only if none of
        /// ButtonData_Temp slots 0 to 4 already holds that number. For example, if macro 2 is
        /// selected and slot 3 holds 2, nothing is written.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool bMode = false;
            byte macro = (byte)MacroModule.GetSelectedIndex();
            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[i] == macro)
                {
                    bMode = true;
                }
            }
            if (!bMode)
            {
                ModifyButtonData_New(macro);
            }
        }
        private void ButtonFunction_DPIButton()
        {
            // DPI button codes start at 0xEA, so index 1 gives 0xEB.
            byte data = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(data);
        }
        /// <summary>
        /// Restores the edited button's default by writing its own ButtonNumber as the code; 0xB3
        /// is written to slot 3.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            var data = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber;
            ModifyButtonData_New(data);
        }
        /// <summary>
        /// Unlike the multimedia and DPI handlers, this has no firstload or IsReset check, so any
        /// selection change writes a code.
        /// </summary>
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        private void ButtonFunction_Multimedia()
        {
            // Multimedia codes start at 0xF0, so index 2 gives 0xF2.
            byte data = (byte)(0xF0 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(data);
        }
        /// <summary>
        /// Also has no firstload or IsReset check, so every selection change writes a code.
        /// </summary>
        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        /// <summary>
        /// Moves the mouse-button combo one item per wheel notch, stopping at both ends, and marks
        /// the event handled.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var selectedIndex = comboBox.SelectedIndex;
            var maxIndex = comboBox.Items.Count - 1;
            if (e.Delta > 0)      //滾輪向上滾動
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex = selectedIndex - 1;
                }
            }
            else if (e.Delta < 0) //滾輪向下滾動
            {
                if (selectedIndex < maxIndex)
                {
                    comboBox.SelectedIndex = selectedIndex + 1;
                }
            }
            e.Handled = true;
        }
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes made while first loading or during a reset are ignored, so setting the combo
            // box from code does not overwrite the remap data.
            if (!firstload && !this.IsReset)
            {
                ButtonFunction_Multimedia();
            }
        }
        /// <summary>
        /// Moves the multimedia combo one item per wheel notch, stopping at both ends, and marks
        /// the event handled.
        /// </summary>
        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var selectedIndex = comboBox.SelectedIndex;
            var maxIndex = comboBox.Items.Count - 1;
            if (e.Delta > 0)      //滾輪向上滾動
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex = selectedIndex - 1;
                }
            }
            else if (e.Delta < 0) //滾輪向下滾動
            {
                if (selectedIndex < maxIndex)
                {
                    comboBox.SelectedIndex = selectedIndex + 1;
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Like the multimedia handler, this is skipped while first loading or resetting.
        /// </summary>
        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !this.IsReset)
            {
                ButtonFunction_DPIButton();
            }
        }
        /// <summary>
        /// Moves the DPI-button combo one item per wheel notch, stopping at both ends, and marks
        /// the event handled.
        /// </summary>
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var selectedIndex = comboBox.SelectedIndex;
            var maxIndex = comboBox.Items.Count - 1;
            if (e.Delta > 0)      //滾輪向上滾動
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex = selectedIndex - 1;
                }
            }
            else if (e.Delta < 0) //滾輪向下滾動
            {
                if (selectedIndex < maxIndex)
                {
                    comboBox.SelectedIndex = selectedIndex + 1;
                }
            }
            e.Handled = true;
        }
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReset is true while ResetUI rebinds the macro list, so a selection made during a
            // reset does not assign a macro.
            if (bReset == false)
            {
                ButtonFunction_Macro();
            }
        }
        /// <summary>
        /// Shows the loading overlay and runs Macro_Editor_Click_Event on a new thread, which
        /// replaces any earlier macro-editor thread still running.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
            else
            {
                if (Thread_Marco.IsAlive)
                {
                    Thread_Marco.Abort();
                }
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
        }
    }
}
