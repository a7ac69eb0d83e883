/*
 * Runs the sensor and DPI page for the GM31, GM31W_Mouse and GM31W_Dongle mouse types, working on
 * the current profile entry Device_Mouse_GM31_GM31W.MouseData[Profile]. ApplySensor runs on a
 * worker thread. It reads the page's controls into that entry's *_temp fields through the
 * dispatcher, sends the sensor, LED sleep and polling-rate commands, saves, copies the temps into
 * the committed fields, and then reports the result as SDK actions. Checking a DPI stage radio
 * button stores the level index and writes the DPI to the device on a background task. The slider
 * and the text box show the same DPI on two scales, where text equals slider value times 100. The
 * hover and check handlers keep the five stage backgrounds and the four lines between them
 * consistent.
 */
using static UC_Gaming_Gear.MainWindow;
using System;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM31_GM31W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM31_GM31W_New : UserControl
    {
        /// <summary>
        /// The device commands below use the *_temp values written inside the Dispatcher.Invoke
        /// block, so that block has to finish before EnableRemoteControl. Invoke is synchronous,
        /// which guarantees this order.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                // Starts DPI sync on the lighting service with a code per mouse type. The call
                // with an empty code at the end of the try block clears it. If an exception
                // occurs, the catch sends the same clearing call, unless a newer apply aborted
                // this one.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case EnumMouseType.GM31:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                        break;
                    case EnumMouseType.GM31W_Mouse:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                        break;
                    case EnumMouseType.GM31W_Dongle:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                        break;
                }
                // Fixed 200 ms pause after DPI sync starts and before any device traffic or UI
                // reads.
                System.Threading.Thread.Sleep(200);

                DataCenter._MainWindow.WriteLog("========================================================");
                DataCenter._MainWindow.WriteLog("Sensor Apply");

                DataCenter._MainWindow.WriteLog("Get the current UI settings");
                // Invoke blocks this thread until the lambda returns. Every control is read on the
                // UI thread, and every temp field below is written before the first device
                // command.
                Dispatcher.Invoke(() =>
                {
                    // IsChecked is a nullable bool. If it is null, neither branch matches and
                    // AngleSnap_temp keeps its earlier value. The LED sleep check further down
                    // works the same way.
                    if (CheckBox_AngleSnap.IsChecked == true)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp = 1;
                    else if (CheckBox_AngleSnap.IsChecked == false)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp = 0;

                    // Only the wired GM31 reads lift distance from the UI. For both GM31W types,
                    // Lift_temp is left alone and Lift is not committed later, so the lift SDK
                    // action reports whatever Lift already held.
                    if (DataCenter._MainWindow.MouseType == EnumMouseType.GM31)
                    {
                        // Combo index 0 maps to 4, and any other index, including -1 for no
                        // selection, maps to 6. These are the only two values the lift switch
                        // below reports.
                        if (ComboBox_LiftSwitch.SelectedIndex == 0)
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp = 4;
                        else
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp = 6;
                    }

                    // Combo index n stores 2^n, so indexes 0, 1, 2 and 3 give 1, 2, 4 and 8. With
                    // no selection the index is -1, Pow gives 0.5, and the byte cast truncates it
                    // to 0, which the SDK switch below ignores.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate = (byte)Math.Pow((double)2, ComboBox_PollingRateSwitch.SelectedIndex);

                    if (CheckBox_LEDSleepMode.IsChecked == true)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = 1;
                    else if (CheckBox_LEDSleepMode.IsChecked == false)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = 0;

                    ModifyDpiIndex_temp();


                });
                DataCenter._MainWindow.WriteLog("Finish");

                DataCenter._MainWindow.WriteLog("Command the device");
                // Remote control is enabled before the sensor, LED sleep and polling-rate writes
                // that follow.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();

                DataCenter._MainWindow.WriteLog("Set Sensor");
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetSensor();//要在polling之前,lift之後
                DataCenter._MainWindow.WriteLog("Sensor Finish");

                DataCenter._MainWindow.WriteLog("Set LED SleepMode");
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetLEDSleepMode();
                DataCenter._MainWindow.WriteLog("LED SleepMode Finish");

                DataCenter._MainWindow.WriteLog("Set Polling Rate");
                // For the dongle, the rate is written twice with the same value. First the link is
                // dropped, the Remotecontrol flag is cleared and remote control is enabled again,
                // then the rate is written with the flag true. After a 30 ms wait the link is
                // restored, and after 10 ms more the rate is written with the flag false.
                if (DataCenter._MainWindow.MouseType == EnumMouseType.GM31W_Dongle)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleDisConnect();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, true);//修改為2.4G模式之前的POLLING RATE
                    System.Threading.Thread.Sleep(30);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleConnect();
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, false);//修改為2.4G模式後的POLLING RATE
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, false);
                }
                DataCenter._MainWindow.WriteLog("Polling Rate Finish");

                DataCenter._MainWindow.WriteLog("Save current settings");
                // If any device step above throws, control jumps to the catch before this point.
                // Save and the commits below then do not run, and only the *_temp fields carry the
                // new UI values.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();

                // The committed AngleSnap and Lift are copied from the temps only after Save
                // returns.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp;
                if (DataCenter._MainWindow.MouseType == EnumMouseType.GM31)
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp;
                DataCenter._MainWindow.WriteLog("Finish");

                // The cases here match the values written at the UI step, which are powers of
                // two starting at 1 for combo indexes 0 to 3.
                switch (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate)
                {
                    // Each case sends one fixed action string. Index 0 (value 1) pairs with the
                    // 1000 action, and index 3 (value 8) with the 125 action.
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_1000");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_500");
                        break;
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_250");
                        break;
                    case 8:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_125");
                        break;
                    default:
                        break;
                }

                // Only the values 4 and 6 send an action. Any other stored Lift sends nothing.
                switch (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift)
                {
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM31_Low");
                        break;
                    case 6:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM31_High");
                        break;
                }

                // Reads AngleSnap_temp, which equals the AngleSnap value just committed, so the
                // SDK sees the UI choice.
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp == 1)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM31_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM31_Off");

                // InvokeAsync queues this block and returns without waiting. The clearing
                // SetMysticLightSync call at the end of the try block can therefore run on this
                // thread before the queued UI work does.
                Dispatcher.InvokeAsync(() =>
                {
                    // The text is the slider value times 100. A slider value of 16 sends
                    // "Mouse_DPI_GM31_1600".
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM31_" + DPI_All_SliderValue.Text);

                    // Re-enables the popup content, turns feedback reading back on and hides the
                    // loading image. The catch restores the same three.
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;

                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;


                    // Same per-type codes as the DPI sync at the start. Any other mouse type sends
                    // no device sync.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case EnumMouseType.GM31:
                            DataCenter._MainWindow.SetDeviceSync("0D31");
                            break;
                        case EnumMouseType.GM31W_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("0D3B");
                            break;
                        case EnumMouseType.GM31W_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("0D3C");
                            break;
                    }

                });

                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            }
            catch (Exception ex)
            {
                // Restores the same UI state as the success path, so the popup is not left
                // disabled after a failure, unless a newer apply aborted this one. Control access
                // goes through the dispatcher, since this handler runs on the worker thread.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    // Uses the blocking Invoke, so the controls are restored before the error is
                    // logged.
                    Dispatcher.Invoke(() =>
                    {
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;

                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });
                }

                // Logged for every exception, including ThreadAbortException, which skips only the
                // UI restore and the clearing call.
                DataCenter._MainWindow.WriteLog("[GM31W Apply Sensor ERROR!] " + ex.Message);
                if (!(ex is System.Threading.ThreadAbortException))
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            }
        }

        #region DPI setting

        /// <summary>
        /// Stage values 0 to 4 check the matching radio button, and any other value changes no
        /// radio. Checking a button that was unchecked raises its Checked handler and so
        /// ChangeProfile. That handler returns early while bFeedback or firstload is set.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            Dispatcher.Invoke(() =>
            {
                switch (stage)
                {
                    case 0:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 1:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                    default:
                        break;
                }
            });
            // The slider is set from the DPI stored for DPILevel_cur, not from the stage argument,
            // plus one. A stored entry of 15 gives slider 16, and the text box then shows 1600.
            Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur] + 1;
        }

        /// <summary>
        /// Receives a zero-based DPI level from the radio handlers, where button 1 gives 0 and
        /// button 5 gives 4. It writes that level to the device and then refreshes the DPI part of
        /// the page.
        /// </summary>
        private void ChangeProfile(int index)
        {
            // While bFeedback or firstload is set, radio changes made by code, such as those from
            // SetDPIStageUI, return here without logging or writing to the device.
            if (bFeedback) return;

            if (firstload) return;

            DataCenter._MainWindow.WriteLog("========================================================");
            DataCenter._MainWindow.WriteLog("DPI Level Change : " + index.ToString());

            // Both the temp and the current level are set at once. The committed DPILevel is
            // copied from the temp only after the UI reload below.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur = (byte)index;

            // The task is not awaited. The UI reload, the DPILevel commit and the device sync
            // below run without waiting for SetDPI and Save, and an exception inside the task is
            // not seen here.
            Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDPI();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableRemoteControl();
            });
            UILoadDataFromProfile_DPI();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp;

            // Same per-type sync codes as ApplySensor. Other mouse types get no sync.
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM31:
                    DataCenter._MainWindow.SetDeviceSync("0D31");
                    break;
                case EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("0D3B");
                    break;
                case EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("0D3C");
                    break;
            }
            DataCenter._MainWindow.WriteLog("Finish");
        }

        /// <summary>
        /// Each Checked handler shows the pressed background, hides the line or lines touching that
        /// stage, and then calls ChangeProfile with the stage's zero-based index.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(0);
        }

        /// <summary>
        /// Each Unchecked handler restores the normal background. A line is shown again only if the
        /// stage on its other side is not checked. Unlike MouseLeave, hover is not considered here.
        /// </summary>
        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
                DPI_Line_12.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;

            ChangeProfile(1);
        }

        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_1.IsChecked == false)
                DPI_Line_12.Visibility = Visibility.Visible;
            if (RadioButton_DPI_3.IsChecked == false)
                DPI_Line_23.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }

        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
                DPI_Line_23.Visibility = Visibility.Visible;
            if (RadioButton_DPI_4.IsChecked == false)
                DPI_Line_34.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(3);
        }

        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_3.IsChecked == false)
                DPI_Line_34.Visibility = Visibility.Visible;
            if (RadioButton_DPI_5.IsChecked == false)
                DPI_Line_45.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(4);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_4.IsChecked == false)
                DPI_Line_45.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The MouseEnter handlers give the same pressed look as Checked but do not call
        /// ChangeProfile, so hovering never writes to the device.
        /// </summary>
        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                    DPI_Line_12.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
                    DPI_Line_12.Visibility = Visibility.Visible;
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                    DPI_Line_23.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                    DPI_Line_23.Visibility = Visibility.Visible;
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                    DPI_Line_34.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                    DPI_Line_34.Visibility = Visibility.Visible;
                if (RadioButton_DPI_5.IsChecked == false && !RadioButton_DPI_5.IsMouseOver)
                    DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                    DPI_Line_45.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region SLider
        /// <summary>
        /// ValueChanged can fire before the text box field is assigned, for example while the XAML
        /// loads, hence the null check.
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null)
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }

        #endregion

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Commits the typed value (Enter and LostFocus). Empty text is restored from the slider, and
        /// other values are clamped to 100 to 12000. Integer division then drops the last two digits,
        /// so 1250 becomes slider 12. A value that Convert.ToInt32 cannot parse is logged under
        /// functionName instead of thrown.
        /// </summary>
        private void CommitDpiText(string functionName)
        {
            try
            {
                // Empty text is replaced with the current slider value times 100.
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Each check parses the text again, so "20000" becomes "12000" and "50"
                    // becomes "100". Text that cannot be parsed throws here and reaches the catch,
                    // and the text stays as typed.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 12000) DPI_All_SliderValue.Text = "12000";
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100) DPI_All_SliderValue.Text = "100";
                }
                // If the slider value changes, ValueChanged rewrites the text as slider times 100,
                // so a typed 1250 shows as 1200. If the slider already held 12, the event does not
                // fire and 1250 stays on screen.
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(functionName, ex);
            }
        }

        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Marking Enter as handled stops the TextBox from processing it further before the
                // commit.
                e.Handled = true;
                CommitDpiText("DPI_All_SliderValue_PreviewKeyDown");
            }
        }

        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any typed text with a non-digit is rejected. A long string of digits still passes
            // and can overflow Convert.ToInt32 in CommitDpiText, where the error is logged.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        void MoveCustomCaret_DPI()
        {
            Point point = new Point();
            // Places the custom caret at the rectangle of the character at the caret index.
            point = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            // The rectangle can report infinite coordinates, for example an empty rect before
            // layout. Each axis is moved only when its coordinate is finite.
            if (!Double.IsInfinity(point.X))
            {
                Canvas.SetLeft(Caret_DPI, point.X);
            }
            if (!Double.IsInfinity(point.Y))
            {
                Canvas.SetTop(Caret_DPI, point.Y);
            }
        }

        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            // The custom caret is shown only while the text box has focus. LostFocus collapses it
            // again.
            Caret_DPI.Visibility = Visibility.Visible;
        }

        /// <summary>Hides the custom caret and applies the same clamp and commit as Enter.</summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Collapsed;
            CommitDpiText("DPI_All_SliderValue_LostFocus");
        }

        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // Steps in slider units, so one click changes the shown DPI by 100. DPI_min and
            // DPI_Max are compared on that same scale.
            if (Slider_DPI_All_NEW.Value > DPI_min)
                Slider_DPI_All_NEW.Value--;
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < (DPI_Max))
                Slider_DPI_All_NEW.Value++;
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;

            // The hint depends on the button's Tag string. Other tags do nothing, and the wired
            // GM31 has no Power hint case.
            switch (btn.Tag)
            {
                case "Sensor":
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case EnumMouseType.GM31:
                            Sensor_Hint.Visibility = Visibility.Visible;
                            break;
                        case EnumMouseType.GM31W_Mouse:
                        case EnumMouseType.GM31W_Dongle:
                            Sensor_Hint_W.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                case "Power":
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case EnumMouseType.GM31W_Mouse:
                            Power_Hint_W.Visibility = Visibility.Visible;
                            break;
                        case EnumMouseType.GM31W_Dongle:
                            Power_Hint_WD.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }
    }
}
