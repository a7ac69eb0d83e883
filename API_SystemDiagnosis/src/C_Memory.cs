using System;
using System.Runtime.InteropServices;

// Also built in the Analysis back end (API_Analysis, which defines API_ANALYSIS), in its namespace.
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
            MEMORYSTATUSEX Status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
            try
            {
                GlobalMemoryStatusEx(ref Status);
            }
            catch (Exception)
            {
            }
            return Status;
        }
    }
}
