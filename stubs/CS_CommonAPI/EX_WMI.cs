// Stand-in for the host SDK's EX_WMI: WMI queries over System.Management (root\cimv2 and other
// namespaces), a process's owner and the raw SMBIOS table. WMI exists on Windows only: elsewhere
// the queries give empty results.
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class EX_WMI
    {
        /// <summary>Runs a WQL query in root\cimv2; one row per object, empty on failure.</summary>
        public static List<Struct_WMIData> QueryCIMV2(string Query)
        {
            return Query_Namespace(@"root\cimv2", Query);
        }

        /// <summary>Runs a WQL query in root\cimv2\SubNamespace (e.g. "power").</summary>
        public static List<Struct_WMIData> QueryCIMV2(string SubNamespace, string Query)
        {
            return Query_Namespace(@"root\cimv2\" + SubNamespace, Query);
        }

        /// <summary>Runs a WQL query in root\Namespace (e.g. @"Microsoft\Windows\Storage").</summary>
        public static List<Struct_WMIData> QueryExternal(string Namespace, string Query)
        {
            return Query_Namespace(@"root\" + Namespace, Query);
        }

        /// <summary>
        /// "Domain\User" of the first ClassName object matching Condition (e.g. "ProcessId=42"),
        /// through its GetOwner method; "" when there is none.
        /// </summary>
        public static string GetOwner(string ClassName, string Condition)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\cimv2", $"SELECT * FROM {ClassName} WHERE {Condition}"))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    foreach (ManagementObject item in results)
                    {
                        using (item)
                        {
                            var owner = new object[2];
                            if (Convert.ToInt32(item.InvokeMethod("GetOwner", owner)) == 0)
                                return $"{owner[1]}\\{owner[0]}";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"EX_WMI: GetOwner {ClassName} {Condition}: {ex.Message}");
            }
            return "";
        }

        /// <summary>The raw SMBIOS table (MSSmBios_RawSMBiosTables.SMBiosData); null on failure.</summary>
        public static byte[] QueryBIOSData()
        {
            byte[] data;
            byte major, minor;
            return ReadSMBios(out data, out major, out minor) ? data : null;
        }

        /// <summary>
        /// Fills RAWBIOSData with the SMBIOS version and a copy of the raw table in unmanaged
        /// memory (RAWData, DataLen bytes, which the process keeps); false on failure.
        /// </summary>
        public static bool QueryRAWBIOSData(ref Struct_RAWBIOSData RAWBIOSData)
        {
            byte[] data;
            byte major, minor;
            if (!ReadSMBios(out data, out major, out minor))
                return false;
            RAWBIOSData.MajorVer = major;
            RAWBIOSData.MinorVer = minor;
            RAWBIOSData.RAWData = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, RAWBIOSData.RAWData, data.Length);
            RAWBIOSData.DataLen = (uint)data.Length;
            return true;
        }

        private static bool ReadSMBios(out byte[] Data, out byte MajorVer, out byte MinorVer)
        {
            Data = null;
            MajorVer = 0;
            MinorVer = 0;
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSSmBios_RawSMBiosTables"))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    foreach (ManagementBaseObject item in results)
                    {
                        using (item)
                        {
                            Data = item["SMBiosData"] as byte[];
                            MajorVer = Convert.ToByte(item["SmbiosMajorVersion"]);
                            MinorVer = Convert.ToByte(item["SmbiosMinorVersion"]);
                        }
                        return Data != null && Data.Length > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("EX_WMI: SMBIOS: " + ex.Message);
            }
            return false;
        }

        private static List<Struct_WMIData> Query_Namespace(string Namespace, string Query)
        {
            var list = new List<Struct_WMIData>();
            try
            {
                using (var searcher = new ManagementObjectSearcher(Namespace, Query))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    foreach (ManagementBaseObject item in results)
                    {
                        using (item)
                        {
                            var row = new Struct_WMIData();
                            foreach (PropertyData property in item.Properties)
                                row.DictData[property.Name] = property.Value;
                            list.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"EX_WMI: {Namespace}: {Query}: {ex.Message}");
            }
            return list;
        }
    }
}
