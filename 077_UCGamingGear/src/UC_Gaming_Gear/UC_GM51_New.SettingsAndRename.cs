/*
 * Event handlers and helpers of the GM51 settings control that program button assignments and
 * macros into the mouse, switch and load profiles, fill the settings controls from profile data,
 * and rename profiles. Every device read and write goes through
 * DataCenter._MainWindow.Device_Mouse_GM51, and every MouseData access is indexed by its current
 * Profile, so Profile must be set before data is loaded or applied. ApplyMacro and
 * ComboBox_Profile_Change are written to run off the UI thread and marshal all control access
 * through the Dispatcher. Applying a macro runs CheckButtonL, encodes steps with GM51_MacroData,
 * sends them under remote control, then refreshes button labels. The rename handlers share the
 * IsEdit and GetTextBoxFocus flags with the custom caret drawn by ChangeCaretPos.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Threading;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Input;


namespace UC_Gaming_Gear
{
    public partial class UC_GM51_New : UserControl	
    {
        #region Radiobutton

        /// <summary>
        /// Switches the "ms" label to its selected look while the delay-time radio button is
        /// checked; the Unchecked handler below restores the normal look.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        #endregion

        #region Macro
        /// <summary>
        /// Returns true when the pending button layout may be committed. The rule is that at least
        /// one button in ButtonData_Temp keeps opcode 0xB0, which ButtonSetting_ChangeButtonString
        /// labels as the ButtonL string. While firstload is set the check is skipped and true is
        /// returned.
        /// </summary>
        private bool CheckButtonL()
        {
            if (!firstload)
            {
                // Contains scans the whole temp array, so the 0xB0 may sit on any button, not only
                // the first.
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp.Contains((byte)0XB0))
                {
                    // Commits the first five temp entries into ButtonData, the array the rest of
                    // the code reads from.
                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i];
                    }
                    return true;
                }
                else
                {
                    // ApplyMacro calls this method inside Dispatcher.Invoke, so this nested Invoke
                    // runs inline on the UI thread rather than queuing. It shows the
                    // need-left-button message and resets the button editor to action index 1,
                    // mouse button index 0.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        radioButton_Checked.IsChecked = true;
                        DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 0;
                    }));
                    // Rolls the temp array back to the committed ButtonData so the rejected edit
                    // does not linger for the next check.
                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i];
                    }
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the recorded macro to the button in Device_Mouse_GM51.ButtonNumber. The device
        /// calls are bracketed by EnableRemoteControl and DisableRemoteControl, and RemoteOn tracks
        /// whether that bracket is open so the catch block can close it.
        /// </summary>
        private void ApplyMacro()
        {
            bool RemoteOn = false;
            try
            {
                DataCenter._MainWindow.WriteLog("========================================================");
                DataCenter._MainWindow.WriteLog("Marco Apply");
                // Set inside the Dispatcher call; the captured local carries the result back to
                // this thread because Invoke waits for the delegate to finish.
                bool CheckL = false;
                Dispatcher.Invoke(new Action(() =>
                {
                    CheckL = CheckButtonL();
                }));
                if (CheckL)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    }));
                    // Button opcodes start at 0xB0, so the remainder gives the zero-based button
                    // slot: ButtonNumber 0xB2 gives slot 2. A value below 0xB0 passes through
                    // unchanged.
                    byte MacroIndex = (byte)(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber % 0xB0);
                    DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                    RemoteOn = true;
                    // 0xFF in ButtonData_CurrentMacro marks a slot with no macro bound; any other
                    // value means a macro is active there and is disabled on the device before new
                    // data is written.
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[MacroIndex] != 0xFF)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[MacroIndex] = 0xFF;
                    }
                    // Encoding must finish before SetMacroData sends it, and SetMacroIndex is
                    // called first, so this order of calls is needed.
                    GM51_MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM51.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM51.SetMacroData();
                    DataCenter._MainWindow.Device_Mouse_GM51.Save();
                    // Records what the slot now holds so the next apply knows whether a macro must
                    // be disabled first.
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[MacroIndex] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[MacroIndex];
                    // Re-reads button data from the device before remote control is released, so
                    // ButtonData reflects the device state for the label refresh below.
                    DataCenter._MainWindow.Device_Mouse_GM51.GetButtonData();
                    DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
                    RemoteOn = false;
                    // Success path: refreshes all five button labels, shows the rename-macro check
                    // box and closes the macro editor, restoring the rename panel's saved Z-index.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UIButtonStringChange();
                        CheckBox_RenameMacro.Visibility = Visibility.Visible;
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        MacroSettingBorder.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                        Macro_Apply.Visibility = Visibility.Collapsed;
                        Button_Apply.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    // Rejected path: only closes the macro editor; the message and rollback were
                    // already done in CheckButtonL.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        MacroSettingBorder.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                        Macro_Apply.Visibility = Visibility.Collapsed;
                        Button_Apply.Visibility = Visibility.Visible;
                    }));
                }
                // Waits 100 ms on this worker thread before the queued call re-enables the popup
                // content and hides the loading image.
                Thread.Sleep(100);
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : ApplyMacro" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
                // A newer apply that aborted this one takes over the device and the UI.
                if (ex is ThreadAbortException)
                {
                    return;
                }
                // Remote control is closed only if it was opened before the failure; a second
                // failure here is swallowed so it cannot escape the handler.
                if (RemoteOn)
                {
                    try
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
                    }
                    catch (Exception)
                    {
                    }
                }
                // The error path also re-enables the popup content and hides the loading image, so
                // the page is not left locked after a failed apply.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Encodes HookHandle.Mouse_MacroAllStepList into MacroData: 30 rows of 40 bytes, ten steps
        /// of four bytes per row. Step n (1-based) lands in row (n-1)/10 at byte offset
        /// ((n-1)%10)*4; step 13 goes to row 1, offset 8. Byte 0 holds the HID code, byte 1 the
        /// press/release marker, and bytes 2 and 3 a delay.
        /// </summary>
        private void GM51_MacroData()
        {
            //Clear existed MacroData
            for (int x = 0; x < 30; x++)
            {
                // Array.Clear needs each row to hold at least 40 bytes. Clearing leaves zeros in
                // every slot the current list does not fill, including the delay bytes of the last
                // step.
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51.MacroData[x], 0, 40);
            }
            // The step count is cast to byte, so only counts up to 255 are kept exactly.
            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (var item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(item.index - 1) / 10][((item.index - 1) % 10) * 4] = (byte)item.MouseHIDCode;
                // A step whose instruction text contains the localized Press string gets 0x3C;
                // every other step gets 0x5C.
                if (item.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x3C;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x5C;
                }
                // Delay is rebuilt from its two bytes, clamped to 1..16000, then doubled before
                // storing. A 300 delay becomes 600, stored low byte 88 then high byte 2. A zero
                // delay becomes 1 and so stores 2.
                int delaytime_temp = item.delayHighByte * 256 + item.delayLowByte;
                if (delaytime_temp == 0)
                {
                    delaytime_temp = 1;
                }
                if (delaytime_temp >= 16000)
                {
                    delaytime_temp = 16000;
                }
                delaytime_temp *= 2;
                // The delay of step n is written into the delay bytes of step n-1, so each stored
                // delay is the gap before the following step. Step 1's own delay is not stored
                // anywhere.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = (byte)((delaytime_temp) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = (byte)((delaytime_temp) / 256);
                }
            }
        }
        #endregion

        #region ButtonSetting
        /// <summary>
        /// Refreshes the labels of all five button radio buttons from the current profile's
        /// ButtonData.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int x = 0; x < 5; x++)
            {
                ButtonSetting_ChangeButtonString(x);
            }
        }
        /// <summary>
        /// Turns a button's opcode into display text. Fixed opcodes map to localized resource
        /// strings: 0xB0–0xB4 mouse buttons, 0xF0–0xF6 media keys, 0xE8/0xE9 scroll, 0xEA/0xEB DPI
        /// cycling, and 0xFF disabled.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            byte OpCode = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber];

            string TB_Content;
            switch (OpCode)
            {
                case 0xB0:
                    TB_Content = TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xB1:
                    TB_Content = TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xB2:
                    TB_Content = TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xB3:
                    TB_Content = TryFindResource("T_String_Backward") as string;
                    break;
                case 0xB4:
                    TB_Content = TryFindResource("T_String_Forward") as string;
                    break;
                case 0xFF:
                    TB_Content = TryFindResource("T_String_Disable") as string;
                    break;
                case 0xF0:
                    TB_Content = TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xF1:
                    TB_Content = TryFindResource("T_String_Stop") as string;
                    break;
                case 0xF2:
                    TB_Content = TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xF3:
                    TB_Content = TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xF4:
                    TB_Content = TryFindResource("T_String_Mute") as string;
                    break;
                case 0xF5:
                    TB_Content = TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xF6:
                    TB_Content = TryFindResource("T_String_VolumeUp") as string;
                    break;
                case 0xE8:
                    TB_Content = TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0xE9:
                    TB_Content = TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0xEA:
                    TB_Content = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0xEB:
                    TB_Content = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                // Any other opcode is used as an index into the displayed macro names. This
                // matches the 0x00–0x1D range that UILoadDataFromProfile_Button treats as macro
                // numbers, so a value outside MacroName's range throws here.
                default:
                    TB_Content = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber]];
                    break;
            }
            // The Nth key of Dict_RadioToPath is taken as the radio button for button N, so the
            // dictionary's enumeration order must follow the button order.
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = TB_Content;
        }
        #endregion

        #region Feature
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Steps the selection one item per wheel notch instead of the default wheel behaviour.
        /// Wheel up moves to the previous item and wheel down to the next, clamped at both ends:
        /// with four items at index 3, wheel down stays at 3.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            // Marking the event handled stops the default wheel handling from also running on the
            // combo box or its parents.
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Same one-step wheel navigation as the polling-rate combo box, clamped to the first and
        /// last item.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// bSelf set means the check state is being changed by code, so no popup is shown. Only a
        /// change made by the user reports that LED auto sleep was turned on.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same bSelf guard as the Checked handler; shows the auto-sleep-off message only for a
        /// change made by the user.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        #endregion

        #region Profile
        /// <summary>
        /// Shows the loading image at once when the chosen profile has never been read. The actual
        /// switch then runs on a new highest-priority thread. A still-running switch thread is
        /// aborted first, so only the latest selection is processed.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex >= 0 && !DataCenter._MainWindow.Device_Mouse_GM51.MouseData[ComboBox_Profile.SelectedIndex].Data_Init)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            if (Thread_Profile == null)
            {
                Thread_Profile = new Thread(ComboBox_Profile_Change);
                Thread_Profile.Priority = ThreadPriority.Highest;
                Thread_Profile.Start();
            }
            else
            {
                if (Thread_Profile.IsAlive)
                {
                    Thread_Profile.Abort();
                }
                Thread_Profile = null;
                Thread_Profile = new Thread(ComboBox_Profile_Change);
                Thread_Profile.Priority = ThreadPriority.Highest;
                Thread_Profile.Start();
            }
        }
        /// <summary>
        /// Worker for a profile switch. It sends SetProfile only when the selection differs from
        /// Device_Mouse_GM51.Profile, reads the profile from the device once, then rebuilds the
        /// sensor and button pages on the UI thread.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            try
            {
                DataCenter._MainWindow.WriteLog("--------------------------------------------------------");
                DataCenter._MainWindow.WriteLog("Change Profile " + DataCenter._MainWindow.Device_Mouse_GM51.Profile);
                int SelectedIndex = -1;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SelectedIndex = ComboBox_Profile.SelectedIndex;
                }));
                // Only indexes 0 to 2 are handled. The -1 that a combo box reports with no
                // selection skips all work but still reaches the loading-image cleanup below.
                if (SelectedIndex >= 0 && SelectedIndex < 3)
                {
                    // ReadFeedbackData stays false while the profile is being loaded and the
                    // controls are refilled, and is set back to true only after both pages are
                    // done.
                    ReadFeedbackData = false;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    }));
                    if (DataCenter._MainWindow.Device_Mouse_GM51.Profile != (byte)SelectedIndex)
                    {
                        DataCenter._MainWindow.WriteLog("Profile change，send Profile  command");
                        // Profile must be updated before any MouseData lookup below, since every
                        // lookup is indexed by it.
                        DataCenter._MainWindow.Device_Mouse_GM51.Profile = (byte)SelectedIndex;
                        DataCenter._MainWindow.Device_Mouse_GM51.SetProfile(DataCenter._MainWindow.Device_Mouse_GM51.Profile);
                    }
                    else
                    {
                        DataCenter._MainWindow.WriteLog("Profile not change or first check");
                    }
                    int currentprofile = -1;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        currentprofile = ComboBox_Profile.SelectedIndex + 1;
                    }));
                    if (!DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Data_Init)
                    {
                        DataCenter._MainWindow.WriteLog("Current Profile is not initialized, read data from the device");
                        // Data_Init is set only when the load succeeds, so a failed read is
                        // retried the next time this profile is selected.
                        if (LoadDataFromDevice())
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Data_Init = true;
                        }
                    }
                    else
                    {
                        DataCenter._MainWindow.WriteLog("Current Profile has been initialized");
                    }
                    DataCenter._MainWindow.WriteLog("Set the Sensor page UI...");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UILoadDataFromProfile();
                    }));
                    DataCenter._MainWindow.WriteLog("Finish");
                    DataCenter._MainWindow.WriteLog("Set the Button page UI...");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Resets the button page to the first button; 0xB0 % 0xB0 gives slot 0
                        // inside UILoadDataFromProfile_Button.
                        RadioButton_ButtonSetting1.IsChecked = true;
                        UILoadDataFromProfile_Button(0xB0);
                    }));
                    DataCenter._MainWindow.WriteLog("Finish");
                    ReadFeedbackData = true;
                }
                // The loading image is hidden only when no reset thread exists or it has finished,
                // so a running reset keeps the image up.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (Thread_Reset == null)
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                    else if (!Thread_Reset.IsAlive)
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                }));
                DataCenter._MainWindow.WriteLog("--------------------------------------------------------");
            }
            catch (ThreadAbortException)
            {
                DataCenter._MainWindow.WriteLog("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : ComboBox_Profile_Change" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
            }
        }

        /// <summary>
        /// Reads the active profile from the device. The _temp fields are seeded from the device
        /// values, so the UI starts from the device state. Macro data is converted to a list only
        /// while MacroData is empty. Returns false when a read fails.
        /// </summary>
        public bool LoadDataFromDevice()
        {
            try
            {
                // Reads are ordered so that the DPI level and value are fetched before the _temp
                // copies and levels are derived from them below.
                DataCenter._MainWindow.Device_Mouse_GM51.GetSensor_New();
                DataCenter._MainWindow.Device_Mouse_GM51.GetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM51.GetDPIValue();
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int;
                // Chained assignment: both DPILevel and DPILevel_temp take the level reported by
                // the device in DPILevel_cur.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur;
                DataCenter._MainWindow.Device_Mouse_GM51.GetButtonData();
                // Macro data is converted only while the collection is empty, so a profile switch
                // does not rebuild macros already held.
                if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData.Count == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroDataToList();
                }
                DataCenter._MainWindow.Device_Mouse_GM51.GetPollingRate();
                return true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : LoadDataFromDevice" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
                return false;
            }
        }
        /// <summary>
        /// Fills the sensor page controls from the current profile. It touches controls directly,
        /// so it must run on the UI thread, as ComboBox_Profile_Change does through
        /// Dispatcher.Invoke.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                UIButtonStringChange();
                // The polling-rate list index is log2 of the stored value: PollingRate 8 gives
                // index 3 and 1 gives index 0. Values that are not powers of two are truncated.
                ComboBox_PollingRateSwitch.SelectedIndex = (int)(byte)(Math.Log(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate, 2));
                // Lift value 0 selects the first entry; any nonzero value selects the second.
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift == 0)
                {
                    ComboBox_LiftSwitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_LiftSwitch.SelectedIndex = 1;
                }
                CheckBox_AngleSnap.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap == 1);
                // Motion sync is shown as checked when the stored value is 0, the reverse of the
                // AngleSnap test above.
                CheckBox_MotionSync.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync == 0);
                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur);
                UILoadDataFromProfile_DPI();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UILoadDataFromProfile" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
            }
        }
        /// <summary>
        /// Selects the action category and the item within it that match a button's opcode.
        /// ButtonNumber is reduced modulo 0xB0, so callers may pass either a slot number or a
        /// 0xB0-based button code.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                byte bOpCode = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber % 0xB0];
                bool bTargetMouse = bOpCode >= 0xB0 && bOpCode <= 0xB5;
                bool bTargetMultimedia = bOpCode >= 0xF0 && bOpCode <= 0xF6;
                bool bTargetMouse_BTN = bOpCode >= 0xE8 && bOpCode <= 0xE9;
                bool bTargetDPICycle = bOpCode >= 0xEA && bOpCode <= 0xEB;
                bool bTargetMacro = bOpCode >= 0x00 && bOpCode <= 0x1D;
                bool bTargetDisable = bOpCode == 0xFF;
                if (bTargetMouse)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Mouse opcodes 0xB0–0xB5 map to items 0–5 of the mouse button list; 0xB3
                    // selects item 3.
                    ComboBox_1_MouseButton.SelectedIndex = bOpCode % 0xB0;
                }
                else if (bTargetMultimedia)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;
                    ComboBox_1_Multimedia.SelectedIndex = bOpCode % 0xF0;
                }
                else if (bTargetMouse_BTN)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Scroll opcodes share the mouse button list after its first five items: 0xE8
                    // selects item 5 and 0xE9 selects item 6.
                    ComboBox_1_MouseButton.SelectedIndex = 5 + (bOpCode % 0xE8);
                }
                else if (bTargetDPICycle)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    // 0xEA selects DPI item 0 and 0xEB selects item 1.
                    ComboBox_1_DPIButton.SelectedIndex = bOpCode % 0xEA;
                }
                else if (bTargetMacro)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 4;
                    // A macro opcode is used directly as the macro list index, so the list must
                    // hold entries for 0 to 0x1D in that order.
                    ComboBox_MacroSwitch.SelectedIndex = bOpCode;
                }
                else if (bTargetDisable)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 5;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UILoadDataFromProfile_Button" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
            }
        }
        /// <summary>
        /// Shows all five DPI stage values and sets the slider to the active temp stage. bFeedback
        /// is true while the controls are filled by code and goes false at the end.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;
                // The displayed value is (raw + 1) / 2 * 100 with integer division: raw 15 and raw
                // 16 both show 800.
                Textblock_DPI_1_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[0] + 1) / 2 * 100).ToString();
                Textblock_DPI_2_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[1] + 1) / 2 * 100).ToString();
                Textblock_DPI_3_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[2] + 1) / 2 * 100).ToString();
                Textblock_DPI_4_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[3] + 1) / 2 * 100).ToString();
                Textblock_DPI_5_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int[4] + 1) / 2 * 100).ToString();

                // The slider uses the temp copy at DPILevel_temp, the value being edited, rather
                // than the committed DPIData_Int; raw 15 sets the slider to 8.
                int iDPI_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp];
                Slider_DPI_All_NEW.Value = (int)((iDPI_temp + 1) / 2);
                bFeedback = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UILoadDataFromProfile_DPI" +
                    "\n\tInnerException : {0}" +
                    "\n\tSource : {1}" +
                    "\n\tMessage : {2}" +
                    "\n", ex.InnerException, ex.Source, ex.Message));
            }
        }
        #endregion

        #region Rename
        /// <summary>
        /// Enters profile-rename mode. IsEdit is set so TextBox_Rename_LostFocus will not hide the
        /// box, and the rename and record check boxes are disabled. The text box is shifted 630
        /// units left and focused, which makes TextBox_Rename_GotFocus load the current name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Leaves rename mode and commits the text as the name of the selected profile. Blank text
        /// falls back to the localized "Profile N" default.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }
            // Detaching ItemsSource clears the combo box selection, so the index is saved first
            // and restored after the names are rebound. Both steps can raise SelectionChanged,
            // which runs ComboBox_Profile_SelectionChanged.
            int temp = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;
            // A name equal to the default "Profile N" is stored as an empty string in
            // DeviceNameData, while DeviceNameData_Show always holds the text that is displayed.
            if (TextBox_Rename.Text != (TryFindResource("T_String_Profile_") as string) + " " + (temp + 1).ToString())
            {
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[temp] = TextBox_Rename.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[temp] = "";
            }
            DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[temp] = TextBox_Rename.Text;
            // Persists the stored names under the mouse type's string form.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData);
            ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName;
            ComboBox_Profile.SelectedIndex = temp;
            // Clearing the text here means the next edit always starts from the name loaded in
            // TextBox_Rename_GotFocus.
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Every caret or selection move repositions the custom caret drawn over the text box.
        /// </summary>
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// GetTextBoxFocus lets ChangeCaretPos show the custom caret. The box is filled with the
        /// selected profile's displayed name, and all of it is selected so typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_Rename.Text = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[ComboBox_Profile.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        /// <summary>
        /// Enter and Tab commit the name by unchecking the rename button, which runs
        /// Button_Rename_Unchecked.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Button_Rename.IsChecked = false;
            }
        }

        /// <summary>
        /// Paste, copy and cut are marked handled so those commands do not run in the rename box.
        /// </summary>
        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling the right-button release keeps the text box's default right-click behaviour
        /// from running.
        /// </summary>
        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hides the box and caret on focus loss only when not editing; during an edit the box
        /// stays until the rename button is unchecked.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility == Visibility.Visible && !IsEdit)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Positions Border_Caret over the text box's caret. The caret rectangle is offset by the
        /// box's origin in Canvas_PopContent coordinates, and its height is shrunk by 8 with the
        /// top moved down 4.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can report infinite coordinates before layout is ready;
            // such a rectangle is skipped, leaving the caret where it was.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The caret is made visible only while the rename box holds focus, as tracked by
                // the GotFocus and LostFocus handlers.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM51.Canvas_PopContent);
                // A 24-unit-high caret rectangle gives a 16-unit border starting 4 units below the
                // rectangle's top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        #endregion

    }
}
