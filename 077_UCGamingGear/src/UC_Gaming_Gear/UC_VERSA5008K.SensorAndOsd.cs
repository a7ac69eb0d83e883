/*
 * Handles three areas of the VERSA5008K settings control: macro recording through global low-level
 * keyboard and mouse hooks, applying sensor settings to the mouse on a background thread, and the
 * low-battery OSD options. Checking the record box installs both hooks; ShowMacroList turns each
 * pending recorded input into a step in the shared HookHandle lists until the step limit unchecks
 * the box, and the Unchecked handler then removes the hooks. Sensor apply copies the pending
 * values into the current profile's MouseData, sends the device only settings that changed or are
 * off their default, then restores the UI on the dispatcher. The OSD handlers switch between two
 * pop-ups that never show together, preview the opacity, and SaveLowBatteryOSD sends the chosen
 * times and opacity through C_Client.
 */
using HidSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using CS_CommonAPI;
using System.Diagnostics.Tracing;
using RawInput_dll;
using System.Runtime.Remoting.Messaging;
using System.Drawing.Imaging;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA5008K : UserControl
    {
        /// <summary>
        /// Static low-battery OSD show times, shared by every instance of this control;
        /// SaveLowBatteryOSD overwrites them with the clamped values from the three time boxes.
        /// </summary>
        public static int Showtime_30 = 30;
        public static int Showtime_20 = 20;
        public static int Showtime_10 = 10;
        /// <summary>
        /// Static OSD colour; the opacity slider sets it to red before previewing.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.White;
        /// <summary>
        /// Static device list; the opacity preview runs only while this list is empty.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        /// <summary>
        /// Turns one pending recorded input into a macro step with a delay, adds it to both shared
        /// step lists, and stops recording once MaxMacroCount steps exist. It does nothing unless
        /// Mouse_showString is set, and clears that flag so each pending input is recorded once.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;

                double ms = 0;

                // endTime and beginTime bracket the gap since the previous step; the "record
                // delay" mode uses their difference as this step's delay.
                DataCenter._MainWindow.endTime = DateTime.Now;

                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    // The first step after recording starts has no earlier step to measure from,
                    // so it gets the 2 ms minimum.
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        ms = 2;

                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        ms = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is filled with "2" for later steps, but this step keeps ms = 0
                    // and is raised to the 2 ms floor below.
                    if (this.TextBox_AssignDelayTime.Text == "")
                    {
                        this.TextBox_AssignDelayTime.Text = "2";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        ms = 2;

                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown == true)
                    {
                        ms = Convert.ToDouble(this.TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        ms = 2;
                    }
                }

                // Restarting the timer here makes the next step's recorded delay measure from this
                // step.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                // The index comes from the step's position in the list shown by
                // ListView_MacroSetting plus one, so steps are numbered from 1.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds the delay down to a multiple of 10 ms, then limits it to 2–16000 ms.
                // Example: 1237.0 ms gives 1237 − 7 = 1230; 8 ms gives 0, raised to 2; 17000 ms is
                // capped at 16000.
                int subMS = Convert.ToInt32(ms) - Convert.ToInt32(ms % 10);
                HookHandle.MacroOneStep_Mouse._delaytime = subMS < 2 ? 2 : subMS;
                if(HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA500W8KHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                // Mouse_myStringLists holds four strings per step in this order: index,
                // instruction, delay and HID code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++;

                // Clearing the shared step reference means the next call builds a fresh object
                // rather than changing the one already in the list.
                HookHandle.MacroOneStep_Mouse = null;

                // When the limit is reached, setting MacroStop before unchecking the box lets the
                // Unchecked handler remove the hooks instead of re-checking the box.
                if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    this.CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts recording, but only when the box was toggled by something other than the
        /// keyboard, so a key press on the box itself does not start a recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                try
                {
                    // Loads the scan-code-to-HID table that matches the current input language
                    // before any keys are captured; a failure is only logged and recording still
                    // starts.
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else if (Inputcheck.IsUKInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception error)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", error);
                }


                // Locks the controls that would change or replace the macro while steps are being
                // captured.
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;

                Button_Default.IsEnabled = false;

                Button_Rename.IsEnabled = false;

                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;

                // The list view is bound to the shared step list, which is then cleared, so the
                // view starts each recording empty.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                // Installs system-wide low-level keyboard and mouse hooks (thread id 0) using this
                // process's main module handle. The delegates are kept in static HookHandle fields
                // so they stay referenced while the native hooks can call them.
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);

                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // The delay mode and typed delay are locked because ShowMacroList reads them for
                // every step.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ends recording. If a key press tried to uncheck the box while recording is still active,
        /// the box is checked again so the keystroke cannot end the capture; a stop from the step
        /// limit or from a non-keyboard toggle goes through.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // Removes both hooks and zeroes the stored handles so recording can later install
                // fresh ones.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);

                HookHandle.m_KbdHookHandle = 0;

                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);

                HookHandle.m_MsHookHandle = 0;

                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

