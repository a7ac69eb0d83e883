using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The machine's physical disks, from Windows storage management (WMI root\Microsoft\Windows\Storage:
    /// MSFT_PhysicalDisk, its MSFT_StorageReliabilityCounter and MSFT_Partition) and the volumes'
    /// sizes (Win32_LogicalDisk). Each disk's values go to the page with a four-character kind
    /// prefix, "SSD_", "HDD_" or, for a RAID volume, "RAD_" (the page takes a kind beginning with
    /// "R" for RAID and reads its size from the storage report).
    /// </summary>
    internal class C_Disk
    {
        internal string Kind = "SSD";
        internal int Number;
        internal string Model = "";
        internal string SerialNumber = "";
        internal string FirmwareRev = "";
        /// <summary>MSFT_PhysicalDisk.BusType: 17 NVMe, 11 SATA, 8 RAID.</summary>
        internal int BusType;
        internal long AllocatedSize;
        internal string Temperature = "";
        /// <summary>Remaining life in percent (100 less the wear); 100 when the disk reports none.</summary>
        internal int LifeCycle = 100;
        internal string PowerOnHours = "";
        /// <summary>The disk's size and its volumes' free space, in MB.</summary>
        internal double TotalMB;
        internal double FreeMB;
        internal List<string> Letters = new List<string>();

        internal string Prefix
        {
            get { return Kind + "_"; }
        }

        internal double UsedMB
        {
            get { return Math.Max(0, TotalMB - FreeMB); }
        }

        internal static List<C_Disk> Scan()
        {
            List<C_Disk> Disks = new List<C_Disk>();
            ManagementScope Storage = new ManagementScope(@"root\Microsoft\Windows\Storage");
            Dictionary<string, double[]> Volumes = Query(new ManagementScope(@"root\cimv2"), "SELECT DeviceID, Size, FreeSpace FROM Win32_LogicalDisk WHERE DriveType = 3")
                .ToDictionary(x => (string)x["DeviceID"], x => new[] { Convert.ToDouble(x["Size"]), Convert.ToDouble(x["FreeSpace"]) });
            foreach (ManagementObject Item in Query(Storage, "SELECT * FROM MSFT_PhysicalDisk"))
            {
                C_Disk Disk = new C_Disk
                {
                    Number = int.Parse(Convert.ToString(Item["DeviceId"]), CultureInfo.InvariantCulture),
                    Model = Convert.ToString(Item["FriendlyName"]).Trim(),
                    SerialNumber = Convert.ToString(Item["SerialNumber"]).Trim(),
                    FirmwareRev = Convert.ToString(Item["FirmwareVersion"]).Trim(),
                    BusType = Convert.ToInt32(Item["BusType"]),
                    AllocatedSize = Convert.ToInt64(Item["AllocatedSize"]),
                    Kind = Convert.ToInt32(Item["MediaType"]) == 3 ? "HDD" : "SSD",
                    TotalMB = Math.Round(Convert.ToDouble(Item["Size"]) / 1048576)
                };
                if (Disk.BusType == 8)
                {
                    Disk.Kind = "RAD";
                }
                try
                {
                    foreach (ManagementBaseObject Counter in Item.GetRelated("MSFT_StorageReliabilityCounter"))
                    {
                        Disk.Temperature = Convert.ToString(Counter["Temperature"]);
                        Disk.PowerOnHours = Convert.ToString(Counter["PowerOnHours"]);
                        if (Counter["Wear"] != null)
                        {
                            Disk.LifeCycle = 100 - Convert.ToInt32(Counter["Wear"]);
                        }
                    }
                }
                catch (Exception)
                {
                    // Reading the counters needs administrator rights; the disk is listed without them.
                }
                foreach (ManagementBaseObject Partition in Query(Storage, "SELECT DriveLetter FROM MSFT_Partition WHERE DiskNumber = " + Disk.Number))
                {
                    char Letter = Convert.ToChar(Partition["DriveLetter"]);
                    double[] Volume;
                    if (Letter != '\0' && Volumes.TryGetValue(Letter + ":", out Volume))
                    {
                        Disk.Letters.Add(Letter + ":");
                        Disk.FreeMB += Math.Round(Volume[1] / 1048576);
                    }
                }
                Disks.Add(Disk);
            }
            Disks.Sort((x, y) => x.Number.CompareTo(y.Number));
            return Disks;
        }

        private static List<ManagementObject> Query(ManagementScope Scope, string Query)
        {
            using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher(Scope, new ObjectQuery(Query)))
            {
                return Searcher.Get().Cast<ManagementObject>().ToList();
            }
        }

        /// <summary>
        /// "&lt;prefix&gt;&lt;value&gt;," for each disk, the form of the page's per-disk lists; the
        /// separators are blanked in the values.
        /// </summary>
        internal static string List(IEnumerable<C_Disk> Disks, Func<C_Disk, object> Value)
        {
            return string.Concat(Disks.Select(x => x.Prefix + Convert.ToString(Value(x), CultureInfo.InvariantCulture).Replace(",", " ").Replace(";", " ") + ","));
        }
    }
}
