using System;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CS_CommonAPI;
using UC_HW_Diagnosis;

namespace API_HW_Diagnosis
{
    /// <summary>
    /// The sleep test: the kind of sleep the system has (the power manager's capabilities), a
    /// sleep with a wake timer set, and its result from the System event log: a return from a low
    /// power state (Power-Troubleshooter 1) or from Modern Standby (Kernel-Power 507) after the
    /// start passes; none within the page's two minutes fails. The result is written as the
    /// page's "Suspend" result file.
    /// </summary>
    internal static class C_SleepTest
    {
        private const int SystemPowerCapabilities = 4;
        // SYSTEM_POWER_CAPABILITIES: 76 bytes; SystemS3 and AoAc are BOOLEANs at these offsets.
        private const int CapabilitiesSize = 76;
        private const int Offset_SystemS3 = 5;
        private const int Offset_AoAc = 20;
        private const int WakeAfterSeconds = 30;
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(120);

        [DllImport("powrprof.dll")]
        private static extern uint CallNtPowerInformation(int InformationLevel, IntPtr InputBuffer, int InputBufferLength, [Out] byte[] OutputBuffer, int OutputBufferLength);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateWaitableTimer(IntPtr lpTimerAttributes, bool bManualReset, string lpTimerName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetWaitableTimer(IntPtr hTimer, ref long pDueTime, int lPeriod, IntPtr pfnCompletionRoutine, IntPtr lpArgToCompletionRoutine, bool fResume);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        private static DateTime Started = DateTime.MinValue;
        private static string Result = "";

        /// <summary>"AoAc" (Modern Standby), "S3", or "" when the system has neither.</summary>
        internal static string SleepType()
        {
            try
            {
                byte[] capabilities = new byte[CapabilitiesSize];
                if (CallNtPowerInformation(SystemPowerCapabilities, IntPtr.Zero, 0, capabilities, capabilities.Length) == 0)
                {
                    if (capabilities[Offset_AoAc] != 0)
                        return "AoAc";
                    if (capabilities[Offset_SystemS3] != 0)
                        return "S3";
                }
            }
            catch (Exception e)
            {
                C_Log.Print("HW Diagnosis: power capabilities: " + e.Message);
            }
            return "";
        }

        /// <summary>Sleeps now, with a timer that wakes the system again.</summary>
        internal static void Start()
        {
            Started = DateTime.Now;
            Result = "";
            Task.Run(() =>
            {
                IntPtr timer = IntPtr.Zero;
                try
                {
                    timer = CreateWaitableTimer(IntPtr.Zero, true, null);
                    long due = -WakeAfterSeconds * 10000000L;
                    SetWaitableTimer(timer, ref due, 0, IntPtr.Zero, IntPtr.Zero, true);
                    if (!SetSuspendState(false, false, false))
                        C_Log.Print("HW Diagnosis: sleep refused: " + Marshal.GetLastWin32Error());
                }
                catch (Exception e)
                {
                    C_Log.Print("HW Diagnosis: sleep: " + e.Message);
                }
                finally
                {
                    if (timer != IntPtr.Zero)
                        CloseHandle(timer);
                }
            });
        }

        /// <summary>"Pass" or "Failed" once known (the result file then written), else "".</summary>
        internal static string ReadResult()
        {
            if (Started == DateTime.MinValue || Result != "")
                return Result;
            if (Resumed(Started))
                Result = "Pass";
            else if (DateTime.Now - Started > Limit)
                Result = "Failed";
            else
                return "";
            new Create_file().File_Create("Suspend", Result, "", Started, DateTime.Now);
            return Result;
        }

        private static bool Resumed(DateTime Since)
        {
            string query = "*[System[((Provider[@Name='Microsoft-Windows-Power-Troubleshooter'] and EventID=1) or " +
                "(Provider[@Name='Microsoft-Windows-Kernel-Power'] and EventID=507)) and TimeCreated[@SystemTime>='" +
                Since.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "']]]";
            try
            {
                using (var reader = new EventLogReader(new EventLogQuery("System", PathType.LogName, query)))
                using (EventRecord record = reader.ReadEvent())
                {
                    return record != null;
                }
            }
            catch (Exception e)
            {
                C_Log.Print("HW Diagnosis: event log: " + e.Message);
                return false;
            }
        }
    }
}
