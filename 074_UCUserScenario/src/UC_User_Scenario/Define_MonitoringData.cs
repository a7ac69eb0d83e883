/*
 * Defines a record of system monitoring readings: usage percentages, temperatures, fan speeds,
 * clocks, component names and a per-disk list. A DataContract serializer, such as the imported
 * JSON one, writes and reads each member under its DataMember Name. The constructor calls Clear,
 * so an instance built in code starts with zeros, empty strings and an empty disk list rather than
 * nulls. Deserialization by DataContract serializers does not run constructors, so members missing
 * from the input stay null or zero.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using NB_Support;
using System.Windows.Media.Effects;

namespace UC_User_Scenario
{
    /// <summary>
    /// The contract name and each DataMember Name fix the serialized keys. Renaming a property
    /// leaves the wire format unchanged, but editing a Name breaks compatibility with existing
    /// data.
    /// </summary>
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
        /// <summary>
        /// The integer temperatures sit beside the string CpuTemperature and GpuTemperature
        /// members, and both forms are serialized independently.
        /// </summary>
        [DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { get; set; }
        [DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { get; set; }
        [DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { get; set; }
        [DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { get; set; }
        [DataMember(Name = "PowerPlanName")]
        public string PowerPlanName { get; set; }
        [DataMember(Name = "PowerConsumption")]
        public string PowerConsumption { get; set; }
        [DataMember(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { get; set; }
        [DataMember(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { get; set; }
        [DataMember(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }
        [DataMember(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }
        [DataMember(Name = "CpuClock")]
        public string CpuClock { get; set; }
        [DataMember(Name = "CpuVClock")]
        public string CpuVClock { get; set; }
        [DataMember(Name = "CPU_Name")]
        public string CPU_Name { get; set; }
        [DataMember(Name = "GPU_Name")]
        public string GPU_Name { get; set; }
        [DataMember(Name = "TotalMemoryInMB")]
        public int TotalMemoryInMB { get; set; }
        [DataMember(Name = "GpuClock")]
        public string GpuClock { get; set; }
        [DataMember(Name = "GpuVRAM")]
        public string GpuVRAM { get; set; }
        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }

        public Define_MonitoringData()
        {
            this.Clear();
        }

        /// <summary>
        /// Resets each value it names to zero or an empty string. GpuFanSpeed3, GpuFanSpeed4,
        /// GPU_Name, GpuClock, GpuVRAM and TotalMemoryInMB are not touched. On a new instance they
        /// keep the defaults null or 0, and on a reused instance they keep their previous values.
        /// </summary>
        public void Clear()
        {
            this.CpuUsage = 0;
            this.GpuUsage = 0;
            this.DiskLoading = 0;
            this.MemoryUsage = 0;
            this.BatteryLifePercent = 0;
            this.CpuTemperature_int = 0;
            this.GpuTemperature_int = 0;
            this.EthernetTraffic = 0;
            this.WifiTraffic = 0;
            this.PowerPlanName = "";
            this.PowerConsumption = "";
            this.CpuFanSpeed = "";
            this.GpuFanSpeed = "";
            this.CpuTemperature = "";
            this.GpuTemperature = "";
            this.CpuClock = "";
            this.CpuVClock = "";
            this.CPU_Name = "";
            // A new list is assigned rather than the old one being emptied, so any caller still
            // holding the previous list keeps its items.
            this.UserDiskInfoList = new List<Disk_Info>();
        }
    }
}
