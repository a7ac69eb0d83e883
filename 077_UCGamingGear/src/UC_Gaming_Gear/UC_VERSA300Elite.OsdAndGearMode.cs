/*
 * Lets the user set up a low-battery on-screen alert and choose a gear mode for the VERSA 300
 * Elite mouse, then sends those settings to the device. The alert settings are read from the UI,
 * kept within limits, and sent as a text command through C_Client. A reset sends the default
 * values and then switches the alert off. The three time boxes keep their Showtime fields within 5
 * to 60 and draw their own caret. The mode buttons and the slider keep exactly one mode selected
 * and store it in GearMode_Temp, and the Apply buttons push the stored settings to the device on
 * worker threads.
 */
using CS_CommonAPI;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using RawInput_dll;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        #region Save/Reset OSD Message
        /// <summary>
        /// Collects the alert settings from the UI and sends them as one command. The command is
        /// CMD_SetLowbatteryTemp followed by UTF-8 text. When the alert is on, the text carries the
        /// profile, three times and an opacity. When it is off, it carries only the on/off flag and
        /// the profile.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // Every control read goes through Dispatcher.Invoke, so this method can run off the UI
            // thread. Invoke blocks until the read has finished, so each value is set before the
            // code below uses it.
            Dispatcher.Invoke(new Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            }));

            string profile = "";
            // The profile is sent 1-based: a selected index of 0 is sent as "1".
            Dispatcher.Invoke(new Action(() =>
            {
                profile = (ProfileModule.GetSelectedIndex() + 1).ToString();
            }));
            double Opacity_Slider = 0;

            Dispatcher.Invoke(new Action(() =>
            {
                Opacity_Slider = Convert.ToDouble(Slider_OSD_Opacity.Value);
            }));

            // Each slider step is scaled to the range 0 to 255, for example 20 becomes 51 and 60
            // becomes 153. Any other slider value leaves Transparent at whatever it held before.
            if (Opacity_Slider == 20)
            {
                Transparent = 51;
            }
            else if (Opacity_Slider == 40)
            {
                Transparent = 102;
            }
            else if (Opacity_Slider == 60)
            {
                Transparent = 153;
            }
            else if (Opacity_Slider == 80)
            {
                Transparent = 204;
            }
            else if (Opacity_Slider == 100)
            {
                Transparent = 255;
            }

            Dispatcher.Invoke(new Action(() =>
            {
                // Each box is clamped to the range 5 to 60, and the clamped value is written back
                // into the box so the UI shows what is sent. For example, "3" becomes 5 and "75"
                // becomes 60.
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
            }));
            // bool.ToString gives "True" or "False", so a full payload reads, for example,
            // "0x9E22,True,2,30,25,20,255" for profile 2 with times 30/25/20 and the slider at
            // 100.
            if (OSDOnOff == true)
            {
                byte[] packetData_curMode = Encoding.UTF8.GetBytes("0x9E22," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());
                // The packet is built by copying the command prefix first and then the text bytes
                // right after it. The loop index picks the source: positions below the prefix
                // length come from the prefix, and the rest come from the text shifted back by
                // that length.
                byte[] packet_curMode = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + packetData_curMode.Length];

                for (int i = 0; i < packet_curMode.Length; i++)
                {
                    packet_curMode[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : packetData_curMode[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, packet_curMode);
            }
            else
            {
                // When the alert is off, only the flag and the profile are sent. The stored times
                // and opacity are not part of this message.
                byte[] packetData_curMode = Encoding.UTF8.GetBytes("0x9E22," + OSDOnOff.ToString() + "," + profile);
                byte[] packet_curMode = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + packetData_curMode.Length];

                for (int i = 0; i < packet_curMode.Length; i++)
                {
                    packet_curMode[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : packetData_curMode[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, packet_curMode);
            }
        }

        /// <summary>
        /// Restores the defaults for the given profile. It first sends an enabled command with
        /// times 30, 25 and 20 and opacity 255, and then sends a disabled command for the same
        /// profile. So the device keeps the defaults, but the alert ends up off. Profilenumber is
        /// placed into the text as given, so the caller supplies the same 1-based number that
        /// SaveLowBatteryOSD sends.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] packetData_curMode = Encoding.UTF8.GetBytes("0x9E22,True," + Profilenumber.ToString() + ",30,25,20,255");
            byte[] packet_curMode = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + packetData_curMode.Length];

            for (int i = 0; i < packet_curMode.Length; i++)
            {
                packet_curMode[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : packetData_curMode[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, packet_curMode);

            packetData_curMode = Encoding.UTF8.GetBytes("0x9E22,False," + Profilenumber.ToString());
            packet_curMode = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + packetData_curMode.Length];

            for (int i = 0; i < packet_curMode.Length; i++)
            {
                packet_curMode[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : packetData_curMode[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, packet_curMode);
            // The UI is updated asynchronously after both packets have been sent, so the method
            // returns without waiting for the controls to change.
            Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is raised only when the slider is about to move from some value
                // other than 100.
                if (Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                // The checkbox is unchecked to match the final disabled command, and both settings
                // popups are closed with their buttons' Tag set back to "1".
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }
        #endregion

        #region 30秒 Caret
        /// <summary>
        /// Checks the typed value when the box loses focus. An empty box goes back to the last
        /// accepted Showtime_30. A number is clamped to 5 to 60. Text that Convert.ToInt16 cannot
        /// parse, or a number outside the Int16 range, throws, and the catch puts the last accepted
        /// value back.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Collapsed;
                // The empty check comes before the conversion, so an empty box keeps the previous
                // value instead of being treated as 5.
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else
                {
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
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            // The custom caret is shown only while the box has focus. LostFocus collapses it
            // again.
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret is moved on every selection change, so it follows typing, arrow keys and
            // clicks.
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Places Caret_30 on the canvas at the top-left corner of the character rectangle at the
        /// current caret index.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            // 獲取游標當前位置
            System.Windows.Point caretPosition = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;

            // GetRectFromCharacterIndex can return Rect.Empty, for example before layout has run,
            // and Rect.Empty has infinite coordinates. Each axis is skipped in that case, so the
            // caret keeps its last position.
            if (!double.IsInfinity(caretPosition.X))
                Canvas.SetLeft(Caret_30, caretPosition.X);

            if (!double.IsInfinity(caretPosition.Y))
                Canvas.SetTop(Caret_30, caretPosition.Y);
        }
        #endregion

        #region 20秒 Caret
        /// <summary>
        /// Same checking as for the 30-second box, using Showtime_20 as the fallback. An empty or
        /// unparsable entry goes back to the last accepted value, and a number is clamped to 5 to
        /// 60.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else
                {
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
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }
        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            // The caret is visible only while the box has focus.
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        /// <summary>
        /// Positions Caret_20 at the caret's character rectangle. An axis is left unchanged when
        /// the rectangle is empty and its coordinate is infinite.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            // 獲取游標當前位置
            System.Windows.Point caretPosition = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;

            if (!double.IsInfinity(caretPosition.X))
                Canvas.SetLeft(Caret_20, caretPosition.X);

            if (!double.IsInfinity(caretPosition.Y))
                Canvas.SetTop(Caret_20, caretPosition.Y);
        }
        #endregion

        #region 10秒 Caret
        /// <summary>
        /// Same checking as for the other boxes, using Showtime_10 as the fallback. An empty or
        /// unparsable entry goes back to the last accepted value, and a number is clamped to 5 to
        /// 60.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else
                {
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
            }
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
        }
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            // The caret is visible only while the box has focus.
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        /// <summary>
        /// Positions Caret_10 at the caret's character rectangle. An axis is left unchanged when
        /// the rectangle is empty and its coordinate is infinite.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            // 獲取游標當前位置
            System.Windows.Point caretPosition = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;

            if (!double.IsInfinity(caretPosition.X))
                Canvas.SetLeft(Caret_10, caretPosition.X);

            if (!double.IsInfinity(caretPosition.Y))
                Canvas.SetTop(Caret_10, caretPosition.Y);
        }
        #endregion

        #region Gear Mode 
        /// <summary>
        /// Shows the loading image and locks the popup, then runs ApplyGearMode on a worker thread.
        /// ApplyGearMode later unlocks the popup and sets ReadFeedbackData back to true, through
        /// the dispatcher, unless a newer apply aborted it.
        /// </summary>
        private void GearMode_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;
            // ReadFeedbackData stays false until the apply ends.
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_GearMode == null)
            {
                Thread_GearMode = new System.Threading.Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
            else
            {
                // Aborting the running apply raises ThreadAbortException in ApplyGearMode. Its
                // catch block skips the UI restore in that case and leaves it to the new thread.
                if (Thread_GearMode.IsAlive)
                    Thread_GearMode.Abort();
                Thread_GearMode = null;
                Thread_GearMode = new System.Threading.Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
        }

        /// <summary>
        /// Runs on Thread_GearMode. It commits the selected mode, sends it to the device, adjusts
        /// angle snap to fit the mode, saves, and syncs. UI updates go through the dispatcher
        /// because this code is not on the UI thread.
        /// </summary>
        private void ApplyGearMode()
        {
            try
            {
                // Only the dongle connection is checked before anything is sent. If the mouse is
                // disconnected, the main window switches to its error state with only the replug
                // button shown, and the method returns without applying anything.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                {
                    if (!DataCenter._MainWindow.Device_Mouse_VERSA300Elite.checkDeviceConnect())
                    {
                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                            DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Collapsed;
                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                        }));

                        return;
                    }
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply");
                // The mode chosen with the buttons lives in GearMode_Temp. It becomes the
                // profile's GearMode only here, and that value is then sent with SetGearMode_New
                // and reported to the SDK with the mode number appended, for example
                // "Mouse_GearMode_VERSA300ELITE_2".
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode_Temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetGearMode_New(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode);
                DataCenter._MainWindow.SendActionToSDK("Mouse_GearMode_VERSA300ELITE_" + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode.ToString());
                // Mode 3 does not allow angle snap. If the pending angle snap was on, it is
                // cleared and the sensor settings are sent again. The checkbox is then unchecked
                // and disabled.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode == 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox disable");
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp == 1)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp = 0;
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetSensor_New();
                    }

                    Dispatcher.InvokeAsync(new Action(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsChecked = false;
                        CheckBox_AngleSnap.IsEnabled = false;
                    }));
                }
                else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode != 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox enable");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetSensor_New();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPILevel();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPIValue();
                    Dispatcher.InvokeAsync(new Action(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp == 1)
                            CheckBox_AngleSnap.IsChecked = true;
                        else
                            CheckBox_AngleSnap.IsChecked = false;
                    }));
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting");
                // The settings are saved before the sync call. SetDeviceSync gets a code that
                // depends on the connection type, and any other mouse type skips the sync.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                        DataCenter._MainWindow.SetDeviceSync("87CF");
                        break;
                    case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                        DataCenter._MainWindow.SetDeviceSync("9E22");
                        break;
                }
                // The popup is unlocked and feedback reading resumes only after every device call
                // above has returned.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply Finish");
            }
            catch (Exception ex)
            {
                // On failure, unless a newer apply aborted this one, the loading image is hidden
                // and Canvas_PopContent and ReadFeedbackData are restored.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    }));
                }
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                    "\n\tFunction : " + "ApplyGearMode" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        #region Slider Gear Mode
        /// <summary>
        /// Keeps the buttons in step with the slider. The mapping is reversed: slider value 3
        /// selects Mode1, 2 selects Mode2, and 1 selects Mode3. Values that are not whole numbers
        /// fall through to default and change nothing.
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            switch (Slider_GearMode.Value)
            {
                case 3:
                    // The null checks stop the event from failing if the slider raises
                    // ValueChanged before the buttons exist.
                    if (UI_GearMode_Mode1_Button != null)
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
                default:
                    break;
            }
        }
        #endregion

        #region UI_Mode Change
        /// <summary>
        /// Hover highlight. The line under Mode1 takes the focus colour while the pointer is over
        /// the button.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // The highlight is removed on leave only when the button is unchecked, so the selected
            // mode keeps its focus colour.
            if (UI_GearMode_Mode1_Button.IsChecked == false)
            {
                UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        /// <summary>
        /// Hover highlight for Mode2, using the same focus colour as Mode1.
        /// </summary>
        private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // The selected Mode2 keeps its highlight when the pointer leaves.
            if (UI_GearMode_Mode2_Button.IsChecked == false)
            {
                UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        /// <summary>
        /// Hover highlight for Mode3, using the same focus colour as the others.
        /// </summary>
        private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // The selected Mode3 keeps its highlight when the pointer leaves.
            if (UI_GearMode_Mode3_Button.IsChecked == false)
            {
                UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            }
        }
        #endregion

        #region UI_Select Gear Mode
        /// <summary>
        /// Selecting Mode1 records GearMode_Temp = 1 only. Nothing is sent to the device until
        /// Apply runs ApplyGearMode.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
        {
            // Setting the slider fires Slider_GearMode_ValueChanged, which sets this same button
            // to checked. It is already checked, so Checked does not fire again.
            Slider_GearMode.Value = 3;

            // The checked button is disabled so that clicking it again cannot uncheck it.
            // Unchecking the other two runs their Unchecked handlers, which re-enable them, so
            // exactly one mode stays selected.
            UI_GearMode_Mode1_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;

            GearMode_Image_GearMode1.Visibility = Visibility.Visible;
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode1");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode_Temp = 1;
        }
        /// <summary>
        /// Selecting Mode2 records GearMode_Temp = 2 and sets the slider to 2. It follows the same
        /// steps as Mode1.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 2;

            // Disabling Mode2 and clearing the other two keeps the selection to one button.
            UI_GearMode_Mode2_Button.IsEnabled = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;

            GearMode_Image_GearMode2.Visibility = Visibility.Visible;
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode2");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode_Temp = 2;
        }
        /// <summary>
        /// Selecting Mode3 records GearMode_Temp = 3 but sets the slider to 1, because the slider
        /// order is the reverse of the mode numbers.
        /// </summary>
        private void UI_GearMode_Mode3_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 1;

            // Disabling Mode3 and clearing the other two keeps the selection to one button.
            UI_GearMode_Mode3_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode1_Button.IsChecked = false;

            GearMode_Image_GearMode3.Visibility = Visibility.Visible;
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearIII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode3");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].GearMode_Temp = 3;
        }
        /// <summary>
        /// Undoes what Mode1_Button_Checked set. The button is re-enabled, its picture is hidden,
        /// and its texts go back to the regular colours. GearMode_Temp is left alone because the
        /// newly checked button sets it.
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
        /// <summary>
        /// Undoes what Mode2_Button_Checked set, in the same way as for Mode1.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode2_Button.IsEnabled = true;

            GearMode_Image_GearMode2.Visibility = Visibility.Collapsed;
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }
        /// <summary>
        /// Undoes what Mode3_Button_Checked set, in the same way as for Mode1.
        /// </summary>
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
        #endregion

        #region POWER
        /// <summary>
        /// Shows the loading image, locks the popup, and starts ApplyPower on Thread_Power. If an
        /// earlier power apply is still running, it is aborted first. Unlike the gear-mode apply,
        /// this method does not change ReadFeedbackData.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Power == null)
            {
                Thread_Power = new System.Threading.Thread(ApplyPower);
                Thread_Power.Start();
            }
            else
            {
                if (Thread_Power.IsAlive)
                    Thread_Power.Abort();
                Thread_Power = new System.Threading.Thread(ApplyPower);
                Thread_Power.Start();
            }

            // Each OSD popup is collapsed, and its button Tag set back to "1", only when its
            // Visibility equals this control's own Visibility.
            if (OSD_Alert_Message != null)
            {
                if (OSD_Alert_Message.Visibility == this.Visibility)
                {
                    OSD_Alert_Message.Visibility = System.Windows.Visibility.Collapsed;
                    Button_OSDAlertSetting.Tag = "1";
                }
            }


            if (OSDOpacity_Popup != null)
            {
                if (OSDOpacity_Popup.Visibility == this.Visibility)
                {
                    OSDOpacity_Popup.Visibility = System.Windows.Visibility.Collapsed;
                    Button_OSDOpacitySetting.Tag = "1";
                }
            }

        }
        #endregion
    }
}
