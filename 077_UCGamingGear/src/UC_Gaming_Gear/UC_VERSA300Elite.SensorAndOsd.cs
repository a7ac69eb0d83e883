/*
 * Handles the VERSA 300 Elite control's macro recording, sensor apply and on-screen-display
 * settings. Checking the record box loads a key-to-HID layout, clears the shared HookHandle step
 * lists and installs global low-level keyboard and mouse hooks. ShowMacroList turns each event
 * flagged through HookHandle.Mouse_showString into one step with a delay, until unchecking or the
 * step cap removes the hooks. Sensor apply copies UI choices into the current profile's temporary
 * fields on the UI thread. A worker thread then sends sensor, DPI and polling settings to the
 * device, saves them, commits the temporary values and notifies the SDK.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_VERSA300Elite.xaml
    /// </summary>
    public partial class  UC_VERSA300Elite : UserControl
    {
        #region Macro 用語
        /// <summary>
        /// Records one macro step from the shared HookHandle state. MaxMacroCount caps the number
        /// of steps, and a value of 0 or less means no cap.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            // The flag marks a pending event. Clearing it at once means each flagged event is
            // recorded only one time, however often this method is called.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;

                // Delay in milliseconds for this step. It stays 0 in every branch that does not
                // set it.
                double tempdouble = 0;
                //stop记录结束时间
                DataCenter._MainWindow.endTime = DateTime.Now;
                //-----------------------------Record Delay Time-----------------------------//   
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    //如果是第一次执行按键录制
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        // The first recorded step has no earlier step to measure from, so its
                        // delay is 0.
                        tempdouble = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        // Milliseconds since the previous step set beginTime, rounded down. For
                        // example, 1234.7 ms becomes 1234.
                        tempdouble = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                //-----------------------------Assign Delay Time-----------------------------//   
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    //如果textBox没有数值,显示为0
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        // Only the box is refilled here. The delay stays 0 and the first-key flag
                        // is not cleared on this call, so the next step is still treated as the
                        // first.
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        // As in record mode, the first step gets no delay.
                        tempdouble = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown == true)
                    {
                        // The fixed delay from the text box applies only when Mouse_isdown is set.
                        // Other events get 0.
                        tempdouble = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        // Events without Mouse_isdown set are recorded with a zero delay.
                        tempdouble = 0;
                    }
                }

                //记录开始时间
                DataCenter._MainWindow.beginTime = DateTime.Now;

                // A new step object is built and appended to the shared list before its index is
                // read, so the list view can find it.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep();
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The index is the step's position in the list view plus one. If the view does not
                // contain the step, IndexOf returns -1 and the index becomes 0.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds the delay down to a multiple of 10. For example, 1234 minus 1234 % 10
                // gives 1230.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(tempdouble) - Convert.ToInt32(tempdouble % 10);

                // The delay is capped at 16000 ms. A measured 20000 ms is stored as 16000.
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }

                // Every step stores the same HID code from HookHandle, not one derived from the
                // instruction.
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA300EliteHIDCode;

                //view跟随item
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                //写入List字符串
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                // Mouse_myStringLists keeps four strings per step in a flat list: index,
                // instruction, delay and HID code. Step n therefore starts at offset 4*(n-1).
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                // This counter is the only thing compared with MaxMacroCount. The Checked and
                // Unchecked handlers reset it to 0.
                HookHandle.Mouse_MacroCount++;

                // The shared step slot is cleared. The step itself is still held by
                // Mouse_MacroAllStepList.
                HookHandle.MacroOneStep_Mouse = null;

                // With MaxMacroCount 10, the tenth step ends recording. Mouse_MacroStop is set
                // before unchecking, so the Unchecked handler tears down the hooks even when the
                // last input came from the keyboard.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    // The popup text is the localized resource followed by the cap. If the
                    // resource is missing, TryFindResource returns null and only " 10" is shown.
                    string content = this.TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow._content.Text = content;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }//不用else
        }//ShowMacroList

        /// <summary>
        /// Starts recording only when the checkbox was toggled by a non-keyboard device. Because of
        /// this, the re-check issued by the Unchecked handler does not restart or clear a running
        /// recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // A keyboard toggle, such as the space bar on the focused box, is ignored here.
            if (!(InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice))
            {
                // Picks the scan-code-to-HID table that matches the current input language. A
                // failure is only logged, and recording still starts with whatever table is
                // already loaded.
                try
                {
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
                catch (Exception ex)
                { DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex); }

                // Shows the overlay and disables apply, default, clear and profile controls so
                // they cannot be used while the hooks are active.
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Clear.IsEnabled = false;
                ProfileModule.IsEnabled = false;

                // Resets the stop flag and the step counter so that ShowMacroList's cap starts
                // counting from zero.
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                // Binds the list view to the shared step list, which is cleared below. The view
                // therefore starts empty.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Moves keyboard focus away from the delay box so recorded keys are not typed into
                // it.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));


                // Marks the next step as the first, so its delay is 0 in both delay modes.
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                // The module handle of this process is passed to SetWindowsHookEx. Thread id 0
                // makes both hooks global low-level hooks.
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates are kept in static fields so they stay referenced while native
                    // code can still call them.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);

                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                // The delay-mode controls are locked so the mode cannot change during recording.
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ends recording, unless the uncheck came from the keyboard and the step cap has not been
        /// reached. In that case the box is checked again, so keystrokes being recorded cannot stop
        /// the recording.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // The re-check raises Checked with a keyboard input device, which that handler
            // ignores, so the recorded steps survive.
            if (HookHandle.Mouse_MacroStop == false && InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice)
                CheckBox_MacroRecord.IsChecked = true;
            else
            {
                //record
                _Border.Visibility = Visibility.Hidden;
                // Re-enables the controls that the Checked handler disabled.
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Clear.IsEnabled = true;
                ProfileModule.IsEnabled = true;

                // Resets the step counter. The recorded steps stay in Mouse_MacroAllStepList and
                // stay bound to the list view.
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // Removes both hooks and zeroes the stored handles, so no more events reach the
                // hook procedures.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;

                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;

                // Unlocks the delay-mode controls and enables import and export of the recorded
                // macro.
                this.RadioButton_RecordDelayTime.IsEnabled = true;
                this.RadioButton_AssignDelayTime.IsEnabled = true;
                this.TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;

            }
        }
        #endregion
        /// <summary>
        /// Pressing Enter sends the text box contents directly to the device and clears the box.
        /// Device feedback reading is turned off first.
        /// </summary>
        private void TestBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;

                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.send(testBox.Text);
                testBox.Text = "";
            }
        }

        /// <summary>
        /// Starts the apply thread after showing the loading popup, disabling the pop-up canvas and
        /// pausing feedback reads. ApplySensor turns all three back on.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // 暫時關閉CanvasMain
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;

            // 如果Thread_Sensor是Null，就直接執行Thread_Sensor
            if (Thread_Sensor == null)
            {
                // The work runs off the UI thread. ApplySensor uses the dispatcher for every
                // control access.
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
            // 如果Thread_Sensor有再執行，就強制關閉後重新創新且執行Thread_Sensor
            else
            {
                // A running apply is aborted before a new one starts, so only one thread sends to
                // the device at a time.
                if (Thread_Sensor.IsAlive == true)
                {
                    Thread_Sensor.Abort();
                }
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }
        /// <summary>
        /// Sends the UI's sensor settings to the current profile in a fixed order. Remote control
        /// is enabled, then sensor, DPI and polling rate are set, then the settings are saved and
        /// remote control is disabled. Only after that are the temporary values committed and
        /// reported.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                // 檢查是否可連線
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle && DataCenter._MainWindow.Device_Mouse_VERSA300Elite.checkDeviceConnect() == false)
                {
                    // If a dongle-connected mouse does not answer, the main window switches to its
                    // error state and shows a replug prompt. The method then returns without
                    // sending anything.
                    DataCenter._MainWindow.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow._content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    });
                    // 代表不可連線後就中斷執行
                    return;
                }

                // 打印html_5_LogViwer
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                // Steps are logged before and after each stage, so the log shows which device call
                // was running if an exception occurs.
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply");
                DataCenter._MainWindow.ProgramLogMessagePrint("Get the current UI settings");

                // 用UI線程跑
                this.Dispatcher.Invoke(() =>
                {
                    // Angle Snapping
                    if (CheckBox_AngleSnap.IsChecked == true)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp = 1;
                    else if (CheckBox_AngleSnap.IsChecked == false)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp = 0;

                    // Motion Sync
                    if (CheckBox_MotionSync.IsChecked == true)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync_Temp = 0;
                    else if (CheckBox_MotionSync.IsChecked == false)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync_Temp = 1;

                    // Lift-OffDistance
                    if (ComboBox_LiftSwitch.SelectedIndex == 0)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift_temp = 0;
                    else
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift_temp = 2;
                    
                    // PollingRateSwitch
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);

                    // 更新DPI INDEX
                    ModifyDpiIndex_temp();
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
                DataCenter._MainWindow.ProgramLogMessagePrint("Command the device");
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                DataCenter._MainWindow.ProgramLogMessagePrint("Set Sensor");
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetSensor_New();
                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set DPI Value");
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDPIValue();
                // === 印出DPI最終值 ===
                try
                {
                    // Logs the DPI stages that were just sent. The conversion uses integer
                    // division, so v=15 and v=16 both give (v+1)/2 = 8, which is 800 DPI.
                    var dev = DataCenter._MainWindow.Device_Mouse_VERSA300Elite; int prof = dev.Profile;
                    var stage = dev.MouseData[prof].DPIData_Int_temp; // 與實際送出的對應
                    var sb = new System.Text.StringBuilder();
                    sb.Append($"Profile[{prof}] DPI stages: ");
                    for (int i = 0; i < 5; i++)
                    {
                        int v = stage[i];
                        int dpi = ((v + 1) / 2) * 100;
                        sb.AppendFormat("Stage{0}: temp={1} -> {2} DPI", i + 1, v, dpi);
                        if (i < 4) sb.Append("; ");
                    }
                    DataCenter._MainWindow.ProgramLogMessagePrint(sb.ToString());
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("[DPI log error] " + ex.Message); }
                DataCenter._MainWindow.ProgramLogMessagePrint("DPI Value Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Set Polling Rate");
                // For the dongle, polling rate is sent with the dongle disconnected (flag true)
                // and then again after reconnecting (flag false), with 10 ms pauses. The wired
                // mouse gets only the second call.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle) //dongle 
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDongleDisConnect();
                    // PollingRate was set on the UI thread as 2 to the power of the combo index.
                    // Index 3 gives 8, which the switch below reports as the _1000 action.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate, true);
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDongleConnect();
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate, false);
                }
                else //Mouse
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate, false);
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Polling Rate Finish");

                DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
                // Save runs before remote control is disabled, and both run before the committed
                // fields are updated. An exception thrown earlier leaves AngleSnap, MotionSync and
                // Lift at their old values.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();

                // The temporary values become the committed ones only after every device call has
                // returned.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync_Temp;
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift_temp;

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                // 發送事件通知外部程式
                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate)
                {
                    // Only the values 8, 16, 32 and 64, which come from combo indices 3 to 6,
                    // produce an SDK event. Other indices send nothing.
                    case 8:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_1000");
                        break;
                    case 16:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_500");
                        break;
                    case 32:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_250");
                        break;
                    case 64:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_VERSA300Elite_125");
                        break;
                }

                // The UI writes Lift_temp as 0 or 2. A value of 2 reports Low, and 0 sends no lift
                // event.
                switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift)
                {
                    case 0x02:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA300Elite_Low");
                        break;
                    case 0x04:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_VERSA300Elite_High");
                        break;
                }

                // MotionSync is stored inverted: a checked box is saved as 0, and 0 is reported
                // here as On.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap_temp == 1)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA300Elite_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_VERSA300Elite_Off");

                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync_Temp == 0)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA300Elite_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_VERSA300Elite_Off");

                // The UI restore runs asynchronously on the dispatcher, so it reads the DPI text
                // as it is when the dispatcher runs the action. "Sensor Apply Finish" can be
                // logged before this runs.
                this.Dispatcher.InvokeAsync(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_VERSA300ELITE_" + DPI_All_SliderValue.Text);
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                            // The sync string depends on whether the mouse is wired or on the
                            // dongle. An unknown type sends no sync.
                            DataCenter._MainWindow.SetDeviceSync("87CF");
                            break;
                        case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("9E22");
                            break;
                    }
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Sensor Apply Finish");
            }
            catch (Exception ex)
            {
                // Every exception is logged, including the abort raised when a new apply replaces
                // this one.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" + "\n\tFunction : ApplySensor" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                // After an abort, the UI is not restored here, because the replacing thread still
                // needs the popup shown and the canvas disabled.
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

        /// <summary>
        /// Shows the opacity and alert setting controls only for the two VERSA 300 Elite types. The
        /// null checks cover the case where this event fires before those elements are created.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse ||
                DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
            {
                if (Textblock_OSDOpacitySetting != null)
                    Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Button_OSDOpacitySetting != null)
                    Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Textblock_OSDAlertSetting != null)
                    Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                if (Button_OSDAlertSetting != null)
                    Button_OSDAlertSetting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the setting controls and both of their popups, whatever the mouse type.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
                Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            if (Button_OSDOpacitySetting != null)
                Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            if (Textblock_OSDAlertSetting != null)
                Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            if (Button_OSDAlertSetting != null)
                Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            if (OSDOpacity_Popup != null)
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
            if (OSD_Alert_Message != null)
                OSD_Alert_Message.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lets through Backspace, Left, Right, number-pad digits and top-row digits pressed
        /// without Shift. Every other key is marked handled, so it does not reach the text box.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e) //限制textbox只能填數字
        {
            TextBox x = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)  // 按下Back或鍵盤右左鍵
            {
                e.Handled = false;//不禁用Key事件
            }
            else if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))// 按下數字鍵盤的數字鍵範圍
            {
                e.Handled = false;//不禁用Key事件
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9))  //數字鍵範圍
            {
                // Shifted top-row keys produce symbols rather than digits, so they are blocked.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    if (x.Text.Contains(".") && e.Key == Key.OemPeriod ) //limit only input one "."
                    {
                        e.Handled = true;//禁用Key事件
                        return;
                    }

                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;//禁用Key事件
                }
            }
            else
            {
                e.Handled = true;  //禁用Key事件
            }
        }

        /// <summary>
        /// The Tag works as a two-state toggle. "1" shows the alert message and stores "2", and any
        /// other value hides it and stores "1".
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
        /// Uses the same toggle on its own Tag, this time for the opacity popup.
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
        /// Clamps the slider to at least 20, then previews the OSD with the matching alpha. This
        /// happens only when an OSD exists, the device list is empty, and the change was not caused
        /// by a profile change.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Setting Value here raises this handler again with 20, which then runs the preview.
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;

            if ((_osd != null) && (_ListDevice.Count == 0))
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;

                // Each step is that percentage of 255. For example, 20 gives 0x33 (51) and 100
                // gives 0xFF. Any other slider value leaves Transparent unchanged.
                if (Slider_OSD_Opacity.Value == 20) { Transparent = 0x33; }
                else if (Slider_OSD_Opacity.Value == 40) { Transparent = 0x66; }
                else if (Slider_OSD_Opacity.Value == 60) { Transparent = 0x99; }
                else if (Slider_OSD_Opacity.Value == 80) { Transparent = 0xCC; }
                else if (Slider_OSD_Opacity.Value == 100) { Transparent = 0xFF; }

                if (Profilechange == false)
                    _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);

            }
            // Profilechange suppresses only one preview. It is cleared on every call, whether or
            // not a preview ran.
            Profilechange = false;
        }
    }
}
