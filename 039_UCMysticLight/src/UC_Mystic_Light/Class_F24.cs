using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The mice's profile keys: a mouse whose button is set to switch the lighting profile sends
    /// Ctrl+Shift+1, 2 or 3. While the hook is set (SetHook), those keys pick profile 1, 2 or 3 on the
    /// lighting page, as a click on the profile button does; UnHook removes it.
    /// </summary>
    public class Class_F24
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        private LowLevelKeyboardProc proc;
        private IntPtr hook = IntPtr.Zero;

        public void SetHook()
        {
            if (hook != IntPtr.Zero)
                return;
            proc = HookProc;
            using (ProcessModule module = Process.GetCurrentProcess().MainModule)
            {
                hook = SetWindowsHookEx(WH_KEYBOARD_LL, proc, GetModuleHandle(module.ModuleName), 0);
            }
        }

        public void UnHook()
        {
            if (hook == IntPtr.Zero)
                return;
            UnhookWindowsHookEx(hook);
            hook = IntPtr.Zero;
        }

        /// <summary>The profile (1-3) that the key picks with Ctrl and Shift held; 0 for any other.</summary>
        public static int ProfileOfKey(int VirtualKey, bool Control, bool Shift)
        {
            if (!Control || !Shift)
                return 0;
            return VirtualKey >= '1' && VirtualKey <= '3' ? VirtualKey - '0' : 0;
        }

        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && wParam == (IntPtr)WM_KEYDOWN)
            {
                int profile = ProfileOfKey(Marshal.ReadInt32(lParam), GetKeyState(VK_CONTROL) < 0, GetKeyState(VK_SHIFT) < 0);
                if (profile > 0 && MainData.main_window != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MainWindow window = MainData.main_window;
                        window.bHotkey = true;
                        if (profile == 1)
                            window.RadioButton_MainDevicesProfile1.IsChecked = true;
                        else if (profile == 2)
                            window.RadioButton_MainDevicesProfile2.IsChecked = true;
                        else
                            window.RadioButton_MainDevicesProfile3.IsChecked = true;
                        window.bHotkey = false;
                    }));
                }
            }
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
