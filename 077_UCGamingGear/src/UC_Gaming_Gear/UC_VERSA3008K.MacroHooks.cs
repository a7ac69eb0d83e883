using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        #region [ Mouse Macro ]
        /// <summary>
        /// Handles one low-level mouse event. Button presses and releases set the shared step
        /// fields, and X buttons go to SetXButtonStep. Any other message, such as a move, touches
        /// none of those fields before ShowMacroList runs. nCode is not checked here, and the
        /// method returns 0 without calling CallNextHookEx.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case HookHandle.WM_LBUTTONDOWN:
                    // Left clicks made while the pointer is over the record checkbox are skipped,
                    // so the click that toggles recording doesn't become a step; right and middle
                    // buttons have no such check.
                    if (!this.CheckBox_MacroRecord.IsMouseOver) // 紀錄錯誤問題，不記錄record按鈕
                    {
                        // The step text is built from localized resources: the press word, a
                        // space, then the button name; a missing resource key gives null, which
                        // adds nothing to the string.
                        HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Press")) + " ";       // Press
                        HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonL"));

                        HookHandle.Mouse_isdown = true;

                        // Setting Mouse_showString asks ShowMacroList to add a step for this
                        // event.
                        HookHandle.Mouse_showString = true;
                        // Left, right and middle each carry one fixed code (208, 209, 210) that is
                        // the same for press and release; the direction lives only in Mouse_isdown
                        // and the step text.
                        HookHandle.VERSA300W8KHIDCode = 208;
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Press")) + " ";
                    HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonR"));

                    HookHandle.Mouse_isdown = true;

                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300W8KHIDCode = 209;
                    break;

                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Press")) + " ";
                    HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonM"));

                    HookHandle.Mouse_isdown = true;

                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300W8KHIDCode = 210;
                    break;


                case HookHandle.WM_LBUTTONUP:
                    // Same record-checkbox exclusion as the press, so both halves of that click
                    // are left out.
                    if (!this.CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Release")) + " ";
                        HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonL"));

                        HookHandle.Mouse_isdown = false;

                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA300W8KHIDCode = 208;
                    }
                    break;

                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Release")) + " ";
                    HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonR"));

                    HookHandle.Mouse_isdown = false;

                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300W8KHIDCode = 209;
                    break;

                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Release")) + " ";
                    HookHandle.Mouse_keyString += ((string)this.TryFindResource("T_String_ButtonM"));

                    HookHandle.Mouse_isdown = false;

                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300W8KHIDCode = 210;
                    break;

                case HookHandle.WM_XBUTTONDOWN:
                    // X buttons are decoded from the hook data, so they are recorded wherever the
                    // pointer is.
                    SetXButtonStep(lParam, true);
                    break;

                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
            }
            // For any event that will become a step, the keyboard bookkeeping is brought along: a
            // press copies the last pressed key code into Mouse_tempKeyPress, a release copies the
            // last released one into Mouse_tempKeyRelease.
            if (HookHandle.Mouse_showString == true)
            {
                // The step limit is read from the device object on each event, so ShowMacroList
                // compares against the current maximum.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MaxMacroNumber;     // 取得最大總長度
                if (HookHandle.Mouse_isdown == true) // 判斷是 press
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else                                        // or release
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

                // With no keyboard keys counted as held, all four key fields are zeroed. Example:
                // press and release A (count back to 0, remembered press 0), then left-click: the
                // line above sets Mouse_tempKeyPress to A. Without this reset, the next press of A
                // would match it in KeyboardHookProc and be dropped as a repeat.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            // Called for every mouse event; ShowMacroList returns at once unless Mouse_showString
            // was set.
            ShowMacroList(HookHandle.MaxMacroNumber);      // 顯示步驟 + 加入堆疊

            return 0;
        }

        /// <summary>
        /// Hands X-button events to the HookHandle helper. It passes this control, the raw hook
        /// data, the direction, the shared code field by reference so the helper can write into it,
        /// and the codes 211 and 212.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.VERSA300W8KHIDCode, 211, 212);
        }

        /// <summary>
        /// Turns one low-level keyboard event into step text and a HID code. Auto-repeat is
        /// filtered by remembering the last pressed key in Mouse_tempKeyPress, and Mouse_PressCount
        /// tracks how many keys are held. Keys with fixed names are resolved here by virtual-key or
        /// scan code, all others through Scan2Hid. The method returns 0 on every path.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {

            // Negative nCode returns before lParam is read, so nothing is marshalled or recorded
            // for those calls.
            if (nCode < 0)
            {
                return 0;
            }


            // The struct is copied out of the hook's memory; vkCode and scanCode are taken from
            // it, and the flags word is read directly from lParam.
            HookHandle.KeyboardHookStruct myKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            //check extend bit to determine if the key is extend ,for example:right alt , right ctrl.

            var extendFlag = ((Marshal.ReadInt32(lParam, 8) & 1) == 1);
            // extendFlag is bit 0 of the 32-bit flags word at byte offset 8 of KBDLLHOOKSTRUCT. It
            // separates keys that share a scan code: 0x48 is Up when the bit is set and Num 8 when
            // it is clear.
            int scanCode = myKeyboardHookStruct.scanCode; //1~255
            int vkCode = myKeyboardHookStruct.vkCode;

            // Key-down path. Mouse_KeyPress is stored even for vkCode 0xff, which the rest of the
            // path ignores.
            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))//这两个的区别知多少？
            {
                // 儲存此單鍵 Press
                HookHandle.Mouse_KeyPress = vkCode;

                if (vkCode != 0xff) // 排除處理一些unknow key
                {
                    // The step text starts with the press word; the key name is appended further
                    // down once it is resolved.
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Press")) + " "; //Press                            
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_Buttondown = true;

                    //如果非重複按鍵 並且此單鍵已 release
                    if (HookHandle.Mouse_tempKeyPress != vkCode)
                    {
                        // A key that differs from the last remembered press becomes a step.
                        // Example: holding A sends repeated key-downs; the first sets
                        // Mouse_tempKeyPress to A and each repeat matches it and is dropped.
                        // Pressing B while A is held is recorded and raises Mouse_PressCount to 2.
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;          // 記錄同時按下的按鍵數目
                        HookHandle.Mouse_tempKeyPress = vkCode; // 記錄這次的按鍵
                    }
                    //預防 長按慢放的按鍵
                    else
                    {
                        // Repeats clear Mouse_showString, so ShowMacroList adds nothing and the
                        // press count is not raised again.
                        HookHandle.Mouse_showString = false;
                    }
                }
            }

            // Key-up path: every release other than vkCode 0xff becomes a step, with no repeat
            // check.
            if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                // 儲存此單鍵 Release
                HookHandle.Mouse_KeyRelease = vkCode;

                if (vkCode != 0xff) // 排除處理一些unknow key
                {
                    HookHandle.Mouse_keyString = ((string)this.TryFindResource("T_String_Release")) + " "; // Release

                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_Buttondown = false;

                    // Each counted release lowers Mouse_PressCount; when it is back to 0,
                    // MouseHookProc uses that to zero the key fields.
                    HookHandle.Mouse_PressCount--;

                    HookHandle.Mouse_showString = true;

                    // The remembered press is cleared only when it is this key, so the same key
                    // can be recorded again after release while another key's record stays.
                    // Example: press A, press B (B remembered), release A: B stays remembered and
                    // its repeats are still dropped.
                    if (HookHandle.Mouse_tempKeyPress == vkCode)
                    {
                        HookHandle.Mouse_tempKeyPress = 0;
                    }
                }
            }
            // Name and code lookup runs only for events that will become a step.
            if (HookHandle.Mouse_showString == true)
            {
                bool bSpecialKey = false;

                // Pause, Num Lock and Scroll Lock are matched by virtual-key code before the
                // extended-flag test, so they get these names whatever the flag says.
                if (vkCode == 0x13)
                {
                    SetKeyMacro("Pause", 0x48);
                    bSpecialKey = true;
                }

                else if (vkCode == 0x90)
                {
                    SetKeyMacro("Num Lock", 0x053);
                    bSpecialKey = true;
                }

                else if (vkCode == 0x91)
                {
                    SetKeyMacro("Scroll Lock", 0x047);
                    bSpecialKey = true;
                }

                else if (extendFlag)
                {
                    #region[ 特殊按鍵 vkCode 0xff ]
                    // Extended keys: arrows, the Insert/Home/PgUp/Delete/End/PgDn block, PrtSc,
                    // Num /, Num Enter and right Ctrl and Alt. Several of these scan codes mean
                    // keypad keys in the non-extended switch below. An extended scan code not
                    // listed leaves bSpecialKey false and falls through to Scan2Hid.
                    switch (scanCode)
                    {
                        #region[ arrow key ]
                        case 0x48:
                            {
                                SetKeyMacro("Up", 0x52);
                                bSpecialKey = true;
                                break;

                            }
                        case 0x50:
                            {


                                SetKeyMacro("Down", 0x51);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x4B:
                            {


                                SetKeyMacro("Left", 0x50);
                                bSpecialKey = true;
                                break;
                            }
                        case 0x4D:
                            {


                                SetKeyMacro("Right", 0x4F);
                                bSpecialKey = true;
                                break;
                            }
                        #endregion

                        #region[ ins home pgup del end pgdn ]
                        case 0x52:
                            {
                                SetKeyMacro("Insert", 0x49);
                                bSpecialKey = true;
                                break;

                            }
                        case 0x47:
                            {
                                SetKeyMacro("Home", 0x4a);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x49:
                            {

                                SetKeyMacro("PgUp", 0x4b);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x53:
                            {

                                SetKeyMacro("Delete", 0x4C);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x4F:
                            {

                                SetKeyMacro("End", 0x4d);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x51:
                            {

                                SetKeyMacro("PgDn", 0x4E);

                                bSpecialKey = true;
                                break;
                            }
                        #endregion

                        #region[ print screen  小鍵盤跟數字鍵 /  ]

                        case 0x37:
                            {

                                SetKeyMacro("PrtSc", 0x46);

                                bSpecialKey = true;
                                break;
                            }

                        case 0x35:
                            {

                                SetKeyMacro("Num /", 0x54);

                                bSpecialKey = true;
                                break;
                            }
                        case 0x1C:
                            {

                                SetKeyMacro("Num Enter", 0x58);

                                bSpecialKey = true;
                                break;
                            }
                        #endregion

                        #region[ 左右鍵 分別  Ctrl Shift Alt 左鍵已被實現 所以這裡只有右鍵 ]
                        case 0x1D:
                            // Only right Ctrl and right Alt are named here; left Ctrl and Alt
                            // arrive without the extended bit and are named by Scan2Hid.
                            SetKeyMacro("Right Ctrl", 0xE4);
                            bSpecialKey = true;
                            break;

                        case 0x38:
                            SetKeyMacro("Right Alt", 0xE6);
                            bSpecialKey = true;
                            break;
                            #endregion
                    }
                    #endregion
                }

                else
                {
                    // Non-extended keys: Esc and the keypad keys get fixed names and codes. Scan
                    // code 0x37 is Num * here, while with the extended bit it is PrtSc above;
                    // likewise 0x53 is Num . here and Delete above.
                    switch (scanCode)
                    {
                        case 0x01:
                            SetKeyMacro("Esc", 0x29);
                            bSpecialKey = true;
                            break;


                        case 0x53:
                            SetKeyMacro("Num .", 0x63);
                            bSpecialKey = true;
                            break;

                        case 0x37:
                            SetKeyMacro("Num *", 0x55);
                            bSpecialKey = true;
                            break;

                        case 0x4A:
                            SetKeyMacro("Num -", 0x56);
                            bSpecialKey = true;
                            break;

                        case 0x4E:
                            SetKeyMacro("Num +", 0x57);
                            bSpecialKey = true;
                            break;

                        case 0x52:
                            SetKeyMacro("Num 0", 0x62);
                            bSpecialKey = true;
                            break;

                        case 0x4f:
                            SetKeyMacro("Num 1", 0x59);
                            bSpecialKey = true;
                            break;

                        case 0x50:
                            SetKeyMacro("Num 2", 0x5A);
                            bSpecialKey = true;
                            break;

                        case 0x51:
                            SetKeyMacro("Num 3", 0x5B);
                            bSpecialKey = true;
                            break;

                        case 0x4b:
                            SetKeyMacro("Num 4", 0x5C);
                            bSpecialKey = true;
                            break;

                        case 0x4c:
                            SetKeyMacro("Num 5", 0x5D);
                            bSpecialKey = true;
                            break;

                        case 0x4d:
                            SetKeyMacro("Num 6", 0x5E);
                            bSpecialKey = true;
                            break;

                        case 0x47:
                            SetKeyMacro("Num 7", 0x5F);
                            bSpecialKey = true;
                            break;

                        case 0x48:
                            SetKeyMacro("Num 8", 0x60);
                            bSpecialKey = true;
                            break;

                        case 0x49:
                            SetKeyMacro("Num 9", 0x61);
                            bSpecialKey = true;
                            break;
                    }
                }

                // Any key not matched above takes both its name and code from Scan2Hid by scan
                // code, with the code cut to a byte.
                if (bSpecialKey == false)
                {
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(scanCode);
                    HookHandle.VERSA300W8KHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(scanCode);

                }
            }// end (Mouse_showString == true)

            // The limit is refreshed and ShowMacroList called for every event that passed the
            // nCode check, including repeats and 0xff keys; ShowMacroList then adds nothing unless
            // Mouse_showString is set.
            HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MaxMacroNumber;     // 取得最大總長度

            ShowMacroList(HookHandle.MaxMacroNumber);      // 顯示步驟 + 加入堆疊
            return 0;

        }

        /// <summary>
        /// Appends a fixed key name to the press or release prefix the key-down or key-up branch
        /// already wrote, and sets the code the step will carry.
        /// </summary>
        private void SetKeyMacro(string name, byte hidCode)
        {
            HookHandle.Mouse_keyString += name;
            HookHandle.VERSA300W8KHIDCode = hidCode;
        }

        #endregion

        /// <summary>
        /// Separate keyboard hook that watches key-downs for virtual-key codes 129 to 135 (F18 to
        /// F24) and turns them into device actions. F18 and F19 act only while grid_pop_window is
        /// visible and the mouse type is one of the two VERSA3008K types; F20 to F24 act whenever
        /// they arrive. Acted-on keys other than F20 are swallowed by returning 1, and everything
        /// else goes on to CallNextHookEx.
        /// </summary>
        private int RefreshUIKeyboardHookProc_300(int nCode, int wParam, IntPtr lParam)
        {
            bool isClickingDPI = false;
            // Dispatcher.Invoke reads bClickingDPIRadioButton on the UI thread and blocks until
            // done; while a DPI button is being clicked every key is passed on untouched, F18 to
            // F24 included.
            Dispatcher.Invoke(new Action(() => { isClickingDPI = bClickingDPIRadioButton; }));
            if (isClickingDPI)
            {
                return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam); //傳遞
            }

            if (nCode >= 0)
            {
                HookHandle.KeyboardHookStruct myKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

                // Only key-down messages are examined; key-ups of these codes always pass on.
                if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))//这两个的区别知多少？
                {
                    int vkCode = myKeyboardHookStruct.vkCode;

                    // 清理 myKeyboardHookStruct.data 防止錯誤 hook
                    myKeyboardHookStruct.vkCode = 0;
                    // vkCode and scanCode are zeroed and written back into lParam before any
                    // branch is chosen, for every key-down; the original code is kept in the local
                    // vkCode.
                    myKeyboardHookStruct.scanCode = 0;
                    Marshal.StructureToPtr(myKeyboardHookStruct, lParam, false);

                    // F18 (129) is acted on only while grid_pop_window is visible; the two
                    // Visibility values are compared after casting to byte.
                    if (vkCode == 129 && (byte)DataCenter._MainWindow.grid_pop_window.Visibility == (byte)Visibility.Visible)
                    {
                        if (((DataCenter._MainWindow == null) ||
                        ((DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Mouse) && (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Dongle))))
                        {
                            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam); //傳遞
                        }

                        // Reset state is read on the UI thread; during a reset F18 is passed on
                        // instead of starting a DPI refresh.
                        bool isResettingNow = false;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            isResettingNow = IsReset || bProcessingF19Reset;
                        }));

                        if (isResettingNow)
                        {
                            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam); //傳遞
                        }

                        // Avoid overlapping F18 handlers; macro RecordStart can repeat fast and spam HID queries.
                        if (bF18TaskRunning)
                        {
                            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
                        }
                        // bF18TaskRunning is set on the hook thread and cleared in the task's
                        // finally, so F18 presses that come while a refresh is in flight are
                        // passed on, not queued.
                        bF18TaskRunning = true;

                        // bSyncingDPIFromFW is raised on the UI thread at Render priority before
                        // the device query starts; each exit of the UI update below clears it.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bSyncingDPIFromFW = true;
                        }), System.Windows.Threading.DispatcherPriority.Render);

                        System.Threading.Tasks.Task.Run(() =>
                        {
                            try
                            {
                                // On the dongle, battery and firmware are read first, with a 50 ms
                                // pause before the DPI query.
                                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                {
                                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
                                    System.Threading.Thread.Sleep(50);
                                }
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetDPIValue();
                                // The current DPI level is read from the active profile's
                                // MouseData right after GetDPIValue, on the worker thread, and
                                // reaches the UI update through the closure.
                                byte dpiLevel_cur = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur;

                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        // The reset and DPI-click flags are checked again on the
                                        // UI thread because they may have changed during the
                                        // device query; either one drops the update.
                                        if (IsReset || bProcessingF19Reset) { bSyncingDPIFromFW = false; return; }
                                        // Skip DataCenter UI update if user is clicking DPI radio buttons
                                        if (bClickingDPIRadioButton) { bSyncingDPIFromFW = false; return; }

                                        // bFeedback is true only while the radio buttons are set
                                        // here, bracketing the programmatic IsChecked changes.
                                        bFeedback = true;

                                        // Levels 1 to 5 check the matching button; any other value
                                        // checks none but is still stored below.
                                        switch (dpiLevel_cur)
                                        {
                                            case 1: RadioButton_DPI_1.IsChecked = true; break;
                                            case 2: RadioButton_DPI_2.IsChecked = true; break;
                                            case 3: RadioButton_DPI_3.IsChecked = true; break;
                                            case 4: RadioButton_DPI_4.IsChecked = true; break;
                                            case 5: RadioButton_DPI_5.IsChecked = true; break;
                                        }

                                        bFeedback = false;

                                        // Both the temporary and the saved DPI level of the active
                                        // profile take the device's value before
                                        // UILoadDataFromProfile_DPI redraws from the profile.
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = dpiLevel_cur;
                                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel = dpiLevel_cur;
                                        UILoadDataFromProfile_DPI();
                                        bSyncingDPIFromFW = false;
                                    }
                                    catch (Exception e_inner)
                                    {
                                        bSyncingDPIFromFW = false;
                                        DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                            "\n\tFunction : RefreshUIKeyboardHookProc_300 - F18 Update UI" +
                                                                            "\n\tInnerException : " + e_inner.InnerException +
                                                                            "\n\tSource : " + e_inner.Source +
                                                                            "\n\tMessage : " + e_inner.Message + "\n");
                                    }
                                }), System.Windows.Threading.DispatcherPriority.Render);
                            }
                            catch (Exception e)
                            {
                                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                            "\n\tFunction : RefreshUIKeyboardHookProc_300 - F18 GetDPIValue" +
                                                                            "\n\tInnerException : " + e.InnerException +
                                                                            "\n\tSource : " + e.Source +
                                                                            "\n\tMessage : " + e.Message + "\n");
                            }
                            finally
                            {
                                // The finally runs as soon as the UI update is queued, not when it
                                // has run, so a new F18 may start another query while the previous
                                // update is still pending.
                                bF18TaskRunning = false;
                            }
                        });

                        // 抑制 F18 按鍵，防止 NVIDIA/DP 截圖
                        return 1;
                    }
                    else if (vkCode == 130 && (byte)DataCenter._MainWindow.grid_pop_window.Visibility == (byte)Visibility.Visible)
                    {
                        if (((DataCenter._MainWindow == null) ||
                        ((DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Mouse) && (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Dongle))))
                        {
                            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam); //傳遞
                        }

                        bool isProcessing = false;
                        // bProcessingF19Reset is read synchronously on the UI thread; an F19 that
                        // comes while a reset is running is passed on.
                        Dispatcher.Invoke(new Action(() => { isProcessing = bProcessingF19Reset; }));
                        if (isProcessing)
                        {
                            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
                        }

                        // The flag is only set inside this queued action, so two fast F19 presses
                        // can both get here. The Thread_Reset.IsAlive test inside is what turns
                        // the second one away.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                bProcessingF19Reset = true;
                                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                                // If the macro editor canvas is open, it is closed through the
                                // Back button handler, with null sender and args, before the reset
                                // starts.
                                if ((byte)this.Canvas_MacroSetting.Visibility == (byte)Visibility.Visible)
                                {
                                    Button_Back_Click(null, null);
                                }

                                ReadFeedbackData = false;

                                if (Thread_Reset != null && Thread_Reset.IsAlive)
                                {
                                    DataCenter._MainWindow.ProgramLogMessagePrint("F19 reset thread is already running, skip duplicate request.");
                                    bProcessingF19Reset = false;
                                    return;
                                }
                                // ResetClick runs on a new thread. Its errors are logged, and the
                                // finally clears bProcessingF19Reset back on the UI thread whether
                                // or not it threw.
                                Thread_Reset = new Thread(() =>
                                {
                                    try
                                    {
                                        ResetClick();
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                                                "\n\tFunction : RefreshUIKeyboardHookProc_300 - F19 Reset Thread" +
                                                                                                "\n\tInnerException : " + ex.InnerException +
                                                                                                "\n\tSource : " + ex.Source +
                                                                                                "\n\tMessage : " + ex.Message + "\n");
                                    }
                                    finally
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            bProcessingF19Reset = false;
                                        }), System.Windows.Threading.DispatcherPriority.Render);
                                    }
                                });
                                // As a background thread it does not keep the process alive; it
                                // also gets the highest thread priority.
                                Thread_Reset.IsBackground = true;
                                Thread_Reset.Priority = ThreadPriority.Highest;
                                Thread_Reset.Start();
                            }
                            catch (Exception e)
                            {
                                // If starting the reset throws, the flag is cleared here so a
                                // later F19 is not turned away.
                                bProcessingF19Reset = false;
                                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                                                                            "\n\tFunction : RefreshUIKeyboardHookProc_300 - F19" +
                                                                            "\n\tInnerException : " + e.InnerException +
                                                                            "\n\tSource : " + e.Source +
                                                                            "\n\tMessage : " + e.Message + "\n");
                            }
                        }), System.Windows.Threading.DispatcherPriority.Render);

                        // 抑制原本 F19 按鍵，防止觸發系統 Background Recording
                        return 1;
                    }
                    else if (vkCode == 131)
                    {
                        // F20: Force USB device re-detection (for disconnect/reconnect)
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();   // Clean All Device Card ,
                        // F20 acts whatever the popup state and is not swallowed: after the
                        // teardown it falls through to CallNextHookEx. The device cards were
                        // cleared just above, and the popup is hidden here.
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                        // Device and mouse types become Error, so checks on MouseType, such as the
                        // F18 and F19 guards above, see no VERSA3008K until a scan sets them
                        // again.
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

                        // The old mouse thread is aborted if it is still running, and the field is
                        // set to null.
                        if (DataCenter._MainWindow.Thread_Mouse != null)
                        {
                            if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                                DataCenter._MainWindow.Thread_Mouse.Abort();

                            DataCenter._MainWindow.Thread_Mouse = null;
                        }

                        // 等待 USB 重新識別後再掃描
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            // The 500 ms wait runs on a pool thread so the hook returns at once;
                            // the rescan is then queued on the UI thread.
                            System.Threading.Thread.Sleep(500);
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // 使用新版掃描
                                DataCenter._MainWindow.NewDeviceCards_Multiple();
                            }), System.Windows.Threading.DispatcherPriority.Render);
                        });
                    }
                    else if (vkCode == 132)
                    {
                        // F21 USB Remove
                        System.Threading.Thread.Sleep(250);
                        // The 250 ms sleep just above runs inside the hook call itself, before
                        // Detect_MultipleDevice is called.
                        DataCenter._MainWindow.Detect_MultipleDevice(false);

                        // 抑制 F21，防止 NVIDIA/DP 截圖
                        return 1;
                    }
                    else if (vkCode == 133)
                    {
                        // F22 USB Plug
                        DataCenter._MainWindow.Detect_MultipleDevice(false);

                        // 抑制 F22，防止 NVIDIA/DP 截圖
                        return 1;
                    }
                    else if (vkCode == 134)
                    {
                        // F23 Charge on
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // F23 switches to the charging icon on the UI thread, while the hook
                            // thread marks the device as charging and reads battery and firmware.
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;

                        }), System.Windows.Threading.DispatcherPriority.Render);

                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging = true;
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);

                        // When a headset is also present, the device cards are rebuilt.
                        if (DataCenter._MainWindow.HeadsetType != MainWindow.EnumHeadsetType.Headset_None)
                            DataCenter._MainWindow.NewDeviceCards_Multiple();

                        // 抑制 F23，防止 NVIDIA/DP 截圖
                        return 1;
                    }
                    else if (vkCode == 135)
                    {
                        // F24 Charge off
                        System.Threading.Thread.Sleep(250);
                        // F24's icon update is queued before IsCharging is cleared and the battery
                        // is read, so it uses whatever Battery_cur holds when the queued action
                        // runs, not when it is queued.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                            UI_Button_Battery_Icon.Visibility = Visibility.Visible;

                            // Battery_cur picks the image: 0 gives the empty icon, above 80 the
                            // full one, and each lower band of 20 one step less. For example, 55
                            // is above 40 and shows the 60 image. A value no test catches keeps
                            // the previous image.
                            if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur == 0)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 80)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 60)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 40)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 20)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 1)
                                UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));

                        }), System.Windows.Threading.DispatcherPriority.Render);
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging = false;
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);

                        if (DataCenter._MainWindow.HeadsetType != MainWindow.EnumHeadsetType.Headset_None)
                            DataCenter._MainWindow.NewDeviceCards_Multiple();

                        // 抑制 F24，防止 NVIDIA/DP 截圖
                        return 1;
                    }
                }
            }
            //傳遞
            return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
        }

        /// <summary>
        /// Builds one macro step from the shared fields a hook proc just set. It computes the
        /// delay, appends the step to the step list and the flat string list, shows it in the
        /// ListView and ends recording at the limit. It touches WPF controls, so it has to run on
        /// their UI thread.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount) // 顯示第N個步驟 , 第、 加入list
        {
            // Mouse_showString is cleared as it is consumed, so one event adds at most one step
            // even if ShowMacroList is called again.
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.Mouse_showString = false; //被改成true 表示是檢查到抬起或按下按鍵動作
            }
            else
            {
                return;
            }

            #region[ 實踐 當前步驟 與 上一步驟的 Delay time ]
            double time = 0;

            // endTime marks this step and beginTime is reset after the delay is worked out, so in
            // record mode each step's delay is the time since the previous step.
            DataCenter._MainWindow.endTime = System.DateTime.Now;


            //     當前步驟 Delay time 
            if (RadioButton_RecordDelayTime.IsChecked == true)
            {
                // The first recorded step gets 2 ms instead of the time since recording began.
                if (HookHandle.Mouse_bFirstKeyRecord == true)
                {
                    time = 2;
                    HookHandle.Mouse_bFirstKeyRecord = false;
                }
                else
                {
                    // Example: the previous step at 10.0000 s and this one at 11.2347 s give
                    // 1234.7 ms, floored to 1234.
                    time = System.Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
            }

            // 指定 delay time 時
            else if (RadioButton_AssignDelayTime.IsChecked == true)
            {
                // An empty box is refilled with 2 and this step keeps time 0, which the clamp
                // below turns into 2; Mouse_bFirstKeyRecord stays set for the next step.
                if (TextBox_AssignDelayTime.Text == "") // 如果給了空白值
                {
                    TextBox_AssignDelayTime.Text = "2";
                }
                else if (HookHandle.Mouse_bFirstKeyRecord == true)
                {
                    time = 2;
                    HookHandle.Mouse_bFirstKeyRecord = false;
                }
                else if (HookHandle.Mouse_isdown == true)
                {
                    time = System.Convert.ToDouble(this.TextBox_AssignDelayTime.Text);
                }
                else
                {
                    time = 2;
                }
            }
            // With neither delay mode checked, time stays 0 and the step ends up with 2.
            DataCenter._MainWindow.beginTime = System.DateTime.Now; // 這一個步驟的開始時間
            #endregion

            #region[ 實作 Macro step 加入ListView & List ]

            HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

            // The new step is added to Mouse_MacroAllStepList before its index is looked up in the
            // ListView.
            HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

            // Macro Setting 寫入ListView
            HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
            // The index above is the step's position among the ListView's items plus one; if the
            // step is not among them, IndexOf gives -1 and the index is 0.
            HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
            // The delay is rounded down to a multiple of 10 ms, raised to at least 2 and capped at
            // 16000. Examples: 1234 gives 1234 - 4 = 1230; 7 gives 0, then 2; 20000 gives 16000.
            int temp = System.Convert.ToInt32(time) - System.Convert.ToInt32(time % 10);

            HookHandle.MacroOneStep_Mouse._delaytime = temp < 2 ? 2 : temp; // delaytime 
            if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
            {
                HookHandle.MacroOneStep_Mouse._delaytime = 16000;
            }
            // The code is copied into the step because the shared field is overwritten by the next
            // event.
            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA300W8KHIDCode;
            ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

            // Macro Setting堆棧用
            // list[0] list[1] list[2] list[3] 各別代表 index、instruction、delaytime、HID code
            HookHandle.Mouse_myStringLists.Add((HookHandle.MacroOneStep_Mouse.index).ToString());
            // Each step appends exactly four strings in this order, so readers of this flat list
            // step through it in groups of four.
            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
            HookHandle.Mouse_myStringLists.Add((HookHandle.MacroOneStep_Mouse._delaytime).ToString());
            HookHandle.Mouse_myStringLists.Add((HookHandle.MacroOneStep_Mouse.MouseHIDCode).ToString());

            // Every step counts toward the limit, releases included, so one key press and release
            // use two of the MaxMacroCount slots.
            HookHandle.Mouse_MacroCount++;
            HookHandle.MacroOneStep_Mouse = null;

            // Reaching the limit sets Mouse_MacroStop, unchecks the record box and shows a message
            // with the limit; the step that reached it is kept.
            if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
            {
                HookHandle.Mouse_MacroStop = true;

                this.CheckBox_MacroRecord.IsChecked = false;

                DataCenter._MainWindow._content.Text = (string)this.TryFindResource("T_String_MaxMacro") + " " + MaxMacroCount;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            #endregion
        }
    }
}