#region Click Function
        /// <summary>
        /// Shows the busy image, pauses feedback reading and disables the pop-up, then runs
        /// ApplySensor on a new thread. If an earlier apply is still running it is aborted first,
        /// and only the newest run restores the UI.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
            else
            {
                if (Thread_Sensor.IsAlive)
                {
                    Thread_Sensor.Abort();
                }
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }

#endregion Click Function

        /// <summary>
        /// Copies the UI's pending sensor values into the current profile and sends each setting to
        /// the device, then reports the results to the SDK and brings back the UI on the
        /// dispatcher. Any exception is logged, and unless a newer apply aborted this one the busy
        /// image is hidden and the pop-up content and feedback reading are restored.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply");

                // On the dongle connection, battery and firmware details are queried before any
                // setting is sent.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");

                // Snapshots the profile's current values before the dispatcher step below copies
                // pending UI values in, so each check further down compares pending against the
                // value in effect before this apply.
                int UI_CurrentProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;

                var curModel = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[UI_CurrentProfile];

                byte UI_curPollingrate = curModel.PollingRate;
                byte UI_curLift = curModel.Lift;
                byte UI_curDebouncingTime = curModel.DebouncingTime;
                byte UI_curAngleSnap = curModel.AngleSnap;
                byte UI_curMotionSync = curModel.MotionSync;
                byte UI_curDPILevel = curModel.DPILevel;
                int[] UI_curDPI_Index = new Int32[5];
                Array.Copy(curModel.DPIData_Int, UI_curDPI_Index, 5);

                // Invoke runs on the UI thread and blocks until done, so the pending values are in
                // place before the device commands below run.
                Dispatcher.Invoke(() =>
                {
                    if (CheckBox_AngleSnap.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].AngleSnap_temp = 0x01;
                    }
                    else if (CheckBox_AngleSnap.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].AngleSnap_temp = 0x00;
                    }

                    if (CheckBox_MotionSync.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].MotionSync_Temp = 0x01;
                    }
                    else if (CheckBox_MotionSync.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].MotionSync_Temp = 0x00;
                    }

                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].PollingRate = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].PollingRate_Temp;

                    ModifyDpiIndex_temp();
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");

                // A setting is skipped only when both its current and pending values equal the
                // fixed default the log message names. For DPI that means level 3 and steps
                // 400/800/1600/3200/6400; any difference sends all five pending steps.
                if ((curModel.DPILevel_temp != UI_curDPILevel) ||
                          (curModel.DPIData_Int_temp[0] != UI_curDPI_Index[0]) ||
                          (curModel.DPIData_Int_temp[1] != UI_curDPI_Index[1]) ||
                          (curModel.DPIData_Int_temp[2] != UI_curDPI_Index[2]) ||
                          (curModel.DPIData_Int_temp[3] != UI_curDPI_Index[3]) ||
                          (curModel.DPIData_Int_temp[4] != UI_curDPI_Index[4]) ||
                          (UI_curDPILevel != 3) || UI_curDPI_Index[0] != 400 ||
                          UI_curDPI_Index[1] != 800 || UI_curDPI_Index[2] != 1600 ||
                          UI_curDPI_Index[3] != 3200 || UI_curDPI_Index[4] != 6400)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        curModel.DPIData_Int[i] = curModel.DPIData_Int_temp[i];
                    }

                    // Each device command in this method is preceded by a 10 ms pause so
                    // consecutive writes are spaced apart.
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetDPIValue();
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value is default, skip setting");

                }

                // Example: current rate 3 and pending 3 skips the command; current 2 and pending 2
                // still sends it, because the current value is not the default 3.
                if ((curModel.PollingRate_Temp != UI_curPollingrate) ||
                (UI_curPollingrate != 3))
                {
                    curModel.PollingRate = curModel.PollingRate_Temp;

                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetPollingRate(curModel.PollingRate);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate is default, skip setting");
                }

                // Same rule as above, with 1 as the default lift value.
                if ((curModel.Lift_temp != UI_curLift) ||
                   (UI_curLift != 1))
                {
                    curModel.Lift = curModel.Lift_temp;

                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Lift");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetLift(curModel.Lift);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Lift is default, skip setting");
                }

                // Same rule as above, with 0x0A as the default debounce value.
                if ((curModel.DebouncingTime_Temp != UI_curDebouncingTime) ||
                  (UI_curDebouncingTime != 0x0A))
                {
                    curModel.DebouncingTime = curModel.DebouncingTime_Temp;

                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Debounce Time");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetDebouncingTime(curModel.DebouncingTime);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Debouncing Time is default, skip setting");
                }

                // Same rule as above; angle snap's default is 0x00 (off).
                if ((curModel.AngleSnap_temp != UI_curAngleSnap) ||
                  (UI_curAngleSnap != 0x00))
                {
                    curModel.AngleSnap = curModel.AngleSnap_temp;

                    System.Threading.Thread.Sleep(10); ;
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Angle Snap");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetAngleSnap(curModel.AngleSnap);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Angle Snap is default, skip setting");
                }

                // Same rule as above; motion sync's default is 1.
                if ((curModel.MotionSync_Temp != UI_curMotionSync) ||
                (UI_curMotionSync != 1))
                {
                    curModel.MotionSync = curModel.MotionSync_Temp;

                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Motion Sync");
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.SetMotionSync(curModel.MotionSync);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Motion Sync is default, skip setting");
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                // Reports the applied polling rate to the SDK; codes 0–3 map to 125, 250, 500 and
                // 1000, and any other code sends no report.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].PollingRate)
                {
                    case 0x00:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA5008K_125");
                        break;
                    case 0x01:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA5008K_250");
                        break;
                    case 0x02:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA5008K_500");
                        break;
                    case 0x03:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA5008K_1000");
                        break;
                }

                // Lift codes 0 and 1 are reported as Low and High; other values send no report.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].Lift)
                {
                    case 0x00:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA5008K_Low");
                        break;
                    case 0x01:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA5008K_High");
                        break;
                }

                // Angle snap is reported from the pending value; anything other than 0x01 is
                // reported as Off.
                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].AngleSnap_temp == 0x01)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA5008K_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA5008K_Off");
                }

                // A pending value of 0x01 is reported as "On" here, matching the angle-snap check
                // above.
                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].MotionSync_Temp == 0x01)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA5008K_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA5008K_Off");
                }

                // InvokeAsync queues the UI restore without waiting, so "Sensor Apply Finish" can
                // be logged before this block runs.
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    // The DPI report uses the text currently shown in DPI_All_SliderValue.
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_VERSA5008K_" + DPI_All_SliderValue.Text);

                    Canvas_PopContent.IsEnabled = true;
                    
                    // DPILevel_cur becomes both the applied and the pending DPI level, so later
                    // compares start with the two equal.
                    byte DPILevel_cur = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur;
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel = DPILevel_cur;
                    DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_temp = DPILevel_cur;

                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;

                    // Requests a device sync with a code chosen by connection type; other mouse
                    // types get no sync request.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA5008K_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("877D");
                            break;

                        case MainWindow.EnumMouseType.VERSA5008K_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("E77E");
                            break;
                    }
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply Finish");
            }
            catch (System.Exception exc)
            {
                // An aborted run skips the UI restore because the apply that aborted it is still
                // showing the busy state. Under .NET Framework, a ThreadAbortException is raised
                // again when this catch block ends.
                if (!(exc is ThreadAbortException))
                {
                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    }));
                }
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\t" + "Function : ApplySensor" + "\n\t" + "InnerException : " + exc.InnerException + "\n\t" + "Source : " + exc.Source + "\n\t" + "Message : " + exc.Message + "\n");
            }
        }

        /// <summary>
        /// Shows the opacity and alert setting rows only for the two VERSA5008K connection types.
        /// The null checks cover the event firing before these named controls are assigned.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA5008K_Dongle)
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
        /// Hides both setting rows and their pop-ups for any mouse type, so no pop-up stays open
        /// while the OSD is off.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
                Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            }
            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            }
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Key filter for the time boxes. It allows Backspace, Left, Right, keypad digits, and
        /// top-row digits unless the modifier state is exactly Shift. Every other key is blocked,
        /// including Delete, Tab and the period keys.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if ((e.Key == Key.Back) || (e.Key == Key.Right) || (e.Key == Key.Left))
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0) && (e.Key <= Key.D9) && (e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                if (tb.Text.Contains(".") && (e.Key == Key.OemPeriod))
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
        /// The Tag works as a toggle: "1" means the pop-up is closed and "2" means open. Opening
        /// the alert pop-up closes the opacity pop-up and resets its tag, so at most one is
        /// visible.
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                if ((Button_OSDOpacitySetting != null) && (Button_OSDOpacitySetting.Tag.Equals("2")))
                {
                    OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                    Button_OSDOpacitySetting.Tag = "1";
                }
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// Mirrors the alert button: opening the opacity pop-up closes the alert pop-up and resets
        /// its tag.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                if ((Button_OSDAlertSetting != null) && (Button_OSDAlertSetting.Tag.Equals("2")))
                {
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    Button_OSDAlertSetting.Tag = "1";
                }
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }

        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Values below 20 are raised to 20. Setting Value here raises this handler again with
            // 20.
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;

            if (_osd != null)
            {
                // The preview runs only while _ListDevice is empty; it switches to red and the
                // mouse OSD image.
                if (_ListDevice.Count == 0)
                {
                    _Color = System.Drawing.Color.Red;
                    image = image_M_OSD;

                    // Maps the slider's percent to an alpha byte in steps of 0x33. Example: 60
                    // gives 0x99 (153, which is 60% of 255). Any value not on a multiple of 20
                    // leaves Transparent at its previous value.
                    if (Slider_OSD_Opacity.Value == 20)
                    {
                        Transparent = 0x33;
                    }
                    else if (Slider_OSD_Opacity.Value == 40)
                    {
                        Transparent = 0x66;
                    }
                    else if (Slider_OSD_Opacity.Value == 60)
                    {
                        Transparent = 0x99;
                    }
                    else if (Slider_OSD_Opacity.Value == 80)
                    {
                        Transparent = 0xCC;
                    }
                    else if (Slider_OSD_Opacity.Value == 100)
                    {
                        Transparent = 0xFF;
                    }

                    // Profilechange suppresses the preview once; it is cleared at the end of every
                    // call, so only the next slider change after a profile change skips the
                    // preview.
                    if (Profilechange == false)
                    {
                        _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                    }
                }
            }
            Profilechange = false;
        }

        /// <summary>
        /// Builds and sends the low-battery OSD settings. Each UI read goes through a blocking
        /// Dispatcher.Invoke, so this can run off the UI thread.
        /// </summary>
        private void SaveLowBatteryOSD()
        {

            this.Dispatcher.Invoke(new Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            }));

            string profile = "";
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Profile numbers are sent 1-based: SelectedIndex 0 becomes "1".
                profile = (ComboBox_Profile.SelectedIndex + 1).ToString();
            }));

            double Opacity_Value = 0;
            this.Dispatcher.Invoke(new Action(() =>
            {
                Opacity_Value = Slider_OSD_Opacity.Value;
            }));

            // Same percent-to-alpha mapping as the slider handler; an opacity not on a multiple of
            // 20 keeps the previous Transparent value.
            if (Opacity_Value == 20)
            {
                Transparent = 0x33;
            }
            else if (Opacity_Value == 40)
            {
                Transparent = 0x66;
            }
            else if (Opacity_Value == 60)
            {
                Transparent = 0x99;
            }
            else if (Opacity_Value == 80)
            {
                Transparent = 0xCC;
            }
            else if (Opacity_Value == 100)
            {
                Transparent = 0xFF;
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                // An empty box is treated as below the minimum and an oversized number as above
                // the maximum, because the key filter only limits which characters can be typed.
                Showtime_10 = DataCenter.ClampShowtime(Timebox_10);
                Showtime_20 = DataCenter.ClampShowtime(Timebox_20);
                Showtime_30 = DataCenter.ClampShowtime(Timebox_30);
            }));

            // The payload is the CMD_SetLowbatteryTemp bytes followed by the UTF-8 text. When the
            // OSD is on, the text ends with the on/off flag, profile, three show times and
            // opacity, in that order. Example: on, second profile, times 10/20/30 and 60% opacity
            // end with ",True,2,10,20,30,153".
            if (OSDOnOff == true)
            {
                byte[] SetValue = UTF8Encoding.UTF8.GetBytes("0xE77E_500," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());
                byte[] FinalValue = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + SetValue.Length];
                // Copies the prefix into the first positions, then copies the text bytes, offset
                // by the prefix length, into the rest.
                for (int i = 0; i < FinalValue.Length; i++)
                {
                    FinalValue[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SetValue[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, FinalValue);
            }
            else
            {
                // When the OSD is off, only the flag and profile follow the prefix; the times and
                // opacity are not sent.
                byte[] SetValue = UTF8Encoding.UTF8.GetBytes("0xE77E_500," + OSDOnOff.ToString() + "," + profile);
                byte[] FinalValue = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + SetValue.Length];
                for (int i = 0; i < FinalValue.Length; i++)
                {
                    FinalValue[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SetValue[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, FinalValue);
            }
        }
    }
}
