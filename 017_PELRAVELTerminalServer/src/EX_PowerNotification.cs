using System;
using System.Runtime.InteropServices;


namespace PELRAVEL.TerminalServer;

internal class EX_PowerNotification
{
    internal const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

    internal const uint __WM_POWERBROADCAST__ = 0x0218;

    [DllImport("User32", SetLastError = true, EntryPoint = "RegisterSuspendResumeNotification",
         CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr RegisterSuspendResumeNotification(IntPtr hRecipient, int Flags);

    internal int RegisterNotification(IntPtr Hwnd)
    {
        var handle = RegisterSuspendResumeNotification(Hwnd, DEVICE_NOTIFY_WINDOW_HANDLE);
        var error = unchecked((int)handle.ToInt64());
        return error;
    }
}
