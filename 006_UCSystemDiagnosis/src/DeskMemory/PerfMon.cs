using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using API_System_Diagnosis;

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
            C_Memory.MEMORYSTATUSEX status;
            if (!C_Memory.Read(out status))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
            return (int)status.dwMemoryLoad;
        }
    }
}
