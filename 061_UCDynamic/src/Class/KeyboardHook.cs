using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace UC_Dynamic.Class
{
    /// <summary>
    /// Global low-level keyboard hook: raises KeyDown for every key pressed in any application,
    /// with the Ctrl, Shift and Alt state, so the page can catch its Ctrl+&lt;letter&gt; hotkey.
    /// The events come on the thread that called Start, through its message loop.
    /// </summary>
    public class KeyboardHook
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;

        private delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string name);

        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Held in a field so the collector keeps the delegate while Windows calls it.
        /// </summary>
        private HookProc hookProcedure;
        private int hKeyboardHook = 0;

        public void Start()
        {
            if (hKeyboardHook == 0)
            {
                hookProcedure = new HookProc(KeyboardHookProc);
                hKeyboardHook = SetWindowsHookEx(WH_KEYBOARD_LL, hookProcedure, GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName), 0);
            }
        }

        public void Stop()
        {
            if (hKeyboardHook != 0)
            {
                UnhookWindowsHookEx(hKeyboardHook);
                hKeyboardHook = 0;
            }
        }

        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode >= 0 && (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN) && KeyDown != null)
            {
                // The first field of KBDLLHOOKSTRUCT is the virtual-key code.
                Keys keyData = (Keys)Marshal.ReadInt32(lParam);
                if ((GetAsyncKeyState(VK_CONTROL) & 0x8000) != 0)
                {
                    keyData |= Keys.Control;
                }
                if ((GetAsyncKeyState(VK_SHIFT) & 0x8000) != 0)
                {
                    keyData |= Keys.Shift;
                }
                if ((GetAsyncKeyState(VK_MENU) & 0x8000) != 0)
                {
                    keyData |= Keys.Alt;
                }
                KeyDown(this, new KeyEventArgs(keyData));
            }
            return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
        }
    }
}
