using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace UC_Liberator
{
    /// <summary>
    /// The low-level keyboard and mouse hooks that record a macro (Pop_Macro_Edit_Record): each key
    /// or button pressed becomes a step of the page's MacroItemTemp_List, in the form the device
    /// reads back (keyboard: page 0x07, the key's code from KeyArr_US; mouse: page 0x02, Key_1 9,
    /// Key_2 1 left, 2 right, 3 middle), with the time since the previous press as its delay.
    /// </summary>
    public static class Hook_Class
    {
        public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        public const int WH_KEYBOARD_LL = 13;
        public const int WH_MOUSE_LL = 14;

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;

        public static HookProc m_KbdHookProc = null;
        public static HookProc m_MsHookProc = null;
        public static int m_KbdHookHandle = 0;
        public static int m_MsHookHandle = 0;

        private static DateTime LastPress = DateTime.MinValue;

        [DllImport("user32.dll")]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll")]
        private static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        public static int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && ((int)wParam == WM_KEYDOWN || (int)wParam == WM_SYSKEYDOWN))
            {
                // KBDLLHOOKSTRUCT starts with the virtual-key code.
                int vk = Marshal.ReadInt32(lParam);
                byte code = 0;
                string name = "";
                if (DataCenter.class_Liberator != null)
                {
                    ScanCodeToHID.KeyboardCode key = DataCenter.class_Liberator.Scan2Hid.ScanKeys.FirstOrDefault(k => k.VK == vk);
                    name = key.KeyName;
                    byte[,] keys = DataCenter.class_Liberator.KeyArr_US;
                    for (int j = 0; j < keys.GetLength(0); j++)
                    {
                        if (keys[j, 1] == key.HID)
                        {
                            code = keys[j, 2];
                            break;
                        }
                    }
                }
                Record(0x07, 0, code, (byte)MainUI.Macro_DeviceType.Keyboard, name);
            }
            return CallNextHookEx(m_KbdHookHandle, nCode, wParam, lParam);
        }

        public static int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                switch ((int)wParam)
                {
                    case WM_LBUTTONDOWN:
                        Record(0x02, 9, 1, (byte)MainUI.Macro_DeviceType.Mouse, "Left Button");
                        break;
                    case WM_RBUTTONDOWN:
                        Record(0x02, 9, 2, (byte)MainUI.Macro_DeviceType.Mouse, "Right Button");
                        break;
                    case WM_MBUTTONDOWN:
                        Record(0x02, 9, 3, (byte)MainUI.Macro_DeviceType.Mouse, "Middle Button");
                        break;
                }
            }
            return CallNextHookEx(m_MsHookHandle, nCode, wParam, lParam);
        }

        /// <summary>Adds one step; the first step of a recording has delay 1 ms, at most 65535 ms.</summary>
        private static void Record(byte Page, byte Key_1, byte Key_2, byte KeyType, string KeyString)
        {
            var list = DataCenter._MainUI.MacroItemTemp_List;
            DateTime now = DateTime.Now;
            int delay = list.Count == 0 ? 1 : (int)Math.Min(65535, Math.Max(1, (now - LastPress).TotalMilliseconds));
            LastPress = now;
            list.Add(new Liberator_MacroItem
            {
                Index = 0,
                Step = (byte)(list.Count + 1),
                Page = Page,
                Key_1 = Key_1,
                Key_2 = Key_2,
                KeyType = KeyType,
                KeyString = KeyString,
                Duration = 1,
                Execution = 1,
                Delay = delay
            });
        }
    }
}
