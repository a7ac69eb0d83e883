/*
 * Records keyboard and mouse input as macro steps for the GM51 mouse's settings view, and drives
 * the hover and selection highlights of its button-assignment radio buttons. Checking the record
 * box installs low-level keyboard and mouse hooks. Their callbacks, KeyboardHookProc and
 * MouseHookProc, fill shared HookHandle fields (display text, press or release flag, HID code) and
 * then call ShowMacroList, which turns those fields into one appended MacroOneStep with its delay.
 * Recording stops when the box is unchecked by mouse, or when ShowMacroList reaches the device's
 * step limit; unchecking removes both hooks. The radio button handlers share the radioButton, path
 * and Line fields, which MouseEnter sets and Checked, Unchecked and MouseLeave read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear
{
    public partial class UC_GM51_New : UserControl, IComponentConnector
    {
        /// <summary>
        /// Low-level mouse hook callback. It turns button messages into a pending step in the
        /// shared HookHandle fields and hands off to ShowMacroList. It returns 0 for every message.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // wParam is the Windows mouse message: 513/514 are left down/up, 516/517 right
            // down/up, 519/520 middle down/up. Each case stores localized display text, the press
            // or release direction and a HID code: 176 for left, 177 for right, 178 for middle.
            switch (wParam)
            {
                case 513:
                    // Left-button events are skipped while the pointer is over the record
                    // checkbox, so the click that stops recording is not saved as a step.
                    if (this.CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    }
                    break;
                case 514:
                    if (this.CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    }
                    break;
                case 516:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;
                case 517:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;
                case 519:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                case 520:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                // The side buttons (523/524) are decoded from the hook data, so they are recorded
                // wherever the pointer is.
                case 523:
                    this.SetXButtonStep(lParam, true);
                    break;
                case 524:
                    this.SetXButtonStep(lParam, false);
                    break;
            }
            // Mouse moves and unlisted messages leave Mouse_showString as ShowMacroList last left
            // it, which is false, so they add no step.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                // Mouse buttons never change Mouse_PressCount. While no keyboard key is held the
                // count is 0, so the key trackers are cleared and the next key press is treated as
                // new.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // ShowMacroList does nothing unless Mouse_showString was set above.
            this.ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Side-button events go to the shared HookHandle helper with this control and the hook
        /// data. The GM51 HID code field is passed by ref so the helper can set it, together with
        /// 179 and 180.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM51WHIDCode, 179, 180);
        }

        /// <summary>
        /// Low-level keyboard hook callback. It reads the virtual-key and scan codes from lParam,
        /// filters out key-repeat duplicates, and sets text and HID code for ShowMacroList. It
        /// returns 0 for every message.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = keyboardHookStruct.vkCode;
                // Presses with these virtual-key codes are neither shown nor counted in
                // Mouse_PressCount.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // Holding a key sends repeated key-down messages with the same vkCode. The
                    // first one records a step and stores the code in Mouse_tempKeyPress, and the
                    // repeats match it and are dropped. For example, holding A gives one press
                    // step, not dozens.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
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
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    // A release of the same key as the previous recorded release is suppressed in
                    // the same way.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;
                    // The count drops on every accepted release. When it reaches 0, the tracking
                    // fields below are reset so that the same key pressed again later is recorded.
                    HookHandle.Mouse_PressCount--;
                }
            }
            if (HookHandle.Mouse_showString)
            {
                // Scan codes in this list are named and mapped to HID through the virtual-key
                // table. Every other key is resolved from its PS/2 scan code.
                switch (keyboardHookStruct.scanCode)
                {
                    case 1:
                    case 55:
                    case 71:
                    case 72:
                    case 73:
                    case 75:
                    case 77:
                    case 79:
                    case 80:
                    case 81:
                    case 82:
                    case 83:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51.MaxMacroNumber;
                        // The byte cast keeps only the low 8 bits of the mapped HID value.
                        HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
                        break;
                    default:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(keyboardHookStruct.scanCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51.MaxMacroNumber;
                        HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(keyboardHookStruct.scanCode);
                        break;
                }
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
            this.ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Turns the pending hook state into one MacroOneStep. It computes the step's delay,
        /// appends the step to the list shown in the ListView, and mirrors the step into
        /// Mouse_myStringLists. Mouse_showString is consumed here, so each hook event adds at most
        /// one step.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double num = 0.0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                // In record-delay mode the delay is the real gap since the previous step, and the
                // first step of a session always gets 0.
                if (this.RadioButton_RecordDelayTime.IsChecked.GetValueOrDefault())
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        num = 0.0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        num = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (this.RadioButton_AssignDelayTime.IsChecked.GetValueOrDefault())
                {
                    // With an empty assigned-delay box the text is set to "0", and this step gets
                    // delay 0. The first-step flag is left as it is.
                    if (this.TextBox_AssignDelayTime.Text == "")
                    {
                        this.TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        num = 0.0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown)
                    {
                        num = Convert.ToDouble(this.TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        num = Convert.ToDouble(0);
                    }
                }
                // The timestamp is reset after each step, so the next recorded delay measures the
                // gap between consecutive steps.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The ListView is bound to Mouse_MacroAllStepList when recording starts, so the
                // step's position there plus one makes the first step index 1.
                HookHandle.MacroOneStep_Mouse.index = this.ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // The delay is truncated to a multiple of 10 ms. For example, 1237 ms gives 1237 -
                // 7 = 1230.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(num) - Convert.ToInt32(num % 10.0);
                // Delays are capped at 16000 ms. For example, 20450 becomes 16000.
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                this.ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // Every step adds exactly four strings in a fixed order (index, text, delay, HID
                // code), so the flat list holds four entries per step.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // A limit of 0 or less means no limit. Reaching the limit sets Mouse_MacroStop
                // before unchecking the box, which lets the Unchecked handler finish instead of
                // re-checking.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    this.CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts a recording session. It loads key-name tables, resets the shared step state,
        /// installs both low-level hooks, and locks the delay options while recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // A check made with the keyboard (for example the space bar) does not start recording.
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                try
                {
                    // The key-name tables follow the current input language. If loading fails, the
                    // error is logged and recording still starts with whatever tables are loaded.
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
                this.Macro_Apply.IsEnabled = false;
                this.Button_Default.IsEnabled = false;
                this.Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                // The list is cleared after it is bound as ItemsSource, so the view starts empty
                // for the new session.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule mainModule = currentProcess.MainModule)
                    {
                        // The hook delegates are kept in static HookHandle fields so they stay
                        // reachable while native code holds the hooks.
                        HookHandle.m_KbdHookProc = new HookHandle.HookProc(this.KeyboardHookProc);
                        HookHandle.m_MsHookProc = new HookHandle.HookProc(this.MouseHookProc);
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                        HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                    }
                }
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
            }
        }
        /// <summary>
        /// Ends recording. It removes both hooks, zeroes their handles and re-enables the controls
        /// that Checked disabled.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // An uncheck made with the keyboard is undone by checking the box again, unless the
            // step limit stopped recording. So only a mouse click or the limit can end a session.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !HookHandle.Mouse_MacroStop)
            {
                this.CheckBox_MacroRecord.IsChecked = new bool?(true);
                return;
            }
            this._Border.Visibility = Visibility.Collapsed;
            this.Macro_Apply.IsEnabled = true;
            this.Button_Default.IsEnabled = true;
            this.Button_Rename.IsEnabled = true;
            HookHandle.Mouse_MacroCount = 0;
            this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
            HookHandle.m_KbdHookHandle = 0;
            HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
            HookHandle.m_MsHookHandle = 0;
            this.RadioButton_RecordDelayTime.IsEnabled = true;
            this.RadioButton_AssignDelayTime.IsEnabled = true;
            this.TextBox_AssignDelayTime.IsEnabled = true;
            this.Button_Macro_Import.IsEnabled = true;
            this.Button_Macro_Export.IsEnabled = true;
        }

        /// <summary>
        /// Pressing Enter in the test box sends its text to the GM51 device and clears the box.
        /// </summary>
        private void TestBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM51.send(this.testBox.Text);
                this.testBox.Text = "";
            }
        }

        /// <summary>
        /// Reacts to a button-assignment radio button being checked. The button is taken from
        /// this.radioButton, which MouseEnter set, not from sender.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // When CheckButtonL returns true, the selection is committed and loaded. Otherwise
            // only the highlight is refreshed, and the pending number is rolled back.
            if (this.CheckButtonL())
            {
                if (this.Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    this.Button_Back_Click(null, null);
                    this.Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    this.CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                this.path.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 235, 44, 67));
                // The hovered button's position among the first five dictionary entries gives the
                // button number. For example, the third entry (i = 2) gives 176 + 2 = 178.
                for (int i = 0; i < 5; i++)
                {
                    if (this.radioButton == this.Dict_RadioToPath.ElementAt(i).Key)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber = (byte)(176 + i);
                    }
                }
                // The checked button, path and line are remembered so the Unchecked handler can
                // clear the right highlight after the hover fields move on.
                this.radioButton_Checked = this.radioButton;
                this.path_Checked = this.path;
                this.Line_Check = this.Line;
                // The highlight colours depend on UI_Platform. Values 3 and 4 share one set, 10,
                // 11 and 12 each have their own, and any other value uses the default set.
                if (DataCenter.PlatformInfo.UI_Platform == 3U || DataCenter.PlatformInfo.UI_Platform == 4U)
                {
                    this.path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    this.path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    this.Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10U)
                {
                    this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    this.path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    this.Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11U)
                {
                    this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    this.path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    this.Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12U)
                {
                    this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    this.path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    this.Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                    this.path.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 235, 44, 67));
                    this.Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }
                // The pending number becomes the active button, and the profile data for it is
                // loaded into the view.
                DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber;
                this.UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 3U || DataCenter.PlatformInfo.UI_Platform == 4U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                this.path.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 235, 44, 67));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }
            // Without CheckButtonL passing, the pending number is reset to the active button, so
            // nothing changes.
            DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber;
        }
        /// <summary>
        /// Clears the highlight of the previously checked button, using the fields saved by the
        /// Checked handler.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            this.path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            this.path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            this.Line_Check.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }
        /// <summary>
        /// Sets the shared hover fields from the entered button and its mapped path and line, then
        /// applies the platform's highlight colours.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            this.radioButton = (sender as RadioButton);
            this.path = this.Dict_RadioToPath[this.radioButton];
            this.Line = this.Dict_RadioToLine[this.radioButton];
            if (DataCenter.PlatformInfo.UI_Platform == 3U || DataCenter.PlatformInfo.UI_Platform == 4U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 10U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 11U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 12U)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                this.path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                return;
            }
            this.path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
            this.path.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 235, 44, 67));
            this.Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
        }
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only an explicitly unchecked button loses its highlight on leave. A checked one
            // keeps it, and a null IsChecked also leaves it.
            bool? isChecked = this.radioButton.IsChecked;
            if (isChecked.GetValueOrDefault() == false && isChecked != null)
            {
                this.path.Fill = new SolidColorBrush(Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.path.Stroke = new SolidColorBrush(Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.Line.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            }
            // After leaving, the hover fields fall back to the first button's entries, so they
            // never point at a button the pointer has left.
            this.radioButton = this.RadioButton_ButtonSetting1;
            this.path = this.Dict_RadioToPath[this.radioButton];
            this.Line = this.Dict_RadioToLine[this.radioButton];
        }
    }
}
