/*
 * Edits the power-saving timeouts and DPI settings of the VERSA3008K panel and sends them to the
 * device. The two combo boxes write pending LED-off and deep-sleep values into MouseData[Profile].
 * POWER_Apply_Click hands the work to ApplyPower on a worker thread, which checks the pair with
 * CheckSleepTime, commits and sends it, and saves the low-battery OSD setting. The DPI radio
 * buttons route through ChangeProfile, which sends the level from a Task. The slider and its text
 * box echo each other, and the shared bFeedback flag stops a programmatic change from echoing back
 * or reaching ChangeProfile.
 */
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms.VisualStyles;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA3008K : UserControl
    {
        /// <summary>
        /// Last accepted value of Timebox_10, kept in the range 5 to 60. It is static, so every
        /// instance of the control shares it. It is the fallback whenever the box is empty or
        /// cannot be parsed.
        /// </summary>
        public static int Showtime_10 = 5;
        /// <summary>
        /// Validates Timebox_10 when focus leaves it and clamps the value into 5..60. For example
        /// "3" becomes 5, "75" becomes 60, and "-2" becomes 5; each result is also stored in
        /// Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Collapsed;

                // An empty box only gets the previous value written back, and Showtime_10 is left
                // unchanged.
                if (String.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else if (Convert.ToInt16(Timebox_10.Text) < 5)
                {
                    Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (Convert.ToInt16(Timebox_10.Text) > 60)
                {
                    Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                }
            }
            catch
            {
                // Convert.ToInt16 throws on non-numeric text such as "abc" and on values outside
                // the Int16 range such as "70000", so those inputs also restore the last accepted
                // value.
                Timebox_10.Text = Showtime_10.ToString();
            }
        }

        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            // Shows the custom caret, which is collapsed again in Timebox_10_LostFocus.
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }


        /// <summary>
        /// Moves the custom caret element on its Canvas to the rectangle of the character at the
        /// caret index. A coordinate that comes back infinite, as in Rect.Empty, is skipped, so the
        /// caret keeps its last position instead of receiving a non-finite Canvas offset.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            var charRect = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex);
            var local = charRect.Location;
            if (!double.IsInfinity(local.X))
                Canvas.SetLeft(Caret_10, local.X);
            if (!double.IsInfinity(local.Y))
                Canvas.SetTop(Caret_10, local.Y);
        }

        /// <summary>
        /// Runs on the UI thread. It closes the OSD alert and opacity popups if they exist and sets
        /// their buttons' Tag to "1". It then shows the loading image and disables
        /// Canvas_PopContent before starting ApplyPower, which re-enables them when it finishes.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                if (Button_OSDAlertSetting != null)
                    Button_OSDAlertSetting.Tag = "1";
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                if (Button_OSDOpacitySetting != null)
                    Button_OSDOpacitySetting.Tag = "1";
            }

            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;

            // Only one apply thread is kept. If a previous one is still running, it is aborted and
            // replaced, so a repeated click restarts the work with the current values.
            if (Thread_Power == null)
            {
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
            else
            {
                if (Thread_Power.IsAlive) Thread_Power.Abort();
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }

        }

        /// <summary>
        /// Runs on Thread_Power, not the UI thread, so every access to controls goes through
        /// Dispatcher.Invoke. The sleep-time part is skipped when CheckSleepTime rejects the pair,
        /// but the low-battery OSD setting is saved either way.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                if (CheckSleepTime())
                {
                    // Reads the pending values that the two combo-box SelectionChanged handlers
                    // stored as SelectedIndex + 1.
                    byte LEDOffTime = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime_Temp;
                    byte DeepSleepTime = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime_Temp;
                    // Out-of-range pending values are replaced with defaults before they are sent:
                    // LED-off must be 1..16 (default 2) and deep sleep 1..48 (default 10). For
                    // example, a combo box with no selection stores 0 (-1 + 1), which is reset
                    // here.
                    if (LEDOffTime < 1 || LEDOffTime > 16) DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime_Temp = 2;
                    if (DeepSleepTime < 1 || DeepSleepTime > 48) DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime_Temp = 10;

                    // The pending values are copied into the committed LEDOffTime and
                    // DeepSleepTime fields first, because SetLEDSleepMode below is given the
                    // committed fields and not the pending ones.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime_Temp;
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime_Temp;
                    Thread.Sleep(1000);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime, DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime);
                    DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                SaveLowBatteryOSD();
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                Thread.Sleep(1000);

                // The loading image and Canvas_PopContent are restored on the UI thread only after
                // the one-second pause. On an exception they are restored at once, unless a newer
                // apply aborted this one.
                Dispatcher.Invoke(() =>
               {
                   DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                   Canvas_PopContent.IsEnabled = true;
               });
            }
            catch (Exception ex)
            {
                // A ThreadAbortException means POWER_Apply_Click has already started a newer
                // thread that owns the loading image and canvas state, so this thread does not
                // restore them. Every exception, an abort included, is still written to the error
                // log.
                if (!(ex is ThreadAbortException))
                {
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    });
                }
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" + "\n\tFunction : ApplyPower" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Returns false when the LED-off selection is later in its list than the deep-sleep
        /// selection. The combo-box indexes are read on the UI thread because this runs on the
        /// apply thread. The comparison is by index, not by minutes; for example, LED-off index 5
        /// with deep-sleep index 3 is rejected.
        /// </summary>
        private bool CheckSleepTime()
        {
            int LEDOffTime = 0;
            int DeepSleepTime = 0;
            Dispatcher.Invoke(() =>
            {
                LEDOffTime = ComboBox_LEDOffTime.SelectedIndex;
                DeepSleepTime = ComboBox_DeepSleepTime.SelectedIndex;
            });
            if (LEDOffTime > DeepSleepTime)
            {
                // On rejection it hides the loading image, shows the localized notice in the main
                // window's message grid, and raises the deep-sleep selection to match the LED-off
                // one. That assignment fires ComboBox_DeepSleepTime_SelectionChanged, so
                // DeepSleepTime_Temp is updated to the same index + 1.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    radioButton_Checked.IsChecked = true;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_NoticeSleepTime") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    ComboBox_DeepSleepTime.SelectedIndex = ComboBox_LEDOffTime.SelectedIndex;
                });

                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the active DPI level of the current profile to index (1 to 5 from the radio
        /// buttons). It does nothing while bFeedback is set or during the first load, so that
        /// checking a radio button from code does not send a command to the device.
        /// </summary>
        private void ChangeProfile(int index)
        {
            if (bFeedback)
            {
                return;
            }
            if (firstload)
            {
                return;
            }
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
            {
                // For the dongle connection only, battery and firmware information is queried
                // before the level is changed.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index.ToString());
            // Both the pending and current level fields get the new value. DPILevel is committed
            // from DPILevel_temp further down, after the UI has been reloaded.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur = (byte)index;

            // bClickingDPIRadioButton stays true from here until 800 ms after SetDPILevel returns
            // on the background task. It is then cleared on the UI thread at Render priority, so
            // it covers the window in which the device is being updated.
            bClickingDPIRadioButton = true;
            Task.Run(() =>
            {
                // The task reads DPILevel_cur when it runs, not when it is queued, so it sends
                // whatever value is stored at that moment.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetDPILevel(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur);

                Thread.Sleep(800);
                this.Dispatcher.BeginInvoke(new Action(() => { bClickingDPIRadioButton = false; }), DispatcherPriority.Render);

            });
            UILoadDataFromProfile_DPI();
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp;

            // Passes a sync code that depends on the connection type; mouse types other than these
            // two skip the sync call.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA3008K_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("8BA3");
                    break;
                case MainWindow.EnumMouseType.VERSA3008K_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("E77E");
                    break;
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
        }

        /// <summary>
        /// Each DPI button sits between connector lines (DPI_Line_12 joins buttons 1 and 2, and so
        /// on). A line is hidden while either of its two neighbours is checked or hovered. Checking
        /// a button also applies its level through ChangeProfile.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(1);
        }

        /// <summary>
        /// Restores the normal background and shows a connector line again only when the neighbour
        /// on its other end is not checked either. For example, unchecking 1 while 2 is checked
        /// keeps DPI_Line_12 hidden.
        /// </summary>
        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;

            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }

        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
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
            DPI_3_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(3);
        }

        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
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
            DPI_4_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(4);
        }

        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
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
            DPI_5_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(5);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Hover gives the same look as a checked button, hiding both adjacent lines, but changes
        /// neither the checked state nor the device level.
        /// </summary>
        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_5_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_45.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press") as System.Windows.Media.SolidColorBrush;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Leaving a checked button changes nothing. For an unchecked one, a connector reappears
        /// only if the neighbour it joins is neither checked nor under the mouse, so moving
        /// straight onto the next button keeps the line hidden.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
                if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_5.IsChecked == false && !RadioButton_DPI_5.IsMouseOver)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor") as System.Windows.Media.SolidColorBrush;
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The slider works in hundreds of DPI, so a value of 16 is shown as "1600". This is
        /// skipped while bFeedback is set, so that the text editors below can set the slider
        /// without their own text being overwritten. The null check covers the text box not
        /// existing yet.
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bFeedback)
            {
                return;
            }

            if (DPI_All_SliderValue != null)
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Enter commits the typed DPI, and marking the key handled stops further Return
        /// processing. Text that does not parse falls back to the slider value × 100, and parsed
        /// values are clamped to 100..26000; for example "30000" becomes 26000 and "50" becomes
        /// 100.
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                e.Handled = true;

                int DPIvalue;
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPIvalue = (int)(Slider_DPI_All_NEW.Value * 100);
                }
                else
                {
                    if (!int.TryParse(DPI_All_SliderValue.Text, out DPIvalue))
                    {
                        DPIvalue = (int)(Slider_DPI_All_NEW.Value * 100);
                    }
                    if (DPIvalue > 26000)
                    {
                        DPIvalue = 26000;
                    }
                    if (DPIvalue < 100)
                    {
                        DPIvalue = 100;
                    }
                }
                // bFeedback suppresses the slider's ValueChanged echo while both controls are set.
                // (DPIvalue)/100 is integer division, so "1650" sets the slider to 16 while the
                // text keeps 1650.
                bFeedback = true;
                Slider_DPI_All_NEW.Value = (DPIvalue) / 100;
                DPI_All_SliderValue.Text = DPIvalue.ToString();
                bFeedback = false;

            }
        }

        /// <summary>
        /// Rejects any typed input that contains a non-digit, so signs, separators and spaces
        /// cannot be entered into the DPI box.
        /// </summary>
        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }


        /// <summary>
        /// Same caret placement as MoveCustomCaret_10, applied to the DPI text box and Caret_DPI.
        /// </summary>
        private void MoveCustomCaret_DPI()
        {
            var charRect = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex);
            var local = charRect.Location;
            if (!double.IsInfinity(local.X))
                Canvas.SetLeft(Caret_DPI, local.X);
            if (!double.IsInfinity(local.Y))
                Canvas.SetTop(Caret_DPI, local.Y);
        }
        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies the same parse, fallback and clamp rules as the Enter key when the DPI box loses
        /// focus, and hides its custom caret.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_DPI.Visibility = Visibility.Collapsed;
                int DPIvalue;
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPIvalue = (int)(Slider_DPI_All_NEW.Value * 100);
                }
                else
                {
                    if (!int.TryParse(DPI_All_SliderValue.Text, out DPIvalue))
                    {
                        DPIvalue = (int)(Slider_DPI_All_NEW.Value * 100);
                    }
                    if (DPIvalue > 26000)
                    {
                        DPIvalue = 26000;
                    }
                    if (DPIvalue < 100)
                    {
                        DPIvalue = 100;
                    }
                }
                bFeedback = true;
                Slider_DPI_All_NEW.Value = (DPIvalue) / 100;
                DPI_All_SliderValue.Text = DPIvalue.ToString();
                bFeedback = false;
            }
            catch (Exception ex)
            {
                // bFeedback is cleared on failure as well. If it stayed true, every later slider
                // change and DPI radio change would be ignored.
                bFeedback = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" + "\n\tFunction : DPI_All_SliderValue_LostFocus" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Moves the slider one unit, which is 100 DPI in the text box, while staying within
        /// DPI_min and DPI_Max. The text then updates through Slider_DPI_All_NEW_ValueChanged.
        /// </summary>
        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value - 1;
            }

        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_Max)
            {
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value + 1;
            }

        }


        /// <summary>
        /// Shows the hint chosen by the button's Tag, either "Sensor" or "Power". For "Power" only
        /// Power_Hint_WD is shown here, while MouseLeave hides both Power_Hint_W and Power_Hint_WD.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            var item = sender as Button;
            if (item.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
            else if (item.Tag.Equals("Power"))
            {
                Power_Hint_WD.Visibility = Visibility.Visible;
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            var item = sender as Button;
            if (item.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Collapsed;
            }
            else if (item.Tag.Equals("Power"))
            {
                Power_Hint_W.Visibility = Visibility.Collapsed;
                Power_Hint_WD.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the parent of child to the first ancestor of type T, so
        /// child itself is never returned. It returns null when no such ancestor exists, and on an
        /// exception it logs and returns default(T).
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                //get parent item
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }
                return parentObject as T;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return default(T);
            }
        }

        /// <summary>
        /// Passes wheel scrolling to the outer ScrollViewer once the inner one is at its edge.
        /// While the inner viewer can still move in the wheel's direction, it returns and leaves
        /// the event alone.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var item = sender as ScrollViewer;
                if (item != null)
                {
                    var height = item.VerticalOffset;
                    var scrollableHeight = item.ScrollableHeight;
                    var goingDown = e.Delta < 0;
                    var goingUp = e.Delta > 0;

                    if ((goingDown && (height < scrollableHeight)) ||
                         (goingUp && (height > 0)))
                    {
                        return;
                    }

                    // At the edge, the nearest ancestor ScrollViewer is scrolled by a third of the
                    // wheel delta; for example, a delta of -120 at the bottom moves the outer
                    // offset down by 40.
                    var control = FindParent<ScrollViewer>(item);
                    if (control != null)
                        control.ScrollToVerticalOffset(control.VerticalOffset - (e.Delta / 3));
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }

        /// <summary>
        /// Stores the selection as a pending LED-off time of SelectedIndex + 1, so the first item
        /// is 1. Nothing is sent to the device until Apply runs ApplyPower, which also range-checks
        /// the value.
        /// </summary>
        private void ComboBox_LEDOffTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox this_ComboBox = sender as System.Windows.Controls.ComboBox;
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].LEDOffTime_Temp = Convert.ToByte(this_ComboBox.SelectedIndex + 1);
        }

        /// <summary>
        /// Same mapping for deep sleep: SelectedIndex + 1 becomes the pending value, which
        /// ApplyPower checks against 1..48 and against the LED-off selection.
        /// </summary>
        private void ComboBox_DeepSleepTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox this_ComboBox = sender as System.Windows.Controls.ComboBox;
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DeepSleepTime_Temp = Convert.ToByte(this_ComboBox.SelectedIndex + 1);
        }
    }

}
