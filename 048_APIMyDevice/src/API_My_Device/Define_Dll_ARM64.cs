using System;
using System.Runtime.InteropServices;

namespace API_My_Device
{
    /// <summary>
    /// The entry points of Define_Dll that the plug-in calls on ARM64, bound to the ARM64 build of the
    /// library (API_LiveUpdate_ARM64.dll, as 037 names it), in the plug-in's folder.
    /// </summary>
    static class Define_Dll_ARM64
    {
        [DllImport("My Device\\API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Get_VGA_DeviceID_SerialNumber();

        [DllImport("My Device\\API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Return_URL();

        [DllImport("My Device\\API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo([MarshalAs(UnmanagedType.BStr)] out string csUser, [MarshalAs(UnmanagedType.BStr)] out string csPassword);
    }
}
