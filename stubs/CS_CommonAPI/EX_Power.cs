// Stand-in for the host SDK's power helper: the system's power capabilities from powrprof.dll.
using System;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class EX_Power
    {
        /// <summary>The Win32 SYSTEM_POWER_CAPABILITIES layout (76 bytes), named up to AoAc.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_POWER_CAPABILITIES
        {
            [MarshalAs(UnmanagedType.U1)] public bool PowerButtonPresent;
            [MarshalAs(UnmanagedType.U1)] public bool SleepButtonPresent;
            [MarshalAs(UnmanagedType.U1)] public bool LidPresent;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS1;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS2;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS3;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS4;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS5;
            [MarshalAs(UnmanagedType.U1)] public bool HiberFilePresent;
            [MarshalAs(UnmanagedType.U1)] public bool FullWake;
            [MarshalAs(UnmanagedType.U1)] public bool VideoDimPresent;
            [MarshalAs(UnmanagedType.U1)] public bool ApmPresent;
            [MarshalAs(UnmanagedType.U1)] public bool UpsPresent;
            [MarshalAs(UnmanagedType.U1)] public bool ThermalControl;
            [MarshalAs(UnmanagedType.U1)] public bool ProcessorThrottle;
            public byte ProcessorMinThrottle;
            public byte ProcessorMaxThrottle;
            [MarshalAs(UnmanagedType.U1)] public bool FastSystemS4;
            [MarshalAs(UnmanagedType.U1)] public bool Hiberboot;
            [MarshalAs(UnmanagedType.U1)] public bool WakeAlarmPresent;
            [MarshalAs(UnmanagedType.U1)] public bool AoAc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 55)] public byte[] Rest;
        }

        public static SYSTEM_POWER_CAPABILITIES systemPowerCapabilites;

        [DllImport("powrprof.dll", EntryPoint = "GetPwrCapabilities")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool NativeGetPwrCapabilities(out SYSTEM_POWER_CAPABILITIES lpspc);

        public static bool GetPwrCapabilities(out SYSTEM_POWER_CAPABILITIES lpspc)
        {
            try
            {
                return NativeGetPwrCapabilities(out lpspc);
            }
            catch (Exception)
            {
                lpspc = default(SYSTEM_POWER_CAPABILITIES);
                return false;
            }
        }
    }
}
