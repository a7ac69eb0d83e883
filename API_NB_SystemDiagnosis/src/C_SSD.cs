using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;

namespace API_System_Diagnosis
{
    /// <summary>
    /// One physical drive, from Windows storage management (WMI root\Microsoft\Windows\Storage:
    /// MSFT_PhysicalDisk, its MSFT_StorageReliabilityCounter, MSFT_Partition) and its volumes'
    /// free space (Win32_LogicalDisk). The page's per-drive lists carry a "&lt;kind&gt;_" prefix, SSD or HDD.
    /// </summary>
    internal class C_SSD
    {
        internal string Kind = "SSD";
        internal int Number;
        internal string Model = "";
        /// <summary>MSFT_PhysicalDisk.BusType; 17 is NVMe.</summary>
        internal int BusType;
        internal string Temperature = "";
        /// <summary>Remaining life in percent (100 less the wear); 100 when the drive reports none.</summary>
        internal int LifeCycle = 100;
        internal double TotalMB;
        internal double FreeMB;
        internal List<string> Letters = new List<string>();

        internal static List<C_SSD> Scan()
        {
            ManagementScope Storage = new ManagementScope(@"root\Microsoft\Windows\Storage");
            Dictionary<string, double> Free = Query(new ManagementScope(@"root\cimv2"), "SELECT DeviceID, FreeSpace FROM Win32_LogicalDisk WHERE DriveType = 3")
                .ToDictionary(x => (string)x["DeviceID"], x => Convert.ToDouble(x["FreeSpace"]) / 1048576);
            List<C_SSD> Drives = new List<C_SSD>();
            foreach (ManagementObject Item in Query(Storage, "SELECT * FROM MSFT_PhysicalDisk"))
            {
                C_SSD Drive = new C_SSD
                {
                    Number = int.Parse(Convert.ToString(Item["DeviceId"]), CultureInfo.InvariantCulture),
                    Model = Convert.ToString(Item["FriendlyName"]).Trim(),
                    BusType = Convert.ToInt32(Item["BusType"]),
                    Kind = Convert.ToInt32(Item["MediaType"]) == 3 ? "HDD" : "SSD",
                    TotalMB = Math.Round(Convert.ToDouble(Item["Size"]) / 1048576)
                };
                try
                {
                    foreach (ManagementBaseObject Counter in Item.GetRelated("MSFT_StorageReliabilityCounter"))
                    {
                        Drive.Temperature = Convert.ToString(Counter["Temperature"]);
                        if (Counter["Wear"] != null)
                        {
                            Drive.LifeCycle = 100 - Convert.ToInt32(Counter["Wear"]);
                        }
                    }
                }
                catch (Exception)
                {
                    // The counters need administrator rights; the drive is listed without them.
                }
                foreach (ManagementBaseObject Partition in Query(Storage, "SELECT DriveLetter FROM MSFT_Partition WHERE DiskNumber = " + Drive.Number))
                {
                    string Letter = Convert.ToChar(Partition["DriveLetter"]) + ":";
                    double Space;
                    if (Free.TryGetValue(Letter, out Space))
                    {
                        Drive.Letters.Add(Letter);
                        Drive.FreeMB += Space;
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

        /// <summary>"&lt;kind&gt;_&lt;value&gt;" for each drive, joined by ','; the separator is blanked in the values.</summary>
        internal static string List(IEnumerable<C_SSD> Drives, Func<C_SSD, object> Value)
        {
            return string.Join(",", Drives.Select(x => x.Kind + "_" + Convert.ToString(Value(x), CultureInfo.InvariantCulture).Replace(",", " ")));
        }
    }
}
