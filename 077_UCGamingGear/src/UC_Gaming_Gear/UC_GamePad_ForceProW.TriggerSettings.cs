/*
 * Backs the trigger page of this gamepad user control. It copies one trigger's range slider onto
 * the other when a sync checkbox is on, and stores each slider inverted (100 minus the value) as
 * the active profile's trigger StartValue/EndValue. It then sends those values with
 * SetTriggerValue, saves, and echoes them into INFO text blocks. The two sync checkboxes exclude
 * each other through IsEnabled and a cover element, and the
 * Trigger_LeftSynctoRight/Trigger_RightSynctoLeft flags they set steer SetTrigger. The file also
 * resets triggers to 0/100 and reads them back, toggles hover hints per button Tag, and mirrors
 * the two stick sliders into text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Event-shaped handler that applies the current slider positions. It stops the trigger
        /// thread, mirrors one side if a sync flag is set, writes the profile on the UI thread,
        /// sends the four values, logs, waits, saves, refreshes INFO, restarts the thread and
        /// notifies the SDK, in that order. At most one sync branch runs, and the left-to-right
        /// flag is tested first.
        /// </summary>
        public void SetTrigger(object sender, EventArgs e)
        {
            try
            {
                // Everything up to Thread_Trigger_start at the end runs while the trigger thread
                // is stopped.
                Thread_Trigger_Stop();


                //手把
                //左Trigger
                if (Trigger_LeftSynctoRight)
                {                                      
                    //如果 左trigger的UpperValue大於右trigger的最大值
                    if (LeftTriggerRangeSlider.UpperValue > this.RightTriggerRangeSlider.AllowedMaximum)
                    {
                        // Left upper end above the right slider's AllowedMaximum is pinned to that
                        // maximum. For example, left upper 95 with right maximum 90 gives right
                        // upper 90.
                        this.RightTriggerRangeSlider.UpperValue = this.RightTriggerRangeSlider.AllowedMaximum;
                    }
                    else if (LeftTriggerRangeSlider.UpperValue < this.RightTriggerRangeSlider.AllowedMinimum)
                    {
                        this.RightTriggerRangeSlider.UpperValue = this.RightTriggerRangeSlider.AllowedMinimum;
                    }
                    else
                    {
                        // Inside the right slider's allowed range, the value is copied exactly.
                        RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                    }

                    // The lower end is clamped the same way, checked against both the minimum and
                    // the maximum.
                    if (LeftTriggerRangeSlider.LowerValue < this.RightTriggerRangeSlider.AllowedMinimum)
                    {
                        this.RightTriggerRangeSlider.LowerValue = this.RightTriggerRangeSlider.AllowedMinimum;
                    }
                    else if (LeftTriggerRangeSlider.LowerValue > this.RightTriggerRangeSlider.AllowedMaximum)
                    {
                        this.RightTriggerRangeSlider.LowerValue = this.RightTriggerRangeSlider.AllowedMaximum;
                    }
                    else
                    {
                        RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                    }
                }
                //右Trigger
                else if (Trigger_RightSynctoLeft)
                {
                    //如果 右trigger的UpperValue大於左trigger的最大值                
                    if (RightTriggerRangeSlider.UpperValue > this.LeftTriggerRangeSlider.AllowedMaximum)
                    {
                        //將左trigger的值推入最大值                  
                        this.LeftTriggerRangeSlider.UpperValue = this.LeftTriggerRangeSlider.AllowedMaximum;
                    }
                    else
                    {
                        // In this direction the upper end is checked only against the left
                        // maximum, so a value below the left minimum is copied as is.
                        this.LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                    }
                    
                    // The lower end is checked only against the left minimum.
                    if (RightTriggerRangeSlider.LowerValue < this.LeftTriggerRangeSlider.AllowedMinimum)
                    {
                       this.LeftTriggerRangeSlider.LowerValue = this.LeftTriggerRangeSlider.AllowedMinimum;
                    }
                    else
                    {
                        this.LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;
                    }
                }


                //存入狀態值結構
                this.Dispatcher.Invoke(() =>
                {
                    //Trigger Start和End所代表是trigger控制壓感大小 只有在Form中block是從上倒下 所以start values輸入100 - ()來進行反向輸入
                    //結構存入start value是trigger的Upper value 相反亦然
                    //Left trigger
                    //左
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue = (byte)(100.0 - LeftTriggerRangeSlider.UpperValue);
                    // Slider ends are swapped and inverted. Upper 80 and Lower 20 give StartValue
                    // 20 and EndValue 80. The (byte) cast drops the fraction, so Upper 79.4 gives
                    // 100 − 79.4 = 20.6, stored as 20.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue = (byte)(100.0 - LeftTriggerRangeSlider.LowerValue);

                    //右
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue = (byte)(100.0 - RightTriggerRangeSlider.UpperValue);
                    // The right trigger uses the same inversion, in the profile slot chosen by
                    // casting Profile to int.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue = (byte)(100.0 - RightTriggerRangeSlider.LowerValue);

                });

                // Arguments go in the order left start, left end, right start, right end. Here the
                // slider is rounded by ToString("F0") before subtracting, so Upper 79.4 becomes
                // "79" and sends 21 while the profile above holds 20. A slider that rounds above
                // 100 makes the difference negative, and Convert.ToByte then throws into the catch
                // below.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetTriggerValue((System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.LowerValue.ToString("F0")))));

                // Only the left trigger is logged. "Low" carries the start value derived from
                // UpperValue, and "Upper" the end value derived from LowerValue.
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - System.Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : " + (100 - System.Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))).ToString());



                // Waits 100 ms between sending the values and Save, blocking whichever thread runs
                // this method.
                System.Threading.Thread.Sleep(100);

                //存入設備中
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();

                // The INFO blocks show the profile's truncated byte values, which can differ by
                // one from what was sent to the device.
                this.Dispatcher.Invoke(() =>
                {
                    //INFO
                    //-------------------------------------------------------------------------------------------
                    //左Trigger INFO InforForm
                    //左
                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue.ToString("F0");
                    // A byte formatted with "F0" prints as a plain whole number.
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue.ToString("F0");

                    //右
                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue.ToString("F0");
                    // Right-trigger INFO is refreshed from the same profile slot as the left.
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue.ToString("F0");

                });

                // Started again only after Save and the INFO refresh have finished.
                Thread_Trigger_start();//再開始Initial值取回程序

                // Reached only if no earlier step threw.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Trigger_SetValue");
            }
            catch (Exception ex)
            {
                // Any exception is logged under this name, and the remaining steps are skipped,
                // including the thread restart.
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }

        //checkbox select
        private void Trigger_Sync_Left_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            // Turning on left-to-right sync disables the right box and shows its cover, so only
            // one direction can be active. It copies the left range onto the right at once with
            // SetTrigger's clamping, then writes the profile, sends, saves and refreshes INFO.
            // Unlike SetTrigger, it neither stops the trigger thread nor waits before Save.
            try
            {
                //左右互斥鎖  
                Trigger_Sync_Right_checkbox.IsEnabled = false;
                // The cover over the right side stays visible until the left box is unchecked.
                Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;

                // SetTrigger reads this flag to keep copying left onto right on later changes.
                Trigger_LeftSynctoRight = true;

                //先將兩邊代的值調整為一樣

                //如果 左trigger的UpperValue大於右trigger的最大值
                if (LeftTriggerRangeSlider.UpperValue > this.RightTriggerRangeSlider.AllowedMaximum)
                {
                    // The bounds are the right slider's AllowedMaximum/AllowedMinimum, so the
                    // right side may end up narrower than the left.
                    this.RightTriggerRangeSlider.UpperValue = this.RightTriggerRangeSlider.AllowedMaximum;
                }
                else if (LeftTriggerRangeSlider.UpperValue < this.RightTriggerRangeSlider.AllowedMinimum)
                {
                    this.RightTriggerRangeSlider.UpperValue = this.RightTriggerRangeSlider.AllowedMinimum;
                }
                else
                {
                    RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                }

                // The lower end is clamped to the right slider's bounds in both directions.
                if (LeftTriggerRangeSlider.LowerValue < this.RightTriggerRangeSlider.AllowedMinimum)
                {
                    this.RightTriggerRangeSlider.LowerValue = this.RightTriggerRangeSlider.AllowedMinimum;
                }
                else if (LeftTriggerRangeSlider.LowerValue > this.RightTriggerRangeSlider.AllowedMaximum)
                {
                    this.RightTriggerRangeSlider.LowerValue = this.RightTriggerRangeSlider.AllowedMaximum;
                }
                else
                {
                    RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                }



                // The SDK is told about the sync before the values are written to the profile and
                // device.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Trigger_SyncLeft");


                //存入狀態值結構
                this.Dispatcher.Invoke(() =>
                {
                    //Trigger Start和End所代表是trigger控制壓感大小 只有在Form中block是從上倒下 所以start values輸入100 - ()來進行反向輸入
                    //結構存入start value是trigger的Upper value 相反亦然
                    //Left trigger
                    //左
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue = (byte)(100.0 - LeftTriggerRangeSlider.UpperValue);
                    // The same 100-minus inversion as SetTrigger is used, so Lower 20 stores
                    // EndValue 80.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue = (byte)(100.0 - LeftTriggerRangeSlider.LowerValue);

                    //右
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue = (byte)(100.0 - RightTriggerRangeSlider.UpperValue);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue = (byte)(100.0 - RightTriggerRangeSlider.LowerValue);

                });

                // The values are rounded here but truncated for the profile, exactly as in
                // SetTrigger.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetTriggerValue((System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.LowerValue.ToString("F0")))));



                //存入設備中
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();

                // The INFO blocks are refreshed from the profile after Save.
                this.Dispatcher.Invoke(() =>
                {
                    //INFO
                    //-------------------------------------------------------------------------------------------
                    //左Trigger INFO InforForm
                    //左
                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue.ToString("F0");
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue.ToString("F0");

                    //右
                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue.ToString("F0");
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue.ToString("F0");

                });

            }
            catch (Exception ex)
            {
                // An exception is logged and the remaining steps skipped, and the flag and lock
                // set above stay in place.
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Checked", ex);
            }
        }


        //checkbox unselect
        private void Trigger_Sync_Left_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking releases the lock on the right box, hides its cover and clears the flag.
            // Slider values stay where syncing put them, and nothing is sent or saved.
            try
            {
                //解開左右鎖
                Trigger_Sync_Right_checkbox.IsEnabled = true;
                Trigger_Hint_Right_Cover.Visibility = Visibility.Collapsed;

                Trigger_LeftSynctoRight = false;

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Unchecked", ex);
            }
        }

        /// <summary>
        /// Mirror of the left handler with roles swapped: it disables the left box, shows its
        /// cover, sets Trigger_RightSynctoLeft and copies right onto left. It then notifies the
        /// SDK, writes the profile, sends, saves and refreshes INFO. Here the upper end is checked
        /// only against the left maximum and the lower end only against the left minimum.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                //左右互斥鎖
                Trigger_Sync_Left_checkbox.IsEnabled = false;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;

                // SetTrigger tests Trigger_LeftSynctoRight first, but the disabled left box keeps
                // both flags from being set through these checkboxes.
                Trigger_RightSynctoLeft = true;
                //先將兩邊代的值調整為一樣

                //如果 右trigger的UpperValue大於左trigger的最大值                
                if (RightTriggerRangeSlider.UpperValue > this.LeftTriggerRangeSlider.AllowedMaximum)
                {
                    //將左trigger的值推入最大值                  
                    this.LeftTriggerRangeSlider.UpperValue = this.LeftTriggerRangeSlider.AllowedMaximum;
                }
                else
                {
                    // Any right upper value not above the left maximum is copied unchanged,
                    // including values below the left minimum.
                    this.LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                }


                // Any right lower value not below the left minimum is copied unchanged.
                if (RightTriggerRangeSlider.LowerValue < this.LeftTriggerRangeSlider.AllowedMinimum)
                {
                    this.LeftTriggerRangeSlider.LowerValue = this.LeftTriggerRangeSlider.AllowedMinimum;
                }
                else
                {
                    this.LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;
                }


                // Sent before the profile and device writes, as in the left handler.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Trigger_SyncRight");

                //存入狀態值結構
                this.Dispatcher.Invoke(() =>
                {
                    //Trigger Start和End所代表是trigger控制壓感大小 只有在Form中block是從上倒下 所以start values輸入100 - ()來進行反向輸入
                    //結構存入start value是trigger的Upper value 相反亦然
                    //Left trigger
                    //左
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue = (byte)(100.0 - LeftTriggerRangeSlider.UpperValue);
                    // Left EndValue comes from the inverted LowerValue. Lower 30 stores 70.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue = (byte)(100.0 - LeftTriggerRangeSlider.LowerValue);

                    //右
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue = (byte)(100.0 - RightTriggerRangeSlider.UpperValue);
                    // Right StartValue and EndValue are inverted from Upper and Lower
                    // respectively.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue = (byte)(100.0 - RightTriggerRangeSlider.LowerValue);

                });

                // A rounded slider value above 100 makes Convert.ToByte throw, and the catch then
                // skips Save.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetTriggerValue((System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.UpperValue.ToString("F0"))))
                    , (System.Convert.ToByte(100 - System.Convert.ToInt32(RightTriggerRangeSlider.LowerValue.ToString("F0")))));


                //存入設備中
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                // The INFO text reflects the profile values just stored.
                this.Dispatcher.Invoke(() =>
                {
                    //INFO
                    //-------------------------------------------------------------------------------------------
                    //左Trigger INFO InforForm
                    //左
                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue.ToString("F0");
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue.ToString("F0");

                    //右
                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue.ToString("F0");
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue.ToString("F0");

                });
            }
            catch (Exception ex)
            {
                // Only the error is logged, and the lock and flag set above remain.
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Checked", ex);
            }
        }

        /// <summary>
        /// Re-enables the left box, hides its cover and clears the right-to-left flag. Sliders,
        /// profile and device are left unchanged.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                //解開左右鎖
                Trigger_Sync_Left_checkbox.IsEnabled = true;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Collapsed;

                Trigger_RightSynctoLeft = false;

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Unchecked", ex);
            }
        }



        /// <summary>
        /// 還原預設值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_TriggerPage_Default_Click(object sender, RoutedEventArgs e)
        {
            // Resets both triggers to the full range. StartValue 0 and EndValue 100 correspond to
            // slider Upper 100 and Lower 0 under the inversion used elsewhere. The values are
            // sent, saved and then read back, while sliders and INFO are not touched directly
            // here.
            try
            {
                // Only the active profile's slot is reset.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.StartValue = 0;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.EndValue = 100;

                // The right trigger gets the same full-range defaults as the left.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.StartValue = 0;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.EndValue = 100;

                // The same four defaults go to the device in left start, left end, right start,
                // right end order.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetTriggerValue(0, 100, 0, 100);



                //這是還原預設的程序先將更新值在底達給裝置，舊狀態取回讓前面的數值更新之後在輸出狀態值進行存檔。
                System.Threading.Thread.Sleep(100);
                // Save runs between two 100 ms waits: after SetTriggerValue and before
                // GetTriggerValue.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                System.Threading.Thread.Sleep(100);
                // Reads the trigger values back from the device after saving.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTriggerValue();


                // The empty catch below discards any exception without logging, and the remaining
                // steps are skipped.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Trigger_Default");
            }
            catch
            {
            }

        }


        /// <summary>
        /// Shows the hint matching the hovered button's Tag. There is no try block, so sender must
        /// be a Button whose Tag is set.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            // Without a try block, a non-Button sender leaves btn null, and the Tag check then
            // throws.
            System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;

            //Power
            if (btn.Tag.Equals("Power"))
            {
                // The Power hint depends on the pad type: the wired type shows Power_Hint_W, the
                // wireless type Power_Hint_WD, and any other type shows nothing.
                if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired)
                { Power_Hint_W.Visibility = Visibility.Visible; }
                else if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless)
                { Power_Hint_WD.Visibility = Visibility.Visible; }
            }
            //Vibration
            else if (btn.Tag.Equals("Vibration"))
                Vibration_Hint.Visibility = Visibility.Visible;
            //Trigger
            else if (btn.Tag.Equals("Trigger"))
                Trigger_Hint.Visibility = Visibility.Visible;
            //Mapping
            else if (btn.Tag.Equals("Mapping"))
                Mapping_Hint.Visibility = Visibility.Visible;
            //Stick
            else if (btn.Tag.Equals("Stick"))
                Stick_Hint.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Hides the hint shown on enter, chosen by the same Tag strings.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The same cast and Tag requirements as the enter handler apply.
            System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;

            //Power
            if (btn.Tag.Equals("Power"))
            {
                // Both power hints are collapsed, so no pad-type check is needed when leaving.
                Power_Hint_W.Visibility = Visibility.Collapsed;
                // Collapsing the hint that was never shown has no visible effect.
                Power_Hint_WD.Visibility = Visibility.Collapsed;
            }
            //Vibration
            else if (btn.Tag.Equals("Vibration"))
                Vibration_Hint.Visibility = Visibility.Collapsed;
            //Trigger
            else if (btn.Tag.Equals("Trigger"))
                Trigger_Hint.Visibility = Visibility.Collapsed;
            //Mapping
            else if (btn.Tag.Equals("Mapping"))
                Mapping_Hint.Visibility = Visibility.Collapsed;
            //Stick
            else if (btn.Tag.Equals("Stick"))
                Stick_Hint.Visibility = Visibility.Collapsed;
        }


        #region 
        /// <summary>
        /// Shows the outer threshold slider's value in its value box and in both left-stick and
        /// right-stick INFO blocks, so one slider value serves both sticks.
        /// </summary>
        private void STICK_Slider_OuterThreshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                //在textbox早元件初始化時為null
                if (Slider_OuterThreshold_Valuebox != null)
                {
                    // Value.ToString() prints the double as is, so fractional values show their
                    // decimals.
                    Slider_OuterThreshold_Valuebox.Text = STICK_Slider_OuterThreshold.Value.ToString();
                }

                // The INFO blocks are not null-checked, and an exception from them goes to the
                // catch.
                INFO_LeftStickINFO_OuterThresholdValue.Text = STICK_Slider_OuterThreshold.Value.ToString();
                INFO_RightStickINFO_OuterThresholdValue.Text = STICK_Slider_OuterThreshold.Value.ToString();
            }
            catch (Exception ex)
            {
                // Entries are logged under the label shown, not this method's name.
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_OuterThreshold_PreviewDragOver", ex);
            }
        }

        #endregion


        #region
        /// <summary>
        /// Mirrors the dead-zone slider's value into its value box and into both sticks' INFO
        /// blocks.
        /// </summary>
        private void STICK_Slider_DeadZone_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Casting to object makes this a plain reference check against null.
                if ((object)Slider_DeadZone_Valuebox != null)
                {
                    Slider_DeadZone_Valuebox.Text = STICK_Slider_DeadZone.Value.ToString();
                }
                //--------------------------
                INFO_LeftStickINFO_DeadZoneValue.Text = STICK_Slider_DeadZone.Value.ToString();
                // Both sticks show the same dead-zone value.
                INFO_RightStickINFO_DeadZoneValue.Text = STICK_Slider_DeadZone.Value.ToString();
            }
            catch (Exception ex)
            {
                // This label is the same as in the outer-threshold handler, so log entries from
                // the two handlers carry the same name.
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_OuterThreshold_PreviewDragOver", ex);
            }
        }

        #endregion
    }
}
