/*
 * Sets up the Force Pro wireless gamepad page when it loads and keeps its controls in step with
 * values read back from the device. UserControlLoaded starts the device's input-reading thread if
 * needed, fills in the three profile slots, and loads the profile names. It then sends a fixed
 * series of read requests to the device and hides the main window's loading popup. UpdateTrigger,
 * UpdateTriggerStatus and UpdateStick take the (sender, EventArgs) handler shape and copy the
 * current profile's trigger and stick settings into the controls. The shared device object lives
 * on DataCenter._MainWindow, and each handler clears its GetReturn flag once the controls are
 * updated.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Windows.Media.PlayTo;
using System.Security.Principal;
using System.Threading.Tasks;
using System.IO;
using Microsoft.Win32;
using System.Windows.Threading;


namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Runs the load sequence in four sections, each in its own try block, so a failure is
        /// logged and the next section still runs. Every control access goes through
        /// Dispatcher.Invoke, while the Thread.Sleep waits block whichever thread calls this
        /// method. The profile names must be bound before the device reads start, and the loading
        /// popup is hidden last, after the reads and the chart update.
        /// </summary>
        private void UserControlLoaded()
        {
            #region Device Setting

            #region Device Name 

            // This key is used both in the per-user folder name checked below and in the
            // NameDataManagement load and save calls, so changing it points them at a different
            // set of stored profile names.
            devicename = "Force_Pro";
            #endregion

            #region Read Thread

            // A new reader thread running ReadData is created and started when none exists or the
            // old one is Aborted, Stopped or Unstarted. A thread in any other state, such as
            // Running or WaitSleepJoin, is left alone, so reloading the control does not start a
            // second reader.
            try
            {
                /* read thread 開啟*/
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread == null)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Aborted)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Stopped)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Unstarted)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                }

                // The three profile slots, indexes 0 to 2, get a fresh GamePad_Struct when empty.
                // The handlers below index GamePad_Profile by the current Profile and read its
                // fields, so an empty slot would throw there.
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[0] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[0] = new GamePad_Struct();
                }
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[1] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[1] = new GamePad_Struct();
                }
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[2] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[2] = new GamePad_Struct();
                }
            }
            catch (Exception ex)
            {
                // Logs the failure and carries on with the profile-name section rather than
                // abandoning the load.
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Read Thread Start ", ex);
            }
            #endregion

            #region Get Profile Data

            try
            {
                // Clearing the source first means the later assignment of the same name array
                // counts as a real change, so the ComboBox rebuilds its items from the updated
                // names.
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_Profile.ItemsSource = null;
                });

                // This local flag is set by the background task once the names are ready or their
                // load has failed. The loop
                // below polls it every 10 ms for at most 10 rounds, about 100 ms. After that the
                // list is bound whether or not the task has finished.
                var MacroNameDone = false;
                // Loads the names on a thread-pool task so file access runs off this thread. The
                // finally block sets the flag whether the load succeeds or throws.
                Task.Run(() =>
                {
                    try
                    {
                    // The current Windows user's SID makes the name folder per user, named
                    // GearPath + SID + "_" + devicename.
                    string tsid = WindowsIdentity.GetCurrent().User.Value;

                    bool CheckNamefileExist = Directory.Exists(DataCenter._MainWindow.GearPath + tsid + "_" + devicename);

                    // With no folder yet, default names are generated for the display array and
                    // the name data is saved through NameDataManagement, which is expected to
                    // create the stored names for the next load.
                    if (!CheckNamefileExist)
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            // Display names are numbered from 1 while array slots start at 0. For
                            // i = 2 the name is the localized "T_String_Profile_" resource, a
                            // space and "2", written to slot 1.
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName[i - 1] = this.TryFindResource("T_String_Profile_") as string + " " + i.ToString();
                        }
                        NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData);
                    }
                    else
                    {
                        // The stored names replace the in-memory DeviceNameData before being
                        // copied for display.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData = NameDataManagement.GetNameData(devicename);
                        for (int i = 0; i < 3; i++)
                        {
                            // An empty stored name falls back to the default. For example, an
                            // empty name in slot 1 shows as the resource string plus " 2", and a
                            // non-empty stored name is shown as saved.
                            if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData.ProfileName[i] != "")
                            {
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData.ProfileName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName[i] = this.TryFindResource("T_String_Profile_") as string + " " + (i + 1).ToString();
                            }
                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Profile ", ex);
                    }
                    finally
                    {
                        MacroNameDone = true;
                    }
                });
                int timeoutcount = 0;
                while (!MacroNameDone)
                {
                    Thread.Sleep(10);
                    timeoutcount++;
                    if (timeoutcount >= 10)
                        break;
                }

                // Runs even if the name task has not finished in time, so the list can show
                // whatever the display array holds at this point. Index 0 selects the first
                // profile.
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceNameData_Show.ProfileName;
                    ComboBox_Profile.SelectedIndex = 0;
                });

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Profile ", ex);
            }

            #endregion

            #region Get Device Data

            #region Get Data
            try
            {
                // Stays true for the whole read sequence. It is cleared after the last request and
                // again in the catch block, so an exception partway through never leaves it set.
                InitDeviceGetData = true;

                // Requests are sent one at a time with a 50 ms pause after each, giving the device
                // time before the next command. Stick mode and stick values are read for sticks 1
                // and 2 separately.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GatDeviceID();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadDeviceVersion();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetFWVersionValue();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetProfile();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetBatteryValue();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTriggerValue();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTrigger_status_Value();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(1);
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(2);
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetButtonsValue();
                Thread.Sleep(50);

                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GatAutoCalibration();
                Thread.Sleep(50);

                // No pause follows the last request, because the flag is cleared right away.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetVibrationValue();
                InitDeviceGetData = false;

                // The chart's X range is taken from the dead-zone and outer-threshold sliders. For
                // example, a dead-zone slider at 10 with an outer threshold of 100 gives the range
                // 10 to 100.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                    STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                }));
            }
            catch (Exception ex)
            {
                InitDeviceGetData = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", ex);
            }
            #endregion

            #endregion

            #endregion

            #region UI INIT
            // Hidden even when earlier sections failed, because every section catches its own
            // errors.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
            #endregion

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Copies the left and right trigger start and end values into the text fields and range
        /// sliders, then clears GetReturn inside the same dispatcher callback. Any exception is
        /// logged and not rethrown.
        /// </summary>
        public void UpdateTrigger(object sender, EventArgs e)
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger Invoke!");

                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The text fields show the device values as they are, while the sliders below
                    // show them inverted.
                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "Start").ToString();
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "End").ToString();
                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "Start").ToString();
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "End").ToString();

                    // Each slider value is 100 minus the device value, so start sets the upper
                    // thumb and end sets the lower one. For example, start 20 and end 90 give
                    // UpperValue 80 and LowerValue 10.
                    LeftTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "Start"));
                    LeftTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "End"));
                    RightTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "Start"));
                    RightTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "End"));

                    // The four slider values are joined with no separator, so 80 and 10 appear as
                    // "8010".
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger : " + LeftTriggerRangeSlider.UpperValue.ToString() + LeftTriggerRangeSlider.LowerValue.ToString() + RightTriggerRangeSlider.UpperValue.ToString() + RightTriggerRangeSlider.LowerValue.ToString());

                    // The same four device values are logged as two-digit hex separated by "/",
                    // for example 20 as "14".
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "Start").ToString("X2") + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Left", "End").ToString("X2") + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "Start").ToString("X2") + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.CurrentTriggerValue("Right", "End").ToString("X2"));
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateTrigger", ex);
            }
        }


        /// <summary>
        /// Reflects each trigger's switch state in the trigger-sync checkboxes, lock images and
        /// hint overlays for the current profile. GetReturn is cleared after the Invoke returns.
        /// </summary>
        public void UpdateTriggerStatus(object sender, EventArgs e)
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTriggerStatus Invoke!");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // If either trigger's state is 1, both sync checkboxes are unchecked and
                    // disabled. Otherwise they are only re-enabled, and their checked state is
                    // left as it was.
                    if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.TriggerSwitchState == 1 || DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.TriggerSwitchState == 1)
                    {
                        Trigger_Sync_Left_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsEnabled = false;
                        Trigger_Sync_Left_checkbox.IsEnabled = false;

                    }
                    else
                    {
                        Trigger_Sync_Right_checkbox.IsEnabled = true;
                        Trigger_Sync_Left_checkbox.IsEnabled = true;
                    }

                    // States 0 and 3 share a branch. Any value outside 0 to 3 matches no case and
                    // leaves the left image and hints unchanged.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftTrigger.TriggerSwitchState)
                    {
                        case 0x00:
                        case 0x03:
                            // BeginInvoke queues this update to run after the current Invoke
                            // callback finishes, so it sees the checkbox states set just above.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Left_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockLeft_3") as BitmapImage;
                                // The left hint cover is hidden only while the right sync checkbox
                                // is unchecked. When it is checked, the cover keeps its current
                                // visibility.
                                if (Trigger_Sync_Right_checkbox.IsChecked == false)
                                {
                                    Trigger_Hint_Left_Cover.Visibility = Visibility.Collapsed;
                                }
                                Trigger_Hint_Left.Visibility = Visibility.Collapsed;
                            }));
                            break;
                        // State 1 shows both the left hint and its cover, whatever the sync
                        // checkboxes hold.
                        case 0x01:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Left_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockLeft_1") as BitmapImage;
                                Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                                Trigger_Hint_Left.Visibility = Visibility.Visible;
                            }));
                            break;
                        case 0x02:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Left_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockLeft_2") as BitmapImage;
                                if (Trigger_Sync_Right_checkbox.IsChecked == false)
                                {
                                    Trigger_Hint_Left_Cover.Visibility = Visibility.Collapsed;
                                }
                                Trigger_Hint_Left.Visibility = Visibility.Collapsed;
                            }));

                            break;
                    }
                    // The right side mirrors the left, but its cover is hidden only while the left
                    // sync checkbox is unchecked, and it uses the right-hand lock images.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightTrigger.TriggerSwitchState)
                    {
                        case 0x00:
                        case 0x03:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Right_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockRight_1") as BitmapImage;
                                if (Trigger_Sync_Left_checkbox.IsChecked == false)
                                {
                                    Trigger_Hint_Right_Cover.Visibility = Visibility.Collapsed;
                                }
                                Trigger_Hint_Right.Visibility = Visibility.Collapsed;
                            }));
                            break;
                        case 0x01:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Right_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockRight_3") as BitmapImage;
                                Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                                Trigger_Hint_Right.Visibility = Visibility.Visible;
                            }));
                            break;
                        case 0x02:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Right_Image.Source = this.TryFindResource("PNG_GG_Trigger_TriggerLockRight_2") as BitmapImage;
                                if (Trigger_Sync_Left_checkbox.IsChecked == false)
                                {
                                    Trigger_Hint_Right_Cover.Visibility = Visibility.Collapsed;
                                }
                                Trigger_Hint_Right.Visibility = Visibility.Collapsed;
                            }));
                            break;
                    }
                }));
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateTriggerStatus", ex);
            }
        }

        /// <summary>
        /// Loads the current profile's stick settings into the stick page. The curve chart, dead
        /// zone and invert checkboxes follow whichever stick button is checked, and the info fields
        /// always show both sticks. readstick is true for the length of the update and reset on
        /// success or failure. GetReturn is cleared only on success.
        /// </summary>
        public void UpdateStick(object sender, EventArgs e)
        {
            try
            {
                readstick = true;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // When neither the left nor the right button is checked, both branches are
                    // skipped, and only the info fields, chart range and log below are updated.
                    if (STICK_Button_Left.IsChecked == true)
                    {
                        // Each curve point is sent as (x, 100 - y), so the y value is flipped. For
                        // example, a point stored as (30, 70) is centred at (30, 30).
                        STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1]);
                        STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1]);
                        STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1]);

                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone == 0)
                        {
                            STICK_Slider_DeadZone.Value = 0;
                        }
                        else
                        {
                            STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone;
                        }
                        Slider_DeadZone_Valuebox.Text = STICK_Slider_DeadZone.Value.ToString();

                        // The outer-threshold slider is set to 100 whatever the stored
                        // OuterThreshold holds.
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.OuterThreshold == 0)
                        {
                            STICK_Slider_OuterThreshold.Value = 100;
                        }
                        else
                        {
                            STICK_Slider_OuterThreshold.Value = 100;
                        }
                        Slider_OuterThreshold_Valuebox.Text = STICK_Slider_OuterThreshold.Value.ToString();

                        // Only the value 0x01 checks the invert box. Any other byte unchecks it.
                        // The same rule applies to InvertY.
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertX == 0x01)
                        {
                            STICK_InvertX_checkbox.IsChecked = true;
                        }
                        else
                        {
                            STICK_InvertX_checkbox.IsChecked = false;
                        }


                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertY == 0x01)
                        {
                            STICK_InvertY_checkbox.IsChecked = true;
                        }
                        else
                        {
                            STICK_InvertY_checkbox.IsChecked = false;
                        }
                    }
                    else if (STICK_Button_Right.IsChecked == true)
                    {

                        STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[1]);
                        STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[1]);
                        STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[1]);

                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone == 0)
                        {
                            STICK_Slider_DeadZone.Value = 0;
                        }
                        else
                        {
                            STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone;
                        }
                        Slider_DeadZone_Valuebox.Text = STICK_Slider_DeadZone.Value.ToString();

                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold == 0)
                        {
                            STICK_Slider_OuterThreshold.Value = 100;
                        }
                        else
                        {
                            STICK_Slider_OuterThreshold.Value = 100;
                        }
                        Slider_OuterThreshold_Valuebox.Text = STICK_Slider_OuterThreshold.Value.ToString();

                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertX == 0x01)
                        {
                            STICK_InvertX_checkbox.IsChecked = true;
                        }
                        else
                        {
                            STICK_InvertX_checkbox.IsChecked = false;
                        }


                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertY == 0x01)
                        {
                            STICK_InvertY_checkbox.IsChecked = true;
                        }
                        else
                        {
                            STICK_InvertY_checkbox.IsChecked = false;
                        }
                    }

                    // Dead zones come from the profile for both sticks, while both outer-threshold
                    // fields show the fixed text "100".
                    INFO_LeftStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone.ToString();
                    INFO_LeftStickINFO_OuterThresholdValue.Text = "100";
                    INFO_RightStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone.ToString();
                    INFO_RightStickINFO_OuterThresholdValue.Text = "100";

                    STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                    // The chained assignment sets the outer-threshold slider to 100 and gives the
                    // chart the same 100 as its XMax. XMin follows the dead-zone slider set above.
                    STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value = 100;

                    // Logs the left then the right stick's three curve points as x/y pairs,
                    // followed by both dead zones and the stored outer thresholds. Each group
                    // starts on a new line.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateStick : L :" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1].ToString() + "\n "
                        + "R :" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[1].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[1].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[0].ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[1].ToString() + "\n "
                        + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.OuterThreshold.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold.ToString());

                }));
                // Reset after the synchronous Invoke has finished, so it covers the whole control
                // update.
                readstick = false;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                // Reset here too, so a failed update never leaves readstick set.
                readstick = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateStick", ex);
            }
        }
    }
}
