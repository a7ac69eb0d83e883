/*
 * Drives the wireless gamepad's tabbed settings panel. Six tab handlers each show one of the INFO,
 * MAPPING, VIBRATION, STICK, TRIGGER and POWER canvases and hide the rest. Hover handlers on the
 * INFO tab reveal callout images and texts for the sticks, triggers, impulse parts and mapping.
 * Two lookup helpers turn a mapping byte into a localized label or a pair of combobox indexes,
 * using the same code table. Device data comes from
 * DataCenter._MainWindow.Device_GamePad_ForceProWireless and its current profile. The STICK tab
 * reads the sticks on a worker thread before it appears, and the TRIGGER tab loads slider and lock
 * state and then starts the trigger reading that every other tab stops.
 */
using HidSharp;
using System;
using System.Threading.Tasks;
using System.Web.UI.WebControls;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        #region DataMethod
        /// <summary>
        /// Turns a mapping code into a localized label with one case per code. Codes 1–16 are
        /// buttons, D-pad directions and capture functions; 96–102 are preset modes and two custom
        /// slots. Every other value, including 0 and 17–95, falls to the Disable label.
        /// TryFindResource returns null when a key is missing, so the result can be null. The code
        /// table must stay in step with GetMappingComboboxIndex.
        /// </summary>
        private string GetMappingFunctionString(byte MappingValue)
        {
            string Return = "";
            switch (MappingValue)
            {
                case 1: Return = (string)TryFindResource("T_String_GamingGear_ButtonA"); break;
                case 2: Return = (string)TryFindResource("T_String_GamingGear_ButtonB"); break;
                case 3: Return = (string)TryFindResource("T_String_GamingGear_ButtonX"); break;
                case 4: Return = (string)TryFindResource("T_String_GamingGear_ButtonY"); break;
                case 5: Return = (string)TryFindResource("T_String_GamingGear_ButtonUp"); break;
                case 6: Return = (string)TryFindResource("T_String_GamingGear_ButtonDown"); break;
                case 7: Return = (string)TryFindResource("T_String_GamingGear_ButtonLeft"); break;
                case 8: Return = (string)TryFindResource("T_String_GamingGear_ButtonRight"); break;
                case 9: Return = (string)TryFindResource("T_String_GamingGear_ButtonLB"); break;
                case 10: Return = (string)TryFindResource("T_String_GamingGear_ButtonRB"); break;
                case 11: Return = (string)TryFindResource("T_String_GamingGear_ButtonLSB"); break;
                case 12: Return = (string)TryFindResource("T_String_GamingGear_ButtonRSB"); break;
                case 13: Return = (string)TryFindResource("T_String_GamingGear_ButtonLT"); break;
                case 14: Return = (string)TryFindResource("T_String_GamingGear_ButtonRT"); break;
                case 15: Return = (string)TryFindResource("T_String_GamingGear_ScreenShot"); break;
                case 16: Return = (string)TryFindResource("T_String_GamingGear_ScreenRecording"); break;
                // The jump from 16 to 96 is part of the code table. Any byte between them gets the
                // Disable label from the default branch.
                case 96: Return = (string)TryFindResource("T_String_GamingGear_FPSGamingMode"); break;
                case 97: Return = (string)TryFindResource("T_String_GamingGear_FPSSniperMode"); break;
                case 98: Return = (string)TryFindResource("T_String_GamingGear_InfiltrationMode"); break;
                case 99: Return = (string)TryFindResource("T_String_GamingGear_AcadeFightingMode"); break;
                case 100: Return = (string)TryFindResource("T_String_GamingGear_RacingSportingMode"); break;
                case 101: Return = (string)TryFindResource("T_String_GamingGear_Custom1"); break;
                case 102: Return = (string)TryFindResource("T_String_GamingGear_Custom2"); break;
                default: Return = (string)TryFindResource("T_String_GamingGear_Disable"); break;
            }
            return Return;
        }

        /// <summary>
        /// Turns the same mapping codes into a two-element array: [0] picks the combobox group and
        /// [1] the item in it. Group 0 holds codes 1–16, with item = code − 1. Group 1 holds codes
        /// 96–102, with item = code − 96. Every other code gives group 2, item 0, the Disable
        /// position. For example, 13 gives [0,12], 98 gives [1,2], and 0 or 50 gives [2,0]. A new
        /// array is built on each call.
        /// </summary>
        private int[] GetMappingComboboxIndex(byte MappingValue)
        {
            int[] Return = new int[2];

            switch (MappingValue)
            {
                case 1: Return[0] = 0; Return[1] = 0;
                    break;
                case 2: Return[0] = 0; Return[1] = 1;
                    break;
                case 3: Return[0] = 0; Return[1] = 2;
                    break;
                case 4: Return[0] = 0; Return[1] = 3;
                    break;
                case 5: Return[0] = 0; Return[1] = 4;
                    break;
                case 6: Return[0] = 0; Return[1] = 5;
                    break;
                case 7: Return[0] = 0; Return[1] = 6;
                    break;
                case 8: Return[0] = 0; Return[1] = 7;
                    break;
                case 9: Return[0] = 0; Return[1] = 8;
                    break;
                case 10: Return[0] = 0; Return[1] = 9;
                    break;
                case 11: Return[0] = 0; Return[1] = 10;
                    break;
                case 12: Return[0] = 0; Return[1] = 11;
                    break;
                case 13: Return[0] = 0; Return[1] = 12;
                    break;
                case 14: Return[0] = 0; Return[1] = 13;
                    break;
                case 15: Return[0] = 0; Return[1] = 14;
                    break;
                case 16: Return[0] = 0; Return[1] = 15;
                    break;
                // Group 1 restarts its item count at 0, so the code is offset by 96. For example,
                // 102 (Custom2) gives item 6.
                case 96: Return[0] = 1; Return[1] = 0;
                    break;
                case 97: Return[0] = 1; Return[1] = 1;
                    break;
                case 98: Return[0] = 1; Return[1] = 2;
                    break;
                case 99: Return[0] = 1; Return[1] = 3;
                    break;
                case 100: Return[0] = 1; Return[1] = 4;
                    break;
                case 101: Return[0] = 1; Return[1] = 5;
                    break;
                case 102: Return[0] = 1; Return[1] = 6;
                    break;
                // Unknown codes map to the single Disable entry. This matches the default label in
                // GetMappingFunctionString.
                default: Return[0] = 2; Return[1] = 0;
                    break;
            }
            // Logs the chosen pair on every call. For code 98 the message is "ReturnIndex : 1/2".
            DataCenter._MainWindow.ProgramLogMessagePrint("ReturnIndex : " + Return[0].ToString() + "/" + Return[1].ToString());
            return Return;
        }
        #endregion
        #region UI_Event
        /// <summary>
        /// Closes the panel. It empties the main window's Canvas_Main, collapses the popup grid,
        /// sends the DPI-sync LED command with an empty argument, and sets both device type fields
        /// to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            // Setting both types to Error leaves the main window with no gamepad chosen once the
            // panel is gone.
            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
            DataCenter._MainWindow.GamePadType = EnumGamePadType.Error;
        }

        /// <summary>
        /// Shows the INFO canvas. This is the only tab that hides Bottom_Line and Unplug_Warning;
        /// every other tab makes them visible.
        /// </summary>
        private void RadioButton_INFO_Click(object sender, RoutedEventArgs e)
        {
            //鎖定RadioButton不能取消點擊
            if (RadioButton_INFO.IsChecked == false)
            {
                RadioButton_INFO.IsChecked = true;
            }

            Canvas_INFO.Visibility = Visibility.Visible;
            Canvas_MAPPING.Visibility = Visibility.Hidden;
            Canvas_VIBRATION.Visibility = Visibility.Hidden;
            Canvas_STICK.Visibility = Visibility.Hidden;
            Canvas_TRIGGER.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Bottom_Line.Visibility = Visibility.Hidden;
            Unplug_Warning.Visibility = Visibility.Hidden;

            //結束讀值
            if (Thread_Read_TriggerState != null)
            {
                // Only the TRIGGER tab starts the trigger reading. Every other tab stops it when
                // selected, and the null check skips the stop when no reading is running.
                Thread_Trigger_Stop();
            }

            // Each tab reports its own action string to the SDK once the canvas switch is done.
            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_INFO_Click");
        }

        /// <summary>
        /// Shows the MAPPING canvas together with the bottom line and unplug warning, and stops any
        /// trigger reading.
        /// </summary>
        private void RadioButton_MAPPING_Click(object sender, RoutedEventArgs e)
        {
            //鎖定RadioButton不能取消點擊
            if (RadioButton_MAPPING.IsChecked == false)
            {
                RadioButton_MAPPING.IsChecked = true;
            }

            Canvas_INFO.Visibility = Visibility.Hidden;
            Canvas_MAPPING.Visibility = Visibility.Visible;
            Canvas_VIBRATION.Visibility = Visibility.Hidden;
            Canvas_STICK.Visibility = Visibility.Hidden;
            Canvas_TRIGGER.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            //結束讀值
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_MAPPING_Click");
        }

        private void RadioButton_VIBRATION_Click(object sender, RoutedEventArgs e)
        {
            //鎖定RadioButton不能取消點擊
            if (RadioButton_VIBRATION.IsChecked == false)
            {
                RadioButton_VIBRATION.IsChecked = true;
            }

            Canvas_INFO.Visibility = Visibility.Hidden;
            Canvas_MAPPING.Visibility = Visibility.Hidden;
            Canvas_VIBRATION.Visibility = Visibility.Visible;
            Canvas_STICK.Visibility = Visibility.Hidden;
            Canvas_TRIGGER.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            // When UI_Platform is 11 the STALKER2 picture is used instead of the default one. The
            // two images are toggled as a pair, so only one of them is visible.
            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                Image_Vibration.Visibility = Visibility.Hidden;
                Image_Vibration_STALKER2.Visibility = Visibility.Visible;
            }
            else
            {
                Image_Vibration.Visibility = Visibility.Visible;
                Image_Vibration_STALKER2.Visibility = Visibility.Hidden;
            }

            //結束讀值
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_VIBRATION_Click");
        }

        /// <summary>
        /// Async handler for the STICK tab. It refreshes stick mode and stick values from the
        /// device before the canvas is shown, and keeps the loading overlay up while the reads run.
        /// </summary>
        private async void RadioButton_STICK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The overlay is made visible first. The finally block hides it again whether the
                // reads succeed or throw.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                //鎖定RadioButton不能取消點擊
                if (RadioButton_STICK.IsChecked == false)
                {
                    RadioButton_STICK.IsChecked = true;
                }

                // The four device reads run in order on a thread-pool thread so the UI thread
                // stays free to draw the overlay. The sleeps total 250 ms: 50 ms after each of the
                // first three reads and 100 ms after the last. GetStickmode and GetStickValue are
                // each called with 1 and then 2.
                await Task.Run(() => {

                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(1);
                    System.Threading.Thread.Sleep(50);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(2);
                    System.Threading.Thread.Sleep(50);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                    System.Threading.Thread.Sleep(50);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                    System.Threading.Thread.Sleep(100);

                    // Logs only the left stick's three curve points A, B and C of the current
                    // profile, each as x / y. Format F0 rounds to a whole number, so 12.6 prints
                    // as 13.
                    DataCenter._MainWindow.ProgramLogMessagePrint("Stick Point Place Init : A : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0].ToString("F0") + " / " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1].ToString("F0")
                                                                 + "\nB : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0].ToString("F0") + " / " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1].ToString("F0")
                                                                 + "\nC : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0].ToString("F0") + " / " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1].ToString("F0"));
                });

                // After the await, execution is back on the UI thread, so this Invoke runs inline.
                // The canvas switch therefore happens only after all four reads have finished.
                this.Dispatcher.Invoke(() =>
                {
                    //左右轉換為鎖定狀態初始為左邊
                    if (STICK_Button_Left.IsChecked == false && STICK_Button_Right.IsChecked == false)
                    {
                        // If either side is already checked, that earlier choice is kept when the
                        // tab is reopened.
                        STICK_Button_Left.IsChecked = true;
                    }

                    Canvas_INFO.Visibility = Visibility.Hidden;
                    Canvas_MAPPING.Visibility = Visibility.Hidden;
                    Canvas_VIBRATION.Visibility = Visibility.Hidden;
                    Canvas_STICK.Visibility = Visibility.Visible;
                    Canvas_TRIGGER.Visibility = Visibility.Hidden;
                    Canvas_POWER.Visibility = Visibility.Hidden;
                    Bottom_Line.Visibility = Visibility.Visible;
                    Unplug_Warning.Visibility = Visibility.Visible;

                    if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        STICK_DeviceImgae.Visibility = Visibility.Hidden;
                        STICK_DeviceImgae_STALKER2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        STICK_DeviceImgae.Visibility = Visibility.Visible;
                        STICK_DeviceImgae_STALKER2.Visibility = Visibility.Hidden;
                    }
                });

                //結束讀值
                if (Thread_Read_TriggerState != null)
                {
                    // The trigger reading is stopped only after the reads and the canvas switch
                    // have both succeeded.
                    Thread_Trigger_Stop();
                }

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_Click");
            }
            catch (Exception ex)
            {
                // An exception at any point in the try skips the rest. In that case
                // RadioButton_STICK may already be checked while the canvases stay unchanged, and
                // neither the stop nor the SDK report runs.
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", ex);
            }
            finally
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows the TRIGGER canvas and loads both sliders from the device's current trigger
        /// values. It then sets the lock image, sync checkboxes and hints for each side from the
        /// profile's TriggerSwitchState, and starts the trigger reading.
        /// </summary>
        private void RadioButton_TRIGGER_Click(object sender, RoutedEventArgs e)
        {
            //鎖定RadioButton不能取消點擊
            if (RadioButton_TRIGGER.IsChecked == false)
            {
                RadioButton_TRIGGER.IsChecked = true;
            }

            Canvas_INFO.Visibility = Visibility.Hidden;
            Canvas_MAPPING.Visibility = Visibility.Hidden;
            Canvas_VIBRATION.Visibility = Visibility.Hidden;
            Canvas_STICK.Visibility = Visibility.Hidden;
            Canvas_TRIGGER.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                // Positions both trigger device images vertically. The top offset is 206 when
                // UI_Platform is 11 and 286 otherwise.
                Canvas.SetTop(Trtgger_DeviceImage_Left, 206);
                Canvas.SetTop(Trtgger_DeviceImage_Right, 206);
            }
            else
            {
                Canvas.SetTop(Trtgger_DeviceImage_Left, 286);
                Canvas.SetTop(Trtgger_DeviceImage_Right, 286);
            }

            // The slider axis is inverted, so each value is stored as 100 minus the device value.
            // For example, a Start of 20 and an End of 80 give UpperValue 80 and LowerValue 20.
            LeftTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "Start"));
            LeftTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "End"));

            RightTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "Start"));
            RightTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "End"));


            // The left side's lock state picks the UI branch. States 0 and 3 share one branch, and
            // any value outside 0–3 leaves the left controls untouched.
            switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.TriggerSwitchState)
            {
                case 0:
                case 3:
                    // BeginInvoke only queues this work. Because a click handler runs on the UI
                    // thread, the queued actions run after this handler returns, after
                    // Thread_Trigger_start and the SDK report. The left action runs before the
                    // right one, since both use the same priority.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_3");
                        Trigger_Sync_Right_checkbox.IsEnabled = true;

                        if (Trigger_Sync_Right_checkbox.IsChecked == false)
                        {
                            // The left cover is hidden only while the right sync checkbox is
                            // unchecked, so a checked sync keeps the cover in place.
                            Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                        }

                        Trigger_Hint_Left.Visibility = Visibility.Hidden;
                    }));
                    break;
                case 1:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // State 1 clears both sync checkboxes and disables the right one. It also
                        // shows the left hint and its cover.
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_1");
                        Trigger_Sync_Left_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsEnabled = false;
                        Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                        Trigger_Hint_Left.Visibility = Visibility.Visible;
                    }));
                    break;
                case 2:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_2");
                        Trigger_Sync_Right_checkbox.IsEnabled = true;

                        if (Trigger_Sync_Right_checkbox.IsChecked == false)
                        {
                            Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                        }

                        Trigger_Hint_Left.Visibility = Visibility.Hidden;
                    }));
                    break;
            }

            // The right side uses the same branch structure, but its image numbers are swapped
            // compared with the left: states 0 and 3 use LockRight_1, and state 1 uses
            // LockRight_3.
            switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.TriggerSwitchState)
            {
                case 0:
                case 3:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_1");
                        Trigger_Sync_Left_checkbox.IsEnabled = true;

                        if (Trigger_Sync_Left_checkbox.IsChecked == false)
                        {
                            Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                        }

                        Trigger_Hint_Right.Visibility = Visibility.Hidden;
                    }));
                    break;
                case 1:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_3");
                        // Example: with left state 1 and right state 0, the left action unchecks
                        // both boxes and disables the right one. The right action then enables the
                        // left box and, since that box is now unchecked, hides the right cover.
                        Trigger_Sync_Left_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsChecked = false;
                        Trigger_Sync_Left_checkbox.IsEnabled = false;
                        Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                        Trigger_Hint_Right.Visibility = Visibility.Visible;

                    }));

                    break;
                case 2:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_2");
                        Trigger_Sync_Left_checkbox.IsEnabled = true;

                        if (Trigger_Sync_Left_checkbox.IsChecked == false)
                        {
                            Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                        }

                        Trigger_Hint_Right.Visibility = Visibility.Hidden;
                    }));

                    break;
            }

            // Starts the trigger reading that every other tab handler stops when it is selected.
            Thread_Trigger_start();

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_TRIGGER_Click");
        }

        /// <summary>
        /// Shows the POWER canvas with the bottom line and unplug warning, and stops any trigger
        /// reading that is running.
        /// </summary>
        private void RadioButton_POWER_Click(object sender, RoutedEventArgs e)
        {
            Canvas_INFO.Visibility = Visibility.Hidden;
            Canvas_MAPPING.Visibility = Visibility.Hidden;
            Canvas_VIBRATION.Visibility = Visibility.Hidden;
            Canvas_STICK.Visibility = Visibility.Hidden;
            Canvas_TRIGGER.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            //結束讀值
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }

        /// <summary>
        /// On hover, shows the left and right stick callout images and their info texts, but only
        /// when DeviceVersion is 0 or 1. Any other version leaves them hidden. Exceptions are
        /// written to the error log.
        /// </summary>
        private void INFO_Stick_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                    case 01:
                        INFO_LefttStick_Image.Visibility = Visibility.Visible;
                        INFO_RightStick_Image.Visibility = Visibility.Visible;
                        INFO_LeftStickINFO.Visibility = Visibility.Visible;
                        INFO_RightStickINFO.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("INFO_Stick_Button_MouseEnter", ex);
            }
        }

        /// <summary>
        /// Hides the same four stick elements for versions 0 and 1. Any exception is discarded
        /// without logging.
        /// </summary>
        private void INFO_Stick_Image_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                    case 01:
                        INFO_LefttStick_Image.Visibility = Visibility.Hidden;
                        INFO_RightStick_Image.Visibility = Visibility.Hidden;
                        INFO_LeftStickINFO.Visibility = Visibility.Hidden;
                        INFO_RightStickINFO.Visibility = Visibility.Hidden;
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the trigger callouts and info texts. The version 0 and version 1 cases do the same
        /// thing, and other versions change nothing. Exceptions are discarded.
        /// </summary>
        private void INFO_Trigger_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Visible;
                        INFO_RightTrigger_Image.Visibility = Visibility.Visible;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Visible;
                        INFO_RightTriggerINFO.Visibility = Visibility.Visible;
                        break;
                    case 01:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Visible;
                        INFO_RightTrigger_Image.Visibility = Visibility.Visible;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Visible;
                        INFO_RightTriggerINFO.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Hides the four trigger elements for versions 0 and 1. Exceptions are discarded.
        /// </summary>
        private void INFO_Trigger_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_RightTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Hidden;
                        INFO_RightTriggerINFO.Visibility = Visibility.Hidden;
                        break;
                    case 01:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_RightTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Hidden;
                        INFO_RightTriggerINFO.Visibility = Visibility.Hidden;
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the impulse trigger and impulse motor images for both sides together with their
        /// four info texts, only for versions 0 and 1. Exceptions are discarded.
        /// </summary>
        private void INFO_Impulse_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                    case 01:
                        INFO_LeftImpulseTrigger_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseTrigger_Image.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotor_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotor_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Visible;
                        break;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Hides the eight impulse elements shown on hover, for versions 0 and 1 only.
        /// </summary>
        private void INFO_Impulse_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

                switch (DeviceVersion)
                {
                    case 00:
                    case 01:
                        INFO_LeftImpulseTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_RightImpulseTrigger_Image.Visibility = Visibility.Hidden;
                        INFO_LeftImpulseMotor_Image.Visibility = Visibility.Hidden;
                        INFO_RightImpulseMotor_Image.Visibility = Visibility.Hidden;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Hidden;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Hidden;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Hidden;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Hidden;
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the mapping image and its info text for versions 0 and 1. This handler has no
        /// try/catch, so an exception while reading DeviceVersion propagates out of it.
        /// </summary>
        private void INFO_Mapping_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

            switch (DeviceVersion)
            {
                case 00:
                    INFO_Mapping_Image.Visibility = Visibility.Visible;
                    INFO_MappingINFO.Visibility = Visibility.Visible;
                    break;
                case 01:
                    INFO_Mapping_Image.Visibility = Visibility.Visible;
                    INFO_MappingINFO.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Hides the mapping image and its info text for versions 0 and 1, without a try/catch.
        /// </summary>
        private void INFO_Mapping_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

            switch (DeviceVersion)
            {
                case 00:
                    INFO_Mapping_Image.Visibility = Visibility.Hidden;
                    INFO_MappingINFO.Visibility = Visibility.Hidden;
                    break;
                case 01:
                    INFO_Mapping_Image.Visibility = Visibility.Hidden;
                    INFO_MappingINFO.Visibility = Visibility.Hidden;
                    break;
            }
        }
        #endregion
    }
}
