/*
 * Pushes the VERSAPRO mouse's sensor and gear-mode settings to the device from worker threads, and
 * drives the low-battery OSD panel, whose settings go out as text packets through C_Client. The
 * apply methods copy UI choices into the current profile's MouseData entry, issue device set and
 * save calls, and report each choice with SendActionToSDK. They finish by hiding the loading
 * image, re-enabling Canvas_PopContent and setting ReadFeedbackData back to true. The three alert
 * time boxes keep their last accepted values in Showtime_10, Showtime_20 and Showtime_30, which
 * both the focus handlers and SaveLowBatteryOSD clamp to 5 through 60. Profilechange lets
 * ResetLowBatteryOSD move the opacity slider without a call to Show_New.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CS_CommonAPI;
using SharpDX.XInput;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO : UserControl
    {
        #region Apply Sensor the Setting
        /// <summary>
        /// Applies the sensor options of the current profile to the device and then reports them.
        /// It reads the controls through Dispatcher.Invoke, so it is meant to run off the UI
        /// thread. On an exception, unless a newer apply aborted this one, the loading image is
        /// hidden and the panel and ReadFeedbackData are restored.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint($"Sensor Apply");

                #region Get UI settings
                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");
                // Invoke blocks this worker until the UI thread has read every control, so the
                // temp fields are filled before any device command below reads them.
                this.Dispatcher.Invoke(() =>
                {
                    // The codes are 1 for on and 2 for off; a null IsChecked (indeterminate)
                    // matches neither branch and leaves AngleSnap_temp as it was.
                    if (CheckBox_AngleSnap.IsChecked == true)//On
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp = 1;
                    }
                    else if (CheckBox_AngleSnap.IsChecked == false)//Off
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp = 2;
                    }

                    // Same 1/2 coding as angle snap, with null again leaving MotionSync_Temp
                    // unchanged.
                    if (CheckBox_MotionSync.IsChecked == true)//On
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync_Temp = 1;
                    }
                    else if (CheckBox_MotionSync.IsChecked == false)//Off
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync_Temp = 2;
                    }

                    // Index 0 gives 1, and every other index, including -1 when nothing is
                    // selected, gives 2.
                    if (ComboBox_LiftSwitch.SelectedIndex == 0)//Low
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift_temp = 1;
                    }
                    else//High
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift_temp = 2;
                    }

                    // The list runs in the opposite order to the stored code: index 0 gives 3 - 0
                    // = 3 and index 3 gives 0, which the report switch below turns into the 1000
                    // and 125 SDK actions. An index of -1 would give 4, which no report case
                    // matches.
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PollingRate = (byte)(3 - ComboBox_PollingRateSwitch.SelectedIndex);//125 = 0 ; 250 = 1 ; 500 = 2 ; 1000 = 3
                    // Runs inside the same Invoke, so it executes on the UI thread before the DPI
                    // values are sent.
                    ModifyDpiIndex_temp();
                });
                DataCenter._MainWindow.ProgramLogMessagePrint($"Finish");
                #endregion

                #region Set Sensor
                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");
                // The set calls and Save below all run between EnableRemoteControl and
                // DisableRemoteControl.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Sensor");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetAngleSnap(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp, false);
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetLift(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift_temp, false);
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMotionsync(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync_Temp, false);
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                // Sends DPI slots 1 through 5; the loop stops when i reaches 6.
                for (byte i = 1; i < 6; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetDPIValue(i);
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");
                // PollingRate has no temp copy; it was overwritten on the UI thread above, so the
                // value sent here is also the one reported below.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PollingRate, false);
                DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DisableRemoteControl();

                // The committed AngleSnap, MotionSync and Lift fields take the temp values only
                // after Save has returned, so an exception in any device call leaves them at their
                // previous values.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp;
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync_Temp;
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift_temp;

                DataCenter._MainWindow.ProgramLogMessagePrint($"Finish");
                #endregion

                #region Report App command
                // Codes outside 0 to 3 match no case and send no polling-rate action.
                switch (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PollingRate)
                {
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSAPRO_1000");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSAPRO_500");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSAPRO_250");
                        break;
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSAPRO_125");
                        break;
                }

                // Lift was just copied from Lift_temp, so 1 reports Low and 2 reports High; any
                // other value sends nothing.
                switch (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift)
                {
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSAPRO_Low");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSAPRO_High");
                        break;
                }

                // Unlike the switches above, any value other than 1 reports Off here.
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp == 1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSAPRO_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSAPRO_Off");
                }

                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync_Temp == 1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSAPRO_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSAPRO_Off");
                }
                #endregion

                #region Mouse Ready
                // InvokeAsync queues the finish on the UI thread without waiting, so the final log
                // line below can be written before the panel is re-enabled. The DPI action uses
                // the text shown in DPI_All_SliderValue, e.g. "800" gives
                // "Mouse_DPI_VERSAPRO_800".
                this.Dispatcher.InvokeAsync(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_VERSAPRO_" + this.DPI_All_SliderValue.Text);
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    // Only the two wireless types get a sync call, each with its own string; any
                    // other mouse type skips it.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("B231");
                            break;
                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("1FC6");
                            break;
                    }
                });
                #endregion

                DataCenter._MainWindow.ProgramLogMessagePrint($"Sensor Apply Finish");
            }
            catch (Exception ex)
            {
                // The error below is logged for every exception, an abort included, and the UI
                // restore is only queued, not awaited.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    });
                }
                // The entry records the method name, inner exception, source and message.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n\n\t[ ERROR ]" +
                    "\n\tFunction : " + "ApplySensor" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        #region LowbatteryOSD clicked event
        /// <summary>
        /// Only the two wireless mouse types reveal the opacity and alert buttons; for other types
        /// checking the box leaves them as they are.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
            {
                // Each control is null-checked, so the handler does nothing for any of these
                // fields that is still unassigned.
                if (Textblock_OSDOpacitySetting != null)
                {
                    Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                }
                if (Button_OSDOpacitySetting != null)
                {
                    Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                }
                if (Textblock_OSDAlertSetting != null)
                {
                    Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                }
                if (Button_OSDAlertSetting != null)
                {
                    Button_OSDAlertSetting.Visibility = Visibility.Visible;
                }
            }
            
        }

        /// <summary>
        /// Unlike the Checked handler, this hides the controls for every mouse type and also closes
        /// the opacity popup and the alert message.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
                Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }
            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
            }
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Lets through Backspace, Left, Right, keypad digits and top-row digits, and marks every
        /// other key handled so it never reaches the box; for example Delete, letters and Shift+7
        /// are dropped.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var tb = sender as TextBox;
            if(e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
                return;
            }
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
                return;
            }
            if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                //if it's a dot, ignore it if it's already there (so you can't have two)
                if (tb.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    //let everything else through so normal typing is enabled
                    e.Handled = false;
                    return;
                }
            }
            //if it's not a number, ignore it; that means only numbers are allowed in this box
            e.Handled = true;
        }

        /// <summary>
        /// Tag holds the toggle state as a string: "1" means the message is hidden and the next
        /// click shows it, "2" the reverse. ResetLowBatteryOSD puts it back to "1".
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// Same "1"/"2" Tag toggle, here for the opacity popup.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Previews the chosen opacity through _osd, but only when _osd exists and _ListDevice is
        /// empty. Values below 20 are raised to 20 first.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Slider_OSD_Opacity.Value < 20)
            {
                Slider_OSD_Opacity.Value = 20;
            }
            if(_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                // Each step is the percentage times 2.55, for example 60 gives 153; a value
                // between steps, such as 50, leaves Transparent at whatever it held before.
                if (Slider_OSD_Opacity.Value == 20)
                {
                    Transparent = 51;
                }
                else if(Slider_OSD_Opacity.Value == 40)
                {
                    Transparent = 102;
                }
                else if (Slider_OSD_Opacity.Value == 60)
                {
                    Transparent = 153;
                }
                else if (Slider_OSD_Opacity.Value == 80)
                {
                    Transparent = 204;
                }
                else if (Slider_OSD_Opacity.Value == 100)
                {
                    Transparent = 255;
                }
                // ResetLowBatteryOSD sets Profilechange just before it moves the slider, so that
                // one change updates Transparent without calling Show_New.
                if (Profilechange == false)
                {
                    _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                }
            }
            // Cleared on every call, so the flag suppresses at most one preview.
            Profilechange = false;
        }

        /// <summary>
        /// Reads the OSD switch, the 1-based profile number, the opacity and the three alert times
        /// from the UI, then sends one packet to C_Client: the bytes of
        /// DataCenter.CMD_SetLowbatteryTemp followed by comma-separated UTF-8 text. Each control is
        /// read through its own blocking Invoke, so the locals are set before they are used.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            this.Dispatcher.Invoke(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            });

            string profile = "";
            this.Dispatcher.Invoke(() =>
            {
                profile = (ComboBox_Profile.SelectedIndex + 1).ToString();
            });

            double opacity = 0;
            this.Dispatcher.Invoke(() =>
            {
                opacity = Slider_OSD_Opacity.Value;
            });
            // Same mapping as the slider handler: 20 to 100 in steps of 20 give 51 to 255, and any
            // other value keeps the earlier Transparent.
            if (opacity == 20)
            {
                Transparent = 51;
            }
            else if (opacity == 40)
            {
                Transparent = 102;
            }
            else if (opacity == 60)
            {
                Transparent = 153;
            }
            else if (opacity == 80)
            {
                Transparent = 204;
            }
            else if (opacity == 100)
            {
                Transparent = 255;
            }

            this.Dispatcher.Invoke(() =>
            {
                // Each box is clamped to 5 through 60 and written back, e.g. "3" becomes 5 and
                // "90" becomes 60, and the matching Showtime field holds the value sent below.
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
            });
                // With OSD on, the text carries all seven fields, e.g. profile 1, times 30, 25 and
                // 20 and opacity 100 give "0x1FC6,True,1,30,25,20,255"; with OSD off it carries
                // only the first three, "0x1FC6,False,1". bool.ToString writes True or False with
                // a capital letter.
                if (OSDOnOff == true)
            {
                byte[] package = Encoding.UTF8.GetBytes("0x1FC6," +
                                                        OSDOnOff.ToString() + "," +
                                                        profile + "," +
                                                        Showtime_10.ToString() + "," +
                                                        Showtime_20.ToString() + "," +
                                                        Showtime_30.ToString() + "," +
                                                        Transparent.ToString());


                // sendCmd is the prefix followed by the package: with a 4-byte prefix and a
                // 26-byte package it would be 30 bytes long, and index 5 would take package[1].
                byte[] sendCmd = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + package.Length];
                for (int i = 0; i < sendCmd.Length; i++)
                {
                    sendCmd[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : package[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                C_Client.SendData(DataCenter.ComponentID, sendCmd);
            }
            else
            {
                byte[] package = Encoding.UTF8.GetBytes("0x1FC6," +
                                                        OSDOnOff.ToString() + "," +
                                                        profile);

                byte[] sendCmd = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + package.Length];
                for (int i = 0; i < sendCmd.Length; i++)
                {
                    sendCmd[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : package[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                C_Client.SendData(DataCenter.ComponentID, sendCmd);
            }
        }

        /// <summary>
        /// Sends the default settings as an on packet for Profilenumber (times 30, 25 and 20,
        /// opacity 255), then an off packet for the same profile, so the receiver gets the defaults
        /// first and the off state last. Profilenumber fills the same field that SaveLowBatteryOSD
        /// fills with the 1-based profile index.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {

            byte[] package = Encoding.UTF8.GetBytes("0x1FC6," +
                                                    "True," +
                                                    Profilenumber.ToString() + "," +
                                                    "30" + "," +
                                                    "25" + "," +
                                                    "20" + "," +
                                                    "255");

            byte[] sendCmd = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + package.Length];
            for (int i = 0; i < sendCmd.Length; i++)
            {
                sendCmd[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : package[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }

            C_Client.SendData(DataCenter.ComponentID, sendCmd);

            package = Encoding.UTF8.GetBytes("0x1FC6," +
                                            "False," +
                                            Profilenumber.ToString());

            sendCmd = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + package.Length];
            for (int i = 0; i < sendCmd.Length; i++)
            {
                sendCmd[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : package[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }

            C_Client.SendData(DataCenter.ComponentID, sendCmd);
            // Brings the UI in line with the defaults sent above; the Showtime fields are not
            // changed here.
            this.Dispatcher.InvokeAsync(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // A slider raises ValueChanged only when its value actually changes, so the flag
                // is set only then; setting it while the slider already sits at 100 would leave it
                // pending and swallow the next user preview.
                if(Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                // When the box was checked, unchecking it raises CheckBox_LowbatteryOSD_Unchecked,
                // which hides the OSD buttons; the Tags go back to "1" so the next button click
                // opens its panel.
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            });
        }
        #endregion

        #region 30s alert Timebox
        /// <summary>
        /// Hides the custom caret and validates the entry: empty text restores the last accepted
        /// Showtime_30, "3" becomes 5, "75" becomes 60, and anything in range is accepted.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (Convert.ToInt16(Timebox_30.Text) < 5)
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
                // Convert.ToInt16 throws on text it cannot parse or that exceeds 32767, such as
                // "99999", and the box then reverts to Showtime_30.
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            // Shows the box's custom caret, which MoveCustomCaret_30 positions on each selection
            // change.
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Places Caret_30 at the caret's character rectangle; when no rectangle can be determined
        /// it is Rect.Empty, whose coordinates are infinite, and the position is then left
        /// unchanged.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            var r = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!double.IsInfinity(r.X))
                Canvas.SetLeft(Caret_30, r.X);
            if (!double.IsInfinity(r.Y))
                Canvas.SetTop(Caret_30, r.Y);
        }
        #endregion

        #region 20s alert Timebox 
        /// <summary>
        /// Same validation as the 30-second box, with Showtime_20 as the fallback and store: empty
        /// or unparsable text reverts, and values are clamped to 5 through 60.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (Convert.ToInt16(Timebox_20.Text) < 5)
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
        /// <summary>
        /// Positions Caret_20 the same way, skipping infinite coordinates.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            var r = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!double.IsInfinity(r.X))
                Canvas.SetLeft(Caret_20, r.X);
            if (!double.IsInfinity(r.Y))
                Canvas.SetTop(Caret_20, r.Y);
        }
        #endregion

        #region 10s alert Timebox 
        /// <summary>
        /// Same validation for the 10-second box, e.g. "0" becomes 5 and "" reverts to Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_10.Text))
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
        /// <summary>
        /// Positions Caret_10, skipping infinite coordinates.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            var r = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            if (!double.IsInfinity(r.X))
                Canvas.SetLeft(Caret_10, r.X);
            if (!double.IsInfinity(r.Y))
                Canvas.SetTop(Caret_10, r.Y);
        }
        #endregion

        #region MouseMode
        /// <summary>
        /// Shows the loading image, stops feedback reads and disables the panel before starting
        /// ApplyGearMode on a new thread, whose finish undoes all three.
        /// </summary>
        private void GearMode_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_GearMode == null)
            {
                Thread_GearMode = new Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
            else if (Thread_GearMode.IsAlive)
            {
                // Aborting raises ThreadAbortException in the running apply, so its catch leaves
                // the UI state to the new thread.
                Thread_GearMode.Abort();
                Thread_GearMode = null;
                Thread_GearMode = new Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
            else
            {
                // A finished thread cannot be restarted, so a new one replaces it.
                Thread_GearMode = null;
                Thread_GearMode = new Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
        }

        private void ApplyGearMode()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint($"Gear mode Apply");

                #region Get UI settings
                // Unlike ApplySensor, the temp gear mode is committed before the device call, so
                // an exception after this point leaves GearMode holding the new value.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode_Temp;
                #endregion

                #region Set Sensor
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetGearMode(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode);
                #endregion

                #region Report App command
                // The action name carries the mode number, e.g. mode 3 gives
                // "Mouse_GearMode_VERSAPRO_3".
                DataCenter._MainWindow.SendActionToSDK("Mouse_GearMode_VERSAPRO_"+DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode.ToString());
                #endregion

                
                // In mode 3 angle snapping is forced off: the data and the device are switched to
                // 2 only when it was on, and the checkbox is unchecked and disabled. Other modes
                // re-read angle snap, the DPI level and DPI slots 1 to 5 from the device, then set
                // the checkbox from AngleSnap_temp.
                if(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode == 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint($"AngleSnap checkbox disable");
                    if(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp == 1)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp = 2;
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetAngleSnap(2, false);
                    }
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsChecked = false;
                        CheckBox_AngleSnap.IsEnabled = false;
                    });
                }
                else if(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode != 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint($"AngleSnap checkbox enable");

                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetAngleSnap(false);
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPILevel();
                    for (byte i = 1; i < 6; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPIValue(i);
                    }
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                        if(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap_temp == 1)
                        {
                            CheckBox_AngleSnap.IsChecked = true;
                        }
                        else
                        {
                            CheckBox_AngleSnap.IsChecked = false;
                        }
                    });
                }

                DataCenter._MainWindow.ProgramLogMessagePrint($"Save the current setting");
                // Runs in both branches, after any angle-snap change has been sent.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();

                #region Mouse Ready
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                        DataCenter._MainWindow.SetDeviceSync("B231");
                        break;
                    case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                        DataCenter._MainWindow.SetDeviceSync("1FC6");
                        break;
                }
                // Queued without waiting, so the finish log can come before the UI is restored.
                this.Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                #endregion

                DataCenter._MainWindow.ProgramLogMessagePrint($"Gear mode Apply Finish");
            }
            catch (Exception ex)
            {
                // Unless a newer apply aborted this one, Invoke blocks this thread until the
                // loading image is hidden and the panel and ReadFeedbackData are restored, and
                // only then is the error logged.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    });
                }
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n\n\t[ ERROR ]" +
                    "\n\tFunction : " + "ApplyGearMode" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        #region GearMode 
        /// <summary>
        /// The slider value and the button numbers run in opposite order: 3 checks Mode1, 2 checks
        /// Mode2 and 1 checks Mode3. A value that is not exactly 1, 2 or 3 checks nothing, and a
        /// button that is still null is skipped.
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            switch (Slider_GearMode.Value)
            {
                case 3:
                    if (UI_GearMode_Mode1_Button != null)
                    {
                        UI_GearMode_Mode1_Button.IsChecked = true;
                    }
                    break;
                case 2:
                    if (UI_GearMode_Mode2_Button != null)
                    {
                        UI_GearMode_Mode2_Button.IsChecked = true;
                    }
                    break;
                case 1:
                    if (UI_GearMode_Mode3_Button != null)
                    {
                        UI_GearMode_Mode3_Button.IsChecked = true;
                    }
                    break;
            }
        }
        #endregion
    }
}
