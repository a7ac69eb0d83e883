/*
 * Applies the GM51W sensor and gear-mode settings to the device and keeps the low-battery OSD
 * panel's controls and messages in step. ApplySensor stages UI values in the current profile's
 * MouseData entry through temp fields. Both apply routines then command the device through
 * Device_Mouse_GM51W, save, report the settings to the SDK as action strings and re-enable the UI
 * on the dispatcher. ApplyGearMode runs on a thread started by GearMode_Apply_Click, which aborts
 * any earlier run; an aborted run's catch leaves restoring the UI to the newer run. The
 * low-battery section clamps three alert times to 5–60, maps the opacity slider's 20–100 steps
 * onto 51–255 in the shared Transparent field, and sends the settings as a prefixed UTF-8 text
 * message through CS_CommonAPI.C_Client. Profilechange is shared between ResetLowBatteryOSD and
 * the opacity slider handler so that a reset does not pop an OSD preview.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Linq;
using System.Security.Principal;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W_New : UserControl
    {

        #region Apply Button
        /// <summary>
        /// Runs the full sensor apply in a fixed order. UI values are staged first. The device is
        /// then put into remote control, given sensor, DPI and polling-rate settings, saved and
        /// released. Only after that are the staged AngleSnap, MotionSync and Lift values copied
        /// into their committed fields, so an exception before that copy leaves the committed
        /// fields as they were.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply");
                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");
                // Invoke is synchronous, so every staged value is written before the first device
                // command below reads it. A three-state checkbox left at null matches neither
                // branch and keeps the previous staged value.
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (CheckBox_AngleSnap.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 1;
                    }
                    else if (CheckBox_AngleSnap.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 0;
                    }

                    // MotionSync is stored inverted: checked stages 0 and unchecked stages 1, and
                    // the SDK report further down treats 0 as On.
                    if (CheckBox_MotionSync.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp = 0;
                    }
                    else if (CheckBox_MotionSync.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp = 1;
                    }

                    // Index 0 stages lift 0; any other index, including -1 when nothing is
                    // selected, stages 2.
                    if (ComboBox_LiftSwitch.SelectedIndex == 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp = 0;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp = 2;
                    }

                    // The rate code is 2 raised to the combo index, so index 3 gives 8, index 4
                    // gives 16 and index 6 gives 64. Unlike the other settings, this one is
                    // written straight to PollingRate rather than to a temp field.
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);

                    ModifyDpiIndex_temp();
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");
                // Remote control stays enabled across the sensor, DPI and polling-rate writes and
                // the save, and is disabled only after Save.
                DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Sensor");
                DataCenter._MainWindow.Device_Mouse_GM51W.SetSensor_New();
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                DataCenter._MainWindow.Device_Mouse_GM51W.SetDPIValue();
                DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");

                // On a dongle connection the rate is sent twice around a disconnect and reconnect,
                // first with the flag true and then with it false, with 10 ms pauses between
                // steps; a direct connection sends it once with false.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleDisConnect();
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, true);

                    System.Threading.Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleConnect();

                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, false);
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, false);
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate Finish");



                DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();

                // Staged values become the committed ones only here, after Save has succeeded.
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp;
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");




                // The SDK names 8, 16, 32 and 64 as 1000, 500, 250 and 125; codes 1, 2 and 4, from
                // combo indices 0 to 2, match no case and send nothing.
                switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate)
                {
                    case 8:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_1000");
                        break;
                    case 16:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_500");
                        break;
                    case 32:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_250");
                        break;
                    case 64:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_125");
                        break;
                    default:
                        break;
                }


                // Lift 2 reports Low and 4 reports High; 0, which the apply path stages for combo
                // index 0, reports nothing.
                switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift)
                {
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51W_Low");
                        break;
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51W_High");
                        break;
                    default:
                        break;
                }

                // These two reports read the temp fields, which at this point equal the committed
                // values just copied.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 0x01)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51W_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51W_Off");
                }

                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp == 0x00)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51W_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51W_Off");
                }

                // InvokeAsync queues the final UI work without waiting. The DPI report reads the
                // slider text on the UI thread, the content canvas and feedback reading come back,
                // and the loading popup hides. A device sync is then requested with a code chosen
                // by connection type; other mouse types skip the sync.
                this.Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM51W_" + DPI_All_SliderValue.Text);

                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM51W_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("0D5B");
                            break;
                        case MainWindow.EnumMouseType.GM51W_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("0D5C");
                            break;
                        default:
                            break;

                    }
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply Finish");
            }
            catch (Exception ex)
            {


                // A failure hides the loading popup and restores the content canvas and
                // ReadFeedbackData on the UI thread, unless a newer apply aborted this one.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplySensor" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    });
                }


            }
        }
        #endregion
        #region Lowbattery
        /// <summary>
        /// Shows the opacity and alert buttons and their labels, but only when the current mouse
        /// type is one of the two GM51W types. The null checks let the handler run before those
        /// named elements exist.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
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
        /// Hides the same four controls plus both popups for any mouse type, so unchecking also
        /// closes an open opacity or alert popup.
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
        /// Filters keys for the time boxes. Back, Left, Right, keypad digits, and top-row digits
        /// pass through, the last unless Shift is the only modifier held. Every other key,
        /// including Delete, Tab and the period, is marked handled and never reaches the TextBox.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            TextBox textBox = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (textBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tag holds the popup state: "1" means the alert message is hidden, so a click shows it
        /// and sets "2"; any other tag hides it and resets to "1". ResetLowBatteryOSD sets "1"
        /// together with hiding to keep the pair in step.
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
        /// Same two-state Tag toggle as the alert button, driving OSDOpacity_Popup instead.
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

        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Values below 20 are pushed back up to 20, which raises this handler again with the
            // clamped value.
            if (Slider_OSD_Opacity.Value < 20)
            {
                Slider_OSD_Opacity.Value = 20;
            }

            // A preview is built only when _osd exists and _ListDevice is empty.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                // Each 20-step percentage maps to value × 2.55, e.g. 60 gives 153 and 100 gives
                // 255; a value between the steps matches no branch and keeps the previous
                // Transparent.
                if (Slider_OSD_Opacity.Value == 20)
                {
                    Transparent = 51;
                }
                else if (Slider_OSD_Opacity.Value == 40)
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
                // ResetLowBatteryOSD sets Profilechange just before it moves the slider, so a
                // reset shows no preview. The flag is cleared on every call below, so only one
                // change is suppressed.
                if (Profilechange == false)
                {
                    _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                }
            }
            Profilechange = false;
        }
        /// <summary>
        /// Collects the OSD on/off state, the 1-based profile number, the opacity and the three
        /// alert times, clamping each time box to 5–60. It then sends one message made of
        /// DataCenter.CMD_SetLowbatteryTemp followed by the UTF-8 text of the comma-separated
        /// values.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // Each control read goes through a synchronous Invoke, so the locals hold their values
            // before the message is built.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            }));
            string profile = "";
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                // The combo index is zero-based; the message carries it plus one, so the first
                // profile is sent as "1".
                profile = (ProfileModule.ComboBox_Profile.SelectedIndex + 1).ToString();
            }));
            double Tvalue = 0;
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                Tvalue = Slider_OSD_Opacity.Value;
            }));

            // Same percentage-to-0–255 mapping as the slider handler; a value off the 20-steps
            // keeps the previous Transparent.
            if (Tvalue == 20)
            {
                Transparent = 51;
            }
            else if (Tvalue == 40)
            {
                Transparent = 102;
            }
            else if (Tvalue == 60)
            {
                Transparent = 153;
            }
            else if (Tvalue == 80)
            {
                Transparent = 204;
            }
            else if (Tvalue == 100)
            {
                Transparent = 255;
            }
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                // Each box is clamped to 5–60: text "3" becomes 5 and "75" becomes 60, and both
                // the Showtime field and the box text are updated.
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
            // When enabled, the full record is sent. For example, profile 2 with times 30, 25 and
            // 20 and opacity 100 gives the text "0x0D5C,True,2,30,25,20,255". When disabled, only
            // the flag and the profile are sent.
            if (OSDOnOff == true)
            {
                byte[] sendbyte = System.Text.Encoding.UTF8.GetBytes("0x0D5C" + "," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());
                // The buffer is the command prefix followed by the text bytes: the loop copies
                // from the prefix while i is within its length and from sendbyte after that.
                byte[] _byte = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + sendbyte.Length];
                for (int i = 0; i < _byte.Length; i++)
                {
                    _byte[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : sendbyte[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _byte);

            }
            else
            {

                byte[] sendbyte = System.Text.Encoding.UTF8.GetBytes("0x0D5C" + "," + OSDOnOff.ToString() + "," + profile);
                byte[] _byte = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + sendbyte.Length];
                for (int i = 0; i < _byte.Length; i++)
                {
                    _byte[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : sendbyte[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _byte);
            }
        }
        /// <summary>
        /// Restores one profile's low-battery OSD defaults by sending an enabled record with times
        /// 30, 25 and 20 and opacity 255. A disabled record for the same profile follows at once,
        /// so the last message sent leaves the OSD off.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] sendbyte = System.Text.Encoding.UTF8.GetBytes("0x0D5C" + "," + "True" + "," + Profilenumber.ToString() + "," + "30" + "," + "25" + "," + "20" + "," + "255");
            byte[] _byte = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + sendbyte.Length];
            for (int i = 0; i < _byte.Length; i++)
            {
                _byte[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : sendbyte[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _byte);

            sendbyte = System.Text.Encoding.UTF8.GetBytes("0x0D5C" + "," + "False" + "," + Profilenumber.ToString());
            _byte = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + sendbyte.Length];
            for (int i = 0; i < _byte.Length; i++)
            {
                _byte[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : sendbyte[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _byte);




            // The UI is reset asynchronously to match. Profilechange is set only when the slider
            // will actually move: setting 100 when it is already 100 raises no ValueChanged, so
            // the flag would stay set and swallow the next real preview. If the box was checked,
            // unchecking it runs the Unchecked handler, which hides the OSD controls.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                if (Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }));


        }
        /// <summary>
        /// On leaving the box, the custom caret hides and the text is validated. Empty text
        /// restores the last accepted Showtime_30, and numbers are clamped to 5–60. Text that
        /// Convert.ToInt16 cannot parse, such as "abc" or "99999" (past the Int16 range), lands in
        /// the catch, which also restores the last accepted value.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = System.Windows.Visibility.Hidden;

                if (String.IsNullOrEmpty(Timebox_30.Text))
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
                Timebox_30.Text = Showtime_30.ToString();

            }
        }

        /// <summary>
        /// The box draws its own caret, Caret_30, which is shown only while the box has focus.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The custom caret follows every selection or caret move.
        /// </summary>
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Places Caret_30 on its canvas at the top-left corner of the character rectangle at the
        /// caret index. An infinite coordinate, as in Rect.Empty, is skipped, leaving the caret
        /// where it was on that axis.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            System.Windows.Point pcp = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!double.IsInfinity(pcp.X))
            {
                Canvas.SetLeft(Caret_30, pcp.X);
            }
            if (!double.IsInfinity(pcp.Y))
            {
                Canvas.SetTop(Caret_30, pcp.Y);
            }
        }

        /// <summary>
        /// Same validation as the 30 box, keeping Showtime_20 as the last accepted value that empty
        /// or unparsable text falls back to.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = System.Windows.Visibility.Hidden;

                if (String.IsNullOrEmpty(Timebox_20.Text))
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

        /// <summary>
        /// Shows Caret_20 while the box has focus.
        /// </summary>
        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }
        /// <summary>
        /// Same caret placement as MoveCustomCaret_30, for Caret_20 in Timebox_20.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            System.Windows.Point pcp = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!double.IsInfinity(pcp.X))
            {
                Canvas.SetLeft(Caret_20, pcp.X);
            }
            if (!double.IsInfinity(pcp.Y))
            {
                Canvas.SetTop(Caret_20, pcp.Y);
            }
        }

        /// <summary>
        /// Same validation again for Showtime_10, which SaveLowBatteryOSD also sets when it clamps
        /// the box on save.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = System.Windows.Visibility.Hidden;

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
                Timebox_10.Text = Showtime_10.ToString();

            }
        }

        /// <summary>
        /// Shows Caret_10 while the box has focus.
        /// </summary>
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }
        /// <summary>
        /// Same caret placement, for Caret_10 in Timebox_10.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            System.Windows.Point pcp = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            if (!double.IsInfinity(pcp.X))
            {
                Canvas.SetLeft(Caret_10, pcp.X);
            }
            if (!double.IsInfinity(pcp.Y))
            {
                Canvas.SetTop(Caret_10, pcp.Y);
            }
        }

        #endregion

        #region Gear Mode
        /// <summary>
        /// Shows the loading popup and blocks the content canvas and feedback reading, then runs
        /// ApplyGearMode on a new thread; ApplyGearMode releases them when it finishes or fails.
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
            else
            {
                // A run still in progress is aborted before the new one starts; the aborted run's
                // catch sees ThreadAbortException and leaves the UI disabled for the new run.
                if (Thread_GearMode.IsAlive)
                {
                    Thread_GearMode.Abort();
                }
                Thread_GearMode = null;
                Thread_GearMode = new Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
        }
        /// <summary>
        /// Commits the staged gear mode, sends it to the device and the SDK, and then adjusts angle
        /// snap. Mode 3 forces angle snap off and disables its checkbox. Any other mode re-reads
        /// sensor and DPI data and re-enables the checkbox from the staged value. The settings are
        /// then saved and synced before the UI is released.
        /// </summary>
        private void ApplyGearMode()
        {
            try
            {

                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply");
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp;
                DataCenter._MainWindow.Device_Mouse_GM51W.SetGearMode_New(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode);
                // The SDK action ends with the numeric mode, e.g. "Mouse_GearMode_GM51W_3".
                DataCenter._MainWindow.SendActionToSDK("Mouse_GearMode_GM51W_" + DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode.ToString());
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode == 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox disable");
                    // The sensor is rewritten only when angle snap was staged on, right after that
                    // staged value is cleared.
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 0x01)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 0;
                        DataCenter._MainWindow.Device_Mouse_GM51W.SetSensor_New();
                    }
                    this.Dispatcher.InvokeAsync(new System.Action(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsChecked = false;
                        CheckBox_AngleSnap.IsEnabled = false;
                    }));
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode != 3)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("AngleSnap checkbox enable");
                    // Sensor, DPI level and DPI values are read back from the device before the
                    // checkbox is set from AngleSnap_temp on the UI thread.
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetSensor_New();
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetDPILevel();
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetDPIValue();
                    this.Dispatcher.InvokeAsync(new System.Action(() =>
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 1)
                        {
                            CheckBox_AngleSnap.IsChecked = true;
                        }
                        else
                        {
                            CheckBox_AngleSnap.IsChecked = false;
                        }
                    }));
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting");

                // Save and the connection-specific sync run on this worker thread; only the final
                // UI release is queued to the dispatcher.
                DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        DataCenter._MainWindow.SetDeviceSync("0D5B");
                        break;
                    case MainWindow.EnumMouseType.GM51W_Dongle:
                        DataCenter._MainWindow.SetDeviceSync("0D5C");
                        break;
                    default:
                        break;

                }
                this.Dispatcher.InvokeAsync(new System.Action(() =>
                {

                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint("Gear mode Apply Finish");
            }
            catch (Exception ex)
            {
                // Invoke is used because this runs on a worker thread. Unless a newer apply
                // aborted this one, the loading popup is hidden and the canvas and
                // ReadFeedbackData are restored.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {

                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    }));
                }

                // The error is logged for every exception, aborted runs included, after any UI
                // restore has run.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyGearMode" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// The slider and the mode buttons run in opposite directions: value 3 checks Mode1, 2
        /// checks Mode2 and 1 checks Mode3, and any other value checks nothing. The null checks
        /// cover calls made before the buttons exist.
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) //Gear Speed Slider
        {
            double Value = Slider_GearMode.Value;
            if (Value == 3 && UI_GearMode_Mode1_Button != null)
            {
                UI_GearMode_Mode1_Button.IsChecked = true;
            }
            else if (Value == 2 && UI_GearMode_Mode2_Button != null)
            {
                UI_GearMode_Mode2_Button.IsChecked = true;
            }
            else if (Value == 1 && UI_GearMode_Mode3_Button != null)
            {
                UI_GearMode_Mode3_Button.IsChecked = true;
            }
        }
        /// <summary>
        /// Highlights the line under the Mode1 button with the focus brush; if the resource is not
        /// found, TryFindResource returns null and the background is cleared.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }
        #endregion
    }
}
