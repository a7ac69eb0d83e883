/*
 * Drives the gear-mode, power and DPI-level panels of a mouse settings control. Toggle-button and
 * slider handlers record a pending choice in the current profile's MouseData entry. Apply routines
 * then push that choice to the device, save it, and signal the change through SetDeviceSync.
 * ApplyGearMode and ApplyPower reach controls only through a Dispatcher so they can run off the UI
 * thread, and ApplyPower runs on Thread_Power, which a new click aborts and replaces. Both
 * routines first check that a dongle-connected device still answers; if it does not, they switch
 * the main window to an error screen offering a replug.
 */
#region Using Directives
using CommonAPI;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using SharpDX.XInput;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
#endregion

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        #region 【Gear mode】
        /// <summary>
        /// Commits the pending gear mode for the current profile and sends it to the device. It
        /// then turns angle snap off or re-reads sensor and DPI state, depending on the mode,
        /// before saving and signalling sync. The final UI restore is queued with InvokeAsync, so
        /// it can run after this method has already logged "Gear mode Apply Finish".
        /// </summary>
        private void ApplyGearMode()
        {
            try
            {

                // Only the dongle connection is probed; for the wired mouse type the method goes
                // straight to the device writes.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    var devconnect = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.checkDeviceConnect();
                    if (!devconnect)
                    {
                        // Invoke is synchronous, so the error screen is in place before the return
                        // below. The return skips the whole apply, including the re-enabling of
                        // Canvas_PopContent and ReadFeedbackData at the end.
                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as String;
                            DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");

                        }));
                        return;
                    }
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply");

                // MouseData is indexed by the current Profile cast to int. Copying GearMode_Temp,
                // which the checked handlers set to 1, 2 or 3, into GearMode makes the button
                // choice the committed value before it is sent.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode_Temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetGearMode_New(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode);

                // The SDK action name ends in the mode number; for example, GearMode 2 gives
                // "Mouse_GearMode_VERSA300ELITEMLG_2".
                DataCenter._MainWindow.SendActionToSDK("Mouse_GearMode_VERSA300ELITEMLG_" + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode.ToString());

                // Gear mode 3 (the third button, slider value 1) is not combined with angle snap.
                // Snap is switched off on the device if it was on, and the checkbox is unchecked
                // and disabled so it cannot be turned back on.
                if(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode == 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox disable");
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp == 1)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp = 0;
                        // The sensor write happens only when AngleSnap_temp actually changes from
                        // 1 to 0; if snap was already off, nothing is sent.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetSensor_New();
                    }
                        
                    

                    this.Dispatcher.InvokeAsync((Action)delegate{
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsChecked = false;
                        CheckBox_AngleSnap.IsEnabled = false;
                    });

                    
                }
                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode != 3)
                {
                    // For modes 1 and 2, remote control is enabled and the sensor, DPI level and
                    // DPI value are read back from the device before the checkbox is re-enabled.
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox enable");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetSensor_New();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPILevel();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPIValue();
                    
                    

                    // The queued delegate reads AngleSnap_temp when it runs on the UI thread, not
                    // when it is queued, so the checkbox mirrors the value at that moment.
                    this.Dispatcher.InvokeAsync((Action)delegate{
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp == 1)
                            CheckBox_AngleSnap.IsChecked = true;
                        else
                            CheckBox_AngleSnap.IsChecked = false;
                    });
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting");
                // Saving follows both branches, so it comes after any angle-snap reset made above.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();

                // The sync code is chosen by connection type; any other MouseType sends no sync.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
                        DataCenter._MainWindow.SetDeviceSync("BB4B");
                        break;
                    case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                        DataCenter._MainWindow.SetDeviceSync("E52E");
                        break;
                }


                // Re-enables the popup content, sets ReadFeedbackData back to true and hides the
                // loading image, releasing the panel once the apply has run.
                this.Dispatcher.InvokeAsync((Action)delegate {
                    Canvas_PopContent.IsEnabled = true;
                    this.ReadFeedbackData = true;

                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply Finish");
            }
            catch (Exception ex)
            {
                // On failure, unless a newer apply aborted this one, the loading image is hidden
                // and the popup content and feedback reading are restored before the error is
                // logged.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke((Action)delegate {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                        this.ReadFeedbackData = true;
                    });
                }
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyGearMode\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }

        }


        /// <summary>
        /// Slider positions run opposite to the button numbering: value 3 checks the first button
        /// and value 1 the third. The switch compares the double Value with 3, 2 and 1, so any
        /// other value, such as 2.5, checks no button. The null checks skip buttons that are not
        /// yet assigned. When a Checked handler sets the slider, this handler re-checks a button
        /// that is already checked, which raises no second Checked event, so the two handlers do
        /// not loop.
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            switch (Slider_GearMode.Value)
            {
                case 3:
                    if(UI_GearMode_Mode1_Button != null)
                        UI_GearMode_Mode1_Button.IsChecked = true;
                    break;
                case 2:
                    if (UI_GearMode_Mode2_Button != null)
                        UI_GearMode_Mode2_Button.IsChecked = true;
                    break;
                case 1:
                    if (UI_GearMode_Mode3_Button != null)
                        UI_GearMode_Mode3_Button.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Hovering highlights the button's line with the focus brush.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        /// <summary>
        /// The normal brush is restored only for an unchecked button, so the checked button keeps
        /// its highlight after the pointer leaves.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode1_Button.IsChecked == false)
                UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode2_Button.IsChecked == false)
                UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode3_Button.IsChecked == false)
                UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        /// <summary>
        /// Moves the slider to 3 and records gear mode 1 as pending; nothing reaches the device
        /// until ApplyGearMode. The button is disabled so clicking it again cannot uncheck it; it
        /// is left only by checking another button. Unchecking the other two fires their Unchecked
        /// handlers, which reset their visuals and re-enable them.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 3;
            UI_GearMode_Mode1_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            GearMode_Image_GearMode1.Visibility = Visibility.Visible;

            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");


            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode1");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode_Temp = 1;
        }

        /// <summary>
        /// Same pattern as the first button, with slider 2 and pending mode 2. Across all three
        /// buttons, the pending mode equals 4 minus the slider value.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 2;
            UI_GearMode_Mode2_Button.IsEnabled = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            GearMode_Image_GearMode2.Visibility = Visibility.Visible;


            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");


            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode2");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode_Temp = 2;
        }

        /// <summary>
        /// Slider 1 and pending mode 3, the mode for which ApplyGearMode disables angle snap.
        /// </summary>
        private void UI_GearMode_Mode3_Button_Checked(object sender, RoutedEventArgs e)
        {
           
            Slider_GearMode.Value = 1;
            UI_GearMode_Mode3_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            GearMode_Image_GearMode3.Visibility = Visibility.Visible;

            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearIII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");


            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode3");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].GearMode_Temp = 3;
            
        }

        /// <summary>
        /// Undoes the matching Checked handler: re-enables the button, hides its image and returns
        /// the line, button text, instructions and mode text to the regular brushes.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode1_Button.IsEnabled = true;
            GearMode_Image_GearMode1.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }

        private void UI_GearMode_Mode2_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode2_Button.IsEnabled = true;
            GearMode_Image_GearMode2.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }

        private void UI_GearMode_Mode3_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode3_Button.IsEnabled = true;
            GearMode_Image_GearMode3.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            UI_GearIII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }
        #endregion

        #region Power Tab
        /// <summary>
        /// The loading image is shown and Canvas_PopContent disabled before the worker starts;
        /// ApplyPower restores both when it finishes or fails.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            // Only one power apply runs at a time. A still-running earlier thread is aborted with
            // Thread.Abort, which raises ThreadAbortException inside it, and a finished thread is
            // simply replaced by a fresh one.
            if (Thread_Power == null)
            {
                Thread_Power = new Thread(new ThreadStart(ApplyPower));
                Thread_Power.Start();
            }
            else
            {
                if (Thread_Power.IsAlive)
                    Thread_Power.Abort();
                Thread_Power = new Thread(new ThreadStart(ApplyPower));
                Thread_Power.Start();
            }

            // Each OSD popup whose Visibility equals this control's is collapsed, and its setting
            // button's Tag becomes "1". A popup whose Visibility differs is left untouched.
            if(OSD_Alert_Message != null)
                if (OSD_Alert_Message.Visibility == this.Visibility)
                {
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    Button_OSDAlertSetting.Tag = "1";
                }

            if (OSDOpacity_Popup != null)
                if (OSDOpacity_Popup.Visibility == this.Visibility)
                {
                    OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                    Button_OSDOpacitySetting.Tag = "1";
                }
        }

        /// <summary>
        /// Runs on Thread_Power. For the dongle, it writes the LED sleep-mode checkbox to the
        /// profile and device and saves. For both connection types, it then saves the low-battery
        /// OSD setting and waits before releasing the UI.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    var devconnect = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.checkDeviceConnect();
                    if (!devconnect)
                    {
                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as String;
                            DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                        }));
                        return;
                    }
                }

                // MouseType is read again on the UI thread. Dispatcher.Invoke blocks until the
                // delegate has run, so typecheck is set before it is tested.
                bool typecheck = false;

                this.Dispatcher.Invoke((Action)delegate {
                    typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle;
                });

                if (typecheck)
                {
                    bool LEDSleepModeCheck = false;
                    // IsChecked is a nullable bool, so an indeterminate (null) checkbox matches
                    // neither branch and leaves LEDSleepModeCheck false, which writes 0.
                    this.Dispatcher.Invoke((Action)delegate {

                        if(CheckBox_LEDSleepMode.IsChecked == true)
                        {
                            LEDSleepModeCheck = true;
                        }
                        else if (CheckBox_LEDSleepMode.IsChecked==false)
                        {
                            LEDSleepModeCheck = false;
                        }        
                    });

                    // The choice is stored in the current profile as 1 for on and 0 for off, and
                    // that stored value is what SetLEDSleepMode receives.
                    if (LEDSleepModeCheck)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].LEDSleepMode = 1;
                    }
                    else if (!LEDSleepModeCheck)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].LEDSleepMode = 0;
                    }
                    // SetDongleConnect and then EnableRemoteControl are called, in that order,
                    // before the LED write.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDongleConnect();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].LEDSleepMode);
                    DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
                    DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();
                }


                // Runs for both connection types, unlike the LED sleep block above.
                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                SaveLowBatteryOSD();
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                // The one-second pause keeps the loading image visible at least that long after
                // the device work, before the panel is re-enabled.
                Thread.Sleep(1000);
                this.Dispatcher.Invoke((Action)delegate {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Canvas_PopContent.IsEnabled = true;
                });


            }
            catch (Exception ex)
            {
                // An aborted run leaves the UI alone, because the click that aborted it has
                // already shown the loading image and started a replacement thread that restores
                // the UI. The error, including an abort, is still logged.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke((Action)delegate {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    });
                }
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyPower\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        #region 【DPI】
        /// <summary>
        /// Sets the current profile's active DPI level from a zero-based index, 0 for the first
        /// radio button through 3 for the fourth.
        /// </summary>
        private void ChangeProfile(int index)
        {
            // Returns without touching profile data or the device while bFeedback or firstload is
            // set, so radio checks made then change only the visuals.
            if (bFeedback)
                return;

            if (firstload)
                return;

            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index.ToString());

            // The index is stored as a byte in both DPILevel_temp and DPILevel_cur; for example,
            // the third radio button passes 2.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur = (byte)index;

            // The device writes run in order on a thread-pool task that is not awaited: enable
            // remote control, set level, save, disable remote control. The rest of the method
            // continues at once, so the UI reload, commit and sync can happen before the device
            // write completes.
            var res = Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDPILevel();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();
            });

            // The UI reload runs before DPILevel is assigned on the next line. At that point
            // DPILevel still holds the previous level while DPILevel_temp and DPILevel_cur already
            // hold the new one.
            this.UILoadDataFromProfile_DPI();
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp;

            // The sync code is chosen by connection type; any other MouseType sends nothing.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:  
                    DataCenter._MainWindow.SetDeviceSync("87CF");
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("9E22");
                    break;
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
        }


        /// <summary>
        /// Each DPI button turns its background to the pressed brush when checked. The line segment
        /// joining two levels, such as DPI_Line_12 between levels 1 and 2, is hidden whenever
        /// either end is checked, and then the level index is applied.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(0);
        }
        /// <summary>
        /// The segment returns only if the other end is also unchecked; for example, with level 2
        /// checked, unchecking level 1 keeps DPI_Line_12 hidden.
        /// </summary>
        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
        }
        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
            ChangeProfile(1);
        }
        /// <summary>
        /// Level 2 borders two segments: DPI_Line_12 returns only if level 1 is unchecked, and
        /// DPI_Line_23 only if level 3 is unchecked.
        /// </summary>
        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
        }
        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }
        /// <summary>
        /// Same neighbour rule for level 3, checking levels 2 and 4 before restoring DPI_Line_23
        /// and DPI_Line_34.
        /// </summary>
        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Level 4 hides the segments toward levels 3 and 5 and passes index 3.
        /// </summary>
        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(3);

        }
        #endregion
















    }
}
