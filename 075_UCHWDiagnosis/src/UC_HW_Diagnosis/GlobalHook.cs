using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UC_HW_Diagnosis
{
    /// <summary>
    /// Windows hook types set by the hooks below.
    /// </summary>
    public enum HookID
    {
        WH_KEYBOARD_LL = 13,
        WH_MOUSE_LL = 14
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// The data of a low-level mouse message (MSLLHOOKSTRUCT).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MouseHookStruct
    {
        public POINT pt;
        public uint mouseData;
        public uint flags;
        public uint time;
        public IntPtr dwExtraInfo;
    }

    /// <summary>
    /// A system-wide hook of the type a subclass sets in _hookType: Start installs it, Stop removes
    /// it, and Windows calls HookCallbackProcedure for each message on the thread that called Start.
    /// </summary>
    public abstract class GlobalHook
    {
        protected delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        protected int _hookType;
        protected int _handleToHook;
        protected bool _isStarted;
        /// <summary>
        /// Held in a field so the collector keeps the delegate while Windows calls it.
        /// </summary>
        protected HookProc _hookCallback;

        public bool IsStarted
        {
            get { return _isStarted; }
        }

        public void Start()
        {
            if (!_isStarted && _hookType != 0)
            {
                _hookCallback = new HookProc(HookCallbackProcedure);
                _handleToHook = SetWindowsHookEx(_hookType, _hookCallback, Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]), 0);
                if (_handleToHook != 0)
                {
                    _isStarted = true;
                }
            }
        }

        public void Stop()
        {
            if (_isStarted)
            {
                UnhookWindowsHookEx(_handleToHook);
                _isStarted = false;
            }
        }

        protected abstract int HookCallbackProcedure(int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        protected static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        protected static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        protected static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);
    }
}
