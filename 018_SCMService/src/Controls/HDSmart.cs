using System;
using System.Collections.Generic;
using System.Management;

namespace SCM_Service.Controls
{
    /// <summary>
    /// One S.M.A.R.T. attribute: its standard name, the normalised current value against the
    /// maker's threshold, and the raw counter.
    /// </summary>
    public class Smart
    {
        public string Attribute { get; set; }
        public int Current { get; set; }
        public int Worst { get; set; }
        public int Threshold { get; set; }
        public long Data { get; set; }

        public bool IsOK
        {
            get { return Current >= Threshold; }
        }

        public bool HasData
        {
            get { return Current != 0 || Worst != 0 || Threshold != 0 || Data != 0; }
        }
    }

    /// <summary>
    /// A physical disk. Size and FreeSpace are in bytes; FreeSpace adds up the volumes on it.
    /// </summary>
    public class HDD
    {
        public string Name { get; set; } = "";
        public string Model { get; set; } = "";
        public string Type { get; set; } = "";
        public string PnPId { get; set; } = "";
        public string Serial { get; set; } = "";
        public ulong Size { get; set; }
        public ulong FreeSpace { get; set; }
        public Dictionary<int, Smart> Attributes { get; set; } = new Dictionary<int, Smart>();
    }

    /// <summary>
    /// Reads the disks (Win32_DiskDrive) and their S.M.A.R.T. data from the storage driver
    /// (MSStorageDriver_FailurePredictData/Thresholds in root\WMI), keyed by disk index.
    /// </summary>
    public static class HDSmart
    {
        private static readonly Dictionary<int, string> AttributeNames = new Dictionary<int, string>
        {
            { 0x01, "Read error rate" },
            { 0x05, "Reallocated sectors count" },
            { 0x09, "Power-on hours" },
            { 0x0C, "Power cycle count" },
            { 0xC1, "Load/Unload cycle count" },
            { 0xC2, "Temperature" },
            { 0xC5, "Current pending sector count" },
            { 0xC6, "Uncorrectable sector count" }
        };

        public static Dictionary<int, HDD> GetSMART()
        {
            Dictionary<int, HDD> disks = new Dictionary<int, HDD>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\cimv2", "SELECT * FROM Win32_DiskDrive"))
                {
                    foreach (ManagementObject drive in searcher.Get())
                    {
                        HDD hdd = new HDD();
                        hdd.Name = Convert.ToString(drive["Name"]);
                        hdd.Model = Convert.ToString(drive["Model"]);
                        hdd.Type = Convert.ToString(drive["InterfaceType"]);
                        hdd.PnPId = Convert.ToString(drive["PNPDeviceID"]);
                        hdd.Serial = Convert.ToString(drive["SerialNumber"]).Trim();
                        hdd.Size = Convert.ToUInt64(drive["Size"] ?? 0);
                        hdd.FreeSpace = GetFreeSpace(drive);
                        disks[Convert.ToInt32(drive["Index"])] = hdd;
                    }
                }
            }
            catch (Exception)
            {
                return disks;
            }

            try
            {
                Dictionary<string, byte[]> thresholds = ReadVendorSpecific("MSStorageDriver_FailurePredictThresholds");
                foreach (KeyValuePair<string, byte[]> data in ReadVendorSpecific("MSStorageDriver_FailurePredictData"))
                {
                    foreach (HDD hdd in disks.Values)
                    {
                        if (!string.IsNullOrEmpty(hdd.PnPId) && data.Key.StartsWith(hdd.PnPId, StringComparison.OrdinalIgnoreCase))
                        {
                            byte[] threshold;
                            thresholds.TryGetValue(data.Key, out threshold);
                            hdd.Attributes = ParseAttributes(data.Value, threshold);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return disks;
        }

        private static ulong GetFreeSpace(ManagementObject drive)
        {
            ulong free = 0;
            try
            {
                foreach (ManagementObject partition in drive.GetRelated("Win32_DiskPartition"))
                {
                    foreach (ManagementObject logical in partition.GetRelated("Win32_LogicalDisk"))
                        free += Convert.ToUInt64(logical["FreeSpace"] ?? 0);
                }
            }
            catch (Exception)
            {
            }
            return free;
        }

        private static Dictionary<string, byte[]> ReadVendorSpecific(string className)
        {
            Dictionary<string, byte[]> result = new Dictionary<string, byte[]>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT InstanceName, VendorSpecific FROM " + className))
            {
                foreach (ManagementObject mo in searcher.Get())
                    result[Convert.ToString(mo["InstanceName"])] = (byte[])mo["VendorSpecific"];
            }
            return result;
        }

        /// <summary>
        /// The data block holds 30 entries of 12 bytes from offset 2: id, flags (2), current,
        /// worst, raw value (6), reserved. The threshold block holds id and threshold at the same
        /// places.
        /// </summary>
        internal static Dictionary<int, Smart> ParseAttributes(byte[] data, byte[] thresholds)
        {
            Dictionary<int, Smart> attributes = new Dictionary<int, Smart>();
            for (int offset = 2; offset + 12 <= data.Length && offset < 2 + 30 * 12; offset += 12)
            {
                int id = data[offset];
                if (id == 0)
                    continue;

                Smart smart = new Smart();
                string name;
                smart.Attribute = AttributeNames.TryGetValue(id, out name) ? name : "Unknown";
                smart.Current = data[offset + 3];
                smart.Worst = data[offset + 4];
                smart.Data = BitConverter.ToUInt32(data, offset + 5) | ((long)data[offset + 9] << 32) | ((long)data[offset + 10] << 40);
                if (thresholds != null && offset + 1 < thresholds.Length && thresholds[offset] == id)
                    smart.Threshold = thresholds[offset + 1];
                attributes[id] = smart;
            }
            return attributes;
        }
    }
}
