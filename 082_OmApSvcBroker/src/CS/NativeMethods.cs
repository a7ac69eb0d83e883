using System;
using System.Runtime.InteropServices;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// The user32/kernel32 calls and values the broker's windows use.
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MONITORPOWER = 0xF170;

        /// <summary>
        /// lParam of SC_MONITORPOWER.
        /// </summary>
        public enum MonitorState
        {
            MONITOR_ON = -1,
            MONITOR_STANDBY = 1,
            MONITOR_OFF = 2
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Flags: DEVICE_NOTIFY_WINDOW_HANDLE (0) sends PBT_APMSUSPEND/PBT_APMRESUMESUSPEND to the
        /// window as WM_POWERBROADCAST.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterSuspendResumeNotification")]
        public static extern IntPtr RegisterSuspendResumeNotification(IntPtr hRecipient, int Flags);

        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString", CharSet = CharSet.Unicode)]
        public static extern void OutputDebugString(string lpOutputString);

        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        public static extern IntPtr GetDesktopWindow();
    }
}
