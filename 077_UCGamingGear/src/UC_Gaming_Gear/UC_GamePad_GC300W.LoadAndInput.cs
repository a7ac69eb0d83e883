/*
 * Loads the GC300W gamepad panel and refreshes its controls from the device model at
 * DataCenter._MainWindow.Device_GamePad_GC300W. UserControlLoaded makes sure a read thread is
 * running and that three profile slots exist. It then fills the profile-name list on a worker
 * task, waiting for it only briefly, and sends a fixed sequence of device queries spaced 50 ms
 * apart before hiding the loading popup. The Update* handlers are event callbacks that copy values
 * from the active profile, GamePad_Profile[(int)Profile], into text boxes, sliders, the curve
 * chart and images, always through Dispatcher.Invoke. readstick is held true while stick controls
 * are rewritten and is cleared on both success and failure.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Threading;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using HidSharp;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs three independent try blocks: thread and profile setup, profile names, then device
        /// queries. Each one logs its own exception and lets the next block run, so one failing
        /// step does not stop the rest. The Thread.Sleep calls block whatever thread calls this
        /// method for well over half a second.
        /// </summary>
        private void UserControlLoaded()
        {
            try
            {
                // A new ReadData thread is created only when there is none or when its state
                // equals exactly Aborted, Stopped or Unstarted. Any other ThreadState value, such
                // as Running, leaves the existing thread in place, so a second load does not start
                // a second reader.
                if (DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread == null)
                {
                    // The thread is created with default settings, and the reference is stored on
                    // the shared device object so later loads can inspect its state.
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_GC300W.ReadData);
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Aborted)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_GC300W.ReadData);
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_GC300W.ReadData);
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.Start();
                }
                else if (DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Unstarted)
                {
                    // An unstarted thread is not started as it is; it is replaced by a new Thread
                    // object, which is then started.
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread = new Thread(DataCenter._MainWindow.Device_GamePad_GC300W.ReadData);
                    DataCenter._MainWindow.Device_GamePad_GC300W.ReadInput_Thread.Start();
                }
                // Slots 0 to 2 are filled only when null, so profile data already held is kept.
                // The Update handlers index GamePad_Profile by Profile and need an object in
                // whichever slot is active.
                if (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[0] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[0] = new GamePad_Struct();
                }
                if (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[1] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[1] = new GamePad_Struct();
                }
                if (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[2] == null)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[2] = new GamePad_Struct();
                }
            }
            catch (Exception ex)
            {
                // Logged without rethrowing, so the profile-name step below still runs.
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Read Thread Start ", ex);
            }
            //Get Profile
            try
            {
                // ItemsSource is cleared first because the same array reference is assigned again
                // later. Setting a dependency property to its current value raises no change, so
                // without this step the ComboBox would not re-read names changed in place.
                this.Dispatcher.Invoke(delegate ()
                {
                    ComboBox_Profile.ItemsSource = null;
                });
                bool MacroNameDone = false;
                // The names are built on a worker thread. MacroNameDone is set when the task ends,
                // loaded or failed, so the loop below stops waiting.
                _ = Task.Run(() =>
                {
                    try
                    {
                    // The current Windows user's SID forms part of a per-user folder name:
                    // GearPath + SID + "_" + GamePadType. Whether that folder exists decides
                    // between default names and saved names.
                    string userSid = WindowsIdentity.GetCurrent().User.Value;
                    if (!Directory.Exists(DataCenter._MainWindow.GearPath + userSid + "_" + DataCenter._MainWindow.GamePadType.ToString()))
                    {
                        // No saved folder, so default names are built from the T_String_Profile_
                        // resource, a space and the slot number. For i = 2 this gives the resource
                        // text followed by " 2", stored in slot 1. The save call then passes
                        // DeviceNameData, not the DeviceNameData_Show array just filled.
                        for (int i = 1; i < 4; i++)
                        {
                            DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName[i - 1] = (TryFindResource("T_String_Profile_") as string) + " " + i;
                        }
                        NameDataManagement.SaveNameData(DataCenter._MainWindow.GamePadType.ToString(), DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData);
                    }
                    else
                    {
                        // DeviceNameData is replaced by the loaded data. Each empty name falls
                        // back to the default name; for j = 0 that is the resource text plus " 1".
                        // A null entry is not equal to "" and is copied to the display array as it
                        // is.
                        DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.GamePadType.ToString());
                        for (int j = 0; j < 3; j++)
                        {
                            if (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData.ProfileName[j] != "")
                            {
                                DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName[j] = DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData.ProfileName[j];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName[j] = (TryFindResource("T_String_Profile_") as string) + " " + (j + 1);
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
                        // Set in finally so the wait loop below sees completion after both success
                        // and a logged exception.
                        MacroNameDone = true;
                    }
                });
                // The wait is bounded at 10 passes of about 10 ms each, roughly 100 ms. If the
                // task has not finished by then, the code binds the ComboBox anyway. The task
                // keeps running and may still be writing names into the array that is now bound.
                int count = 0;
                while (MacroNameDone == false)
                {
                    Thread.Sleep(10);
                    count++;
                    if (count >= 10)
                    {
                        break;
                    }
                }
                this.Dispatcher.Invoke(delegate ()
                {
                    // The first entry is always selected here, whatever profile the device
                    // reports. GetProfile is only called afterwards, in the next block.
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName;
                    ComboBox_Profile.SelectedIndex = 0;
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Profile ", ex);
            }
            //Get Data
            try
            {
                // These are fixed device queries, with a 50 ms pause after each of the first
                // thirteen: 13 × 50 = 650 ms of sleeping in total. Their return values are not
                // used here. They share one try, so an exception in any query skips all the
                // queries after it and the chart update.
                DataCenter._MainWindow.Device_GamePad_GC300W.GatDeviceID();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.ReadDeviceVersion();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetFWVersionValue();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetProfile();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetBatteryValue();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetTriggerValue();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetTrigger_status_Value();
                Thread.Sleep(50);
                // Stick mode is queried once with argument 1 and once with 2. GetStickValue below
                // is called the same way.
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickmode(1);
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickmode(2);
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickValue(1);
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickValue(2);
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetVibrationValue();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GetButtonsValue();
                Thread.Sleep(50);
                DataCenter._MainWindow.Device_GamePad_GC300W.GatAutoCalibration();

                // The chart's X range is taken from the two sliders as they stand once the queries
                // are done. For example, a dead zone of 10 and an outer threshold of 90 make the
                // chart span 10 to 90.
                this.Dispatcher.Invoke(delegate ()
                {
                    STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                    STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                });
            }
            catch (System.Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", ex);
            }

            // Sits outside every try block, so the loading popup is hidden even when an earlier
            // block has logged a failure.
            this.Dispatcher.Invoke(delegate ()
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            });
        }

        /// <summary>
        /// Does nothing; the ReadData thread started on load is not stopped here.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //UnLoad
        }

        //For UI Update///////////////////////////////////////////////////////////////////////////////////
        public void UpdateTrigger(object sender, System.EventArgs e)
        {
            try
            {
                // The four text boxes show the raw start and end values for each trigger. The
                // range sliders show them mirrored about 100.
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger Invoke!");
                this.Dispatcher.Invoke(delegate ()
                {

                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "Start").ToString();
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "End").ToString();
                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "Start").ToString();
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "End").ToString();

                    // Each value is mirrored as 100 minus the raw value, so start drives
                    // UpperValue and end drives LowerValue. For example, Left Start 20 and End 80
                    // give UpperValue 80 and LowerValue 20.
                    LeftTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "Start"));
                    LeftTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "End"));
                    RightTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "Start"));
                    RightTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "End"));
                    // The four slider values are joined with no separator, so 80, 20, 90 and 10
                    // log as "80209010".
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger : " + LeftTriggerRangeSlider.UpperValue.ToString() + LeftTriggerRangeSlider.LowerValue.ToString() + RightTriggerRangeSlider.UpperValue.ToString() + RightTriggerRangeSlider.LowerValue.ToString());

                    // The same raw values are logged as two-digit hex, separated by "/"; 20
                    // appears as "14". The "X2" format means CurrentTriggerValue returns an
                    // integer type.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTrigger : " + DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "Start").ToString("X2") + "/" +
                                                                                       DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "End").ToString("X2") + "/" +
                                                                                       DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "Start").ToString("X2") + "/" +
                                                                                       DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "End").ToString("X2"));


              });

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateTrigger", ex);
            }
        }
        public void UpdateTriggerStatus(object sender, System.EventArgs e)
        {
            // Sets the lock image, hint visibility and sync checkboxes for each trigger from the
            // active profile's TriggerSwitchState. States 0 and 3 are handled the same way, and
            // any state other than 0 to 3 changes nothing.
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateTriggerStatus Invoke!");
                this.Dispatcher.Invoke(delegate ()
                {
                    // The switch reads the state inside the Invoke, but each case queues its UI
                    // changes with BeginInvoke. Those changes run only after this outer delegate
                    // returns, so both switches are evaluated before either side's changes are
                    // applied.
                    switch (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.TriggerSwitchState)
                    {
                        case 0:
                        case 3:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // For the left trigger, states 0 and 3 show image _3 and state 1
                                // shows _1. The right trigger below uses the reverse mapping.
                                TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_3");
                                Trigger_Sync_Right_checkbox.IsEnabled = true;
                                Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                                Trigger_Hint_Left.Visibility = Visibility.Hidden;
                            }));
                            break;
                        // State 1 unchecks both sync boxes, disables the opposite (right) box and
                        // shows the left hint and its cover. States 0, 2 and 3 enable the right
                        // box again and hide the hint.
                        case 1:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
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
                                Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                                Trigger_Hint_Left.Visibility = Visibility.Hidden;
                            }));
                            break;
                    }
                    // Mirrors the left switch. Right state 1 disables the left sync box, while any
                    // other handled state enables it again. If both triggers are in state 1, both
                    // sync boxes end up disabled and unchecked.
                    switch (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.TriggerSwitchState)
                    {
                        case 0:
                        case 3:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // For the right trigger, states 0 and 3 show image _1 and state 1
                                // shows _3, the reverse of the left side.
                                TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_1");
                                Trigger_Sync_Left_checkbox.IsEnabled = true;
                                Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                                Trigger_Hint_Right.Visibility = Visibility.Hidden;
                            }));
                            break;
                        case 1:
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_3");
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
                                Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                                Trigger_Hint_Right.Visibility = Visibility.Hidden;
                            }));
                            break;
                    }
                });

            }
            catch (Exception ex)
            {
                // A bad Profile index, or a null profile slot, ends up here and is only logged.
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateTriggerStatus", ex);
            }
        }
        public void UpdateStick(object sender, System.EventArgs e)
        {
            try
            {
                // readstick stays true while the stick controls are rewritten from device data. It
                // is reset after the Invoke returns and also in the catch block, so an exception
                // cannot leave it set.
                readstick = true;
                this.Dispatcher.Invoke(delegate ()
                {
                    // Only the stick selected by the Left or Right button drives the chart and
                    // sliders. If neither is checked, those stay as they are, but the four info
                    // text boxes below are still updated for both sticks.
                    if (STICK_Button_Left.IsChecked == true)
                    {
                        // Curve Y values are mirrored as 100 minus the stored value. For example,
                        // CurvePoint_1 = (30, 40) places PointA at (30, 60). The left stick moves
                        // the points through UpdatePointCenter by name.
                        STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1]);
                        STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1]);
                        STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1]);
                        STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone;
                        STICK_Slider_OuterThreshold.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold;
                    }
                    else if (STICK_Button_Right.IsChecked == true)
                    {
                        // The right stick sets CenterA to CenterC directly with the same 100 − Y
                        // mirroring, rather than calling UpdatePointCenter as the left stick does.
                        STICK_ValueChart.CenterA = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[1]);
                        STICK_ValueChart.CenterB = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[1]);
                        STICK_ValueChart.CenterC = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[1]);
                        STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone;
                        STICK_Slider_OuterThreshold.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold;
                    }

                    // The info text always shows dead zone and outer threshold for both sticks,
                    // whichever stick is selected.
                    INFO_LeftStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone.ToString();
                    INFO_LeftStickINFO_OuterThresholdValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold.ToString();
                    INFO_RightStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone.ToString();
                    INFO_RightStickINFO_OuterThresholdValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold.ToString();

                    // Logs the left dead zone and threshold, then the right ones, separated by
                    // "/".
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateStick : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone.ToString() + "/" +
                                                                                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold.ToString() + "/" +
                                                                                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone.ToString() + "/" +
                                                                                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold.ToString());
                });
                readstick = false;
            }
            catch (Exception ex)
            {
                readstick = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateStick", ex);
            }

        }

        public void UpdateStickmode(object sender, System.EventArgs e)
        {
            try
            {
                // readstick is raised and cleared in the same way as in UpdateStick.
                readstick = true;
                this.Dispatcher.Invoke(delegate ()
                {
                    if (STICK_Button_Left.IsChecked == true)
                    {

                        // The Stickmode value, cast to int, is used directly as the ComboBox
                        // index. The text box then shows the selected item's ToString(), so its
                        // wording comes from the ComboBox items, not from the enum name.
                        STICK_ComboBox_Mode.SelectedIndex = (int)DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Stickmode;
                        INFO_LeftStickINFO_ResponseCurveValue.Text = STICK_ComboBox_Mode.SelectedItem.ToString();
                    }
                    else if (STICK_Button_Right.IsChecked == true)
                    {
                        STICK_ComboBox_Mode.SelectedIndex = (int)DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Stickmode;
                        INFO_RightStickINFO_ResponseCurveValue.Text = STICK_ComboBox_Mode.SelectedItem.ToString();
                    }

                    // Only the left stick's mode is logged, even when the right stick is selected.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateStickmode : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Stickmode.ToString());
                });
                readstick = false;
            }
            catch (Exception ex)
            {
                readstick = false;
                // Logged under the label "UpdateStick", the same as the stick-value handler.
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateStick", ex);
            }

        }

        public void UpdateVibration(object sender, System.EventArgs e)
        {
            try
            {
                // Each of the four vibration channels gets its strength written to a text box and,
                // converted to double, to its slider.
                this.Dispatcher.Invoke(delegate ()
                {
                    INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength.ToString();
                    Slider_RightImpluseTrigger.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength);

                    INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength.ToString();
                    Slider_LeftImpluseTrigger.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength);

                    INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength.ToString();
                    Slider_RightRumbleMotor.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);

                    INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength.ToString();
                    Slider_LeftRumbleMotor.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength);

                    // Besides the strengths, the log also records the ramping and delayed
                    // vibration values for each channel, which this handler does not show in the
                    // UI.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateVibration : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.RampingVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.DelayedVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.RampingVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.DelayedVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.RampingVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.DelayedVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.RampingVibration.ToString() + "/" +
                                                                                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.DelayedVibration.ToString());
                });
            }
            catch (Exception ex)
            {
                // Exceptions from this handler are logged under the label "UpdateMapping".
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateMapping", ex);
            }

        }
    }
}
