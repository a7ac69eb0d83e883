using System;
using System.Runtime.InteropServices;
using CS_CommonAPI;

// Also built in the OLED Care back end (which defines API_OLED_CARE), in its namespace.
#if API_OLED_CARE
namespace API_OLED_Care
#else
namespace API_Speed_Up
#endif
{
    /// <summary>
    /// One setting of the active power plan, through the power-management API (powrprof), for
    /// mains and battery alike. Off gives the setting back its Windows default (that of the
    /// Balanced plan).
    /// </summary>
    internal static class C_PowerPlan
    {
        private static Guid GUID_TYPICAL_POWER_SAVINGS = new Guid("381b4222-f694-41f0-9685-ff5bb260df2e");

        [DllImport("powrprof.dll")]
        private static extern uint PowerGetActiveScheme(IntPtr UserRootPowerKey, out IntPtr ActivePolicyGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerSetActiveScheme(IntPtr UserRootPowerKey, ref Guid SchemeGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerReadACDefaultIndex(IntPtr RootPowerKey, ref Guid SchemePersonalityGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, out uint AcDefaultIndex);

        [DllImport("powrprof.dll")]
        private static extern uint PowerReadDCDefaultIndex(IntPtr RootPowerKey, ref Guid SchemePersonalityGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, out uint DcDefaultIndex);

        [DllImport("powrprof.dll")]
        private static extern uint PowerWriteACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint AcValueIndex);

        [DllImport("powrprof.dll")]
        private static extern uint PowerWriteDCValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint DcValueIndex);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Writes BoostValue (On) or the default (off) and re-activates the plan so that it takes
        /// effect; false when any step fails (and off Windows).
        /// </summary>
        internal static bool Set(Guid SubGroup, Guid Setting, bool On, uint BoostValue)
        {
            try
            {
                if (PowerGetActiveScheme(IntPtr.Zero, out IntPtr active) != 0)
                    return false;
                Guid scheme = (Guid)Marshal.PtrToStructure(active, typeof(Guid));
                LocalFree(active);

                uint ac = BoostValue, dc = BoostValue;
                if (!On && (PowerReadACDefaultIndex(IntPtr.Zero, ref GUID_TYPICAL_POWER_SAVINGS, ref SubGroup, ref Setting, out ac) != 0
                    || PowerReadDCDefaultIndex(IntPtr.Zero, ref GUID_TYPICAL_POWER_SAVINGS, ref SubGroup, ref Setting, out dc) != 0))
                    return false;
                return PowerWriteACValueIndex(IntPtr.Zero, ref scheme, ref SubGroup, ref Setting, ac) == 0
                    && PowerWriteDCValueIndex(IntPtr.Zero, ref scheme, ref SubGroup, ref Setting, dc) == 0
                    && PowerSetActiveScheme(IntPtr.Zero, ref scheme) == 0;
            }
            catch (Exception ex)
            {
                C_Log.Print(DataCenter.ComponentName + " power plan : " + ex.Message);
                return false;
            }
        }
    }
}
