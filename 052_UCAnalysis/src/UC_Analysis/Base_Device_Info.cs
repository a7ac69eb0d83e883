/*
 * Reads hardware details through WMI queries and keeps them in fields that other code reads after
 * the calls. Get_Device_Info fills the CPU, RAM and NVIDIA GPU strings once per instance, guarded
 * by the worked flag. Get_Disk_Name queries the storage namespace, rebuilds Disk_Name and writes
 * it one name per line to wmi_disk.txt under DataCenter.perf_file_path. Read_Disk later rebuilds
 * Disk_Name from that file without querying WMI, so it only finds data after Get_Disk_Name has
 * written the file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

namespace UC_Analysis
{
    class Base_Device_Info
    {
        /// <summary>
        /// Holds the query text for whichever section of Get_Device_Info ran last.
        /// </summary>
        string strQry = "";
        /// <summary>
        /// Set once Get_Device_Info has finished, so later calls return without querying again,
        /// even if a section failed and left its field empty.
        /// </summary>
        internal bool worked = false;
        internal string CPU_Name = "", RAM_Name = "";
        internal List<string> Disk_Name = new List<string>();
        internal string dGPU_Name = "";

        /// <summary>
        /// Each query sits in its own try, so a failing one leaves its field at its previous value
        /// (initially "") and the next query still runs.
        /// </summary>
        internal void Get_Device_Info()
        {
            if (worked == false)
            {
                // CPU Name
                try
                {
                    strQry = "SELECT Name FROM Win32_Processor";
                    ManagementObjectSearcher MOS = new ManagementObjectSearcher(strQry);
                    // With several processors, each row overwrites CPU_Name, so the last one
                    // returned is kept.
                    foreach (ManagementObject MO in MOS.Get())
                    {
                        CPU_Name = MO["Name"].ToString();
                    }
                }
                catch { }

                // RAM Capacity
                try
                {
                    double tmpCapacity = 0;
                    strQry = "select Capacity from Win32_PhysicalMemory";
                    ManagementObjectSearcher MOS = new ManagementObjectSearcher(strQry);
                    foreach (ManagementObject MO in MOS.Get())
                    {
                        // Each module is converted to GiB and rounded before it is added, e.g. two
                        // modules of 8589934592 bytes give 8 + 8 = 16 and RAM_Name "16GB
                        // (SODIMM)".
                        tmpCapacity += Math.Round(Convert.ToDouble(MO["Capacity"]) / 1024 / 1024 / 1024, 0);
                    }
                    RAM_Name = tmpCapacity.ToString() + "GB (SODIMM)";
                }
                catch { }

                // DGPU
                try
                {
                    strQry = "select Name from Win32_VideoController";
                    ManagementObjectSearcher MOS = new ManagementObjectSearcher(strQry);
                    foreach (ManagementObject MO in MOS.Get())
                    {
                        // Case-sensitive match; the first controller name containing "NVIDIA" is
                        // taken and the loop stops, otherwise dGPU_Name stays "".
                        if (MO["Name"].ToString().Contains("NVIDIA"))
                        {
                            dGPU_Name = MO["Name"].ToString();
                            break;
                        }
                    }
                }
                catch { }

                worked = true;
            }
        }

        /// <summary>
        /// Runs on every call with no worked guard, replacing Disk_Name with a new list each time.
        /// </summary>
        internal void Get_Disk_Name()
        {
            try
            {
                Disk_Name = new List<string>();
                ManagementScope scope = new ManagementScope(@"\\.\Root\Microsoft\Windows\Storage");
                ObjectQuery query = new ObjectQuery("select FriendlyName, MediaType from MSFT_PhysicalDisk");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    // Disks whose MediaType reads "0" are left out of the list.
                    if (wmi_HD["MediaType"].ToString() != "0")
                    {
                        Disk_Name.Add(wmi_HD["FriendlyName"].ToString());
                    }
                }
            }
            catch
            {
                // The fixed name is added after any names collected before the exception, so the
                // list can hold both.
                Disk_Name.Add("Intel Raid 0 Volume");
            }

            string save_Disk = "";
            // Each name ends with "\n", e.g. two disks "A" and "B" give "A\nB\n".
            foreach (string disk in Disk_Name) save_Disk += disk + "\n";

            try
            {
                // An empty list leaves any earlier wmi_disk.txt in place.
                if (save_Disk != "")
                {
                    using (FileStream diskstream = File.Create(DataCenter.perf_file_path + "wmi_disk.txt"))
                    {
                        // GetBytes emits no preamble, so the file is written without a byte-order
                        // mark even though the encoding is built with it enabled.
                        byte[] diskinfo = new UTF8Encoding(true).GetBytes(save_Disk);
                        diskstream.Write(diskinfo, 0, diskinfo.Length);
                    }
                    DataCenter.SetAccessRights(DataCenter.perf_file_path + "wmi_disk.txt");
                }
            }
            catch { }
        }

        internal void Read_Disk()
        {
            try
            {
                // Resetting first means a missing or unreadable file leaves Disk_Name empty rather
                // than keeping old names.
                Disk_Name = new List<string>();
                string[] read_disk = File.ReadAllLines(DataCenter.perf_file_path + "wmi_disk.txt");
                foreach (string line in read_disk)
                {
                    // Blank lines are skipped so only real disk names are added.
                    if (line != "") Disk_Name.Add(line);
                }
            }
            catch { }
        }
    }
}
