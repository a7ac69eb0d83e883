// Stand-in for the host SDK's WinAPI: Win32 window functions the SDK declares for plug-ins.
using System;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class WinAPI
    {
        /// <summary>user32 GetWindow: the window in relation uCmd to hWnd (2 = GW_HWNDNEXT); IntPtr.Zero if none.</summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);
    }
}
