/*
 * Handles the settings page's gear-mode toggles, DPI-level buttons, DPI text entry and power apply
 * button, and writes each choice into the current profile's entry of the GM51W device's MouseData.
 * The gear-mode and DPI handlers keep each button's visuals in step with its neighbours. A DPI
 * button becoming checked also stores the level and pushes it to the device on a background task,
 * unless bFeedback or firstload is set. The apply button shows a loading overlay, disables the
 * popup content and runs ApplyPower on its own thread, which reads controls through the
 * Dispatcher, sends the LED sleep setting for the dongle type, saves the low-battery OSD setting
 * and then unlocks the UI again. The DPI text box accepts typed digits only; on Enter it clamps
 * the value and feeds it to the slider, whose changes rewrite the text at a factor of 100.
 */
using HidSharp;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W_New : UserControl
    {
        #region ========== GearMode ==========
        /// <summary>
        /// The hover colour is removed only for an unchecked mode, so the selected mode's line
        /// keeps its focus brush after the pointer leaves. The mode 2 and mode 3 handlers follow
        /// the same rule.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode1_Button.IsChecked == false)
            {
                UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        /// <summary>
        /// Entering highlights the line whether or not the mode is checked; the matching MouseLeave
        /// undoes it only when the mode is unchecked.
        /// </summary>
        private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode2_Button.IsChecked == false)
            {
                UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode3_Button.IsChecked == false)
            {
                UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        /// <summary>
        /// The slider runs opposite to the mode number: mode 1 sets it to 3, mode 2 to 2 and mode 3
        /// to 1. The checked button is disabled so a second click cannot uncheck it and leave no
        /// mode chosen. It is re-enabled only in its Unchecked handler, which runs when another
        /// mode's Checked handler clears it.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 3;
            UI_GearMode_Mode1_Button.IsEnabled = false;
            // Clearing the other two buttons fires their Unchecked handlers, which hide their
            // images, restore the regular brushes and re-enable those buttons.
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;

            GearMode_Image_GearMode1.Visibility = Visibility.Visible;
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode1");
            // Only the profile's GearMode_Temp is set here, to the mode number (1 for this
            // button); this handler sends nothing to the device.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 1;
        }
        /// <summary>
        /// Same steps as mode 1, with slider value 2 and GearMode_Temp 2.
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
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 2;
        }
        /// <summary>
        /// Same steps as mode 1, with slider value 1 and GearMode_Temp 3, following the reversed
        /// slider mapping.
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
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 3;
        }
        /// <summary>
        /// Undoes what the Checked handler set: it re-enables the button so it can be selected
        /// again, hides the mode image and restores the regular brushes. GearMode_Temp keeps
        /// whatever value the newly checked mode wrote.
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
        /// <summary>
        /// Runs on the UI thread. The overlay and the disabled popup content stay in place until
        /// ApplyPower hides them from its own thread, about one second after its last step.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            // Both branches start a fresh thread. A still-running earlier apply is aborted first,
            // so only the newest ApplyPower goes on to the device steps. The aborted thread gets a
            // ThreadAbortException, and its catch then leaves the overlay for the new thread to
            // clear.
            if (Thread_Power == null)
            {
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
            else
            {
                if (Thread_Power.IsAlive)
                {
                    Thread_Power.Abort();
                }
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
            // Any open OSD alert or opacity popup is closed, and its button's Tag is set to "1".
            // The test compares each popup's Visibility with this control's own, so while the
            // control is Visible it closes the popups that are Visible.
            if (OSD_Alert_Message != null)
            {
                if (OSD_Alert_Message.Visibility == this.Visibility)
                {
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    Button_OSDAlertSetting.Tag = "1";
                }
            }

            if (OSDOpacity_Popup != null)
            {
                if (OSDOpacity_Popup.Visibility == this.Visibility)
                {
                    OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                    Button_OSDOpacitySetting.Tag = "1";
                }
            }
        }

        /// <summary>
        /// Worker-thread body started by POWER_Apply_Click. Every read or write of WPF controls
        /// goes through Dispatcher.Invoke, which blocks until the UI thread has run the lambda.
        /// That way the captured locals hold their values before the next statement reads them.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                bool typecheck = false;
                this.Dispatcher.Invoke(() =>
                {
                    typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle ? true : false;
                });
                // Only the dongle type gets the LED sleep-mode steps; every other type goes
                // straight to saving the low-battery OSD setting.
                if (typecheck)
                {
                    bool LEDSleepModeCheck = false;
                    this.Dispatcher.Invoke(() =>
                    {
                        // IsChecked is a nullable bool. An indeterminate (null) state leaves the
                        // flag false, so it is stored as 0, the same as an unchecked box.
                        if (CheckBox_LEDSleepMode.IsChecked == true)
                        {
                            LEDSleepModeCheck = true;
                        }
                        else if (CheckBox_LEDSleepMode.IsChecked == false)
                        {
                            LEDSleepModeCheck = false;
                        }
                    });
                    // The profile's LEDSleepMode becomes 1 when the box is checked and 0
                    // otherwise. That stored value is what SetLEDSleepMode sends below.
                    if (LEDSleepModeCheck == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode = 1;
                    }
                    else if (LEDSleepModeCheck == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode = 0;
                    }

                    // The device calls run in sequence on this thread: dongle connect, remote
                    // control on, LED sleep mode, then Save. An exception in any of them skips the
                    // remaining steps, including the low-battery OSD save, and goes to the catch.
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleConnect();

                    DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();

                    DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode);
                    DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");

                    DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                    DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                // Runs for every mouse type, after the dongle-only block.
                SaveLowBatteryOSD();

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                // Keeps the overlay up for one more second after the last step before the UI is
                // unlocked.
                Thread.Sleep(1000);
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Canvas_PopContent.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
                // On failure the overlay is hidden and the popup content re-enabled, unless a
                // newer apply aborted this one, and the exception details are written to the
                // error log.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    });
                }
                // The error entry is written even for an aborted thread. The runtime raises a
                // ThreadAbortException again when this catch block ends, so that thread still
                // stops.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                             "\n\tFunction : ApplyPower" +
                                             "\n\tInnerException : " + ex.InnerException +
                                             "\n\tSource : " + ex.Source +
                                             "\n\tMessage : " + ex.Message +
                                             "\n");
            }
        }
        /// <summary>
        /// Applies DPI level index 0 to 4, passed by the five DPI radio buttons, to the current
        /// profile. It returns at once while bFeedback or firstload is set, so a button checked in
        /// those states changes only its visuals and nothing is stored or sent.
        /// </summary>
        private void ChangeProfile(int index)
        {
            if (bFeedback) { return; }
            if (firstload) { return; }

            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index);

            // The temp level and the current level both take the index as a byte; for example, the
            // third button passes 2.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur = (byte)index;
            // The device writes run on a thread-pool task in this order: remote control on, set
            // level, save, remote control off. The method does not wait for the task, so the UI
            // reload and sync below run while the device is still being written, and exceptions
            // from the task are not observed here.
            Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM51W.SetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            });

            // The UI is refreshed from the profile after the temp and current levels are set and
            // before DPILevel itself is updated.
            UILoadDataFromProfile_DPI();

            // DPILevel is committed from DPILevel_temp last, so all three level fields hold the
            // chosen index when the method ends.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
            // A device sync is requested only for the two GM51W types, each with its own
            // identifier string; any other mouse type skips it.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("0D5B");
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("0D5C");
                    break;
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
        }

        #region ========== DPI ==========
        /// <summary>
        /// The five DPI buttons sit in a row with connector lines between neighbours: Line_12
        /// between buttons 1 and 2, Line_23 between 2 and 3, and so on. Checking a button fills its
        /// background, hides the line on each side it has and then stores the level. Button 1
        /// passes 0, and button 5 passes 4.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(0);
        }
        /// <summary>
        /// A connector line is restored only if the button on its other side is not checked, so it
        /// stays hidden next to a checked neighbour.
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
        /// <summary>
        /// Middle buttons have a line on both sides and hide both of them; the end buttons 1 and 5
        /// have only one.
        /// </summary>
        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }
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
        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(3);
        }
        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(4);
        }
        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Hovering gives the same pressed background and hides the same adjacent lines as checking
        /// does, but it stores nothing.
        /// </summary>
        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
        }
        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }
        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }
        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }
        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// When the pointer leaves an unchecked button, the button returns to the normal
        /// background. Each adjacent line reappears only if the button on its far side is neither
        /// checked nor under the pointer, since either state keeps that line hidden. Leaving a
        /// checked button changes nothing.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false)
                {
                    if (RadioButton_DPI_2.IsMouseOver == false)
                    {
                        DPI_Line_12.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Same rule as button 1, applied to both of its lines, Line_12 and Line_23.
        /// </summary>
        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false)
                {
                    if (RadioButton_DPI_1.IsMouseOver == false)
                    {
                        DPI_Line_12.Visibility = Visibility.Visible;
                    }
                }
                if (RadioButton_DPI_3.IsChecked == false)
                {
                    if (RadioButton_DPI_3.IsMouseOver == false)
                    {
                        DPI_Line_23.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false)
                {
                    if (RadioButton_DPI_2.IsMouseOver == false)
                    {
                        DPI_Line_23.Visibility = Visibility.Visible;
                    }
                }
                if (RadioButton_DPI_4.IsChecked == false)
                {
                    if (RadioButton_DPI_4.IsMouseOver == false)
                    {
                        DPI_Line_34.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_3.IsChecked == false)
                {
                    if (RadioButton_DPI_3.IsMouseOver == false)
                    {
                        DPI_Line_34.Visibility = Visibility.Visible;
                    }
                }
                if (RadioButton_DPI_5.IsChecked == false)
                {
                    if (RadioButton_DPI_5.IsMouseOver == false)
                    {
                        DPI_Line_45.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_4.IsChecked == false)
                {
                    if (RadioButton_DPI_4.IsMouseOver == false)
                    {
                        DPI_Line_45.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// The text shows the slider value times 100; for example, slider value 16 gives "1600".
        /// The null check covers the event firing while the XAML is still loading, before the text
        /// box field is assigned.
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null)
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }
        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        /// <summary>
        /// Enter is marked handled so the key goes no further. The text is then checked, clamped to
        /// the range 100 to 26000 and sent back to the slider.
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                // Empty input on Enter, or text that is not a number in Int32 range (long or
                // pasted input), brings back the slider's current DPI text.
                if (!int.TryParse(DPI_All_SliderValue.Text, out _))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // The clamp runs only after a successful parse: 30000 becomes "26000", and 50
                    // or a pasted "-5" becomes "100".
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }
                // Integer division drops the last two digits: 12345 gives slider value 123. If
                // that changes the slider, its ValueChanged handler rewrites the text to "12300".
                // A value whose hundreds already match the slider raises no ValueChanged, so the
                // typed text stays as entered.
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
        }
        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digit characters, and marking the event handled
            // drops that input. Typing "a" or "-" is rejected, while "7" goes through. Pasted text
            // does not pass through this handler.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Moves the Caret_DPI element on its canvas to the text box's caret character.
        /// GetRectFromCharacterIndex can return Rect.Empty, whose coordinates are infinite, when no
        /// rectangle can be found. Each coordinate is therefore applied only when it is finite;
        /// otherwise the caret keeps its last position on that axis.
        /// </summary>
        private void MoveCustomCaret_DPI()
        {
            Point p = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_DPI, p.X);
            }
            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_DPI, p.Y);
            }
        }
        /// <summary>
        /// Fires for caret moves as well as selection changes, so the custom caret follows every
        /// caret move.
        /// </summary>
        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }
        #endregion
    }
}
