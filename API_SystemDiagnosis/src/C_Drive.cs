using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;

// Also built in the notebook back end (API_NB_System Diagnosis), whose C_SSD scans through it.
namespace API_System_Diagnosis
{
    /// <summary>
    /// One physical drive, from Windows storage management (WMI root\Microsoft\Windows\Storage:
    /// MSFT_PhysicalDisk, its MSFT_StorageReliabilityCounter and MSFT_Partition) and its volumes'
    /// free space (Win32_LogicalDisk). Each back end's drive class keeps its own lists for the page.
    /// </summary>
    internal class C_Drive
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
        /// <summary>Remaining life in percent (100 less the wear); 100 when the drive reports none.</summary>
        internal int LifeCycle = 100;
        internal string PowerOnHours = "";
        /// <summary>The drive's size and its volumes' free space, in MB.</summary>
        internal double TotalMB;
        internal double FreeMB;
        internal List<string> Letters = new List<string>();

        /// <summary>A volume's free space, in MB, as it is added to FreeMB.</summary>
        protected virtual double VolumeMB(double Bytes)
        {
            return Bytes / 1048576;
        }

        internal static List<T> Scan<T>() where T : C_Drive, new()
        {
            List<T> Drives = new List<T>();
            ManagementScope Storage = new ManagementScope(@"root\Microsoft\Windows\Storage");
            Dictionary<string, double> Free = Query(new ManagementScope(@"root\cimv2"), "SELECT DeviceID, FreeSpace FROM Win32_LogicalDisk WHERE DriveType = 3")
                .ToDictionary(x => (string)x["DeviceID"], x => Convert.ToDouble(x["FreeSpace"]));
            foreach (ManagementObject Item in Query(Storage, "SELECT * FROM MSFT_PhysicalDisk"))
            {
                T Drive = new T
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
                try
                {
                    foreach (ManagementBaseObject Counter in Item.GetRelated("MSFT_StorageReliabilityCounter"))
                    {
                        Drive.Temperature = Convert.ToString(Counter["Temperature"]);
                        Drive.PowerOnHours = Convert.ToString(Counter["PowerOnHours"]);
                        if (Counter["Wear"] != null)
                        {
                            Drive.LifeCycle = 100 - Convert.ToInt32(Counter["Wear"]);
                        }
                    }
                }
                catch (Exception)
                {
                    // Reading the counters needs administrator rights; the drive is listed without them.
                }
                foreach (ManagementBaseObject Partition in Query(Storage, "SELECT DriveLetter FROM MSFT_Partition WHERE DiskNumber = " + Drive.Number))
                {
                    char Letter = Convert.ToChar(Partition["DriveLetter"]);
                    double Space;
                    if (Letter != '\0' && Free.TryGetValue(Letter + ":", out Space))
                    {
                        Drive.Letters.Add(Letter + ":");
                        Drive.FreeMB += Drive.VolumeMB(Space);
                    }
                }
                Drives.Add(Drive);
            }
            Drives.Sort((x, y) => x.Number.CompareTo(y.Number));
            return Drives;
        }

        private static List<ManagementObject> Query(ManagementScope Scope, string Query)
        {
            using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher(Scope, new ObjectQuery(Query)))
            {
                return Searcher.Get().Cast<ManagementObject>().ToList();
            }
        }
    }
}
