using System;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CS_CommonAPI;
using UC_HW_Diagnosis;

namespace API_HW_Diagnosis
{
    /// <summary>
    /// The sleep test: the kind of sleep the system has (its power capabilities), a
    /// sleep with a wake timer set, and its result from the System event log: a return from a low
    /// power state (Power-Troubleshooter 1) or from Modern Standby (Kernel-Power 507) after the
    /// start passes; none within the page's two minutes fails. The result is written as the
    /// page's "Suspend" result file.
    /// </summary>
    internal static class C_SleepTest
    {
        private const int WakeAfterSeconds = 30;
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(120);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateWaitableTimer(IntPtr lpTimerAttributes, bool bManualReset, string lpTimerName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetWaitableTimer(IntPtr hTimer, ref long pDueTime, int lPeriod, IntPtr pfnCompletionRoutine, IntPtr lpArgToCompletionRoutine, bool fResume);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, uint DesiredAccess, out IntPtr TokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, out long lpLuid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, int BufferLength, IntPtr PreviousState, IntPtr ReturnLength);

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            public long Luid;
            public int Attributes;
        }

        private const uint TOKEN_ADJUST_PRIVILEGES = 0x20;
        private const uint TOKEN_QUERY = 0x8;
        private const int SE_PRIVILEGE_ENABLED = 2;

        private static DateTime Started = DateTime.MinValue;
        private static string Result = "";

        /// <summary>"AoAc" (Modern Standby), "S3", or "" when the system has neither.</summary>
        internal static string SleepType()
        {
            EX_Power.SYSTEM_POWER_CAPABILITIES capabilities;
            if (!EX_Power.GetPwrCapabilities(out capabilities))
                return "";
            return capabilities.AoAc ? "AoAc" : capabilities.SystemS3 ? "S3" : "";
        }

        /// <summary>The server runs as a service: its right to shut down (and sleep) is there but off.</summary>
        private static void EnableShutdownPrivilege()
        {
            IntPtr token;
            if (!OpenProcessToken(System.Diagnostics.Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out token))
                return;
            var privileges = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = SE_PRIVILEGE_ENABLED };
            if (LookupPrivilegeValue(null, "SeShutdownPrivilege", out privileges.Luid))
                AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero);
            CloseHandle(token);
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
                    EnableShutdownPrivilege();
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
