/*
 * Handles the DPI-stage and power parts of the VERSA 300 Elite settings panel: five stage radio
 * buttons, a DPI slider paired with a typed-in value box, hover hints, and a wheel handler for
 * nested scroll viewers. Checking a stage button calls ChangeProfile, which records the stage in
 * the current profile's MouseData and sends it to the device on a background task. It then
 * refreshes the DPI part of the panel and requests a device sync. ApplyPower reaches controls and
 * the main window only through Dispatcher.Invoke, so it can run from a worker thread; it writes
 * the LED sleep flag for a dongle-connected mouse and then stores the low battery OSD setting. The
 * slider counts DPI in hundreds while the text box shows the full value, so the two are converted
 * by a factor of 100 in each direction.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Logica di interazione per UC_VERSA300Elite.xaml
    /// </summary>
    public partial class UC_VERSA300Elite : UserControl
    {
        //ApplyPower applies the LED sleep mode to the mouse and saves the low battery OSD setting.
        private void ApplyPower()
        {
            // Any exception from the device calls below lands in the catch, which restores the
            // panel and logs the error instead of propagating it.
            try
            {
                //check mouse device.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle
                    && DataCenter._MainWindow.Device_Mouse_VERSA300Elite.checkDeviceConnect() == false)
                {
                    // A dongle-type mouse that fails checkDeviceConnect puts the window in an
                    // error state. The main canvas is emptied, other pop-ups are hidden,
                    // DeviceType becomes Error, and the _content_FWUpdate message grid asks the
                    // user to check the device, showing only its replug button. The work goes
                    // through the main window's dispatcher because WPF elements may only be
                    // touched on their own thread.
                    DataCenter._MainWindow.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                        DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Collapsed;
                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    });
                    // Returning here skips the device writes, the low battery OSD save and the
                    // panel re-enable at the end of the try.
                    return;
                }

                //check mouse type.
                bool typecheck = false;
                // Invoke is synchronous, so typecheck already holds the result when the if below
                // reads it.
                this.Dispatcher.Invoke(() =>
                {
                    typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle;
                });

                // Only the dongle connection gets the LED sleep write; any other mouse type goes
                // straight to the low battery OSD save.
                if (typecheck)
                {
                    //LED Toggle with SleepMode
                    bool LEDSleepModeCheck = false;
                    // IsChecked is a nullable bool; when it is null neither branch runs and
                    // LEDSleepModeCheck stays false, so an indeterminate box is written as 0x00.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (CheckBox_LEDSleepMode.IsChecked == true)
                        {
                            LEDSleepModeCheck = true;
                        }
                        else if (CheckBox_LEDSleepMode.IsChecked == false)
                        {
                            LEDSleepModeCheck = false;
                        }
                    });

                    // The checkbox state becomes a byte flag in the MouseData entry of the current
                    // Profile: checked gives 0x01, anything else 0x00. SetLEDSleepMode below reads
                    // the flag back from that same entry.
                    if (LEDSleepModeCheck == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].LEDSleepMode = 0x01;
                    }
                    else if (LEDSleepModeCheck == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].LEDSleepMode = 0x00;
                    }

                    // Dongle connect and remote control are set up before the LED write, and Save
                    // is called only after the flag has been sent.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDongleConnect();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();

                    DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].LEDSleepMode);
                    DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");

                    DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                // Runs for every mouse type that reached this point, not only the dongle.
                SaveLowBatteryOSD(); //call function to write low battery osd data into USER_INI

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                // The one-second pause keeps the loading image on screen before the panel is
                // re-enabled; it blocks whichever thread runs this method.
                System.Threading.Thread.Sleep(1000);
                
                // Hiding the loading image and re-enabling Canvas_PopContent is the success-path
                // counterpart of the cleanup in the catch.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                    Canvas_PopContent.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
                // On failure, unless a newer apply aborted this one, the loading image is hidden
                // and the panel re-enabled. The error is logged rather than rethrown.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    });
                }
                // The error is logged in every case, including an aborted thread.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyPower\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        //ChangeProfile use to switch DPI level by index parameter and write data in to the device.
        private void ChangeProfile(int index)
        {
            // While bFeedback is true the call does nothing, so stage buttons changed under that
            // flag send no DPI write.
            if (bFeedback == true)
                return;

            // While firstload is true the call also returns at once, writing nothing.
            if (firstload == true)
                return;

            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            // index is the zero-based stage: the handlers below pass 0 for DPI_1 up to 4 for
            // DPI_5.
            DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index.ToString());

            // SetDPILevel is called without arguments, so the new stage is put into both the temp
            // and cur fields of the current profile before the task starts.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur = (byte)index;
            // The device sequence runs on a thread-pool task that is not awaited. It enables
            // remote control, sets and saves the level, then disables remote control, while this
            // method carries on at once on the calling thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDPILevel();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();
            });
            // The panel is refreshed without waiting for the task, and DPILevel is then copied
            // from DPILevel_temp, which was set to index above.
            UILoadDataFromProfile_DPI();
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp;

            // Each mouse type passes its own identifier string to SetDeviceSync; any other
            // MouseType skips the sync.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("87CF");
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("9E22");
                    break;
            }

            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
        }

        /// <summary>
        /// Each stage button, when checked, shows the pressed background, hides the divider lines
        /// beside it and then sends its stage index to ChangeProfile.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            // DPI_Line_xy is the divider between stages x and y; stage 1 has only the line to
            // stage 2.
            DPI_Line_12.Visibility = System.Windows.Visibility.Hidden;
            ChangeProfile(0);
        }

        /// <summary>
        /// A divider reappears only when the stage on its other side is also unchecked, so a line
        /// next to a checked stage stays hidden.
        /// </summary>
        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_12.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// A middle stage hides both of its dividers; the second stage sends index 1.
        /// </summary>
        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_12.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_23.Visibility = System.Windows.Visibility.Hidden;
            ChangeProfile(1);
        }

        /// <summary>
        /// Each divider is tested against its own neighbour: stage 1 for DPI_Line_12 and stage 3
        /// for DPI_Line_23.
        /// </summary>
        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_Line_12.Visibility = System.Windows.Visibility.Visible;
            }

            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_23.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_23.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_34.Visibility = System.Windows.Visibility.Hidden;
            ChangeProfile(2);
        }

        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_23.Visibility = System.Windows.Visibility.Visible;
            }

            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_34.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Same pattern for stage 4, which sends index 3.
        /// </summary>
        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_34.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_45.Visibility = System.Windows.Visibility.Hidden;
            ChangeProfile(3);
        }

        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_34.Visibility = System.Windows.Visibility.Visible;
            }

            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_Line_45.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The last stage, like the first, has a single divider; it sends index 4.
        /// </summary>
        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_45.Visibility = System.Windows.Visibility.Hidden;
            ChangeProfile(4);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Hovering gives the pressed look and hides the adjoining dividers without changing
        /// IsChecked, so no device write happens.
        /// </summary>
        private void RadioButton_DPI_5_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DPI_5_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_45.Visibility = System.Windows.Visibility.Hidden;

        }

        private void RadioButton_DPI_4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DPI_4_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_45.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_34.Visibility = System.Windows.Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DPI_3_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_34.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_23.Visibility = System.Windows.Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DPI_2_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_23.Visibility = System.Windows.Visibility.Hidden;
            DPI_Line_12.Visibility = System.Windows.Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DPI_1_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press"); //change background when event trigger
            DPI_Line_12.Visibility = System.Windows.Visibility.Hidden;

        }

        /// <summary>
        /// On leave, the look is reset only for an unchecked button. A divider is shown again only
        /// when its neighbour is neither checked nor under the mouse, so moving straight from one
        /// stage onto the next does not flash the line between them.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Stage 2 tests both neighbours separately; stages 3 and 4 follow the same rule.
        /// </summary>
        private void RadioButton_DPI_2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
                if (RadioButton_DPI_1.IsChecked == false && RadioButton_DPI_1.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = System.Windows.Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
                {
                    DPI_Line_23.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_23.Visibility = System.Windows.Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
                {
                    DPI_Line_34.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
                {
                    DPI_Line_34.Visibility = System.Windows.Visibility.Visible;
                }
                if (RadioButton_DPI_5.IsChecked == false && RadioButton_DPI_5.IsMouseOver == false)
                {
                    DPI_Line_45.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The last stage has only DPI_Line_45 to restore, and only when stage 4 is neither checked
        /// nor hovered.
        /// </summary>
        private void RadioButton_DPI_5_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (System.Windows.Media.SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor"); //change background when event trigger
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
                {
                    DPI_Line_45.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The slider counts in hundreds of DPI, so a slider value of 16 shows as 1600. The null
        /// check covers a ValueChanged raised before the text box field has been assigned.
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null) //be careful of runtime error.
            {
                DPI_All_SliderValue.Text = ((Slider_DPI_All_NEW.Value * 100)).ToString();
            }
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Enter commits the typed value: e.Handled stops the key from going further, the text is
        /// clamped to 100–26000, and the slider is set to the text divided by 100.
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;

                try
                {
                    // An empty box is refilled from the slider rather than treated as zero.
                    if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                    {
                        DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                    }
                    else
                    {
                        // Clamping keeps the value within 100 to 26000; for example, 30000 becomes
                        // 26000 and 50 becomes 100.
                        if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                        {
                            DPI_All_SliderValue.Text = "26000";
                        }
                        if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                        {
                            DPI_All_SliderValue.Text = "100";
                        }
                    }

                    // Integer division drops the last two digits: 1650 gives slider value 16,
                    // which is 1600 DPI. Text that Convert.ToInt32 cannot parse, or a number too
                    // large for an int, throws and is only logged.
                    Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : DPI_All_SliderValue_PreviewKeyDown\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// The pattern matches any run of characters other than 0-9, so typed input containing such
        /// a character is rejected by setting Handled, while pure digits pass through.
        /// </summary>
        private void DPI_All_SliderValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = reg.IsMatch(e.Text);
        }

        //The function means that caret is movable based on the position of DPI_All_SliderValue(TextBox) text.
        private void MoveCustomCaret_DPI()
        {
            // GetRectFromCharacterIndex gives the caret's rectangle inside the text box. When
            // layout is not ready it can return an empty rect with infinite coordinates; the
            // checks below skip those, so Caret_DPI keeps its last position on that axis.
            System.Windows.Point point = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;

            if (!double.IsInfinity(point.X))
            {
                System.Windows.Controls.Canvas.SetLeft(Caret_DPI, point.X);
            }
            if (!double.IsInfinity(point.Y))
            {
                System.Windows.Controls.Canvas.SetTop(Caret_DPI, point.Y);
            }
        }

        /// <summary>
        /// Every caret or selection move repositions the custom caret.
        /// </summary>
        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        /// <summary>
        /// The custom caret is visible only while the box has focus; LostFocus collapses it again.
        /// </summary>
        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Losing focus commits the text exactly as Enter does: empty text is refilled from the
        /// slider, and other values are clamped to 100–26000 and divided by 100 for the slider.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {

                Caret_DPI.Visibility = System.Windows.Visibility.Collapsed;

                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = ((Slider_DPI_All_NEW.Value * 100)).ToString();
                }
                else
                {
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }

                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : DPI_All_SliderValue_LostFocus\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        //The function makes DPI value decreased by 100 when DPI_ALL_Down(Button) is clicked.
        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // One slider step shows as 100 in the text box; DPI_min and DPI_Max are compared with
            // the slider value directly, in its own units.
            if (Slider_DPI_All_NEW.Value > DPI_min)
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value - 1;
        }

        //The function makes DPI value increased by 100 when DPI_ALL_UP(Button) is clicked.
        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            // Stops once the slider value reaches DPI_Max, so repeated clicks cannot pass it.
            if (Slider_DPI_All_NEW.Value < DPI_Max)
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value + 1;
        }

        //The function means that if mouse over, displays the hint text associated with Tag.
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The button's Tag picks which hint is shown; a tag other than the three listed shows
            // nothing.
            var view = sender as Button;

            if (view.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = System.Windows.Visibility.Visible;
            }
            else if (view.Tag.Equals("Power"))
            {
                // The Power hint has one version per connection type; a MouseType other than these
                // two shows neither.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse)
                {
                    Power_Hint_W.Visibility = System.Windows.Visibility.Visible;
                }
                else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                {
                    Power_Hint_WD.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (view.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = System.Windows.Visibility.Visible;
            }
        }

        //The function means that hides the hint text when not mouse over.
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving a Power button hides both power hints, whichever of them was shown.
            var view = sender as Button;
            if (view.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (view.Tag.Equals("Power"))
            {
                Power_Hint_W.Visibility = System.Windows.Visibility.Collapsed;
                Power_Hint_WD.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (view.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks VisualTreeHelper.GetParent upward from child, skipping ancestors of other types.
        /// It returns the nearest ancestor of type T, or null when the root is reached without one
        /// or GetParent throws.
        /// </summary>
        private static T FindParent<T>(System.Windows.DependencyObject child) where T : System.Windows.DependencyObject
        {
            try
            {
                // The search starts at the parent, so child itself is never returned even when it
                // is a T.
                System.Windows.DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);
                while (parentObject != null && !(parentObject is T))
                    parentObject = System.Windows.Media.VisualTreeHelper.GetParent(parentObject);
                return parentObject as T;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }

        /// <summary>
        /// Hands the wheel over to the enclosing ScrollViewer once the inner one can move no
        /// further in the wheel's direction.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // 리스트의 끝에 다다른 경우 부모 스크롤뷰어를 대신 스크롤한다
                System.Windows.Controls.ScrollViewer sacasac = sender as System.Windows.Controls.ScrollViewer;
                if (sacasac != null)
                {
                    // VerticalOffset runs from 0 to ScrollableHeight, so comparing against these
                    // two bounds tells whether the inner viewer is at either end.
                    var scroll = sacasac.VerticalOffset;		// 0~
                    var scrollMax = sacasac.ScrollableHeight;
                    bool isScrolingUp = e.Delta < 0;
                    bool isScrolingDown = e.Delta > 0;
                    // 리스트가 아직 스크롤 가능한 경우에는 리스트 자체가 스크롤하도록 한다
                    if ((isScrolingUp && scroll < scrollMax) || (isScrolingDown && scroll > 0))
                        return;

                    // 리스트의 끝에 다다른 경우 부모 스크롤뷰어를 스크롤한다
                    System.Windows.Controls.ScrollViewer parentS = FindParent<System.Windows.Controls.ScrollViewer>(sacasac);
                    // FindParent returns null when there is no outer ScrollViewer, and then the
                    // wheel does nothing more.
                    if (parentS != null)
                    {
                        // Delta is an int, so the division truncates: a notch of 120 moves the
                        // parent 40 units toward the top, and -120 moves it 40 units toward the
                        // bottom.
                        parentS.ScrollToVerticalOffset(parentS.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and the wheel event is otherwise left alone.
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }
    }
}
