/*
 * Win32 imports from user32 and kernel32 for window lookup, window styles, messaging, debug output
 * and power state. The static using also lets code here call the native update library's functions
 * by their bare names.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using static API_Live_Update.Define_Dll;

namespace API_Live_Update
{
    public static class NativeMethods
    {
        /// <summary>
        /// ES_CONTINUOUS is combined with the other flags when passed to SetThreadExecutionState,
        /// and it keeps the request in force until the function is called again with ES_CONTINUOUS
        /// alone.
        /// </summary>
        public const uint ES_CONTINUOUS = 0x80000000;
        public const uint ES_SYSTEM_REQUIRED = 0x00000001;
        public const uint ES_AWAYMODE_REQUIRED = 0x00000040;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, Int32 hwndChildAfter, String lpszClass, String lpszWindow);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr PostMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The two SendMessage overloads differ only in their message and wParam types, and C#
        /// picks one from the argument types at each call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call returned 0.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(String message);

        [DllImport("kernel32.dll")]
        public static extern uint SetThreadExecutionState( uint esFlags );
    }
}
