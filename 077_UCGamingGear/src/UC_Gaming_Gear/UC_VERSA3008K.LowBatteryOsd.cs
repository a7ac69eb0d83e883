/*
 * Handles several parts of the VERSA3008K settings page. Macro recording installs global low-level
 * keyboard and mouse hooks when its checkbox is checked, and removes them when it is unchecked;
 * the hook state lives in static HookHandle fields. Applying sensor settings runs on a worker
 * thread. That thread snapshots the committed profile values, pulls the UI state into the
 * profile's temp fields on the UI thread, sends only the device commands that need sending, and
 * then posts OSD notifications and restores the UI. Low-battery OSD options are edited through
 * buttons and popups whose Tag holds "1" or "2", an opacity slider and three time boxes. Save and
 * reset send them as a comma-separated text message behind a fixed command prefix.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GongSolutions.Wpf.DragDrop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        #region GM51W Macro
        #region Macro checkbox settings - Start recoring / Stop recoring
        /// <summary>
        /// Starts a macro recording when the checkbox is checked. If the most recent input came
        /// from a keyboard, the handler returns at once: the box shows as checked but no hooks are
        /// installed and nothing is reset.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice MacroRecordkeyboardDevice)
            {
                return;
            }
            else
            {
                try
                {
                    // Loads the scan-code table that matches the current input language: German,
                    // then UK, otherwise the default table. If loading throws, the error is logged
                    // and recording still starts.
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }else if (Inputcheck.IsUKInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
                }

                // While recording, the editing buttons (apply, default, clear, rename) stay
                // disabled. CheckBox_MacroRecord_Unchecked is the only place here that enables
                // them again.
                this._Border.Visibility = Visibility.Visible;
                this.Macro_Apply.IsEnabled = false;
                this.Button_Default.IsEnabled = false;
                this.Button_Clear.IsEnabled = false;
                this.ProfileModule.Button_Rename.IsEnabled = false;
                // Resets the shared HookHandle recording state. The stop flag is cleared, the step
                // count goes to 0 and the first-key flag is raised. The list view is bound to the
                // same step list object that is cleared just after, so the view shows an empty
                // list.
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Moves keyboard focus off the delay-time box to the next element.
                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The hook delegates are stored in static fields before they are passed to
                    // SetWindowsHookEx. That keeps them referenced for as long as the native hooks
                    // can call them. Thread id 0 makes both hooks global low-level hooks, and the
                    // returned handles are kept for the unhook calls in the Unchecked handler.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // Delay-mode controls stay locked until recording ends.
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ends recording. Keyboard input cannot uncheck the box while Mouse_MacroStop is false, so
        /// recorded keys cannot end the recording. In that case the box is checked again. That
        /// raises the Checked handler, which returns early because the last input was a keyboard,
        /// so the hooks are not installed a second time.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice macroUncheckkeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                this.CheckBox_MacroRecord.IsChecked = true;
                return;
            }
            else
            {
                this._Border.Visibility = Visibility.Hidden;
                this.Macro_Apply.IsEnabled = true;
                this.Button_Default.IsEnabled = true;
                this.Button_Clear.IsEnabled = true;
                this.ProfileModule.Button_Rename.IsEnabled = true;
                // Only the count is reset here; the recorded step list is kept and rebound so the
                // captured steps stay visible for editing.
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Both hooks are removed and their handles set to 0. This pairs each
                // SetWindowsHookEx call made in the Checked handler with one UnhookWindowsHookEx.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;
                this.RadioButton_RecordDelayTime.IsEnabled = true;
                this.RadioButton_AssignDelayTime.IsEnabled = true;
                this.TextBox_AssignDelayTime.IsEnabled = true;
                // Import and export are enabled here, along with the other controls locked during
                // recording.
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }
        #endregion
        #endregion

        #region Apply Sensor Settings
        /// <summary>
        /// Shows the loading overlay, stops feedback reading and locks the popup content, then runs
        /// ApplySensor on a new thread. If an earlier apply is still running it is aborted first.
        /// The ThreadAbortException it gets lands in ApplySensor's catch, which skips restoring the
        /// UI, so the new run owns the overlay.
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

        /// <summary>
        /// Pushes the pending sensor settings of the active profile to the device. Each setting is
        /// sent only if its temp value differs from the snapshot taken at the start, or if the
        /// snapshot differs from the value the logs call default. Example: PollingRate_Temp 3 with
        /// snapshot 3 is skipped. Snapshot 2 is sent even if the temp value is also 2. Commands are
        /// spaced by 10 ms sleeps.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply");
                // For the dongle connection, battery and firmware data are requested before
                // anything is read from MouseData.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");
                // The profile index and the committed values are captured once, before the UI
                // values are written in, so later comparisons see the state from before this
                // apply. Other lines read Profile again, so they read whatever profile is current
                // at that moment.
                int intProfileTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;

                byte PollingRateTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].PollingRate;
                byte LiftTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].Lift;
                byte DebouncingTimeTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DebouncingTime;
                byte AngleSnapTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].AngleSnap;
                byte MotionSyncTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].MotionSync;
                byte DPILevelTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPILevel;
                // The five DPI values are copied into a separate array. Writes to DPIData_Int
                // further down therefore cannot change the snapshot used in the DPI comparison.
                int[] DPIValueTemp = new int[5];
                Array.Copy(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int, DPIValueTemp, 5);

                // Invoke is synchronous, so the worker waits until the UI thread has written every
                // checkbox and textbox value into the profile. A checkbox with a null
                // (indeterminate) state leaves its temp field unchanged.
                this.Dispatcher.Invoke(() =>
                {
                    if (CheckBox_AngleSnap.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap_temp = 1;
                    }
                    else if (CheckBox_AngleSnap.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap_temp = 0;
                    }
                    if (CheckBox_MotionSync.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].MotionSync_Temp = 1;
                    }
                    else if (CheckBox_MotionSync.IsChecked == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].MotionSync_Temp = 0;
                    }
                    // The committed PollingRate is overwritten from PollingRate_Temp here already.
                    // The later polling-rate comparison therefore relies on the PollingRateTemp
                    // snapshot, not on this field.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].PollingRate = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].PollingRate_Temp;

                    ModifyDpiIndex_temp();

                    // The DPI writes below go into the DPIData_Int and DPIData_Int_temp arrays of
                    // the active profile's record.
                    GM51W_Strust GM51WTemp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile];

                    // Each DPI box is accepted only if it parses as an integer from 100 to 26000.
                    // For example "50", "30000" or "abc" leave that slot's previous value in
                    // place, while "1200" sets both arrays at that index.
                    if (int.TryParse(Textblock_DPI_1_ALL.Text, out int DPI1) && DPI1 >= 100 && DPI1 <= 26000)
                    {
                        GM51WTemp.DPIData_Int[0] = DPI1;
                        GM51WTemp.DPIData_Int_temp[0] = DPI1;
                    }

                    if (int.TryParse(Textblock_DPI_2_ALL.Text, out int DPI2) && DPI2 >= 100 && DPI2 <= 26000)
                    {
                        GM51WTemp.DPIData_Int[1] = DPI2;
                        GM51WTemp.DPIData_Int_temp[1] = DPI2;
                    }

                    if (int.TryParse(Textblock_DPI_3_ALL.Text, out int DPI3) && DPI3 >= 100 && DPI3 <= 26000)
                    {
                        GM51WTemp.DPIData_Int[2] = DPI3;
                        GM51WTemp.DPIData_Int_temp[2] = DPI3;
                    }

                    if (int.TryParse(Textblock_DPI_4_ALL.Text, out int DPI4) && DPI4 >= 100 && DPI4 <= 26000)
                    {
                        GM51WTemp.DPIData_Int[3] = DPI4;
                        GM51WTemp.DPIData_Int_temp[3] = DPI4;
                    }

                    if (int.TryParse(Textblock_DPI_5_ALL.Text, out int DPI5) && DPI5 >= 100 && DPI5 <= 26000)
                    {
                        GM51WTemp.DPIData_Int[4] = DPI5;
                        GM51WTemp.DPIData_Int_temp[4] = DPI5;
                    }
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");
                // DPI values are sent if the level or any of the five values changed against the
                // snapshot, or if the snapshot is not level 3 with 400/800/1600/3200/6400. Before
                // SetDPIValue, all five temp values are copied into DPIData_Int.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPILevel_temp != DPILevelTemp || DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[0] != DPIValueTemp[0] || DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[1] != DPIValueTemp[1] || DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[2] != DPIValueTemp[2] || DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[3] != DPIValueTemp[3] || DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[4] != DPIValueTemp[4] || DPILevelTemp != (byte)3 || DPIValueTemp[0] != 400 || DPIValueTemp[1] != 800 || DPIValueTemp[2] != 1600 || DPIValueTemp[3] != 3200 || DPIValueTemp[4] != 6400)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int[i] = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DPIData_Int_temp[i];
                    }
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetDPIValue();
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value is default, skip setting");
                }

                // Polling rate: it is sent when changed, or when the snapshot is not 3.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].PollingRate_Temp != PollingRateTemp || PollingRateTemp != 3)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].PollingRate = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].PollingRate_Temp;
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].PollingRate);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate is default, skip setting");
                }

                // Lift: it is sent when changed, or when the snapshot is not 1. The committed
                // field is updated before SetLift reads it.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].Lift_temp != LiftTemp || LiftTemp != 1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].Lift = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].Lift_temp;
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Lift");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetLift(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].Lift);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Lift is default, skip setting");
                }

                // Debounce time: it is sent when changed, or when the snapshot is not 10.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DebouncingTime_Temp != DebouncingTimeTemp || DebouncingTimeTemp != 10)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DebouncingTime = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DebouncingTime_Temp;
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Debounce Time");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetDebouncingTime(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].DebouncingTime);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Debouncing Time is default, skip setting");
                }

                // Angle snap: it is sent when changed, or when the snapshot is not 0.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].AngleSnap_temp != AngleSnapTemp || AngleSnapTemp != 0)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].AngleSnap_temp;
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Angle Snap");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetAngleSnap(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].AngleSnap);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Angle Snap is default, skip setting");
                }

                // Motion sync: it is sent when changed, or when the snapshot is not 1.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].MotionSync_Temp != MotionSyncTemp || MotionSyncTemp != 1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].MotionSync_Temp;
                    Thread.Sleep(10);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Set Motion Sync");
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetMotionSync(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[intProfileTemp].MotionSync);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("Motion Sync is default, skip setting");
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                #region Update OSD
                // Polling-rate index 0–3 maps to the 125, 250, 500 and 1000 notifications. Any
                // other value sends no polling-rate notification.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].PollingRate)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA3008K_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA3008K_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA3008K_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA3008K_1000");
                        break;
                }

                // Lift 0 maps to Low and 1 to High; other values send nothing.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].Lift)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA3008K_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA3008K_High");
                        break;
                }

                // Angle snap and motion sync notifications are based on the temp fields written
                // from the checkboxes, which at this point match the committed values for any
                // setting that was sent.
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].AngleSnap_temp == (byte)1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA3008K_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA3008K_Off");
                }

                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].MotionSync_Temp == (byte)1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA3008K_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA3008K_Off");
                }

                // This block is queued on the UI thread without waiting, so "Sensor Apply Finish"
                // can be logged before it runs. It sends the DPI notification built from the
                // slider text and re-enables the popup. It also commits DPILevel_cur into both
                // DPILevel and DPILevel_temp, resumes feedback reading and hides the overlay.
                this.Dispatcher.InvokeAsync(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_VERSA3008K_" + this.DPI_All_SliderValue.Text);

                    Canvas_PopContent.IsEnabled = true;
                    byte DPILevelCur = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur;
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel = DPILevelCur;
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = DPILevelCur;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    // A sync code is set for each connection type. Mouse types other than these
                    // two get no sync call.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA3008K_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("8BA3");
                            break;
                        case MainWindow.EnumMouseType.VERSA3008K_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("E77E");
                            break;
                    }
                });
                #endregion
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply Finish");
            }
            catch (Exception ex)
            {
                // On failure, unless a newer apply aborted this one, the overlay is hidden and the
                // popup content and feedback reading are restored. The error is logged, and the
                // remaining device commands in the sequence are not sent.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    });
                }
                // The error log is written for every exception, including the abort raised when a
                // newer apply replaces this one.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplySensor" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        #region Low battery options

        #region Checkbox LowbatteryOSD - Default settings
        /// <summary>
        /// Checked:
        /// Show all button
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            // The option buttons are shown only for the two VERSA3008K connection types. The null
            // checks guard against the event firing while the XAML elements are not all created
            // yet.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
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
        /// Unchecked:
        /// Hide all button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hides the option buttons and both popups for every mouse type. The buttons' Tag
            // values are not changed here.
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
        #endregion

        #region Timebox veto input
        /// <summary>
        /// Allowed keys for every Timebox:
        /// Backspace、Left/Right arrow
        /// 0~9 (digit row without Shift, number pad)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Filters keys before the text box sees them. Backspace and the left and right arrows
            // pass, and so do number-pad digits. Top-row digits pass unless the modifier state is
            // exactly Shift alone. Every other key is swallowed, including Delete, Tab and the
            // period.
            TextBox temp_Timebox = sender as TextBox;

            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
                return;
            }

            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
                return;
            }

            // The modifier check compares for equality, so Shift combined with another modifier is
            // not equal to Shift and the digit passes.
            if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (temp_Timebox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Handled = false;
                    return;
                }
            }

            // Any key that reached this point was not in an allowed group, so it is blocked.
            e.Handled = true;
        }
        #endregion

        #region OSD Alert
        /// <summary>
        /// Tag "1" means the alert message is closed and "2" means it is open. Opening it first
        /// closes the opacity popup if that one is open, so at most one of the two is shown at a
        /// time.
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                if (Button_OSDOpacitySetting != null && Button_OSDOpacitySetting.Tag.Equals("2"))
                {
                    OSDOpacity_Popup.Visibility = Visibility.Hidden;
                    Button_OSDOpacitySetting.Tag = "1";
                }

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
        /// Same toggle for the opacity popup: opening it closes an open alert message and resets
        /// the alert button's Tag to "1".
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                if (Button_OSDAlertSetting != null && Button_OSDAlertSetting.Tag.Equals("2"))
                {
                    OSD_Alert_Message.Visibility = Visibility.Hidden;
                    Button_OSDAlertSetting.Tag = "1";
                }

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
        /// Change the OSD opacity by moving the slider
        /// Change the opacity as (current value / max value * 100%)
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider is held at 20 or above. Setting Value here raises this handler again with
            // 20, which then runs the rest of the method.
            if (Slider_OSD_Opacity.Value < 20)
            {
                Slider_OSD_Opacity.Value = 20;
            }

            // The preview only runs when an OSD instance exists and _ListDevice is empty. Only the
            // exact values 20, 40, 60, 80 and 100 change Transparent; any other value keeps the
            // previous one.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                switch (Slider_OSD_Opacity.Value)
                {
                    case 20:
                        Transparent = 51; //0.2*255
                        break;
                    case 40:
                        Transparent = 102; //0.4*255
                        break;
                    case 60:
                        Transparent = 153; //0.6*255
                        break;
                    case 80:
                        Transparent = 204; //0.8*255
                        break;
                    case 100:
                        Transparent = 255; //1*255
                        break;
                }
                // Profilechange suppresses one preview after ResetLowBatteryOSD moves the slider.
                // Example: the slider is at 60, reset sets the flag and then sets Value to 100.
                // This handler skips Show_New and then clears the flag. The flag is cleared on
                // every call, including when the OSD branch is skipped.
                if (!Profilechange)
                {
                    _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                }

            }
            Profilechange = false;
        }
        #endregion

        #region  Save/Reset Low battery option settings

        /// <summary>
        /// Collect the settings of low battery OSD arguments
        /// Format prefix & the collected values as text and convert it to bytes
        /// Send the message with DataCenter.ComponentID
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // Each UI value is read through a synchronous Invoke, so this method can be called
            // from a non-UI thread. A null IsChecked converts to false.
            this.Dispatcher.Invoke(new Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            }));
            string profile = "";
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The profile number is the combo index plus one. For example, index 0 is sent as
                // "1".
                profile = (ProfileModule.ComboBox_Profile.SelectedIndex + 1).ToString();
            }));
            double value = 0;
            this.Dispatcher.Invoke(new Action(() =>
            {
                value = Slider_OSD_Opacity.Value;
            }));
            // Maps the slider value with the same table as the slider handler. A value outside the
            // five steps leaves Transparent unchanged.
            switch (value)
            {
                case 20:
                    Transparent = 51; //0.2*255
                    break;
                case 40:
                    Transparent = 102; //0.4*255
                    break;
                case 60:
                    Transparent = 153; //0.6*255
                    break;
                case 80:
                    Transparent = 204; //0.8*255
                    break;
                case 100:
                    Transparent = 255; //1*255
                    break;
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                // Each display time is clamped to 5–60 seconds, and the box is rewritten with the
                // clamped value. An empty box counts as below the minimum and an oversized number
                // as above the maximum.
                Showtime_10 = DataCenter.ClampShowtime(Timebox_10);
                Showtime_20 = DataCenter.ClampShowtime(Timebox_20);
                Showtime_30 = DataCenter.ClampShowtime(Timebox_30);
            }));
            string messagetemp = "";
            byte[] messagetempbytes;
            byte[] sendmessage;
            int messagelength;

            // When enabled, the text is "0xE77E_300,True,<profile>,<t10>,<t20>,<t30>,<opacity>".
            // For example, "0xE77E_300,True,1,30,25,20,255". When disabled, only
            // "0xE77E_300,False,<profile>" is sent.
            switch (OSDOnOff)
            {
                case true:
                    messagetemp = "0xE77E_300," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString();
                    messagetempbytes = Encoding.UTF8.GetBytes(messagetemp);
                    // The buffer is the CMD_SetLowbatteryTemp bytes followed by the UTF-8 text.
                    // Indexes below the prefix length copy the prefix, and the rest copy text
                    // bytes shifted by that length.
                    sendmessage = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + messagetempbytes.Length];
                    for (messagelength = 0; messagelength < sendmessage.Length; messagelength++)
                    {
                        if (messagelength < DataCenter.CMD_SetLowbatteryTemp.Length)
                        {
                            sendmessage[messagelength] = DataCenter.CMD_SetLowbatteryTemp[messagelength];
                        }
                        else
                        {
                            sendmessage[messagelength] = messagetempbytes[messagelength - DataCenter.CMD_SetLowbatteryTemp.Length];
                        }
                    }
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendmessage);
                    break;
                case false:
                    messagetemp = "0xE77E_300," + OSDOnOff.ToString() + "," + profile;
                    messagetempbytes = Encoding.UTF8.GetBytes(messagetemp);
                    sendmessage = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + messagetempbytes.Length];
                    for (messagelength = 0; messagelength < sendmessage.Length; messagelength++)
                    {
                        if (messagelength < DataCenter.CMD_SetLowbatteryTemp.Length)
                        {
                            sendmessage[messagelength] = DataCenter.CMD_SetLowbatteryTemp[messagelength];
                        }
                        else
                        {
                            sendmessage[messagelength] = messagetempbytes[messagelength - DataCenter.CMD_SetLowbatteryTemp.Length];
                        }
                    }
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendmessage);
                    break;
            }
        }

        /// <summary>
        /// Restores the default low-battery OSD settings for the given profile number. Two messages
        /// are sent in order. The first stores the default times 30/25/20 and opacity 255 as
        /// enabled, and the second turns the OSD off for that profile. The UI is then reset to
        /// match.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            string messagetemp;
            byte[] messagetempbytes;
            byte[] sendmessage;
            int messagelength;

            // The field order matches SaveLowBatteryOSD: on/off, profile, the three times, then
            // opacity.
            messagetemp = "0xE77E_300,True," + Profilenumber.ToString() + ",30,25,20,255";
            messagetempbytes = Encoding.UTF8.GetBytes(messagetemp);
            sendmessage = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + messagetempbytes.Length];
            for (messagelength = 0; messagelength < sendmessage.Length; messagelength++)
            {
                if (messagelength < DataCenter.CMD_SetLowbatteryTemp.Length)
                {
                    sendmessage[messagelength] = DataCenter.CMD_SetLowbatteryTemp[messagelength];
                }
                else
                {
                    sendmessage[messagelength] = messagetempbytes[messagelength - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendmessage);

            messagetemp = "0xE77E_300,False," + Profilenumber.ToString();
            messagetempbytes = Encoding.UTF8.GetBytes(messagetemp);
            sendmessage = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + messagetempbytes.Length];
            for (messagelength = 0; messagelength < sendmessage.Length; messagelength++)
            {
                if (messagelength < DataCenter.CMD_SetLowbatteryTemp.Length)
                {
                    sendmessage[messagelength] = DataCenter.CMD_SetLowbatteryTemp[messagelength];
                }
                else
                {
                    sendmessage[messagelength] = messagetempbytes[messagelength - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendmessage);

            // Queued on the UI thread. Profilechange is raised only when the slider will actually
            // move, because setting the same value raises no ValueChanged, and a flag left set
            // would swallow the next real preview.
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
                // If the box was checked, unchecking it runs CheckBox_LowbatteryOSD_Unchecked,
                // which hides the option buttons and popups.
                CheckBox_LowbatteryOSD.IsChecked = false;

                // OSD Alert
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";

                // OSD Opacity
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }
        #endregion

        #region Timebox Setting
        /// <summary>
        /// Applies the box's value to Showtime_30 when focus leaves it. An empty box is refilled
        /// with the last stored value. Values below 5 become 5 and values above 60 become 60. For
        /// example, "3" is set to "5" and "45" is stored as 45.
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
                else
                {
                    // Convert.ToInt16 throws for text that is not a number or that does not fit a
                    // 16-bit integer, such as "40000". The catch then restores the last stored
                    // value instead of clamping to 60.
                    if (Convert.ToInt16(Timebox_30.Text) < 5)
                    {
                        Timebox_30.Text = "5";
                        Showtime_30 = 5;
                        return;
                    }
                    if (Convert.ToInt16(Timebox_30.Text) > 60)
                    {
                        Timebox_30.Text = "60";
                        Showtime_30 = 60;
                        return;
                    }
                    Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                }
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }
        /// <summary>
        /// The custom caret element is shown only while the box has focus.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Places the custom caret at the rectangle of the character at the caret index. A
        /// coordinate that comes back infinite is skipped, leaving the caret at its previous
        /// position on that axis.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            System.Windows.Point point_30 = this.Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!double.IsInfinity(point_30.X))
            {
                Canvas.SetLeft(Caret_30, point_30.X);
            }
            if (!double.IsInfinity(point_30.Y))
            {
                Canvas.SetTop(Caret_30, point_30.Y);
            }
        }
        /// <summary>
        /// Same validation as Timebox_30_LostFocus, applied to Timebox_20 and Showtime_20: empty
        /// restores the stored value, 5–60 clamping, and parse failures restore the stored value.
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
                else
                {
                    if (Convert.ToInt16(Timebox_20.Text) < 5)
                    {
                        Timebox_20.Text = "5";
                        Showtime_20 = 5;
                        return;
                    }
                    if (Convert.ToInt16(Timebox_20.Text) > 60)
                    {
                        Timebox_20.Text = "60";
                        Showtime_20 = 60;
                        return;
                    }
                    Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }
        /// <summary>
        /// Shows Caret_20 while Timebox_20 has focus; LostFocus hides it.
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
        /// Same caret placement as MoveCustomCaret_30, with infinite coordinates skipped.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            System.Windows.Point point_20 = this.Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!double.IsInfinity(point_20.X))
            {
                Canvas.SetLeft(Caret_20, point_20.X);
            }
            if (!double.IsInfinity(point_20.Y))
            {
                Canvas.SetTop(Caret_20, point_20.Y);
            }
        }
        #endregion
        #endregion
    }
}
