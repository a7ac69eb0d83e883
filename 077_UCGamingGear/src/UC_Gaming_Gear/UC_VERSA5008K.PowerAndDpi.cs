/*
 * Handles the power-saving, low-battery on-screen alert and DPI-level parts of the VERSA5008K
 * control. The Apply button hides the alert and opacity popups, shows the main window's loading
 * image, disables Canvas_PopContent, and starts ApplyPower on a new thread. ApplyPower checks the
 * two sleep-time combo boxes through the dispatcher, clamps the current profile's sleep values and
 * sends them to the device, saves the alert settings, and then restores the UI. The DPI radio
 * buttons pass their level (1 to 5) to ChangeProfile, which writes it into the current profile's
 * MouseData, sends it from a Task and then requests a device sync. The three alert-time boxes and
 * the DPI text box share one pattern: a custom caret shown on focus and moved on selection change,
 * and on lost focus the text is clamped to a range and written back.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CS_CommonAPI;
using UC_Gaming_Gear;
namespace UC_Gaming_Gear
{
    /// <summary>UC_VERSA5008K.xaml 的互動邏輯</summary>
    public partial class UC_VERSA5008K : UserControl
    {
        /// <summary>
        /// Sends two commands that each start with the bytes of DataCenter.CMD_SetLowbatteryTemp
        /// and end with UTF-8 text: the first uses True with the values 30,25,20,255, and the
        /// second uses False with only the profile number. It then resets the matching controls
        /// through InvokeAsync, so the UI changes run on the dispatcher whichever thread calls
        /// this. For Profilenumber 2, the first text is "0xE77E_500,True,2,30,25,20,255". That text
        /// is 30 ASCII characters, so the command is the prefix length plus 30 bytes.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            string _Content = string.Empty;
            byte[] __Content;
            byte[] __CombiineContent;

            //Set OSD to default values
            _Content = "0xE77E_500,True," + Profilenumber + ",30,25,20,255";
            __Content = Encoding.UTF8.GetBytes(_Content);
            __CombiineContent = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + __Content.Length];
            for (int index = 0; index < __CombiineContent.Length; index++)
            {
                // Index positions below the prefix length copy prefix bytes, and later positions
                // copy text bytes shifted back by that length. With a 4-byte prefix, position 4
                // takes __Content[0].
                __CombiineContent[index] = (index < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[index] : __Content[index - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, __CombiineContent);

            //Set OSD to default, Do Not Show
            _Content = "0xE77E_500,False," + Profilenumber;
            __Content = Encoding.UTF8.GetBytes(_Content);
            __CombiineContent = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + __Content.Length];
            for (int index = 0; index < __CombiineContent.Length; index++)
            {
                __CombiineContent[index] = (index < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[index] : __Content[index - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, __CombiineContent);

            this.Dispatcher.InvokeAsync(() =>
            {
                // These values match the 30, 25 and 20 sent in the first command, so the boxes
                // show what the device was just given.
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is raised only when the opacity really changes, so the check must
                // come before the slider is set to 100.
                if (Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                // Tag "1" is the same marker POWER_Apply_Click sets when it closes these popups.
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            });
        }

        #region Low Battery Timebox
        /// <summary>
        /// Commits the box to Showtime_30, clamped to 5..60. An empty box reverts to the last
        /// committed Showtime_30. For example, "3" becomes 5 and "75" becomes 60. Text that
        /// Convert.ToInt16 cannot parse, or that is outside the Int16 range such as "99999", throws
        /// into the catch, which also reverts to Showtime_30.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                    return;
                }

                if (Convert.ToInt16(Timebox_30.Text) < 5)
                {
                    Timebox_30.Text = "5";
                    Showtime_30 = 5;
                }
                else if (Convert.ToInt16(Timebox_30.Text) > 60)
                {
                    Timebox_30.Text = "60";
                    Showtime_30 = 60;
                }
                else
                {
                    Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                }
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        /// <summary>
        /// The custom caret is visible only while the box has focus; the LostFocus handler
        /// collapses it again.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Moves the Canvas-hosted caret to the top-left of the character rectangle at the caret
        /// index. GetRectFromCharacterIndex can return Rect.Empty, whose coordinates are infinite,
        /// for example before layout. The checks then leave the caret at its previous position
        /// instead of placing it at infinity.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            Point rect = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;

            if (!double.IsInfinity(rect.X))
            {
                Canvas.SetLeft(Caret_30, rect.X);
            }
            if (!double.IsInfinity(rect.Y))
            {
                Canvas.SetTop(Caret_30, rect.Y);
            }
        }

        /// <summary>
        /// Same clamp-and-revert rules as Timebox_30, applied to Timebox_20 and its committed value
        /// Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                    return;
                }

                if (Convert.ToInt16(Timebox_20.Text) < 5)
                {
                    Timebox_20.Text = "5";
                    Showtime_20 = 5;
                }
                else if (Convert.ToInt16(Timebox_20.Text) > 60)
                {
                    Timebox_20.Text = "60";
                    Showtime_20 = 60;
                }
                else
                {
                    Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }

        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        private void MoveCustomCaret_20()
        {
            Point rect = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;

            if (!double.IsInfinity(rect.X))
            {
                Canvas.SetLeft(Caret_20, rect.X);
            }
            if (!double.IsInfinity(rect.Y))
            {
                Canvas.SetTop(Caret_20, rect.Y);
            }
        }

        /// <summary>
        /// Same clamp-and-revert rules as Timebox_30, applied to Timebox_10 and its committed value
        /// Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                    return;
                }

                if (Convert.ToInt16(Timebox_10.Text) < 5)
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
                Timebox_10.Text = Showtime_10.ToString();
            }
        }

        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        private void MoveCustomCaret_10()
        {
            Point rect = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;

            if (!double.IsInfinity(rect.X))
            {
                Canvas.SetLeft(Caret_10, rect.X);
            }
            if (!double.IsInfinity(rect.Y))
            {
                Canvas.SetTop(Caret_10, rect.Y);
            }
        }
        #endregion

        #region Button & Timer
        /// <summary>
        /// Closes both settings popups, keeping the values already chosen in them, and then runs
        /// ApplyPower on a background thread so the device calls and their one-second waits do not
        /// block the UI.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            //當亮度設定視窗為打開時, 記住目前設定, 就關閉視窗
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                if (Button_OSDAlertSetting != null)
                {
                    Button_OSDAlertSetting.Tag = "1";
                }
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                if (Button_OSDOpacitySetting != null)
                {
                    Button_OSDOpacitySetting.Tag = "1";
                }
            }
            // The loading image and the disabled canvas stay in place until ApplyPower restores
            // them through the dispatcher, either after it finishes or in its catch.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Power == null)
            {   // create thread
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
            else
            {   // use created thread
                // An apply still running from an earlier click is aborted before the new one
                // starts. The aborted thread then receives a ThreadAbortException, which
                // ApplyPower's catch recognises so that it does not re-enable the UI in place of
                // the newer run.
                if (Thread_Power.IsAlive)
                {
                    Thread_Power.Abort();
                }
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
        }

        /// <summary>
        /// Runs on the thread started by POWER_Apply_Click. It reads the UI only through the
        /// dispatcher. It writes the sleep values only when CheckSleepTime passes, but it saves the
        /// low-battery alert settings in either case.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                if (CheckSleepTime())
                {
                    // Each value is read from the _Temp fields of the MouseData entry selected by
                    // the current Profile, and that same entry is written back below.
                    byte TmpLEDOffTime = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime_Temp;
                    byte TmpDeepSleepTime = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime_Temp;
                    // Out-of-range values fall back to defaults: an LED-off value outside 1..16
                    // becomes 2, and a deep-sleep value outside 1..48 becomes 10. For example,
                    // LED-off 0 becomes 2 and deep-sleep 50 becomes 10. Both fields are bytes, so
                    // negative values cannot occur.
                    if (TmpLEDOffTime < 1 || TmpLEDOffTime > 16)
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime_Temp = 2;
                    if (TmpDeepSleepTime < 1 || TmpDeepSleepTime > 48)
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime_Temp = 10;
                    // Commits the checked _Temp values into the live fields, which are the ones
                    // passed to SetLEDSleepMode.
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime_Temp;
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime_Temp;
                    Thread.Sleep(1000);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime, DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime);
                    DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                SaveLowBatteryOSD();
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                Thread.Sleep(1000);
                // Invoke is synchronous, so this thread waits until the UI thread has hidden the
                // loading image and re-enabled the canvas.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Canvas_PopContent.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
                // On failure the loading image is hidden and Canvas_PopContent re-enabled, unless
                // a newer apply aborted this one.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    });
                }
                // The error is logged for every exception, including an abort by a newer apply.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : " + "ApplyPower" + "\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Called from the ApplyPower thread, so the selected indexes are read with a synchronous
        /// Invoke before they are compared. The check compares the combo box positions, not the
        /// time values, and passes when the LED-off index is less than or equal to the deep-sleep
        /// index. For example, LED-off index 3 with deep-sleep index 1 fails: the notice is shown,
        /// deep-sleep is moved to index 3, and false is returned. The canvas stays disabled until
        /// ApplyPower finishes the save.
        /// </summary>
        private bool CheckSleepTime()
        {
            int LEDOffTime = 0;
            int DeepSleepTime = 0;
            this.Dispatcher.Invoke(() =>
            {
                LEDOffTime = ComboBox_LEDOffTime.SelectedIndex;
                DeepSleepTime = ComboBox_DeepSleepTime.SelectedIndex;
            });

            if (LEDOffTime > DeepSleepTime)
            {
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
            else
            {
                return true;
            }
        }
        #endregion

        #region DPI Setting
        /// <summary>
        /// Sets the current profile's DPI level to index. If any of bFeedback, firstload or
        /// bSyncingDPIFromFW is set, it does nothing, so radio buttons checked while those flags
        /// are up send nothing to the device.
        /// </summary>
        private void ChangeProfile(int index)
        {
            if (bFeedback || firstload || bSyncingDPIFromFW)
                return;

            // Only the dongle connection calls GetBatteryandFWVersion before the DPI change.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index);
            // DPILevel_temp and DPILevel_cur get the same value. _cur is what the Task sends.
            // _temp is later copied into DPILevel once the UI has been refreshed.
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur = (byte)index;

            // bClickingDPIRadioButton stays true from here until the device write has returned,
            // 200 ms have passed, and a Render-priority dispatcher callback has cleared it.
            bClickingDPIRadioButton = true;
            Task.Run(() =>
            {
                // The profile and DPILevel_cur are read when the Task runs, not when it is queued,
                // so a profile change made in between sends the newer profile's level.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetDPILevel(DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur);
                Thread.Sleep(200);

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    bClickingDPIRadioButton = false;
                }), System.Windows.Threading.DispatcherPriority.Render);
            });


            //UI change
            UILoadDataFromProfile_DPI();


            // DPILevel is taken from DPILevel_temp after UILoadDataFromProfile_DPI has run, not
            // directly from index.
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp;
            // The sync code depends on the connection type: "877D" for the wired mouse and "E77E"
            // for the dongle. Any other type skips the sync.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA5008K_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("877D");
                    break;
                case MainWindow.EnumMouseType.VERSA5008K_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("E77E");
                    break;
                default:
                    break;
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
        }

        #region Button Checked / Unchecked
        #region Button 1
        /// <summary>
        /// Each Checked handler highlights its button, hides the connector lines to its neighbours,
        /// and calls ChangeProfile with its 1-based level. A line DPI_Line_ab sits between buttons
        /// a and b.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");

            DPI_Line_12.Visibility = Visibility.Hidden;

            ChangeProfile(1);
        }

        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Button 2
        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");

            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;

            ChangeProfile(2);
        }

        /// <summary>
        /// A middle button checks each neighbour separately. For example, unchecking 2 while 3 is
        /// checked shows DPI_Line_12 but leaves DPI_Line_23 hidden.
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
        #endregion

        #region Button 3
        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");

            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;

            ChangeProfile(3);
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
        #endregion

        #region Button 4
        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");

            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;

            ChangeProfile(4);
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
        #endregion

        #region Button 5
        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");

            DPI_Line_45.Visibility = Visibility.Hidden;

            ChangeProfile(5);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        #endregion
        #endregion

        #region Button Enter / Leave
        #region Button 1
        /// <summary>
        /// Hovering applies the same styling as checking but does not call ChangeProfile, so the
        /// device level does not change.
        /// </summary>
        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");

                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    // 1<-->2
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region Button 2
        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");

                if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
                {
                    // 2<-->1
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                {
                    // 2<-->3
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region Button 3
        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");

                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    // 3<-->2
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    // 3<-->4
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region Button 4
        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");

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
        #endregion

        #region Button 5
        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");

                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region "Slider DPI All"
        /// <summary>
        /// The slider holds DPI in units of 100, and the text box shows the full figure. A slider
        /// value of 32 is shown as "3200".
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null)
            {
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
        }
        #endregion

        #region DPI_All_SliderValue
        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Return is marked handled, and the text is then normalised the same way as on lost focus.
        /// Empty text takes the slider's value, and other text is clamped to 100..26000. Integer
        /// division by 100 then sets the slider, so "2550" gives 25, and the slider's ValueChanged,
        /// when the value changes, rewrites the text as "2500".
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                try
                {
                    //DPI lower bound is 100 & upper bound is 26000
                    if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                    {
                        DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                    }
                    else
                    {
                        // Each comparison parses the current text again, so the lower bound also
                        // sees any value the upper bound has just written.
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
                { DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : " + "DPI_All_SliderValue_PreviewKeyDown" + "\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n"); }
            }
        }

        /// <summary>
        /// Blocks any typed input that contains a character other than 0 to 9. "5" passes, while
        /// "-" or "a" is rejected, so only unsigned digits reach the box by typing.
        /// </summary>
        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Same caret positioning as the Timebox carets, including skipping an infinite coordinate
        /// from an empty rectangle.
        /// </summary>
        private void MoveCustomCaret_DPI()
        {
            Point rect = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;

            if (!double.IsInfinity(rect.X))
            {
                Canvas.SetLeft(Caret_DPI, rect.X);
            }
            if (!double.IsInfinity(rect.Y))
            {
                Canvas.SetTop(Caret_DPI, rect.Y);
            }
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
        /// Hides the caret, then applies the same empty-fallback, 100..26000 clamp and
        /// divide-by-100 step as the Return key.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_DPI.Visibility = Visibility.Collapsed;
                //DPI lower bound is 100 & upper bound is 26000
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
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
            { DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : " + "DPI_All_SliderValue_LostFocus" + "\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n"); }
        }
        #endregion

        #region Lighting - All Button
        /// <summary>
        /// Lowers the slider by one unit, which is 100 in the text box, only while it is above
        /// DPI_min. At DPI_min, nothing changes.
        /// </summary>
        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value -= 1;
            }
        }
        #endregion
    }
}
