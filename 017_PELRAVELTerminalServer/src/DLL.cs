using System;
using System.Runtime.InteropServices;

namespace PELRAVEL.TerminalServer;

internal static class DLL
{
    public static Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern int IsDeviceExist(Guid GUID, string[] DeviceID, int DeviceID_Counts);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool SetProcessAffinityMask(IntPtr hProcess, UIntPtr dwProcessAffinityMask);
}
