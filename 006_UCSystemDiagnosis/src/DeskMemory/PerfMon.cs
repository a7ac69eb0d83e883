using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DeskMemory
{
    /// <summary>
    /// The disk and memory load the page's bars show, in percent (0 to 100).
    /// </summary>
    public class PerfMon
    {
        private PerformanceCounter diskTime;

        /// <summary>The share of time the disks were busy (all physical disks).</summary>
        public int GetDiskIoLoading()
        {
            if (diskTime == null)
            {
                diskTime = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total");
            }
            return (int)Math.Min(100, Math.Max(0, diskTime.NextValue()));
        }

        /// <summary>The share of physical memory in use.</summary>
        public int GetMemoryUsage()
        {
            MEMORYSTATUSEX status = new MEMORYSTATUSEX();
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (!GlobalMemoryStatusEx(ref status))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
            return (int)status.dwMemoryLoad;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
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
    }
}
