using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;

namespace RalleRix
{
    /// <summary>
    /// The low-level keyboard and mouse hook that the device pages install while a macro is
    /// recorded (user32 SetWindowsHookEx with WH_KEYBOARD_LL / WH_MOUSE_LL), and the macro being
    /// recorded: the steps shown in the macro list, the flat string list the pages save from, and
    /// the state of the keys seen so far. One recording runs at a time, so the state is shared.
    /// </summary>
    public static class HookHandle
    {
        #region user32 hook
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        public const int WH_KEYBOARD_LL = 13;
        public const int WH_MOUSE_LL = 14;

        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_XBUTTONDOWN = 0x020B;
        public const int WM_XBUTTONUP = 0x020C;

        /// <summary>Handle of the installed keyboard hook; 0 when none is installed.</summary>
        public static int m_KbdHookHandle = 0;
        /// <summary>Handle of the installed mouse hook; 0 when none is installed.</summary>
        public static int m_MsHookHandle = 0;
        /// <summary>Kept here so the delegate handed to user32 is not collected while hooked.</summary>
        public static HookProc m_KbdHookProc;
        public static HookProc m_MsHookProc;

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>The KBDLLHOOKSTRUCT that lParam points to in a low-level keyboard hook.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KeyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }
        #endregion

        #region macro steps
        /// <summary>
        /// One step of a macro: a key or button going down or up (its text in instruction, its
        /// HID code in MouseHIDCode or KeyboardHIDCode), or a delay, numbered from 1 in the list.
        /// </summary>
        public class MacroOneStep : INotifyPropertyChanged
        {
            private int _index;
            private string _instruction = "";
            private int _delay;

            public MacroOneStep()
            {
            }

            public MacroOneStep(int delaytime)
            {
                _delay = delaytime;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public int index
            {
                get { return _index; }
                set { _index = value; Changed(nameof(index)); }
            }

            public string instruction
            {
                get { return _instruction; }
                set { _instruction = value; Changed(nameof(instruction)); }
            }

            public int _delaytime
            {
                get { return _delay; }
                set { _delay = value; Changed(nameof(_delaytime)); }
            }

            public byte MouseHIDCode { get; set; }

            public byte KeyboardHIDCode { get; set; }

            public bool isMouseButton { get; set; }

            /// <summary>The delay as the devices store it, high byte then low byte.</summary>
            public byte delayHighByte => (byte)((_delay >> 8) & 0xFF);

            public byte delayLowByte => (byte)(_delay & 0xFF);

            /// <summary>The delay as the macro list shows it, e.g. "120ms".</summary>
            public string delaytime => _delay + "ms";

            private void Changed(string name)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        public static int MaxMacroNumber = 0;

        public static MacroOneStep MacroOneStep_Mouse = new MacroOneStep(0);
        public static MacroOneStep MacroOneStep_Keyboard = new MacroOneStep(0);

        public static ObservableCollection<MacroOneStep> Mouse_MacroAllStepList = new ObservableCollection<MacroOneStep>();
        public static ObservableCollection<MacroOneStep> Keyboard_MacroAllStepList = new ObservableCollection<MacroOneStep>();

        /// <summary>The recorded macro as text, four entries a step (index, instruction, delay, code).</summary>
        public static List<string> Mouse_myStringLists = new List<string>();
        public static List<string> Keyboard_myStringLists = new List<string>();
        public static List<string> Keyboard_myStringLists_Temp = new List<string>();
        #endregion

        #region mouse-page recording state
        public static string Mouse_keyString = "";
        public static bool Mouse_showString = false;
        public static bool Mouse_isdown = false;
        public static bool Mouse_Buttondown = false;
        public static bool Mouse_bFirstKeyRecord = true;
        public static bool Mouse_MacroStop = false;
        public static int Mouse_MacroCount = 0;
        public static int Mouse_PressCount = 0;
        public static int Mouse_KeyPress = 0;
        public static int Mouse_KeyRelease = 0;
        public static int Mouse_tempKeyPress = 0;
        public static int Mouse_tempKeyRelease = 0;
        public static List<int> Mouse_PressKeys = new List<int>();

        /// <summary>
        /// Records a side-button press or release seen by the low-level mouse hook as the next step.
        /// X1 or X2 sets Mouse_keyString to the press/release text and the button name (looked up
        /// on page), hidCode to x1Code or x2Code, then Mouse_showString and Mouse_isdown; any other
        /// button changes nothing.
        /// </summary>
        public static void RecordXButtonStep(FrameworkElement page, IntPtr lParam, bool isDown, ref byte hidCode, byte x1Code, byte x2Code)
        {
            int xButton = ReadXButton(lParam);
            if (xButton != 1 && xButton != 2)
            {
                return;
            }
            Mouse_keyString = (page.TryFindResource(isDown ? "T_String_Press" : "T_String_Release") as string) + " ";
            Mouse_keyString += page.TryFindResource(xButton == 1 ? "T_String_ButtonX1" : "T_String_ButtonX2") as string;
            hidCode = xButton == 1 ? x1Code : x2Code;
            Mouse_showString = true;
            Mouse_isdown = isDown;
        }
        /// <summary>
        /// The side button (1 for X1, 2 for X2) of a low-level mouse hook message.
        /// </summary>
        public static int ReadXButton(IntPtr lParam)
        {
            // Offset 8 of the low-level mouse hook struct is mouseData; its high word names the side button.
            return (Marshal.ReadInt32(lParam, 8) >> 16) & 0xFFFF;
        }
        #endregion

        #region keyboard-page recording state
        public static string Keyboard_KeyString = "";
        public static bool Keyboard_ShowString = false;
        public static bool Keyboard_IsDown = false;
        public static bool Keyboard_ButtonDown = false;
        public static bool Temp_Keyboard_ButtonDown = false;
        public static bool Keyboard_bFirstKeyRecord = true;
        public static bool Keyboard_bApplyShift = false;
        public static bool Keyboard_bSaved = false;
        public static bool Keyboard_MacroStop = false;
        public static int Keyboard_MacroCount = 0;
        public static int Keyboard_PressCount = 0;
        public static int Keyboard_KeyPress = 0;
        public static int Keyboard_KeyRelease = 0;
        public static int Keyboard_tempKeyPress = 0;
        public static int Keyboard_tempKeyRelease = 0;
        #endregion

        #region last HID code per device
        public static byte GM20HIDCode;
        public static byte GM20EliteHIDCode;
        public static byte GM30HIDCode;
        public static byte GM31_GM31WHIDCode;
        public static byte GM41HIDCode;
        public static byte GM41WHIDCode;
        public static byte GM41W_MouseButtonCode;
        public static byte GM50HIDCode;
        public static byte GM51WHIDCode;
        public static byte GM6070HIDCode;
        public static byte VERSA300EliteHIDCode;
        public static byte VERSA300W8KHIDCode;
        public static byte VERSA500W8KHIDCode;
        public static byte VERSAPROHIDCode;
        public static byte STRIKEPROHIDCode;
        public static byte GK50LPAllHIDCode;
        #endregion
    }
}
