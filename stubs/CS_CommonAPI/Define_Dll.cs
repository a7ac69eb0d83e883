// Stand-in for the host SDK's Define_Dll: Win32 and engine functions the SDK declares for plug-ins.
using System;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class Define_Dll
    {
        /// <summary>The system's default language ID (LANGID, e.g. 0x0409).</summary>
        [DllImport("kernel32.dll")]
        public static extern ushort GetSystemDefaultLangID();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>The message ID registered for the name (user32).</summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int RegisterWindowMessage(string lpString);

        /// <summary>A command for the vendor's kernel engine (API_Kernel.dll).</summary>
        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendCommand(string Command);
    }
}
