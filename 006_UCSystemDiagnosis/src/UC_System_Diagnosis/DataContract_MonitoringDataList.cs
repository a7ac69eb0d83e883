/*
 * Defines the JSON data contracts for one monitoring snapshot and for a list of snapshots.
 * Define_MonitoringDataList wraps the list, and Define_MonitoringData holds the readings.
 * Utilization and integer temperature readings are kept as ints. Names, power, fan speed, clock
 * and text temperature readings are kept as strings, and per-disk details go in a list of
 * Disk_Info. Each DataMember name fixes the JSON key, so renaming a property does not change the
 * serialized form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using API_Monitor;
namespace UC_System_Diagnosis
{
    /// <summary>
    /// The parameterless constructor leaves List_Define_MonitoringData null until a caller or the
    /// deserializer assigns it.
    /// </summary>
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }

        public Define_MonitoringDataList() { }
    }

    [DataContract(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        [DataMember(Name = "CpuUsage")]
        public int CpuUsage { get; set; }
        [DataMember(Name = "GpuUsage")]
        public int GpuUsage { get; set; }

        [DataMember(Name = "DiskLoading")]
        public int DiskLoading { get; set; }
        [DataMember(Name = "MemoryUsage")]
        public int MemoryUsage { get; set; }
        [DataMember(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { get; set; }
        [DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { get; set; }
        [DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { get; set; }
        [DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { get; set; }
        [DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { get; set; }
        [DataMember(Name = "PowerPlanName")]
        public String PowerPlanName { get; set; }
        [DataMember(Name = "PowerConsumption")]
        public String PowerConsumption { get; set; }
        [DataMember(Name = "CpuFanSpeed")]
        public String CpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed")]
        public String GpuFanSpeed { get; set; }
        [DataMember(Name = "CpuTemperature")]
        public String CpuTemperature { get; set; }
        [DataMember(Name = "GpuTemperature")]
        public String GpuTemperature { get; set; }
        [DataMember(Name = "CpuClock")]
        public String CpuClock { get; set; }
        [DataMember(Name = "CpuVClock")]
        public String CpuVClock { get; set; }
        [DataMember(Name = "CPU_Name")]
        public String CPU_Name { get; set; }

        /// <summary>
        /// Clear gives this list a fresh empty instance, so a cleared snapshot never shares disk
        /// entries with an earlier one.
        /// </summary>
        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }
        /// <summary>
        /// Construction routes through Clear, so a new snapshot starts with zeros, empty strings
        /// and an empty disk list rather than nulls. DataContract deserialization does not run
        /// constructors, so members missing from the JSON stay null or 0.
        /// </summary>
        public Define_MonitoringData()
        {
            Clear();
        }
        /// <summary>
        /// Clear resets every member in place, so one instance can be reused for the next reading.
        /// </summary>
        public void Clear()
        {
            CpuUsage = 0;
            GpuUsage = 0;
            DiskLoading = 0;
            MemoryUsage = 0;
            BatteryLifePercent = 0;
            CpuTemperature_int = 0;
            GpuTemperature_int = 0;
            EthernetTraffic = 0;
            WifiTraffic = 0;
            PowerPlanName = "";
            PowerConsumption = "";
            CpuFanSpeed = "";
            GpuFanSpeed = "";
            CpuTemperature = "";
            GpuTemperature = "";
            CpuClock = "";
            CpuVClock = "";
            CPU_Name = "";
            UserDiskInfoList = new List<Disk_Info>();
        }
    }
}
