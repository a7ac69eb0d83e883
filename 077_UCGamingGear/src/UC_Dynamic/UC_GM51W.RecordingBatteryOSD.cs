/*
 * Records keyboard and mouse input as macro steps through global low-level hooks, and edits the
 * GM51W's low-battery on-screen display settings. Checking the record box installs both hooks.
 * Each hook callback turns one input event into display text and a HID code held in shared
 * HookHandle fields, then calls ShowMacroList, which appends one timed step to the list shown in
 * the macro ListView. Unchecking the box, or reaching the device's macro limit, removes the hooks.
 * The battery section shows or hides its setting controls, clamps three display times to 5–60,
 * scales the opacity slider to a value out of 255, and sends the settings through C_Client as
 * UTF-8 text after the DataCenter.CMD_SetLowbatteryTemp bytes.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
	public partial class UC_GM51W : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		#region MacroRecord

        /// <summary>
        /// Low-level mouse hook callback, where wParam carries the mouse message. Each recognised
        /// button message fills the shared HookHandle step fields (text, down/up flag, HID code)
        /// and sets Mouse_showString, and ShowMacroList then turns them into a list step. Other
        /// messages, such as moves and the wheel, fall to default and leave the step fields
        /// untouched.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam) {
                case HookHandle.WM_LBUTTONDOWN:
                  
                    if (CheckBox_MacroRecord.IsMouseOver == false) // Exclude clicks made on the Record check box
                    {
                        // The step text is built from localized resources: the press word, a
                        // space, then the button name.
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        // The HID code stored with the step. The right and middle branches use 177
                        // and 178, and the X buttons get 179 or 180 through SetXButtonStep.
                        HookHandle.GM51WHIDCode = 176;
                       
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;
                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                case HookHandle.WM_LBUTTONUP:
                    if(CheckBox_MacroRecord.IsMouseOver == false) // Exclude clicks made on the Record check box
                    {
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                      
                    }
                    break;
                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;
                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                // X buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case HookHandle.WM_XBUTTONDOWN:
                    SetXButtonStep(lParam, true);
                    break;
                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
                default:
                    break;
            }
            // This bookkeeping is shared with KeyboardHookProc. The down/up code of the last
            // recorded key is remembered so the keyboard hook can drop repeats. All of it is
            // cleared when Mouse_PressCount is zero, and only the keyboard hook changes that
            // count.
            if (HookHandle.Mouse_showString)
            {
                // Read from the device on every recorded event, so the limit check in
                // ShowMacroList uses the device's current value.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51W.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress; // Record key down
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease; // Record key up

                if (HookHandle.Mouse_PressCount==0)        //Reset when all keys are released  
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Call the function for displaying execution step
            ShowMacroList(HookHandle.MaxMacroNumber);
            // Returns 0 after every message. Low-level hooks are called on the thread that
            // installed them, which here is the UI thread of the Checked handler, so ShowMacroList
            // can touch WPF controls directly.
            return 0;
        }

        /// <summary>
        /// Hands the decoding of which X button was used, taken from lParam, to
        /// HookHandle.RecordXButtonStep, with 179 and 180 as the two candidate HID codes. The
        /// chosen code is written back into GM51WHIDCode by ref.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM51WHIDCode, 179, 180);
        }

        /// <summary>
        /// Low-level keyboard hook callback. The structure behind lParam is copied into
        /// KeyboardHookStruct to read the virtual-key code. Down and up messages, including the
        /// system variants sent while Alt is held, update the shared HookHandle state.
        /// ShowMacroList adds a step only when Mouse_showString ends up true.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct KeyDataFromHook = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress= KeyDataFromHook.vkCode;
                // A fixed set of virtual-key codes is never recorded. For those codes, the step
                // text, the press count and Mouse_showString are left as they were.
                if (HookHandle.Mouse_KeyPress != 0x5D  && HookHandle.Mouse_KeyPress != 0xC1 
                    && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                    && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                    && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;

                    // Holding a key makes Windows repeat key-down messages with the same code.
                    // Matching the last recorded press suppresses those repeats, so a held key
                    // gives one step. Only a new key raises Mouse_PressCount, which counts the
                    // keys currently held.
                    if (HookHandle.Mouse_tempKeyPress == HookHandle.Mouse_KeyPress)
                        HookHandle.Mouse_showString = false;
                    else
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                // On key up, every release that passes the test lowers Mouse_PressCount by one. A
                // release whose code equals the last recorded release is not shown again. The
                // exclusion test below reads Mouse_KeyPress, the code of the latest key down, not
                // the code just released.
                HookHandle.Mouse_KeyRelease= KeyDataFromHook.vkCode;

                if (HookHandle.Mouse_KeyPress != 0x5D  && HookHandle.Mouse_KeyPress != 0xC1
                    && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                    && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                    && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease == HookHandle.Mouse_KeyRelease)          // Same key recorded
                        HookHandle.Mouse_showString = false;
                    else
                        HookHandle.Mouse_showString = true;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }

            }
            // Only an accepted event gets its name and HID code. Scan2Hid turns the virtual-key
            // code into the display text appended after the press/release word, and into the HID
            // code, which is narrowed to a byte.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(KeyDataFromHook.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51W.MaxMacroNumber;
                HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(KeyDataFromHook.vkCode);
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress; // Record key down
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease; // Record key up

                // Example: press A, press B, release B, release A gives a PressCount of 1, 2, 1,
                // 0. At 0 every remembered code is cleared, so a later press of A is recorded
                // instead of being taken for a repeat.
                if (HookHandle.Mouse_PressCount == 0)        //Reset when all keys are released  
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            //Call the function for displaying execution step
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

        /// <summary>
        /// Turns the pending event in the HookHandle fields into one macro step. The step is
        /// appended to Mouse_MacroAllStepList, which the Checked handler binds to
        /// ListView_MacroSetting, and to Mouse_myStringLists. A MaxMacroCount of 0 or less means no
        /// limit is checked.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                // Cleared first, so each hook event adds at most one step.
                HookHandle.Mouse_showString = false;
                double timeSpan = 0;
                // endTime minus beginTime is the gap since the previous step. beginTime is reset
                // once the delay has been worked out.
                DataCenter._MainWindow.endTime = DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    // In record mode the first step of a recording gets a delay of 0, since there
                    // is no earlier step to measure from.
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        timeSpan = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false; 
                    }
                    else
                    timeSpan = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
              
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is set to "0" and the step keeps a delay of 0. The first-step
                    // flag stays set, so the next step is still treated as the first.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)   // when first key possess assign delay time
                        {
                            timeSpan = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else	// not first key possess assign delay time
                        {
                            // In assign mode only presses carry the typed delay; every release
                            // after the first step gets 0.
                            if (HookHandle.Mouse_isdown)// keypress only record assign delay time
                            timeSpan = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else// keyrelease deleay time = 0
                            timeSpan = 0;
                        }
                    }
                }
                // Reset after every step in either mode, so record mode always measures from the
                // previous step.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The step is already in the bound collection, so its position in the ListView
                // items plus one gives its 1-based number: the first step is 1.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) +1 ;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Rounds the delay down to a multiple of 10: 1237 becomes 1237 - 7 = 1230. A delay
                // of 16000 or more is capped at 16000.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(timeSpan)-Convert.ToInt32(timeSpan % 10);
                if(HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                // Four strings are added per step, in the order number, text, delay, HID code, so
                // step n fills entries 4(n-1) to 4(n-1)+3.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++;
                // Dropped so that the next event builds a new step object.
                HookHandle.MacroOneStep_Mouse = null;

                // Reaching the limit unchecks the record box while Mouse_MacroStop is already
                // true. CheckBox_MacroRecord_Unchecked then takes its stop branch and removes both
                // hooks, and a message shows the limit. Example: with a limit of 3, the third step
                // stops recording.
                if (MaxMacroCount > 0) { 
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        HookHandle.Mouse_MacroStop = true;
                       
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
                
            }
        }

        /// <summary>
        /// Starts recording only when the latest input came from something other than the keyboard,
        /// so toggling the box with a key does nothing. It resets the counters and lists, disables
        /// the buttons that would change the macro meanwhile, and installs the keyboard and mouse
        /// hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == false)
            {
                _Border.Visibility = System.Windows.Visibility.Visible;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                Macro_Apply.IsEnabled =false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                // The ListView shows Mouse_MacroAllStepList itself, so steps appear as
                // ShowMacroList adds them, and the Clear below empties both the view and the list.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Makes the next recorded step get a delay of 0.
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // Storing the delegates in HookHandle fields keeps them referenced while the
                    // native hooks can still call them. A temporary delegate could be garbage
                    // collected while still installed.
                    HookHandle.m_KbdHookProc = KeyboardHookProc;
                    HookHandle.m_MsHookProc = MouseHookProc;

                    // Thread id 0 with the low-level hook types installs hooks that see input for
                    // the whole desktop, not just this window. The module handle comes from this
                    // process's main module.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);


                }
                // The delay mode and value are locked while recording, so every step uses one
                // setting.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// An uncheck made from the keyboard is undone by re-checking the box, unless
        /// Mouse_MacroStop shows that the limit was reached. Re-checking raises Checked, but its
        /// keyboard test skips re-installing, and the existing hooks stay active. A mouse click, or
        /// ShowMacroList at the limit, stops recording: both hooks are removed, their handle fields
        /// are zeroed, and the controls are re-enabled.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = System.Windows.Visibility.Hidden;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                // The recorded steps are kept in the list, so the macro stays visible after
                // recording stops.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);  // Free hook
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);  // Free hook
                HookHandle.m_MsHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }

        }
        #endregion


		/// <summary>
		/// On Enter, clears ReadFeedbackData, sends the text of testBox unchanged through
		/// Device_Mouse_GM51W.send, then empties the box.
		/// </summary>
		private void TestBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Return)
			{ 
				ReadFeedbackData = false;
	            DataCenter._MainWindow.Device_Mouse_GM51W.send(testBox.Text);
				testBox.Text = "";
			}
		}
        #region LowbatteryOSD

        /// <summary>
        /// The opacity and alert setting controls are shown only for the GM51W mouse and dongle
        /// types. The null checks let this run while the named elements are not yet assigned.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse||DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
				if (Textblock_OSDOpacitySetting != null)
				    Textblock_OSDOpacitySetting.Visibility = System.Windows.Visibility.Visible;
				if (Button_OSDOpacitySetting != null)
				Button_OSDOpacitySetting.Visibility = System.Windows.Visibility.Visible;
				if (Textblock_OSDAlertSetting != null)
				Textblock_OSDAlertSetting.Visibility = System.Windows.Visibility.Visible;
				if (Button_OSDAlertSetting != null)
				Button_OSDAlertSetting.Visibility = System.Windows.Visibility.Visible;
            }               
        }

        /// <summary>
        /// Hides the setting controls and any open popup, whatever the mouse type.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
			if (Textblock_OSDOpacitySetting != null)
			Textblock_OSDOpacitySetting.Visibility = System.Windows.Visibility.Hidden;
			if(Button_OSDOpacitySetting != null)
			Button_OSDOpacitySetting.Visibility = System.Windows.Visibility.Hidden;
			if (Textblock_OSDAlertSetting != null)
			Textblock_OSDAlertSetting.Visibility = System.Windows.Visibility.Hidden;
			if (Button_OSDAlertSetting != null)
			Button_OSDAlertSetting.Visibility = System.Windows.Visibility.Hidden;
			if (OSDOpacity_Popup != null)
			OSDOpacity_Popup.Visibility = System.Windows.Visibility.Hidden;
			if (OSD_Alert_Message != null)
			OSD_Alert_Message.Visibility = System.Windows.Visibility.Hidden;
        }

     


        /// <summary>
        /// Lets through only Backspace, Left, Right, keypad digits, and top-row digits when the
        /// modifiers are not exactly Shift. Every other key, including period, Delete and Tab, is
        /// marked handled and never reaches the text box.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var tx = sender as System.Windows.Controls.TextBox;
            if (e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Left)
            {
                e.Handled = false;
            }
            else if (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9 && (e.KeyboardDevice.Modifiers != System.Windows.Input.ModifierKeys.Shift))
            {
                if (tx.Text.Contains(".") && e.Key == System.Windows.Input.Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tag works as an open flag. With "1" the alert message is hidden, and a click shows it
        /// and stores "2". Any other Tag value hides it and stores "1". ResetLowBatteryOSD puts the
        /// tag back to "1".
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = System.Windows.Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";      
            }
            else
            {
                OSD_Alert_Message.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// The opacity popup uses the same Tag toggle: "1" means hidden and the next click shows
        /// it.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = System.Windows.Visibility.Visible;              
                Button_OSDOpacitySetting.Tag = "2";        
            }
            else
            {
                OSDOpacity_Popup.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }       
        }

        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ Bitmap by encoding it as BMP into a memory stream
        /// and decoding that stream. A GDI+ Bitmap loaded from a stream needs the stream to stay
        /// open, so the returned copy is made before the using block disposes the stream.
        /// </summary>
        private Bitmap BitmapImagetoBitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            using (var outStream = new MemoryStream())
            {
                System.Windows.Media.Imaging.BitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                var bitmap = new System.Drawing.Bitmap(outStream);

                return new Bitmap(bitmap);
            }
        }

        /// <summary>
        /// Values under 20 are pushed back to 20, and that assignment raises this handler again
        /// with 20. The preview is shown only when _osd exists and _ListDevice is empty.
        /// Transparent is the slider percent scaled to 255, so 20 gives 51, 60 gives 153 and 100
        /// gives 255. Any value that is not one of the five steps leaves Transparent unchanged.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;

            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                if (Slider_OSD_Opacity.Value == 20)
                    Transparent = 51;
                else if (Slider_OSD_Opacity.Value == 40)
                    Transparent = 102;
                else if (Slider_OSD_Opacity.Value == 60)
                    Transparent = 153;
                else if (Slider_OSD_Opacity.Value == 80)
                    Transparent = 204;
                else if (Slider_OSD_Opacity.Value == 100)
                    Transparent = 255;

                System.Drawing.Font _font = new System.Drawing.Font("Arial", 22, System.Drawing.FontStyle.Bold);
                // ResetLowBatteryOSD sets Profilechange when it moves the slider. The flag
                // suppresses one preview and is then cleared, so a reset does not flash the
                // display.
                if (!Profilechange)
                {
                    _osd.Show(Transparent, _Color, _font, 3000, 0, "", "");
                }
                           
            }

            Profilechange = false;
        }

        /// <summary>
        /// Reads the check box, profile, slider and time boxes through Dispatcher.Invoke, which
        /// waits for the UI thread, so the locals are set before use and the method can run on
        /// another thread. The three display times are clamped to 5–60 and written back to their
        /// boxes: "3" becomes 5 and "90" becomes 60.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
			this.Dispatcher.Invoke
				   (new System.Action(() =>
						   {
							   OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
						   }
				   ));
            String profile = "";
			this.Dispatcher.Invoke
				   (new System.Action(() =>
						   {
								   // Profiles are numbered from 1, so SelectedIndex 0 is sent as
								   // "1".
								   profile = (ComboBox_Profile.SelectedIndex + 1).ToString();
						   }
				   ));
            double opacity=0;
			this.Dispatcher.Invoke
				   (new System.Action(() =>
						   {
							   opacity = Slider_OSD_Opacity.Value;
						   }
				   ));
            if (opacity == 20)
                Transparent = 51;
            else if (opacity == 40)
                Transparent = 102;
            else if (opacity == 60)
                Transparent = 153;
            else if (opacity == 80)
                Transparent = 204;
            else if (opacity == 100)
                Transparent = 255;

			this.Dispatcher.Invoke
				   (new System.Action(() =>
						   {
            // The same 5–60 clamp as the LostFocus handlers, applied again here to the current
            // text.
            if (Convert.ToInt16(Timebox_10.Text) < 5)
            {
                Timebox_10.Text = "5";
                Showtime_10 = 5;
            }
            else if (Convert.ToInt16(Timebox_10.Text) > 60)
            {
                Timebox_10.Text = "60";
                Showtime_10 = 60;
            }
            else
            {
                Showtime_10 = Convert.ToInt16(Timebox_10.Text);
            }


            if (Convert.ToInt16(Timebox_20.Text) < 5)
            {
                Timebox_20.Text = "5";
                Showtime_20 = 5;
            }
            else if (Convert.ToInt16(Timebox_20.Text) > 60)
            {
                Timebox_20.Text = "60";
                Showtime_20 = 60;
            }
            else
            {
                Showtime_20 = Convert.ToInt16(Timebox_20.Text);
            }

            if (Convert.ToInt16(Timebox_30.Text) < 5)
            {
                Timebox_30.Text = "5";
                Showtime_30 = 5;
            }
            else if (Convert.ToInt16(Timebox_30.Text) > 60)
            {
                Timebox_30.Text = "60";
                Showtime_30 = 60;
            }
            else
            {
                Showtime_30 = Convert.ToInt16(Timebox_30.Text);
            }
						   }
				   ));

            // When the display is on, the full setting is sent, for example
            // "0x0D5C,True,2,30,25,20,255" for profile 2 at 100% opacity. When it is off, only the
            // flag and the profile follow, as in "0x0D5C,False,2". bool.ToString gives True or
            // False.
            if(OSDOnOff == true)
            { 
            Byte[] SendingData = Encoding.UTF8.GetBytes("0x0D5C," + OSDOnOff.ToString() + "," + profile + ","+ Showtime_10 + "," + Showtime_20 + "," + Showtime_30 + "," + Transparent.ToString());
            Byte[] CombinedData = new Byte[DataCenter.CMD_SetLowbatteryTemp.Length + SendingData.Length];
            // Copies the prefix bytes and then the text bytes into one buffer. With a 4-byte
            // prefix and 10 text bytes the buffer has 14 bytes, and index 4 holds text byte 0.
            for (int i = 0; i < CombinedData.Length; i++)
            {
                CombinedData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SendingData[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, CombinedData);
            }
            else
            {
                Byte[] SendingData = Encoding.UTF8.GetBytes("0x0D5C," + OSDOnOff.ToString() + "," + profile);
                Byte[] CombinedData = new Byte[DataCenter.CMD_SetLowbatteryTemp.Length + SendingData.Length];
                for (int i = 0; i < CombinedData.Length; i++)
                {
                    CombinedData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SendingData[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, CombinedData);
            }

        }

        /// <summary>
        /// Restores the default low-battery settings for Profilenumber. It first sends the defaults
        /// with the display on (times 30, 25, 20 and value 255), then a second message turning the
        /// display off for that profile. The UI reset is queued with InvokeAsync and not waited
        /// for.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            Byte[] SendingData = Encoding.UTF8.GetBytes("0x0D5C,True," + Profilenumber + ",30,25,20,255");
            Byte[] CombinedData = new Byte[DataCenter.CMD_SetLowbatteryTemp.Length + SendingData.Length];
            for (int i = 0; i < CombinedData.Length; i++)
            {
                CombinedData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SendingData[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, CombinedData);
            SendingData = Encoding.UTF8.GetBytes("0x0D5C,False," + Profilenumber);
            CombinedData = new Byte[DataCenter.CMD_SetLowbatteryTemp.Length + SendingData.Length];
            for (int i = 0; i < CombinedData.Length; i++)
            {
                CombinedData[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : SendingData[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, CombinedData);

            this.Dispatcher.InvokeAsync(new System.Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // ValueChanged fires only when the value actually changes, so the flag is set only
                // then. Otherwise it would stay set and suppress the next preview the user
                // triggers.
                if (Slider_OSD_Opacity.Value != 100)
                    Profilechange = true;
                Slider_OSD_Opacity.Value = 100; 
                // If the box was checked, unchecking raises CheckBox_LowbatteryOSD_Unchecked,
                // which hides the setting controls. The tags are reset so that the next click on
                // either button opens its popup.
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = System.Windows.Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";

            }));


        }

        /// <summary>
        /// Hides the custom caret, then normalises the box. Empty text returns to the last accepted
        /// Showtime_30, and other values are clamped to 5–60 and stored, so "4" becomes 5. Text
        /// that Convert.ToInt16 cannot parse, such as "99999", which overflows a short, lands in
        /// the catch and also restores Showtime_30.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = System.Windows.Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_30.Text) < 5)
                    {
                        Timebox_30.Text = "5";
                        Showtime_30 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_30.Text) > 60)
                    {
                        Timebox_30.Text = "60";
                        Showtime_30 = 60;
                    }
                    else
                    {
                        Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                    }
                }
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }

        }

        /// <summary>
        /// Shows the custom caret element Caret_30 while the box has focus.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Keeps Caret_30 at the text caret whenever the caret or the selection moves.
        /// </summary>
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Places Caret_30 at the rectangle of the character at the caret index. That rectangle can
        /// be empty, with infinite coordinates (for instance before layout), so each axis is
        /// updated only when it is finite.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            var rect = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex);
            var point = rect.Location;
            if (double.IsInfinity(point.X) == false)
            {
                Canvas.SetLeft(Caret_30, point.X);
            }
            if (double.IsInfinity(point.Y) == false)
            {
                Canvas.SetTop(Caret_30, point.Y);
            }
        }

        /// <summary>
        /// The same normalisation for the middle box: empty text restores Showtime_20, values are
        /// clamped to 5–60, and unparsable text restores the last value.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = System.Windows.Visibility.Hidden;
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
                    }
                    else if (Convert.ToInt16(Timebox_20.Text) > 60)
                    {
                        Timebox_20.Text = "60";
                        Showtime_20 = 60;
                    }
                    else
                    {
                        Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                    }
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }

        /// <summary>
        /// Shows Caret_20 while the box has focus.
        /// </summary>
        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Keeps Caret_20 at the text caret as the selection changes.
        /// </summary>
        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        /// <summary>
        /// Places Caret_20 at the caret's character rectangle, skipping infinite coordinates, which
        /// come from an empty rectangle.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            var rect = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex);
            var point = rect.Location;
            if (double.IsInfinity(point.X) == false)
            {
                Canvas.SetLeft(Caret_20, point.X);
            }
            if (double.IsInfinity(point.Y) == false)
            {
                Canvas.SetTop(Caret_20, point.Y);
            }
        }

        /// <summary>
        /// The same normalisation for the first box: empty text restores Showtime_10, and "75"
        /// becomes 60. Unparsable text restores the last value.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = System.Windows.Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_10.Text) < 5)
                    {
                        Timebox_10.Text = "5";
                        Showtime_10 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_10.Text) > 60)
                    {
                        Timebox_10.Text = "60";
                        Showtime_10 = 60;
                    }
                    else
                    {
                        Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                    }
                }
            }
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }

        }

        /// <summary>
        /// Shows Caret_10 while the box has focus.
        /// </summary>
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Keeps Caret_10 at the text caret as the selection changes.
        /// </summary>
        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        #endregion
    }
}
