using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows;
using System.Management;
using OmApSvcBroker.CS;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// Global Keyboard HOOK
    /// </summary>
    internal class KeyboardHook
    {
        /// <summary>
        /// Windows Constants
        /// </summary>
        public const int WH_KEYBOARD_LL = 13;

        /// <summary>
        /// Declare the Hook handle as an int.
        /// </summary>
        private static int hKeyboardHook = 0;

        /// <summary>
        /// When false, both Windows keys are swallowed before reaching other applications.
        /// </summary>
        public bool IsEnabledWindowsKey = true;//禁用視窗鍵

        /// <summary>
        /// Declare LowLevelKeyboardProc
        /// </summary>
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        /// <summary>
        /// Declare KeyboardHookProcedure
        /// As HookProcedureHandle
        /// </summary>
        private HookProc KeyboardHookProcedure;

        /// <summary>
        /// Keyboard API Declare
        /// Install A Hook Procedure.
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644990(v=vs.85).aspx
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms632589(v=vs.85).aspx
        /// </summary>
        /// <returns>
        /// If the function succeeds, the return value is the handle to the hook procedure.
        /// </returns>

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        /// <summary>
        /// Keyboard API Declare
        /// Uninstall A Hook Procedure.
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644993(v=vs.85).aspx
        /// </summary>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero. To get extended error information, call GetLastError.
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        /// <summary>
        /// Keyboard API Declare
        /// Passes the hook information to the next hook procedure in the current hook chain.
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644974(v=vs.85).aspx
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        /// <summary>
        ///  Message define
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string name);

        /// <summary>
        /// KeyboardHookStruct
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644967(v=vs.85).aspx
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class KeyboardHookStruct
        {
            public int vkCode; //virtual-key code
            public int scanCode; //scan code
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        /// <summary>
        /// ToAscii
        /// https://msdn.microsoft.com/en-us/library/ms646307(v=vs.85).aspx
        /// Translates the specified virtual-key code and keyboard state to the corresponding character or characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern int ToAscii(int uVirtKey, int uScanCode, byte[] lpbKeyState, byte[] lpwTransKey, int fuState);

        /// <summary>
        /// GetKeyboardState
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms646299(v=vs.85).aspx
        /// Copies the status of the 256 virtual keys to the specified buffer.
        /// </summary>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero. To get extended error information, call </returns>
        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern int GetKeyboardState(byte[] pbKeyState);

        /// <summary>
        /// GetKeyState
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms646301(v=vs.85).aspx
        /// </summary>
        /// <returns>
        /// the low-order bit of which is set to 1 if the key is toggled
        /// toggle 這裡指的不是他的本體，而是開或關，像是在選某些功能會記憶狀態之類的
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short GetKeyState(int vKey);

        /// <summary>
        /// Raised from inside the hook callback, so handlers run on the hook thread and should
        /// return quickly.
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyPressedEvent;

        private string _parseString;
        /// <summary>
        /// Comma-separated virtual-key codes to block. A non-numeric entry makes int.Parse throw
        /// out of this setter and leaves the old list in place; null throws on Equals.
        /// </summary>
        public string parseString
        {
            get => _parseString;
            set {
                _parseString = value;
                if (_parseString.Equals(""))
                {
                    // Clearing zeroes the entries but keeps the length, so afterwards virtual-key
                    // 0 is treated as a blocked key.
                    Array.Clear(parseStringList, 0, parseStringList.Length);
                }
                else
                {
                    parseStringList = _parseString.Split(',').Select(int.Parse).ToArray();
                }
            }
        }

        private int[] parseStringList = new int[0];


        /// <summary>
        /// The handle is static, so only one hook is installed per process whichever instance calls
        /// Start.
        /// </summary>
        public void Start()
        {
            if (hKeyboardHook == 0)
            {
                // The delegate is held in a field so the garbage collector cannot collect it while
                // native code still calls it.
                KeyboardHookProcedure = new HookProc(KeyboardHookProc);
                // Thread id 0 with WH_KEYBOARD_LL hooks every desktop thread; the module handle of
                // the running executable is passed as hInstance.
                hKeyboardHook = SetWindowsHookEx(WH_KEYBOARD_LL, KeyboardHookProcedure, GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName), 0);
                if (hKeyboardHook == 0)
                {
                    Stop();
                    throw new Exception("Start hook keyboard fail");
                }
            }
        }

        public void Stop()
        {
            // Defaults to true so Stop with no hook installed is a no-op instead of throwing.
            bool had_unlock = true;
            if (hKeyboardHook != 0)
            {
                had_unlock = UnhookWindowsHookEx(hKeyboardHook);
                // Cleared even when unhooking fails, so a later Start installs a new hook.
                hKeyboardHook = 0;
            }

            if (!had_unlock)
            {
                throw new Exception("Stop hook keyboard fail");
            }
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644985(v=vs.85).aspx
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points to a KBDLLHOOKSTRUCT; it is read for every message, key-up as well as
            // key-down, without checking nCode.
            var keyboardHookStruct = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));
            var keyDataTemp = (Keys)keyboardHookStruct.vkCode;


            #region 修正不按螢幕工作而出現亮暗顯示狀況
            // Any listed key, down or up, hides the black overlay window and turns the monitor
            // back on through WMI.
            if (MainWindow.Wnd_black != null
                  && MainWindow.Wnd_black.Visibility == System.Windows.Visibility.Visible
                  && CheckKeyCode(keyDataTemp))
                {
                    MainWindow.Wnd_black.Visibility = System.Windows.Visibility.Collapsed;
                    WMIEvent.SetWMIValue(WMIEvent.ControlType.MonitorOff_ModernStandby, false, 0);
                }
            #endregion 修正不按螢幕工作而出現亮暗顯示狀況

            try
            {
                // Returning nonzero stops the key from reaching the next hook and the target
                // window. Example: "91,92" blocks LWin and RWin.
                if (parseStringList.Length != 0 && parseStringList.Any((s) => s.Equals((int)keyDataTemp)))
                {
                    return 1;
                }
            }
            catch { }

            if (keyDataTemp == Keys.LWin || keyDataTemp == Keys.RWin)//禁用視窗鍵
            {
                if (!IsEnabledWindowsKey)
                {
                    return 1;
                }
            }

            // Fires on both key-down and key-up, so a subscriber sees two events for every Num
            // Lock or Caps Lock press.
            if (keyDataTemp == Keys.NumLock)
            {
                OnKeyPressed(new KeyEventArgs(keyDataTemp));
            }
            else if (keyDataTemp == Keys.Capital)
            {
                OnKeyPressed(new KeyEventArgs(keyDataTemp));
            }
            return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);

        }


        /// <summary>
        /// release unmanaged object
        /// </summary>
        ~KeyboardHook()
        {
            // Finalizer runs on the finalizer thread; an exception thrown by Stop here would end
            // the process.
            Stop();
        }

        /// <summary>
        /// Easy override OnKeyPressed to trigger an event
        /// </summary>

        private void OnKeyPressed(KeyEventArgs e)
        {
            KeyPressedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// 檢查是否有以下按鍵按下畫面要亮開
        /// </summary>
        private bool CheckKeyCode(Keys keyDataTemp)
        {
            switch (keyDataTemp)
            {
                case Keys.Return://Enter
                case Keys.Escape:
                case Keys.Space:
                case Keys.Delete:
                case Keys.A:
                case Keys.B:
                case Keys.C:
                case Keys.D:
                case Keys.E:
                case Keys.F:
                case Keys.G:
                case Keys.H:
                case Keys.I:
                case Keys.J:
                case Keys.K:
                case Keys.L:
                case Keys.M:
                case Keys.N:
                case Keys.O:
                case Keys.P:
                case Keys.Q:
                case Keys.R:
                case Keys.S:
                case Keys.T:
                case Keys.U:
                case Keys.V:
                case Keys.W:
                case Keys.X:
                case Keys.Y:
                case Keys.Z:
                case Keys.LWin:
                case Keys.RWin:
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 是否開啟 Num Lock 狀態
        /// </summary>
        public bool IsNumLockOn()
        {
            // Low bit of GetKeyState is the toggle state; true is returned when that bit is 1.
            return ((GetKeyState(0x90) & 0x0001) != 0);
        }

        /// <summary>
        /// 是否開啟 Caps Lock 狀態
        /// </summary>
        public bool IsCapsLockOn()
        {
            return ((GetKeyState(0x14) & 0x0001) != 0);
        }
    }
}
