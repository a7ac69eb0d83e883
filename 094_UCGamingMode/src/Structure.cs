/*
 * Declares data contracts for monitoring data: a list wrapper, a per-sample set of system readings
 * with its list of disk entries, and a small support summary. The serialized names come from the
 * DataContract and DataMember Name values, not the C# names. Renaming a property therefore keeps
 * the format, but changing a Name breaks data written under the old one.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;   //Used by DataContract

namespace UC_Gaming_Mode
{
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        #region Properties (1)

        /// <summary>
        /// Serialized under the singular name Define_MonitoringData although it holds a list. The
        /// property starts out null.
        /// </summary>
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }

        #endregion Properties
    }

    [DataContract(Name = "SupportDetailData")]
    public class SupportDetailData
    {
        #region Properties (3)

        /// <summary>
        /// The support flags and fan count are declared as int, so they serialize as numbers rather
        /// than true or false.
        /// </summary>
        [DataMember(Name = "IsSupportGPU")]
        public int IsSupportGPU { get; set; }


        [DataMember(Name = "IsSupportCPU")]
        public int IsSupportCPU { get; set; }


        [DataMember(Name = "FanCount")]
        public int FanCount { get; set; }
        #endregion Properties
    }

    [DataContract(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        /// <summary>
        /// Running Clear means a new instance has zeros, empty strings and an empty disk list
        /// instead of nulls. DataContractSerializer does not call constructors when it
        /// deserializes, so instances it creates skip this.
        /// </summary>
        public Define_MonitoringData()
        {
            Clear();
        }

        /// <summary>
        /// Clear resets only the members listed below. GpuFanSpeed3, GpuFanSpeed4, GPU_Name,
        /// TotalMemoryInMB, GpuClock and GpuVRAM keep their values, so on a fresh instance they are
        /// null or 0.
        /// </summary>
        public void Clear()
        {
            CpuUsage = 0;
            GpuUsage = 0;
            DiskLoading = 0;
            MemoryUsage = 0;
            BatteryLifePercent = 0;
            // This integer temperature sits alongside the string CpuTemperature, and Clear resets
            // both.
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
            // A new list is assigned rather than the old one emptied, so code still holding the
            // previous list keeps its entries.
            UserDiskInfoList = new List<Disk_Info>();
        }

        #region Properties (25)

        [DataMember(Name = "CpuUsage")]
        public Int32 CpuUsage { get; set; }

        [DataMember(Name = "GpuUsage")]
        public Int32 GpuUsage { get; set; }

        [DataMember(Name = "DiskLoading")]
        public Int32 DiskLoading { get; set; }

        [DataMember(Name = "MemoryUsage")]
        public Int32 MemoryUsage { get; set; }

        [DataMember(Name = "BatteryLifePercent")]
        public Int32 BatteryLifePercent { get; set; }

        [DataMember(Name = "CpuTemperature_int")]
        public Int32 CpuTemperature_int { get; set; }

        [DataMember(Name = "GpuTemperature_int")]
        public Int32 GpuTemperature_int { get; set; }

        [DataMember(Name = "EthernetTraffic")]
        public Int32 EthernetTraffic { get; set; }

        [DataMember(Name = "WifiTraffic")]
        public Int32 WifiTraffic { get; set; }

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
        public Int32 TotalMemoryInMB { get; set; }

        [DataMember(Name = "GpuClock")]
        public string GpuClock { get; set; }

        [DataMember(Name = "GpuVRAM")]
        public string GpuVRAM { get; set; }

        /// <summary>
        /// Per-disk details, one Disk_Info per entry. The list is replaced, not shared, whenever
        /// Clear runs.
        /// </summary>
        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Users Disk information
    /// </summary>
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {

        /// <summary>
        /// Starts true, so a disk counts as an SSD unless IsSSD is set to false. Field initializers
        /// also do not run under DataContractSerializer deserialization, so there a payload without
        /// IsSSD yields false.
        /// </summary>
        bool isSSD = true;

        bool warn;
        string disk_Name;
        double available;
        double diskSize;

        #region Properties (5)

        /// <summary>
        /// Each property is a plain wrapper over its backing field, with no checks or conversion.
        /// </summary>
        [DataMember(Name = "Warn")]
        public bool Warn
        {
            get { return warn; }
            set { warn = value; }
        }

        [DataMember(Name = "Disk_Name")]
        public string Disk_Name
        {
            get { return disk_Name; }
            set { disk_Name = value; }
        }

        [DataMember(Name = "Available")]
        public double Available
        {
            get { return available; }
            set { available = value; }
        }

        [DataMember(Name = "DiskSize")]
        public double DiskSize
        {
            get { return diskSize; }
            set { diskSize = value; }
        }

        [DataMember(Name = "IsSSD")]
        public bool IsSSD
        {
            get { return isSSD; }
            set { isSSD = value; }
        }
        #endregion Properties


    }
}
