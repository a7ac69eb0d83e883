// Stand-in for the interface of the cooler's scenario program (UC_Coreliquid_Scenario.exe) that
// 027_UCCoreliquid's weather page talks to: its value store (CoreliquidCAPI.WriteString/ReadString),
// its request call (ActiveCoreSoft), the report-type enum CAPI.ccReportSet and Ldc.Corelib.CR_IsRun.
// Called members only; compiled into that part in the namespaces its callers name. The scenario
// program is not reached: writes and requests go nowhere, and a read, which nothing answers, gives
// a no-answer mark of its own slot, which equals no other read (as NaN equals nothing), so the weather
// page's comparison of two reads takes its failure branch. CR_IsRun really checks the running processes.
using System.Diagnostics;
using System.IO;

namespace UC_Coreliquid
{
    internal static class CoreliquidCAPI
    {
        internal static void WriteString(int Slot, string Value)
        {
        }

        /// <summary>The scenario program's value in that slot; nothing answers, so a no-answer mark that equals no other read.</summary>
        internal static string ReadString(int Slot)
        {
            return "\0no answer " + Slot + " " + System.Guid.NewGuid().ToString("N");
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
