/*
 * Records macros for the GM41W mouse. While the record checkbox is checked, low-level keyboard and
 * mouse hooks turn each press or release into a MacroOneStep that carries a delay and either a HID
 * key code or a byte of held-button bits. Each hook callback first updates shared fields (key
 * string, down flag, button bits, pressed-key set, press count) and then calls ShowMacroList.
 * ShowMacroList appends a step only when a callback has set Mouse_showString, and it consumes that
 * flag. Unchecking the box, or reaching the device's step limit, removes the hooks. Apply and
 * Reset run device work on a worker thread and bring UI updates back through the Dispatcher; the
 * other handlers cover delay-box input rules, combo box wheel wrap-around and the device setting
 * toggles.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using static RalleRix.HookHandle;
namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM41W_New.xaml
    /// </summary>
    public partial class UC_GM41W_New : UserControl
    {
        /// <summary>
        /// Mouse callback of the low-level hook. It runs for every mouse message, but only button
        /// messages change state. Mouse moves and wheel events fall through to ShowMacroList
        /// without setting Mouse_showString, so they add no step. It always returns 0.
        /// </summary>
        private int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                // Only the left button is filtered by whether the pointer is over the record
                // checkbox, so the click on that checkbox is not recorded as a step.
                case WM_LBUTTONDOWN:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                        Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        Mouse_isdown = true;
                        Mouse_showString = true;
                        // Button state is kept as bits in one byte: left 0x01, right 0x02, middle
                        // 0x04. A step stores the whole byte, so it holds every button still down.
                        // For example, with left and right held the byte is 0x03.
                        GM41W_MouseButtonCode |= 0x01;
                    }

                    break;
                case WM_RBUTTONDOWN:
                    Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    Mouse_isdown = true;
                    Mouse_showString = true;
                    GM41W_MouseButtonCode |= 0x02;
                    break;
                case WM_MBUTTONDOWN:
                    Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    Mouse_isdown = true;
                    Mouse_showString = true;
                    GM41W_MouseButtonCode |= 0x04;
                    break;
                case WM_LBUTTONUP:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                        Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        Mouse_isdown = false;
                        Mouse_showString = true;
                        // Release masks clear only the released button's bit. For example, 0x03 &
                        // 0xFE gives 0x02, leaving right still held.
                        GM41W_MouseButtonCode &= 0xFE;
                    }

                    break;
                case WM_RBUTTONUP:
                    Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    Mouse_isdown = false;
                    Mouse_showString = true;
                    GM41W_MouseButtonCode &= 0xFD;
                    break;
                case WM_MBUTTONUP:
                    Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    Mouse_isdown = false;
                    Mouse_showString = true;
                    GM41W_MouseButtonCode &= 0xFB;
                    break;
                // The code treats message 0x020B as an extra-button press and 0x020C as its
                // release, and passes the message data to SetXButtonStep to find out which extra
                // button it was.
                case 0x020B:
                    SetXButtonStep(lParam, true);
                    break;
                case 0x020C:
                    SetXButtonStep(lParam, false);
                    break;


            }

            // Runs only when one of the cases above accepted the event. It refreshes the step
            // limit from the device before ShowMacroList checks it.
            if (Mouse_showString)
            {
                MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W.MaxMacroNumber;
                if (Mouse_isdown)
                {
                    Mouse_tempKeyPress = Mouse_KeyPress;
                }
                else
                {
                    Mouse_tempKeyRelease = Mouse_KeyRelease;
                }

                // When no keyboard keys are counted as held, all remembered key codes are zeroed
                // so that stale keyboard values don't carry into later events.
                if (Mouse_PressCount == 0)
                {
                    Mouse_tempKeyPress = 0;
                    Mouse_tempKeyRelease = 0;
                    Mouse_KeyPress = 0;
                    Mouse_KeyRelease = 0;
                }
            }

            // Always called, even for ignored messages; ShowMacroList itself decides from
            // Mouse_showString whether to record.
            ShowMacroList(true);

            return 0;
        }

        /// <summary>
        /// Shared press/release handling for the two extra buttons. It sets the same fields as the
        /// other button cases, so MouseHookProc continues down the same path after it returns.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            int xButton = HookHandle.ReadXButton(lParam);
            // Any value other than 1 or 2 leaves every field untouched, so no step is recorded for
            // that message.
            if (xButton != 1 && xButton != 2)
            {
                return;
            }
            // X1 is bit 0x08 and X2 bit 0x10 of the mouse code; a press sets it and a release clears it.
            byte bit = (byte)(xButton == 1 ? 0x08 : 0x10);
            Mouse_keyString = TryFindResource(isDown ? "T_String_Press" : "T_String_Release") as string + " ";
            Mouse_keyString += TryFindResource(xButton == 1 ? "T_String_ButtonX1" : "T_String_ButtonX2") as string;
            // Worked example: the code is 0x19 and X2 is released, so 0x19 & ~0x10 is 0x09, and
            // the cast keeps it in one byte.
            GM41W_MouseButtonCode = (byte)(isDown ? GM41W_MouseButtonCode | bit : GM41W_MouseButtonCode & ~bit);
            Mouse_showString = true;
            Mouse_isdown = isDown;
        }

        /// <summary>
        /// Keyboard callback of the low-level hook. It reads the virtual-key code from the hook
        /// structure and treats down and system-down messages as presses and up and system-up
        /// messages as releases.
        /// </summary>
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            KeyboardHookStruct MyKeyboardHookStruct = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));

            if (wParam == (int)HookHandle.WM_KEYDOWN || wParam == (int)HookHandle.WM_SYSKEYDOWN)
            {
                Mouse_KeyPress = MyKeyboardHookStruct.vkCode;
                // Presses of the listed virtual-key codes are skipped entirely, so they leave the
                // state unchanged and record no step.
                if (Mouse_KeyPress != 93 && Mouse_KeyPress != 193 && Mouse_KeyPress != 235 && Mouse_KeyPress != 236 && Mouse_KeyPress != 237 && Mouse_KeyPress != 238 && Mouse_KeyPress != 255)
                {
                    Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    Mouse_isdown = true;
                    // Mouse_PressKeys holds the keys already recorded as down. An auto-repeated
                    // key-down of a held key therefore adds no step and does not raise
                    // Mouse_PressCount.
                    if (!Mouse_PressKeys.Contains(Mouse_KeyPress))
                    {
                        Mouse_showString = true;
                        Mouse_PressCount++;
                    }
                    else
                    {
                        Mouse_showString = false;
                    }
                    Mouse_Buttondown = true;
                }
            }
            else if (wParam == (int)HookHandle.WM_KEYUP || wParam == (int)HookHandle.WM_SYSKEYUP)
            {
                Mouse_KeyRelease = MyKeyboardHookStruct.vkCode;
                // The same exclusion list is used here, but it is tested against Mouse_KeyPress,
                // the last pressed key, not against the key being released.
                if (Mouse_KeyPress != 93 && Mouse_KeyPress != 193 && Mouse_KeyPress != 235 && Mouse_KeyPress != 236 && Mouse_KeyPress != 237 && Mouse_KeyPress != 238 && Mouse_KeyPress != 255)
                {
                    Mouse_keyString=TryFindResource("T_String_Release") as string + " ";
                    Mouse_isdown = false;
                    // A release is recorded only for a key whose press was recorded.
                    // Mouse_PressCount is decremented for every release that passes the filter.
                    if (Mouse_PressKeys.Contains(Mouse_KeyRelease))
                    {
                        Mouse_showString = true;
                    }
                    else
                    {
                        Mouse_showString = false;
                    }
                    Mouse_Buttondown = false;
                    Mouse_PressCount--;
                }
            }

            if (Mouse_showString)
            {
                // The key name and HID code come from the Scan2Hid table that
                // CheckBox_MacroRecord_Checked loaded for the current input language.
                Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(MyKeyboardHookStruct.vkCode);
                MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W.MaxMacroNumber;
                GM41WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(MyKeyboardHookStruct.vkCode);
                // The pressed-key set is changed only here, when a step is actually recorded. This
                // keeps it in step with the list of recorded presses.
                if (Mouse_isdown)
                {
                    Mouse_PressKeys.Add(Mouse_KeyPress);
                }
                else
                {
                    Mouse_PressKeys.Remove(Mouse_KeyRelease);
                }

                // Once the count falls back to 0 (all counted keys released), every key-code field
                // is cleared.
                if (Mouse_PressCount == 0)
                {
                    Mouse_tempKeyPress = 0;
                    Mouse_tempKeyRelease = 0;
                    Mouse_KeyPress = 0;
                    Mouse_KeyRelease = 0;
                }

            }

            // Passing false makes ShowMacroList store GM41WHIDCode instead of the button bit byte.
            ShowMacroList(false);

            return 0;
        }

        /// <summary>
        /// Appends one MacroOneStep when a hook callback flagged an event. It clears the flag
        /// first, so each event is recorded at most once.
        /// </summary>
        private void ShowMacroList(bool isMouse)
        {
            if (Mouse_showString)
            {
                Mouse_showString = false;
                double delaytime = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                // With the record option, the delay is the whole milliseconds since the previous
                // recorded step. For example, 350.7 ms gives 350. The first step of a session
                // always gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    //記錄延遲時間
                    if (Mouse_bFirstKeyRecord)
                    {
                        delaytime = 0;
                        Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        delaytime = System.Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // With the assign option, presses take the box's value, and releases and the
                    // first step get 0. An empty box is set to "1" while this step keeps a delay
                    // of 0.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "1";
                    }
                    else if (Mouse_bFirstKeyRecord)
                    {
                        delaytime = 0;
                        Mouse_bFirstKeyRecord = false;
                    }
                    else if (Mouse_isdown)
                    {
                        delaytime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        delaytime = 0;
                    }
                }

                // The start time is reset on every recorded step, so each measured delay is
                // relative to the previous step and not to the start of the session.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                // Caps a recorded delay at 60000 ms. Assigned delays are already limited to 16000
                // by the text box handler.
                if (delaytime > 60000)
                {
                    delaytime = 60000;
                }

                MacroOneStep_Mouse = new MacroOneStep(0);
                Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);

                // The step is added before its index is read, so IndexOf finds it. Because the
                // ListView's ItemsSource is this same list, the third step gets index 3.
                MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(MacroOneStep_Mouse) + 1;
                MacroOneStep_Mouse.instruction = Mouse_keyString;
                MacroOneStep_Mouse._delaytime = (int)delaytime;
                MacroOneStep_Mouse.isMouseButton = isMouse;
                if (isMouse)
                {
                    MacroOneStep_Mouse.MouseHIDCode = GM41W_MouseButtonCode;
                }
                else
                {
                    MacroOneStep_Mouse.MouseHIDCode = GM41WHIDCode;
                }

                ListView_MacroSetting.ScrollIntoView(MacroOneStep_Mouse);
                // Mouse_myStringLists receives five strings per step, in this fixed order: index,
                // instruction, delay, mouse flag and code.
                Mouse_myStringLists.Add(MacroOneStep_Mouse.index.ToString());
                Mouse_myStringLists.Add(MacroOneStep_Mouse.instruction);
                Mouse_myStringLists.Add(MacroOneStep_Mouse._delaytime.ToString());
                Mouse_myStringLists.Add(MacroOneStep_Mouse.isMouseButton.ToString());
                Mouse_myStringLists.Add(MacroOneStep_Mouse.MouseHIDCode.ToString());
                Mouse_MacroCount++;
                MacroOneStep_Mouse = null;
                // A MaxMacroNumber of 0 or less means there is no limit. When the limit is
                // reached, the stop flag is set before the checkbox is unchecked, so the Unchecked
                // handler does not refuse the uncheck even if the keyboard was the last input
                // device.
                if (MaxMacroNumber > 0 && Mouse_MacroCount >= MaxMacroNumber)
                {
                    Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                     DataCenter._MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string+" "+ MaxMacroNumber.ToString();
                     DataCenter._MainWindow.grid_PopMessage.Visibility= Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts a recording session. It loads the key table, locks the controls that must not
        /// change while recording, clears the previous steps and state, and then installs both
        /// hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // When the check comes from the keyboard, the method returns before any hook is
            // installed. It also returns this way when the Unchecked handler re-checks the box.
            InputDevice device = InputManager.Current.MostRecentInputDevice;
            if (device is KeyboardDevice)
                return;

            try
            {
                // Chooses the German, UK or default scan-to-HID table. A failure is logged and
                // recording still starts with whatever table is already loaded.
                if (Inputcheck.IsGermanInputLanguage())//判斷喚入法language 回傳鍵盤掃描碼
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
            catch (Exception error_str)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage",error_str);
            }

            _Border.Visibility = Visibility.Visible;
            Macro_Apply.IsEnabled = false;
            Button_Default.IsEnabled = false;
            ProfileModule.Button_Rename.IsEnabled = false;
            Mouse_MacroStop = false;
            Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            // All state is reset before the hooks are installed, so the first callback sees an
            // empty list, button byte 0 and the first-step flag set.
            Mouse_bFirstKeyRecord = true;
            Mouse_MacroAllStepList.Clear();
            Mouse_myStringLists.Clear();
            GM41W_MouseButtonCode = 0;

            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
            {
                // The delegates are kept in fields so that the garbage collector does not collect
                // them while native hook code still calls them.
                m_KbdHookProc = new HookProc(KeyboardHookProc);
                m_MsHookProc = new HookProc(MouseHookProc);
                // The hooks are global low-level hooks (thread id 0), registered with the module
                // handle of this process's main module.
                m_KbdHookHandle = SetWindowsHookEx(WH_KEYBOARD_LL, m_KbdHookProc, GetModuleHandle(curModule.ModuleName), 0);
                m_MsHookHandle = SetWindowsHookEx(WH_MOUSE_LL, m_MsHookProc, GetModuleHandle(curModule.ModuleName), 0);
            }

            RadioButton_RecordDelayTime.IsEnabled = false;
            RadioButton_AssignDelayTime.IsEnabled = false;
            TextBox_AssignDelayTime.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = true;
        }

        /// <summary>
        /// Ends a recording session. It unlocks the controls, removes both hooks and clears their
        /// stored handles.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            InputDevice device = InputManager.Current.MostRecentInputDevice;

            // Only a mouse action or the step limit can stop recording. A keyboard toggle is
            // undone by re-checking the box, and the Checked handler then returns early because
            // the keyboard was the last input device.
            if ((device is KeyboardDevice) && !Mouse_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
                return;
            }

            _Border.Visibility = Visibility.Hidden;
            Macro_Apply.IsEnabled = true;
            Button_Default.IsEnabled = true;
            ProfileModule.Button_Rename.IsEnabled = true;
            Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            UnhookWindowsHookEx(m_KbdHookHandle);
            m_KbdHookHandle = 0;
            UnhookWindowsHookEx(m_MsHookHandle);
            m_MsHookHandle = 0;

            RadioButton_RecordDelayTime.IsEnabled = true;
            RadioButton_AssignDelayTime.IsEnabled = true;
            TextBox_AssignDelayTime.IsEnabled = true;

            Button_Macro_Import.IsEnabled = true;
            Button_Macro_Export.IsEnabled = true;
        }

        /// <summary>
        /// Clicking into the delay box selects the assign-delay option.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assigned delay in the range 1 to 16000. Empty or negative text becomes "1", a
        /// value above 16000 becomes "16000" (for example, "20000" becomes "16000"), and text that
        /// Convert cannot parse is logged and replaced by "1".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if ((TextBox_AssignDelayTime.Text == "") || (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0))
                {
                    // Setting Text raises this handler again. The second pass sees a valid value
                    // and changes nothing.
                    TextBox_AssignDelayTime.Text = "1";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                {
                    TextBox_AssignDelayTime.Text = "16000";
                }
            }
            catch (Exception ex)
            {

                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "1";
            }


        }

        /// <summary>
        /// Closes the macro editor and restores the main view, including ProfileModule's saved
        /// z-order.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(ProfileModule, Zindex_temp);

            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            MacroModule.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The controls are disabled and the macro data is built on the UI thread. Only the device
        /// transfer runs on a worker thread.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            GM41W_MacroData();
            System.Threading.Thread tD1 = new System.Threading.Thread(ApplyMacro);
            tD1.Start();
            
            
        }
        /// <summary>
        /// Worker-thread body: it sends the macro to the device, waits 100 ms, and then runs the
        /// normal apply and view changes on the UI thread.
        /// </summary>
        void ApplyMacro()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.SetMacro();

            System.Threading.Thread.Sleep(100);

            this.Dispatcher.Invoke(new Action(() =>
            {
            Button_Apply_Click(null, null);

            CheckBox_MacroRecord.Visibility = Visibility.Hidden;

            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Starts a factory reset. It leaves the macro editor if it is open, disables the content,
        /// shows the loading image and runs the device work on a worker thread.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {

            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            Canvas_PopContent.IsEnabled = false;

            radioButton_Checked.IsChecked = false;
            DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }));
            System.Threading.Thread tD1 = new System.Threading.Thread(Reset_Click);
            tD1.Start();
        }
        /// <summary>
        /// Resets the device and then reads back the button, sensor and LED profiles, pausing
        /// between requests. After that it rebuilds all UI state on the UI thread.
        /// </summary>
        void Reset_Click()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.Reset();

            System.Threading.Thread.Sleep(100);

            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Button();//Buttom
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Sensor();//Sensor
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_LED();//LED

            this.Dispatcher.Invoke(new Action(() =>
            {
                radioButton = radioButton_Checked = Dict_RadioToPath.ElementAt(0).Key;
                path = path_Checked = Dict_RadioToPath[radioButton];
                Line = Line_Check = Dict_RadioToLine[radioButton];
                radioButton.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;

                // Stored profile and macro names are cleared, and the display names become
                // localized defaults numbered from 1, for example "Profile 1". The stored names
                // are then saved.
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[i] = "";
                }

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                }

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[i] = "";
                }

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                }

                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData);

                // This code already runs on the UI thread, so this Invoke executes at once, before
                // the lines that follow it.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    ClearButtonDataBuffer();
                    ProfileModule.ComboBox_Profile.ItemsSource = null;
                    ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName;
                    // Setting -1 before 0 makes sure the selection change fires even if index 0
                    // was already selected.
                    ProfileModule.ComboBox_Profile.SelectedIndex = -1;
                    ProfileModule.ComboBox_Profile.SelectedIndex = 0;

                    MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName;
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                }));
                // The first radio button, path and line are selected again after the combo boxes
                // are rebound.
                radioButton = radioButton_Checked = Dict_RadioToPath.ElementAt(0).Key;
                path = path_Checked = Dict_RadioToPath[radioButton];
                Line = Line_Check = Dict_RadioToLine[radioButton];
                radioButton.IsChecked = true;

                ResetLowBatteryOSD(1);//首颗0
                ResetLowBatteryOSD(2);//第二颗1
                ResetLowBatteryOSD(3);//第三颗2

                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                RadioButton_Buttons.IsChecked=true;
            }));
        }

        /// <summary>
        /// Mouse wheel over a combo box steps its selection with wrap-around. With 4 items, wheel
        /// up at index 0 goes to index 3 and wheel down at index 3 goes to index 0. Marking the
        /// event handled stops the default scrolling.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var cb = sender as ComboBox;

            int indexChosen = cb.SelectedIndex;
            int maxIndex = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (indexChosen > 0)
                {
                    cb.SelectedIndex--;
                }
                else
                {
                    cb.SelectedIndex = maxIndex;
                }
            }
            else if (e.Delta < 0)
            {
                if (indexChosen < maxIndex)
                {
                    cb.SelectedIndex++;
                }
                else
                {
                    cb.SelectedIndex = 0;
                }
            }

            e.Handled = true;
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the wheel delta. For example, a delta of 120 lowers the vertical offset
        /// by 120.
        /// </summary>
        void MyMouseWheelH(Object sender, RoutedEventArgs e)
        {
            var mousewheeldata = ((MouseWheelEventArgs)e).Delta;
            var offset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(offset - mousewheeldata);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set to true, so wheel events still reach the
            // handler after the list has marked them handled.
            sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// In the numeric text boxes, only digits, numpad digits, Backspace, Delete, Left and Right
        /// are let through, and only while Shift is not held. Every other key is swallowed.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }
            if ((!bPressShift) && (((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) || ((e.ImeProcessedKey >= Key.NumPad0) && (e.ImeProcessedKey <= Key.NumPad9)) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            {
            }
            else
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Text input that contains any non-digit is rejected. This also covers input that does
            // not arrive as key presses.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }


        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are all blocked, so text can't bypass the key and text filters.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Clears the Shift flag that TextBox_PreviewKeyDown checks.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the box's text to the device and then clears the box.
            if (e.Key == Key.Return)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.send(testBox.Text);
                testBox.Text = "";
            }
        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        private void CheckBox_MotionSync_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync = 0;
        }

        /// <summary>
        /// Each toggle sets the device flag to 1 or 0. When bSelf is set, the flag changes but no
        /// popup message is shown.
        /// </summary>
        private void CheckBox_MotionSync_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync = 1;

            if (bSelf)
                return;

            DataCenter._MainWindow._content.Text = TryFindResource("T_String_ActiveMotionSync") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 0;

            if (bSelf)
                return;

            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 1;

            if (bSelf)
                return;

            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Locks DPI at the DPI_200 maximum and disables the slider. The slider value is shown
        /// multiplied by 100.
        /// </summary>
        private void CheckBox_DPI20000_Checked(object sender, RoutedEventArgs e)
        {
            this.DPI_Max = DPI_200;
            Slider_DPI_All_NEW.Maximum = DPI_200;
            Slider_DPI_All_NEW.Value = DPI_200;
            DPI_MAX_Text.Text = "20000";
            Slider_DPI_All_NEW.IsEnabled = false;
            DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value*100).ToString();
        }

        private void CheckBox_DPI20000_Unchecked(object sender, RoutedEventArgs e)
        {
            this.DPI_Max = DPI_190;
            
            Slider_DPI_All_NEW.Maximum = DPI_190;
            Slider_DPI_All_NEW.IsEnabled = true;
            DPI_MAX_Text.Text = "19000";
            // Restores the slider to the stored DPI value for the current stored level, within the
            // lower DPI_190 maximum.
            Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[(int)DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp];

            DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }

        /// <summary>
        /// Each element is checked for null before use, so the handler does not throw if it runs
        /// before those elements have been created.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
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
}
