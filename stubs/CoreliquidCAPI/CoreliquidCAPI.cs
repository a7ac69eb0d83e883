// Stand-in for the interface of the cooler's scenario program (UC_Coreliquid_Scenario.exe) that
// 027_UCCoreliquid's weather page talks to: its value slots (CoreliquidCAPI.WriteString/ReadString),
// its request call (ActiveCoreSoft), the report-type enum CAPI.ccReportSet, the switch flag
// App.bSwitchAP, and Ldc.Corelib.CR_IsRun. Called members only; compiled into that part in the
// namespaces its callers name. No scenario program is reached: slots keep what was written here
// (empty otherwise), requests go nowhere, and the flag stays false. CR_IsRun really checks the
// running processes.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UC_Coreliquid
{
    internal static class CoreliquidCAPI
    {
        private static readonly Dictionary<int, string> Slots = new Dictionary<int, string>();

        internal static void WriteString(int Slot, string Value)
        {
            lock (Slots)
            {
                Slots[Slot] = Value;
            }
        }

        internal static string ReadString(int Slot)
        {
            lock (Slots)
            {
                string value;
                return Slots.TryGetValue(Slot, out value) ? value : string.Empty;
            }
        }

        internal static void ActiveCoreSoft(string Command)
        {
        }
    }

    internal static class CAPI
    {
        internal enum ccReportSet
        {
            E0_AP_CORE = 0xE0,
        }
    }

    internal static class App
    {
        internal static bool bSwitchAP = false;
    }
}

namespace Ldc
{
    internal static class Corelib
    {
        /// <summary>Whether a process of that program file (e.g. "X.exe") is running.</summary>
        internal static bool CR_IsRun(string ProcessFile)
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ProcessFile)).Length > 0;
        }
    }
}
