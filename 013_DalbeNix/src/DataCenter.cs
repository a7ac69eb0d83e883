using System;

namespace DalbeNix
{
    /// <summary>
    /// State the service shares between its start/stop handlers, the fan controller engine, the
    /// touch-panel class and the monitor thread.
    /// </summary>
    internal static class DataCenter
    {
        internal static C_FanControl _C_FanControl = null;
        internal static Class_TouchPanel_7G15 device_7G15 = null;
        internal static Monitor monitor = null;
        internal static API_Case.C_VGA_Engine VGA_Engine = null;
        internal static CS_CommonAPI.Struct_CC_Engine SM_Cur = null;

        // Commands to the liquid cooler's plug-in (connected / S / D model) and the monitor data
        // sent to the case plug-in (028), with the byte values those plug-ins compare against.
        internal static byte[] CMD_IsConnected = new byte[] { 0x00, 0x00 };
        internal static byte[] CMD_IsSConnected = new byte[] { 0x00, 0x02 };
        internal static byte[] CMD_IsDConnected = new byte[] { 0x00, 0x04 };
        internal static byte[] CMD_Service_Monitor = { 0x02, 0x06, 0x06, 0x04, 0x01, 0x00, 0x00, 0x01 };

        internal static int FwVersion_Current = 0;
        internal static int iCPUTemp = 0;
        internal static int iCPUFreq = 0;
        internal static int iGPUMemFreq = 0;
        internal static int iGPUUsage = 0;

        // Run pauses the monitor loop; Break asks it to leave and Out tells that it has left (true
        // while no loop runs).
        internal static bool bIsMonitorRun = true;
        internal static bool bIsMonitorBreak = true;
        internal static bool bIsMonitorOut = true;

        // The named mutex shared with the other users of the USB sensors, and the Win32 wait results.
        internal static CS_CommonAPI.EX_Mutex _Mutex = new CS_CommonAPI.EX_Mutex();
        internal static IntPtr IntPtr_MCU = IntPtr.Zero;
        internal static uint MutexStatus = 0;
        internal static uint WAIT_ABANDONED = 0x00000080;
        internal static uint WAIT_OBJECT_0 = 0x00000000;
        internal static uint WAIT_TIMEOUT = 0x00000102;

        internal static object Lock_HID = new object();
    }
}
