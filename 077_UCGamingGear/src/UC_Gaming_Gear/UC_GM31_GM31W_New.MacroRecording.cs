/*
 * Records key presses into a macro step list through a low-level keyboard hook, and handles
 * applying, resetting and renaming for the mouse settings control. Ticking the record checkbox
 * with a pointer loads a key map for the input language, clears the shared HookHandle step lists
 * and installs keyboard and mouse hooks. Each hooked key event updates press state in HookHandle
 * and calls ShowMacroList, which appends a step with its delay and HID code until the device's
 * macro limit stops recording. Applying and resetting run on worker threads that hand their device
 * and UI work to the Dispatcher. Each re-enables Canvas_PopContent and clears its thread field at
 * the end, so the next click can start again. Renaming stores an empty string when the typed name
 * equals the default name, and saves the name data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Threading.Tasks;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM31_GM31W_New.xaml
    /// </summary>

    public partial class UC_GM31_GM31W_New : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Low-level keyboard hook callback, run for each key event while recording is on. It turns
        /// the raw event into press and release state in HookHandle and decides whether the event
        /// becomes a step. It fills in the step's text and HID code, then hands off to
        /// ShowMacroList.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points to the native keyboard hook structure; its vkCode and scanCode drive
            // everything below.
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            // Normal and system key-down messages are treated alike; any other message skips to
            // the shared steps below.
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {

                HookHandle.Mouse_KeyPress = keyboardHookStruct.vkCode;
                // Events whose virtual-key code is the Apps key or one of the listed values are
                // ignored: no state changes and no step is recorded.
                if (HookHandle.Mouse_KeyPress != (int)System.Windows.Forms.Keys.Apps && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // Holding a key makes Windows repeat the key-down with the same vkCode. Only a
                    // press whose code differs from the last recorded press sets Mouse_showString
                    // and counts toward Mouse_PressCount, so repeats record nothing.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        // Mouse_PressCount tracks how many keys are held; each key-up below lowers
                        // it, and reaching zero resets the repeat filters.
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = true;
                }

            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = keyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != (int)System.Windows.Forms.Keys.Apps && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    // A key-up is recorded unless it repeats the last recorded release code, which
                    // can only stay set while other keys remain held, since all codes are zeroed
                    // when the count returns to zero.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;

                    // Example: pressing A then B gives a count of 2; releasing both brings it back
                    // to 0, which clears the stored codes so a later press of A is recorded again.
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                // The listed scan codes are mapped from their virtual-key code and every other key
                // from its scan code. Each path yields the display text appended after the
                // press/release prefix, and the HID code, cut to a byte, that goes into the step.
                switch (keyboardHookStruct.scanCode)
                {
                    case 0x01:
                    case 0x37:
                    case 0x47:
                    case 0x48:
                    case 0x49:
                    case 0x4B:
                    case 0x4D:
                    case 0x4F:
                    case 0x50:
                    case 0x51:
                    case 0x52:
                    case 0x53:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                        // The device's macro limit is refreshed on each recorded event and passed
                        // to ShowMacroList as the stop threshold.
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MaxMacroNumber;
                        HookHandle.GM31_GM31WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);

                        break;
                    default:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(keyboardHookStruct.scanCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MaxMacroNumber;
                        HookHandle.GM31_GM31WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(keyboardHookStruct.scanCode);
                        break;

                }
                // The code just recorded becomes the filter for the next event of the same
                // direction, which is what suppresses auto-repeat.
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;

                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Called on every hooked event, but ShowMacroList acts only when Mouse_showString was
            // set above.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Appends one macro step for the current hook event and shows it in ListView_MacroSetting.
        /// It clears Mouse_showString so the same event cannot be added twice. beginTime and
        /// endTime on the main window bracket the time between consecutive steps.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double currentTimeInterval = 0;
                DataCenter._MainWindow.endTime = System.DateTime.Now;
                // Record mode: the first step gets 0 ms and every later step the floored
                // milliseconds since the previous step was added, because beginTime is reset below
                // each time.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {

                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        currentTimeInterval = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        currentTimeInterval = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }

                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {

                    // Assign mode: an empty box is set to "0" and this step keeps 0 ms without
                    // clearing the first-step flag. Otherwise the first step gets 0, later
                    // key-downs take the typed value and key-ups get 0.
                    if (TextBox_AssignDelayTime.Text == "")
                    {

                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        currentTimeInterval = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown)
                    {
                        currentTimeInterval = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        currentTimeInterval = 0;
                    }
                }

                // The timer for the next step starts here, after this step's interval has been
                // taken.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse); //將剛新增的預設值加入到集合明細
                // The index is 1-based and read from the list view, which only finds the step
                // because Mouse_MacroAllStepList was made its ItemsSource when recording started;
                // if IndexOf returns -1 the index becomes 0.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // The delay is truncated to a multiple of 10 ms and then capped: 1237.8 ms floors
                // to 1237, minus 1237 % 10 = 7 gives 1230, and 20000 becomes 16000.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(currentTimeInterval) - Convert.ToInt32(currentTimeInterval % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }

                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM31_GM31WHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);//滑動到最後一筆
                // Mouse_myStringLists receives four strings per step, in the order index,
                // instruction, delay, HID code, so entries 4n to 4n+3 belong to the step with
                // index n+1.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                // The shared slot is cleared; the step now lives only in Mouse_MacroAllStepList.
                HookHandle.MacroOneStep_Mouse = null;

                // A limit of 0 or less means no limit. Mouse_MacroStop is set before the checkbox
                // is cleared, so CheckBox_MacroRecord_Unchecked takes its stop branch and removes
                // the hooks even if the last input was a key.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;

                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Starts recording. When the toggle came from the keyboard nothing happens, so toggling
        /// the box from the keyboard starts no session. Otherwise it loads the key map for the
        /// input language, locks the buttons, clears the step lists and installs both hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {

            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
            {

            }
            else
            {
                try
                {
                    // German and UK layouts get their own key map and all others the default one;
                    // a failure is only logged and setup continues.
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
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
                }

                this._Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                // The counters and the first-step flag are reset so the first recorded step gets a
                // 0 ms delay and the limit check starts from zero.
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移除TextBox_AssignDelayTime的游標(Focas)


                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                // 安裝鉤子
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates are kept in HookHandle fields so the garbage collector does
                    // not collect them while Windows still holds the callback pointers; they are
                    // assigned before SetWindowsHookEx is called. Thread id 0 with the low-level
                    // hook types hooks input system-wide.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                // The delay mode and typed value are locked for the whole session, so
                // ShowMacroList sees one mode from start to end.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;

            }
        }
        /// <summary>
        /// Stops recording. If the uncheck came from the keyboard and the limit was not hit, the
        /// box is re-checked instead. That re-check fires the Checked handler, which again ignores
        /// keyboard input, so the session continues untouched.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                this._Border.Visibility = Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                // The collected steps stay in Mouse_MacroAllStepList for applying; only the step
                // counter is reset.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));//移除TextBox_AssignDelayTime的游標(Focas)

                //移除鉤子
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                // Each handle is zeroed after unhooking so it no longer refers to a removed hook.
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

        /// <summary>
        /// Clicking the delay box selects assign mode so the typed value takes effect.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the box within 0 to 16000, the same cap ShowMacroList applies: empty becomes "0"
        /// and "20000" becomes "16000". Each assignment raises TextChanged again, and that second
        /// pass finds a value in range and stops.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text == "")
            {

                TextBox_AssignDelayTime.Text = "0";
            }
            if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
            {
                TextBox_AssignDelayTime.Text = "16000";
            }
        }

        /// <summary>
        /// Closes the macro editor and restores the normal button panel. After GM31_MacroData runs,
        /// it copies the 30 × 40 MacroData table into one of five per-button buffers chosen by
        /// Temp_ButtonNumber 0xB0 to 0xB4; any other value copies nothing.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
            this.MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            this.Macro_Apply.Visibility = Visibility.Hidden;
            this.Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;



            GM31_MacroData();
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB0)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB1)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB2)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB3)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB4)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Runs ApplyMacro on a worker thread. Canvas_PopContent stays disabled and Thread_Macro
        /// stays set until ApplyMacro's last queued action, so a second click during an apply
        /// starts nothing.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);

            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(new ThreadStart(ApplyMacro));
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// Although started on a worker thread, every device call and UI change runs inside
        /// Dispatcher.Invoke on the UI thread, so the sleeps between device commands also pause the
        /// UI. The worker only waits for that to finish, then queues the cleanup.
        /// </summary>
        private void ApplyMacro()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (CheckButtonL())
                {
                    byte ButtonNumber;

                    // The remainder turns the button code into a per-button array index: 0xB2 %
                    // 0xB0 = 2.
                    ButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber % 0xB0);


                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                    // A current-macro entry other than 0xff is disabled on the device and set to
                    // 0xff before the new macro is written.
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] != 0xff)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableMacro((byte)((DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber)));
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] = 0xff;
                    }

                    GM31_MacroData();
                    // The macro slot written for the button is the index picked in
                    // ComboBox_MacroSwitch.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroIndex((byte)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber), (byte)(ComboBox_MacroSwitch.SelectedIndex));
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroData();

                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
                    Thread.Sleep(100);

                    // After saving, the current-macro entry is copied from ButtonData, then the
                    // button data is read back and the button labels refreshed.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber];

                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();


                    UIButtonStringChange();

                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    this.MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    this.Macro_Apply.Visibility = Visibility.Hidden;
                    this.Button_Apply.Visibility = Visibility.Visible;

                }
                else
                {
                    // When CheckButtonL returns false nothing is sent to the device; only the
                    // editor is closed.
                    this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    this.MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    this.Macro_Apply.Visibility = Visibility.Hidden;
                    this.Button_Apply.Visibility = Visibility.Visible;

                }
            }));

            Thread.Sleep(100);

            // Re-enabling the panel and clearing Thread_Macro are queued to the UI thread;
            // clearing the field is what lets the next apply start.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                Thread_Macro.Abort();
                Thread_Macro = null;
            }));
        }

        /// <summary>
        /// Sends the light-sync command with a per-model value, then hands the device reset to
        /// ResetClick on a worker thread. ReadFeedbackData and Canvas_PopContent stay off until
        /// ResetClick's final queued action, and Thread_Reset blocks a second reset while one runs.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                    break;
                case MainWindow.EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                    break;
                case MainWindow.EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                    break;
            }
            Thread.Sleep(200);
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // An open macro editor is closed first, which also copies the edited macro into its
            // per-button buffer.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.AboveNormal;

                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Resets the device off the UI thread, then clears custom names and reselects defaults on
        /// the UI thread. After that it re-sends light sync and queues the final re-enable.
        /// </summary>
        void ResetClick()
        {

            byte profile;
            profile = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Reset();

            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {


                ComboBox_DPIButton.SelectedIndex = 0;
                ComboBox_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                radioButton_Checked.IsChecked = false;

                // bReset stays true from here until the nested block below clears it.
                bReset = true;

                // Stored names become empty, the same marker the rename code writes for a default
                // name. The shown names get the localized default; for example, profile index 0
                // shows the profile resource text plus " 1".
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[i] = "";
                }

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                }


                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[i] = "";
                }

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                }
                NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData);//儲存自訂名稱檔案

                // This code already runs on the UI thread, so Invoke executes the block at once
                // rather than queueing it.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    bReset = true;
                    ComboBox_Profile.ItemsSource = null;
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName;
                    // Setting -1 before 0 changes the selection even when index 0 was already
                    // selected, so selection handlers run for the reset profile.
                    ComboBox_Profile.SelectedIndex = -1;
                    ComboBox_Profile.SelectedIndex = 0;
                    ComboBox_MacroSwitch.ItemsSource = null;
                    ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName;
                    ComboBox_MacroSwitch.SelectedIndex = 0;
                    bReset = false;
                }));//等待profile和macro的自訂名稱重置完成后才重置lowbattery OSD名稱

                // The three low-battery OSD entries are reset on the thread pool, so this block
                // does not wait for them.
                Task.Run(() =>
                {

                    ResetLowBatteryOSD(1);
                    ResetLowBatteryOSD(2);
                    ResetLowBatteryOSD(3);

                });

                DirectoryDetect();//tray檔案名稱確認

            }));

            Thread.Sleep(100);

            // After the reset, the light-sync command is sent again with an empty value. It is
            // sent before the queued call below, which aborts this thread.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            // Radio selection, panel enable, feedback reading and clearing Thread_Reset are queued
            // together; clearing the field lets the next reset start.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_Reset.Abort();
                Thread_Reset = null;
            }));
        }

        /// <summary>
        /// Enters profile rename mode: swaps Button_Rename to its save style and disables the macro
        /// rename and recording toggles. It then focuses the text box, which
        /// TextBox_Rename_GotFocus fills.
        /// </summary>
        private void CheckBox_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (System.Windows.Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();

        }

        private void CheckBox_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (System.Windows.Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            // Blank or whitespace-only text is replaced by the default name for the selected
            // profile.
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }
            // The index is saved first because setting ItemsSource to null clears the combo box
            // selection.
            int temp_proSeletIndex = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;

            // A name equal to the default is stored as empty and any other text as typed, while
            // the shown array always gets the text. Example: for index 1, text equal to the
            // resource string plus " 2" stores ProfileName[1] as "".
            if (TextBox_Rename.Text != (TryFindResource("T_String_Profile_") as string) + " " + (temp_proSeletIndex + 1).ToString())
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[temp_proSeletIndex] = TextBox_Rename.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.ProfileName[temp_proSeletIndex] = "";
            }
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[temp_proSeletIndex] = TextBox_Rename.Text;
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData);
            ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName;
            ComboBox_Profile.SelectedIndex = temp_proSeletIndex;
            TextBox_Rename.Text = "";
            this.Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Loads the selected profile's shown name and selects all of it so typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;

            TextBox_Rename.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.ProfileName[ComboBox_Profile.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        /// <summary>
        /// Losing focus hides the box only outside edit mode; while IsEdit is set it stays open.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                this.Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Enter or Tab clears Button_Rename, the toggle whose style the rename handlers swap.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                Button_Rename.IsChecked = false;
            }
        }

        /// <summary>
        /// Enters macro rename mode: locks profile rename and recording, hides the macro editor
        /// button and focuses the macro name box.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            CheckBox_RenameMacro.Style = (System.Windows.Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            GM31_Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }
    }
}
