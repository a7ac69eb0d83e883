using System;
using System.Runtime.InteropServices;

// Also built in the Analysis back end (API_Analysis, which defines API_ANALYSIS), in its namespace,
// and in 006's page and 018's service, which read it from this namespace.
#if API_ANALYSIS
namespace API_Analysis
#else
namespace API_System_Diagnosis
#endif
{
    /// <summary>The machine's memory figures, from GlobalMemoryStatusEx; 0 where they cannot be read.</summary>
    internal static class C_Memory
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);

        internal static MEMORYSTATUSEX Status()
        {
            MEMORYSTATUSEX Status = new MEMORYSTATUSEX();
            try
            {
                Read(out Status);
            }
            catch (Exception)
            {
            }
            return Status;
        }

        /// <summary>The figures as Windows gives them; false where it refuses (its error in Marshal.GetLastWin32Error).</summary>
        internal static bool Read(out MEMORYSTATUSEX Status)
        {
            Status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
            return GlobalMemoryStatusEx(ref Status);
        }
    }
}
