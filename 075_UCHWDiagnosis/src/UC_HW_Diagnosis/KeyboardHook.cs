using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace UC_HW_Diagnosis
{
    /// <summary>
    /// Low-level keyboard hook: raises KeyDown and KeyUp with the key of every key message in any
    /// application, and passes each message on.
    /// </summary>
    public class KeyboardHook : GlobalHook
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        /// <summary>
        /// The data of a low-level keyboard message (KBDLLHOOKSTRUCT).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public IntPtr dwExtraInfo;
        }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        public KeyboardHook()
        {
            _hookType = (int)HookID.WH_KEYBOARD_LL;
        }

        protected override int HookCallbackProcedure(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                KeyboardHookStruct keyboardHookStruct = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));
                KeyEventArgs e = new KeyEventArgs((Keys)keyboardHookStruct.vkCode);
                if (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN)
                {
                    KeyDown?.Invoke(this, e);
                }
                else if (wParam == WM_KEYUP || wParam == WM_SYSKEYUP)
                {
                    KeyUp?.Invoke(this, e);
                }
            }
            return CallNextHookEx(_handleToHook, nCode, wParam, lParam);
        }
    }
}
