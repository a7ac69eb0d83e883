/*
 * Sends mouse settings to the device and drives the low-battery OSD panel of the same control.
 * ApplySensor runs off the UI thread and reads checkbox, combo and DPI values into per-profile
 * "temp" fields through the Dispatcher. It then sends sensor, DPI and polling-rate commands
 * between EnableRemoteControl and DisableRemoteControl, copies the temps into the live fields,
 * reports the result through SendActionToSDK and re-enables the panel. The OSD handlers share the
 * static Showtime fields, the Transparent byte and the Profilechange flag, and the time boxes
 * clamp entries to 5..60. SaveLowBatteryOSD and ResetLowBatteryOSD append a comma-separated text
 * payload to DataCenter.CMD_SetLowbatteryTemp and send it through C_Client, while
 * GearMode_Apply_Click disables the panel and runs ApplyGearMode on a fresh thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

//MouseControl
using System.Threading;
using System.Drawing;
using Microsoft.Win32;
using CS_CommonAPI;
using System.Runtime.Serialization.Formatters.Binary;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MLG 適配 VERSA300Elite，以 VERSA300EliteMLG 結尾區分 MLG 專屬命令集
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {

        /// <summary>
        /// 顯示時間
        /// </summary>
        public static int Showtime_30 = 20;
        /// <summary>
        /// Showtime_10, Showtime_20 and Showtime_30 go into the payload in that order. Their
        /// defaults of 30, 25 and 20 are the same numbers ResetLowBatteryOSD sends and writes back
        /// into Timebox_10, Timebox_20 and Timebox_30. The LostFocus handlers and SaveLowBatteryOSD
        /// keep them within 5..60, and because they are static, every instance of this control
        /// shares them.
        /// </summary>
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        /// <summary>
        ///  OSD Color
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Red;

        /// <summary>
        /// Static list read only by Slider_OSD_Opacity_ValueChanged, which shows the OSD preview
        /// only while the list is empty.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        /// <summary>
        /// Runs off the UI thread: every control read goes through Dispatcher.Invoke, and device
        /// commands run on the calling thread. UI state is restored at the end on success; on
        /// failure the loading popup is hidden and the panel is re-enabled.
        /// </summary>
        private void ApplySensor()
        {
            // Every exception, including a ThreadAbortException, is logged by the catch below.
            // Only non-abort errors hide the loading popup and re-enable the panel.
            try
            {
                // The connection check applies only to the dongle type; other mouse types go
                // straight to reading the UI.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.checkDeviceConnect() == false)
                    {
                        // Switches the main window to its device-error state: it clears the main
                        // canvas, hides the loading popup and shows the message grid with the
                        // localized check-device text, where only the Replug button stays visible.
                        // The method then returns before any command is sent.
                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                            DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;

                            DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                        }));

                        return;
                    }
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply");
                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");
                // Invoke is synchronous, so every temp value below is written before the device
                // commands that read them start on this thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // IsChecked is a nullable bool, so an indeterminate (null) state matches
                    // neither branch and keeps the previous AngleSnap_temp; the MotionSync check
                    // below behaves the same way.
                    if (CheckBox_AngleSnap.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp = 1;
                    }
                    else if (CheckBox_AngleSnap.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp = 0;
                    }

                    // MotionSync is stored inverted: checked gives 0 and unchecked gives 1. The
                    // SDK report further down treats 0 as On.
                    if (CheckBox_MotionSync.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync_Temp = 0;
                    }
                    else if (CheckBox_MotionSync.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync_Temp = 1;
                    }

                    // Index 0 stores 0 and any other index stores 2. The SDK report maps 2 to the
                    // Low event and sends nothing for 0.
                    if (ComboBox_LiftSwitch.SelectedIndex == 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift_temp = 0;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift_temp = 2;
                    }
                    // The polling rate is stored as 2 raised to the selected index: index 3 gives
                    // 0x08, 4 gives 0x10, 5 gives 0x20 and 6 gives 0x40, the four values the SDK
                    // switch reports as 1000, 500, 250 and 125. With no selection the index is -1,
                    // Math.Pow returns 0.5 and the byte cast truncates it to 0.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate = (Byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);

                    // 先將 UI 上的 DPI slider 設定值換算成 "temp" 值
                    ModifyDpiIndex_temp();
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");
                // Commands from here to DisableRemoteControl go out in a fixed order: sensor, DPI,
                // polling rate, then Save. An exception in between skips everything after it,
                // including Save and DisableRemoteControl.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Sensor");
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetSensor_New();    //1. MLG 感測器專用處理
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                // SetDPIValue runs after ModifyDpiIndex_temp has filled DPIData_Int_temp inside
                // the Invoke above.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDPIValue();
                // 依序輸出 5 段 DPI 至 log
                try
                {
                    // This logging has its own try, so a short or missing DPI array only writes a
                    // "[DPI log error]" line and the apply continues. It reads five stages from
                    // the current profile's temp array.
                    var dev  = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG;
                    int prof = dev.Profile;
                    int[] tempArr = dev.MouseData[prof].DPIData_Int_temp; // 已由 ModifyDpiIndex_temp 設好

                    // 生成簡潔文字：Stage1: X -> 實際DPI; ...
                    var sb = new System.Text.StringBuilder();
                    // A full line reads like "Profile[0] DPI stages: Stage1: temp=7 -> 400 DPI;
                    // Stage2: ...".
                    sb.Append(string.Format("Profile[{0}] DPI stages: ", prof));
                    for (int i = 0; i < 5; i++)
                    {
                        int idx = tempArr[i];
                        // Integer division halves the temp value, rounding up: temp 7 gives
                        // (8/2)*100 = 400 DPI, and temp 8 gives (9/2)*100 = 400 as well.
                        int dpi = ((idx + 1) / 2) * 100;              // 與 UI 顯示一致的換算
                        sb.AppendFormat("Stage{0}: temp={1} -> {2} DPI", i+1, idx, dpi);
                        // The separator follows stages 1 to 4 only, so the line ends without a
                        // trailing "; ".
                        if (i < 4) sb.Append("; ");
                    }

                    DataCenter._MainWindow.ProgramLogMessagePrint(sb.ToString());
                }
                catch (System.Exception ex)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("[DPI log error] " + ex.Message);
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value Finish");
                

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    // For the dongle the rate is sent twice. The first send, with the true flag,
                    // goes between SetDongleDisConnect and SetDongleConnect, and the second, with
                    // false, follows the reconnect, with 10 ms pauses between the steps. Other
                    // types send it once with false.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDongleDisConnect();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate, true);
                    System.Threading.Thread.Sleep(10);

                    //輪詢率會瞬間變更至Mouse，因此需要改回組合鍵的ID，命令才會被辨識，而不是變為滑鼠的PID
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDongleConnect();
                    System.Threading.Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate, false);
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate, false);
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                // Save runs while remote control is still enabled; DisableRemoteControl follows
                // it.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();

                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();

                // The temp values become the live AngleSnap, MotionSync and Lift values only after
                // every device command has returned. If an exception was thrown earlier, the live
                // fields keep their old values.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync_Temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift_temp;

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                #region SDKState
                // Polling-rate values other than 0x08, 0x10, 0x20 and 0x40 report nothing.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate)
                {
                    case 0x08:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_1000");
                        break;
                    case 0x10:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_500");
                        break;
                    case 0x20:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_250");
                        break;
                    case 0x40:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_125");
                        break;
                }

                // ApplySensor itself only stores 0 or 2 into Lift_temp, so from this method's
                // input only the Low event or no event is sent.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift)
                {
                    case 0x02:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA300Elite_Low");
                        break;
                    case 0x04:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA300Elite_High");
                        break;
                }

                // AngleSnap_temp equals AngleSnap at this point because both were just set equal.
                // A value of 1 reports On and anything else reports Off.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap_temp == 1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA300Elite_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA300Elite_Off");
                }

                // A value of 0 reports MotionSync On, matching the inverted value stored from the
                // checkbox.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync_Temp == 0x00)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA300Elite_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA300Elite_Off");
                }
                #endregion

                // InvokeAsync queues the UI restore without waiting, so "Sensor Apply Finish" can
                // be logged before the panel is re-enabled. The DPI event text is read from
                // DPI_All_SliderValue on the UI thread.
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_VERSA300ELITEMLG_" + DPI_All_SliderValue.Text);

                    this.Canvas_PopContent.IsEnabled = true;
                    this.ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                    // The sync code depends on the connection type; other mouse types send none.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("BB4B");
                            break;
                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("E52E");
                            break;
                    }
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply Finish");
            }
            catch (System.Exception err)
            {
                // An aborted thread skips the UI restore and leaves the loading popup and the
                // disabled panel as they are. The log line below is written in both cases.
                if (!(err is ThreadAbortException))
                {
                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        this.Canvas_PopContent.IsEnabled = true;
                        this.ReadFeedbackData = true;
                    }));
                }
                // String concatenation turns a null InnerException into empty text, so the message
                // still lists Source and Message.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplySensor\n\tInnerException : " + err.InnerException + "\n\tSource : " + err.Source + "\n\tMessage : " + err.Message + "\n");
            }
        }

        /// <summary>
        /// Shows the opacity and alert setting controls only when the current mouse is one of the
        /// two MLG types. Each control is touched only if its field is already set, so the handler
        /// does not throw if it fires before those elements exist.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse | DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
            {
                if ((this.Textblock_OSDOpacitySetting != null))
                {
                    this.Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                }

                if ((this.Button_OSDOpacitySetting != null))
                {
                    this.Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                }

                if ((this.Textblock_OSDAlertSetting != null))
                {
                    this.Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                }

                if ((this.Button_OSDAlertSetting != null))
                {
                    this.Button_OSDAlertSetting.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Hides the same four controls for every mouse type and also closes the opacity popup and
        /// the alert message. Button Tags stay as they are, so a button still tagged "2" only
        /// resets its Tag to "1" on its next click.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if ((this.Textblock_OSDOpacitySetting != null))
            {
                this.Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }

            if ((this.Button_OSDOpacitySetting != null))
            {
                this.Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }

            if ((this.Textblock_OSDAlertSetting != null))
            {
                this.Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            }

            if ((this.Button_OSDAlertSetting != null))
            {
                this.Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            }

            if ((this.OSDOpacity_Popup != null))
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Hidden;
            }

            if ((this.OSD_Alert_Message != null))
            {
                this.OSD_Alert_Message.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Filters keys before they reach the text box. Backspace, Left, Right, keypad digits and
        /// top-row digits pressed without Shift pass through. Every other key, such as Delete or
        /// letters, is marked handled and dropped. Text that gets in another way, such as by
        /// pasting, is checked by the LostFocus handlers.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var SendTextBox = sender as TextBox;
            if ((e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Right) || e.Key == System.Windows.Input.Key.Left)
            {
                // 按下 Backspace ,這樣才可以刪除所輸入的值
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 & e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 & e.Key <= Key.D9 & e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (SendTextBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Tag works as a two-state toggle: "1" shows the alert message and sets "2", while
        /// anything else hides it and sets "1". Tag must be non-null before the first click, since
        /// Equals is called on it.
        /// </summary>
        private void Button_OSDAlertSetting_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Button_OSDAlertSetting.Tag.Equals("1"))
            {
                this.OSD_Alert_Message.Visibility = Visibility.Visible;
                this.Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                this.OSD_Alert_Message.Visibility = Visibility.Hidden;
                this.Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// Same "1"/"2" toggle as the alert button, applied to the opacity popup.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Visible;
                this.Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Hidden;
                this.Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Setting Value from below 20 back to 20 raises this handler again with the new value
        /// before the rest of this call runs.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(System.Object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.Slider_OSD_Opacity.Value < 20)
            {
                this.Slider_OSD_Opacity.Value = 20;
            }

            if ((this._osd != null & _ListDevice.Count == 0))
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                // Only the five steps 20, 40, 60, 80 and 100 map to an alpha byte, each step times
                // 2.55 (60 gives 153). Any other slider value keeps the previous Transparent.
                if (this.Slider_OSD_Opacity.Value == 20)
                    this.Transparent = 51;
                else if (this.Slider_OSD_Opacity.Value == 40)
                    this.Transparent = 102;
                else if (this.Slider_OSD_Opacity.Value == 60)
                    this.Transparent = 153;
                else if (this.Slider_OSD_Opacity.Value == 80)
                    this.Transparent = 204;
                else if (this.Slider_OSD_Opacity.Value == 100)
                    this.Transparent = 255;
                // ResetLowBatteryOSD sets Profilechange when it moves the slider back to 100,
                // which suppresses this one preview. The flag is cleared right after on every
                // change, whether or not a preview was considered.
                if (!Profilechange)
                {
                    _osd.Show_New(this.Transparent, 3000, "Mouse_OSD", 0);
                }
            }
            Profilechange = false;
        }
        /// <summary>
        /// Gathers the checkbox, profile, opacity and the three times through separate synchronous
        /// Invokes so it can run off the UI thread, then sends them in one command.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            }));
            // The profile number is the selected index plus one, so the first profile is sent as
            // "1".
            string profile = ""; this.Dispatcher.Invoke(new System.Action(() => { profile = (ProfileModule.GetSelectedIndex() + 1).ToString(); }));
            System.Double value = 0; this.Dispatcher.Invoke(new System.Action(() => { value = Slider_OSD_Opacity.Value; }));
            // Uses the same opacity-to-alpha mapping as the slider handler; a value off the five
            // steps keeps the last Transparent.
            if (value == 20)
                Transparent = 51;
            else if (value == 40)
                Transparent = 102;
            else if (value == 60)
                Transparent = 153;
            else if (value == 80)
                Transparent = 204;
            else if (value == 100)
                Transparent = 255;
            // Clamps each time box to 5..60 and writes the clamped text back. There is no catch
            // here, so empty or non-numeric text makes Convert.ToInt16 throw out of this method.
            this.Dispatcher.Invoke(new System.Action(() =>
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
            if (OSDOnOff == true)
            {
                // The payload is UTF-8 text appended to the CMD_SetLowbatteryTemp prefix. It holds
                // "0xE52E", the flag as "True", the profile, Showtime_10, Showtime_20, Showtime_30
                // and Transparent. For profile 2 with default times and opacity 100 it reads
                // "0xE52E,True,2,30,25,20,255".
                byte[] command_Send_temp = Encoding.UTF8.GetBytes("0xE52E" + "," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());
                byte[] command_Send = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + command_Send_temp.Length];
                // Copies the prefix bytes first, then the text bytes shifted by the prefix length:
                // with a prefix of length n, index n takes text byte 0.
                for (int i = 0; i < command_Send.Length; i++)
                {
                    command_Send[i] = (((i < DataCenter.CMD_SetLowbatteryTemp.Length)) ? (DataCenter.CMD_SetLowbatteryTemp[i]) : (command_Send_temp[i - DataCenter.CMD_SetLowbatteryTemp.Length]));
                }
                C_Client.SendData(DataCenter.ComponentID, command_Send);
            }
            else
            {
                // When the OSD is off, only the flag and profile are sent, for example
                // "0xE52E,False,2"; the times and opacity are not transmitted.
                byte[] command_Send_temp = Encoding.UTF8.GetBytes("0xE52E" + "," + OSDOnOff.ToString() + "," + profile);
                byte[] command_Send = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + command_Send_temp.Length];
                for (int i = 0; i < command_Send.Length; i++)
                {
                    command_Send[i] = (((i < DataCenter.CMD_SetLowbatteryTemp.Length)) ? (DataCenter.CMD_SetLowbatteryTemp[i]) : (command_Send_temp[i - DataCenter.CMD_SetLowbatteryTemp.Length]));
                }
                C_Client.SendData(DataCenter.ComponentID, command_Send);
            }
        }
        /// <summary>
        /// Sends two commands for the given profile: first the default times and full opacity with
        /// True, then False, so the defaults are written and the OSD ends switched off.
        /// Profilenumber is written as passed, whereas SaveLowBatteryOSD writes the selected index
        /// plus one.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] command_Send_temp = Encoding.UTF8.GetBytes("0xE52E," + "True" + "," + Profilenumber.ToString() + ",30,25,20,255");
            byte[] command_Send = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + command_Send_temp.Length];
            for (int i = 0; i < command_Send.Length; i++)
            {
                command_Send[i] = (((i < DataCenter.CMD_SetLowbatteryTemp.Length)) ? (DataCenter.CMD_SetLowbatteryTemp[i]) : (command_Send_temp[i - DataCenter.CMD_SetLowbatteryTemp.Length]));
            }
            C_Client.SendData(DataCenter.ComponentID, command_Send);
            command_Send_temp = Encoding.UTF8.GetBytes("0xE52E," + "False" + "," + Profilenumber.ToString());
            command_Send = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + command_Send_temp.Length];
            for (int i = 0; i < command_Send.Length; i++)
            {
                command_Send[i] = (((i < DataCenter.CMD_SetLowbatteryTemp.Length)) ? (DataCenter.CMD_SetLowbatteryTemp[i]) : (command_Send_temp[i - DataCenter.CMD_SetLowbatteryTemp.Length]));
            }
            C_Client.SendData(DataCenter.ComponentID, command_Send);
            // The UI reset is queued without waiting. The Showtime fields are not touched here and
            // only take the box values on the next LostFocus or save.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                if (Slider_OSD_Opacity.Value != 100)
                {
                    // Flags the ValueChanged raised by the next line so it skips the OSD preview.
                    // When the slider is already at 100, no ValueChanged occurs, so no flag is
                    // set.
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                // Unchecking raises CheckBox_LowbatteryOSD_Unchecked if the box was checked,
                // hiding the setting buttons. The Tags are then reset to "1" so each toggle starts
                // from its show state.
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }

        /// <summary>
        /// Empty text restores the last accepted value, below 5 becomes 5 and above 60 becomes 60,
        /// so "3" is shown as "5". Text that Convert.ToInt16 cannot parse, such as "70000", which
        /// overflows a 16-bit value, falls to the catch and also restores the last accepted value.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Hidden; // 自訂插入符號隱藏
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
                Timebox_30.Text = Showtime_30.ToString();
            }
        }
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible; // 自訂插入符號顯示
        }
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // 更新自訂插入符號位置
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Places Caret_30 at the top-left of the character rectangle for the current caret index.
        /// X and Y are applied separately, so a finite coordinate still moves the caret when the
        /// other one is Infinity.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            var p = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;

            if (double.IsInfinity(p.X) == false)  //偶發會有X、Y的值為Infinity，會影響Left、Top的值
            {
                Canvas.SetLeft(Caret_30, p.X);
            }
            if (double.IsInfinity(p.Y) == false)
            {
                Canvas.SetTop(Caret_30, p.Y);
            }
        }

        /// <summary>
        /// Applies the same clamping and fallback as Timebox_30_LostFocus to Timebox_20 and
        /// Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Hidden; // 自訂插入符號隱藏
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
            Caret_20.Visibility = Visibility.Visible; // 自訂插入符號顯示
        }
        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // 更新自訂插入符號位置
            MoveCustomCaret_20();
        }

        /// <summary>
        /// Places Caret_20 the same way MoveCustomCaret_30 places Caret_30, using Timebox_20.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            var p = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;

            if (double.IsInfinity(p.X) == false)  //偶發會有X、Y的值為Infinity，會影響Left、Top的值
            {
                Canvas.SetLeft(Caret_20, p.X);
            }
            if (double.IsInfinity(p.Y) == false)
            {
                Canvas.SetTop(Caret_20, p.Y);
            }
        }

        /// <summary>
        /// Applies the same clamping and fallback as Timebox_30_LostFocus to Timebox_10 and
        /// Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Hidden; // 自訂插入符號隱藏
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
            Caret_10.Visibility = Visibility.Visible; // 自訂插入符號顯示
        }
        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // 更新自訂插入符號位置
            MoveCustomCaret_10();
        }
        /// <summary>
        /// Places Caret_10 the same way MoveCustomCaret_30 places Caret_30, using Timebox_10.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            var p = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;

            if (double.IsInfinity(p.X) == false)  //偶發會有X、Y的值為Infinity，會影響Left、Top的值
            {
                Canvas.SetLeft(Caret_10, p.X);
            }
            if (double.IsInfinity(p.Y) == false)
            {
                Canvas.SetTop(Caret_10, p.Y);
            }
        }

        private void GearMode_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The loading popup is shown before the work thread starts, so it is visible for the
            // whole apply.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // ReadFeedbackData stays false and the panel stays disabled until the apply's final UI
            // block, or its error path unless a newer apply aborted it, re-enables them.
            this.ReadFeedbackData = false;
            this.Canvas_PopContent.IsEnabled = false;

            // Both branches end with a new thread running ApplyGearMode. An earlier thread that is
            // still alive is aborted first, which raises ThreadAbortException inside it. New
            // Thread objects are foreground threads by default, so a running apply keeps the
            // process alive until it ends.
            if (this.Thread_GearMode == null)
            {
                this.Thread_GearMode = new Thread(ApplyGearMode);
                this.Thread_GearMode.Start();
            }
            else
            {
                if (this.Thread_GearMode.IsAlive)
                    this.Thread_GearMode.Abort();

                // The old Thread object is dropped because a thread that has finished cannot be
                // started again, so a fresh one is created every time.
                this.Thread_GearMode = null;
                this.Thread_GearMode = new Thread(ApplyGearMode);
                this.Thread_GearMode.Start();
            }
        }
    }
}
