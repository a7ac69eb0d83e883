using CS_CommonAPI;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Power_Meter
{
    /// <summary>
    /// The Windows power plans through the power-management API (powrprof). The plug-in's own
    /// saving plan, "PELRAVEL Power Saver", is a copy of Windows' Power saver plan; its CPU
    /// limit, screen timeout, sleep timeout and brightness are the four values of the customise
    /// commands. Failures are logged and leave the defaults in place.
    /// </summary>
    internal static class C_PowerPlan
    {
        private const string PowerSaverName = "PELRAVEL Power Saver";

        private const uint ACCESS_SCHEME = 16;

        private static Guid GUID_MAX_POWER_SAVINGS = new Guid("a1841308-3541-4fab-bc81-f71556f20b4a");
        private static Guid GUID_TYPICAL_POWER_SAVINGS = new Guid("381b4222-f694-41f0-9685-ff5bb260df2e");

        private static Guid GUID_PROCESSOR_SETTINGS_SUBGROUP = new Guid("54533251-82be-4824-96c1-47b60b740d00");
        private static Guid GUID_PROCESSOR_THROTTLE_MAXIMUM = new Guid("bc5038f7-23e0-4960-96da-33abaf5935ec");
        private static Guid GUID_VIDEO_SUBGROUP = new Guid("7516b95f-f776-4464-8c53-06167f40cc99");
        private static Guid GUID_VIDEO_POWERDOWN_TIMEOUT = new Guid("3c0bc021-c8a8-4e07-a973-6b14cbcb2b7e");
        private static Guid GUID_DEVICE_POWER_POLICY_VIDEO_BRIGHTNESS = new Guid("aded5e82-b909-4619-9949-f5d71dac0bcb");
        private static Guid GUID_SLEEP_SUBGROUP = new Guid("238c9fa8-0aad-41ed-83f4-97be242c8f20");
        private static Guid GUID_STANDBY_TIMEOUT = new Guid("29f6c1db-86da-48c5-9fdb-f2b67b1f44da");

        /// <summary>
        /// The saving plan's GUID as ListPowerPlan last found it; Guid.Empty while there is none.
        /// </summary>
        private static Guid PowerSaverPlan = Guid.Empty;

        [DllImport("powrprof.dll")]
        private static extern uint PowerGetActiveScheme(IntPtr UserRootPowerKey, out IntPtr ActivePolicyGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerSetActiveScheme(IntPtr UserRootPowerKey, ref Guid SchemeGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerEnumerate(IntPtr RootPowerKey, IntPtr SchemeGuid, IntPtr SubGroupOfPowerSettingsGuid, uint AccessFlags, uint Index, ref Guid Buffer, ref uint BufferSize);

        [DllImport("powrprof.dll")]
        private static extern uint PowerReadFriendlyName(IntPtr RootPowerKey, ref Guid SchemeGuid, IntPtr SubGroupOfPowerSettingsGuid, IntPtr PowerSettingGuid, byte[] Buffer, ref uint BufferSize);

        [DllImport("powrprof.dll")]
        private static extern uint PowerWriteFriendlyName(IntPtr RootPowerKey, ref Guid SchemeGuid, IntPtr SubGroupOfPowerSettingsGuid, IntPtr PowerSettingGuid, byte[] Buffer, uint BufferSize);

        [DllImport("powrprof.dll")]
        private static extern uint PowerDuplicateScheme(IntPtr RootPowerKey, ref Guid SourceSchemeGuid, ref IntPtr DestinationSchemeGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerRestoreIndividualDefaultPowerScheme(ref Guid SchemeGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerReadACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, out uint AcValueIndex);

        [DllImport("powrprof.dll")]
        private static extern uint PowerWriteACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint AcValueIndex);

        [DllImport("powrprof.dll")]
        private static extern uint PowerWriteDCValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint DcValueIndex);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Logs every plan and notes the saving plan's GUID, found by its name.
        /// </summary>
        internal static void ListPowerPlan()
        {
            try
            {
                PowerSaverPlan = Guid.Empty;
                Guid scheme = Guid.Empty;
                uint size = (uint)Marshal.SizeOf(typeof(Guid));
                for (uint i = 0; PowerEnumerate(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ACCESS_SCHEME, i, ref scheme, ref size) == 0; i++)
                {
                    string name = ReadName(scheme);
                    DataCenter.Print($"Power plan : {scheme} {name}");
                    if (name == PowerSaverName)
                    {
                        PowerSaverPlan = scheme;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("ListPowerPlan : " + ex.Message);
            }
        }

        /// <summary>
        /// True when the saving plan exists.
        /// </summary>
        internal static bool CheckPowerPlan()
        {
            ListPowerPlan();
            return PowerSaverPlan != Guid.Empty;
        }

        /// <summary>
        /// The active plan as the kernel library numbers it: 4 for the saving plan, 2 for
        /// balanced, 0 for any other.
        /// </summary>
        internal static int GetPowerPlan()
        {
            try
            {
                if (PowerGetActiveScheme(IntPtr.Zero, out IntPtr ptr) != 0)
                {
                    return 0;
                }
                Guid active = (Guid)Marshal.PtrToStructure(ptr, typeof(Guid));
                LocalFree(ptr);
                if (active != Guid.Empty && active == PowerSaverPlan)
                {
                    return 4;
                }
                return active == GUID_TYPICAL_POWER_SAVINGS ? 2 : 0;
            }
            catch (Exception ex)
            {
                DataCenter.Print("GetPowerPlan : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Makes the saving plan active and raises the flag the UI watches.
        /// </summary>
        internal static void SetPowerPlan()
        {
            try
            {
                if (PowerSaverPlan == Guid.Empty || PowerSetActiveScheme(IntPtr.Zero, ref PowerSaverPlan) != 0)
                {
                    DataCenter.Print("SetPowerPlan : no saving plan to set");
                    return;
                }
                C_Registry.SetKeyValue("Component\\Power Meter", "PELRAVEL Power Saver", 1, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                DataCenter.Print("SetPowerPlan : " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the saving plan's values (mains power) into DataCenter.
        /// </summary>
        internal static void GetPowerSaving()
        {
            try
            {
                if (PowerSaverPlan == Guid.Empty)
                {
                    return;
                }
                uint value;
                if (PowerReadACValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref GUID_PROCESSOR_SETTINGS_SUBGROUP, ref GUID_PROCESSOR_THROTTLE_MAXIMUM, out value) == 0)
                {
                    DataCenter.cpuUsageLimit_Max = value;
                }
                if (PowerReadACValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref GUID_VIDEO_SUBGROUP, ref GUID_VIDEO_POWERDOWN_TIMEOUT, out value) == 0)
                {
                    DataCenter.displayTimeout = value;
                }
                if (PowerReadACValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref GUID_SLEEP_SUBGROUP, ref GUID_STANDBY_TIMEOUT, out value) == 0)
                {
                    DataCenter.sleepTimeout = value;
                }
                if (PowerReadACValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref GUID_VIDEO_SUBGROUP, ref GUID_DEVICE_POWER_POLICY_VIDEO_BRIGHTNESS, out value) == 0)
                {
                    DataCenter.brightness = value;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("GetPowerSaving : " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the CPU limit (%), screen and sleep timeouts (seconds, 0 = never) and brightness
        /// (%) into the saving plan, on mains and battery, and reapplies the plan when it is active.
        /// </summary>
        internal static void SetPowerSaving(uint cpuUsageLimit_Max, uint displayTimeout, uint sleepTimeout, uint brightness)
        {
            try
            {
                if (PowerSaverPlan == Guid.Empty)
                {
                    DataCenter.Print("SetPowerSaving : no saving plan");
                    return;
                }
                WriteValue(ref GUID_PROCESSOR_SETTINGS_SUBGROUP, ref GUID_PROCESSOR_THROTTLE_MAXIMUM, cpuUsageLimit_Max);
                WriteValue(ref GUID_VIDEO_SUBGROUP, ref GUID_VIDEO_POWERDOWN_TIMEOUT, displayTimeout);
                WriteValue(ref GUID_SLEEP_SUBGROUP, ref GUID_STANDBY_TIMEOUT, sleepTimeout);
                WriteValue(ref GUID_VIDEO_SUBGROUP, ref GUID_DEVICE_POWER_POLICY_VIDEO_BRIGHTNESS, brightness);
                if (GetPowerPlan() == 4)
                {
                    PowerSetActiveScheme(IntPtr.Zero, ref PowerSaverPlan);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("SetPowerSaving : " + ex.Message);
            }
        }

        /// <summary>
        /// Brings Windows' Power saver plan back to its defaults (recreating it where it was
        /// removed), so it can be copied.
        /// </summary>
        internal static void RestorPowerPlan()
        {
            try
            {
                uint result = PowerRestoreIndividualDefaultPowerScheme(ref GUID_MAX_POWER_SAVINGS);
                DataCenter.Print("RestorPowerPlan : " + result);
            }
            catch (Exception ex)
            {
                DataCenter.Print("RestorPowerPlan : " + ex.Message);
            }
        }

        /// <summary>
        /// Creates the saving plan as a copy of Windows' Power saver plan.
        /// </summary>
        internal static void CopyPowerPlan()
        {
            try
            {
                IntPtr ptr = IntPtr.Zero;
                if (PowerDuplicateScheme(IntPtr.Zero, ref GUID_MAX_POWER_SAVINGS, ref ptr) != 0)
                {
                    DataCenter.Print("CopyPowerPlan : duplicate failed");
                    return;
                }
                Guid scheme = (Guid)Marshal.PtrToStructure(ptr, typeof(Guid));
                LocalFree(ptr);
                byte[] name = Encoding.Unicode.GetBytes(PowerSaverName + "\0");
                PowerWriteFriendlyName(IntPtr.Zero, ref scheme, IntPtr.Zero, IntPtr.Zero, name, (uint)name.Length);
                PowerSaverPlan = scheme;
            }
            catch (Exception ex)
            {
                DataCenter.Print("CopyPowerPlan : " + ex.Message);
            }
        }

        private static string ReadName(Guid scheme)
        {
            byte[] buffer = new byte[1024];
            uint size = (uint)buffer.Length;
            if (PowerReadFriendlyName(IntPtr.Zero, ref scheme, IntPtr.Zero, IntPtr.Zero, buffer, ref size) != 0)
            {
                return string.Empty;
            }
            return Encoding.Unicode.GetString(buffer, 0, (int)size).TrimEnd('\0');
        }

        private static void WriteValue(ref Guid SubGroup, ref Guid Setting, uint Value)
        {
            PowerWriteACValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref SubGroup, ref Setting, Value);
            PowerWriteDCValueIndex(IntPtr.Zero, ref PowerSaverPlan, ref SubGroup, ref Setting, Value);
        }
    }
}
