/*
 * Defines serializable data-contract types for monitoring readings: a list wrapper around
 * Define_MonitoringData, per-GPU limits nested in Define_GPU_Data, support flags, and two smaller
 * fan and temperature records. Define_MonitoringData holds a list of Disk_Info entries for
 * per-drive space. Each class with a Clear method calls it from its constructor, so new instances
 * start with zeros and empty strings for the fields Clear sets. Serialized member names come from
 * the attributes and can differ from the C# property names.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Monitor
{
    /// <summary>
    /// Serialized under the contract name shown, and the single member appears as
    /// Define_MonitoringData rather than as the property name, so readers of the output must go by
    /// the attribute names.
    /// </summary>
    [DataContractAttribute(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        [DataMemberAttribute(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
    }

    /// <summary>
    /// Wraps a list of per-GPU entries; each SupportGPUList holds a name plus current, maximum and
    /// minimum core and VRAM values as plain ints, with no check that a value lies between its
    /// bounds.
    /// </summary>
    [DataContractAttribute(Name = "Define_GPU_Data")]
    public class Define_GPU_Data
    {
        [DataContractAttribute(Name = "SupportGPUList")]
        public class SupportGPUList
        {
            [DataMemberAttribute(Name = "Name")]
            public string Name { get; set; }
            [DataMemberAttribute(Name = "GPU_Core")]
            public int GPU_Core { get; set; }
            [DataMemberAttribute(Name = "GPU_Core_Max")]
            public int GPU_Core_Max { get; set; }
            [DataMemberAttribute(Name = "GPU_Core_Min")]
            public int GPU_Core_Min { get; set; }
            [DataMemberAttribute(Name = "GPU_VRAM")]
            public int GPU_VRAM { get; set; }
            [DataMemberAttribute(Name = "GPU_VRAM_Max")]
            public int GPU_VRAM_Max { get; set; }
            [DataMemberAttribute(Name = "GPU_VRAM_Min")]
            public int GPU_VRAM_Min { get; set; }
        }
        [DataMemberAttribute(Name = "GPU")]
        public List<SupportGPUList> List_GPU_Data { get; set; }
    }

    /// <summary>
    /// The three values are plain ints with no range checks; nothing in this file sets them, so a
    /// new instance has all three at 0.
    /// </summary>
    [DataContractAttribute(Name = "SupportDetailData")]
    public class SupportDetailData
    {

        [DataMemberAttribute(Name = "IsSupportGPU")]
        public int IsSupportGPU { get; set; }
        [DataMemberAttribute(Name = "IsSupportCPU")]
        public int IsSupportCPU { get; set; }
        [DataMemberAttribute(Name = "FanCount")]
        public int FanCount { get; set; }
    }

    [DataContractAttribute(Name = "Ex_MonitoringData")]
    public class Ex_MonitoringData
    {
        [DataMemberAttribute(Name = "KB_Led")]
        public int KB_Led { set; get; }

        [DataMemberAttribute(Name = "FanCount")]
        public int FanCount { set; get; }
        /// <summary>
        /// constructor
        /// </summary>
        public Ex_MonitoringData()
        {
            // DataContractSerializer does not run constructors when it deserializes, so these
            // defaults apply only to instances made with new; members missing from the input stay
            // 0.
            Clear();
        }

        /// <summary>
        /// clear mointoring data
        /// </summary>
        public void Clear()
        {
            KB_Led = 0;
            FanCount = 2;
            // FanCount keeps the default of 2 unless the registry lookup returns something other
            // than -1; a stored 4 gives 4, while -1 keeps 2. The lookup runs twice, so if the
            // value changes between the two reads, the second read is the one kept.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan") != -1)
                FanCount = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan");
        }

    }

    [DataContractAttribute(Name = "DefineEx_MonitoringData")]
    public class DefineEx_MonitoringData
    {
        [DataMemberAttribute(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { get; set; }
        [DataMemberAttribute(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }
        [DataMemberAttribute(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public DefineEx_MonitoringData()
        {
            // A fresh object's six strings are empty rather than null.
            Clear();
        }

        /// <summary>
        /// clear mointoring data
        /// </summary>
        public void Clear()
        {
            CpuFanSpeed = "";
            GpuFanSpeed = "";
            GpuFanSpeed3 = "";
            GpuFanSpeed4 = "";
            CpuTemperature = "";
            GpuTemperature = "";
        }

    }

    /// <summary>
    /// One monitoring snapshot: loads, traffic and the integer temperatures are ints, while fan
    /// speeds, clocks, names and the text temperatures are strings whose format is set by whatever
    /// fills them.
    /// </summary>
    [DataContractAttribute(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        [DataMemberAttribute(Name = "CpuUsage")]
        public int CpuUsage { set; get; }
        [DataMemberAttribute(Name = "GpuUsage")]
        public int GpuUsage { set; get; }
        [DataMemberAttribute(Name = "NpuUsage")]
        public int NpuUsage { set; get; }
        [DataMemberAttribute(Name = "DiskLoading")]
        public int DiskLoading { set; get; }
        [DataMemberAttribute(Name = "MemoryUsage")]
        public int MemoryUsage { set; get; }
        [DataMemberAttribute(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { set; get; }
        [DataMemberAttribute(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { set; get; }
        [DataMemberAttribute(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { set; get; }
        [DataMemberAttribute(Name = "EthernetTraffic")]
        public int EthernetTraffic { set; get; }
        [DataMemberAttribute(Name = "WifiTraffic")]
        public int WifiTraffic { set; get; }
        [DataMemberAttribute(Name = "PowerPlanName")]
        public string PowerPlanName { set; get; }
        [DataMemberAttribute(Name = "PowerConsumption")]
        public string PowerConsumption { set; get; }
        [DataMemberAttribute(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { get; set; }
        [DataMemberAttribute(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { get; set; }
        [DataMemberAttribute(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }
        [DataMemberAttribute(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }
        [DataMemberAttribute(Name = "CpuClock")]
        public string CpuClock { get; set; }
        [DataMemberAttribute(Name = "CpuVClock")]
        public string CpuVClock { get; set; }
        [DataMemberAttribute(Name = "GpuClock")]
        public string GpuClock { get; set; }
        [DataMemberAttribute(Name = "GpuVRAM")]
        public string GpuVRAM { get; set; }
        [DataMemberAttribute(Name = "CPU_Name")]
        public string CPU_Name { get; set; }
        [DataMemberAttribute(Name = "GPU_Name")]
        public string GPU_Name { get; set; }
        [DataMemberAttribute(Name = "TotalMemoryInMB")]
        public int TotalMemoryInMB { get; set; }
        [DataMemberAttribute(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }
        [DataMemberAttribute(Name = "SupportNVDetail")]
        public bool SupportNVDetail { get; set; }
        [DataMemberAttribute(Name = "SFlops")]
        public double SFlops { get; set; }
        [DataMemberAttribute(Name = "DFlops")]
        public double DFlops { get; set; }
        [DataMemberAttribute(Name = "SupportIntelNPUTops")]
        public bool SupportIntelNPUTops { get; set; }
        [DataMemberAttribute(Name = "IntelNPUTops")]
        public int IntelNPUTops { get; set; }

        [DataMemberAttribute(Name = "NPUAiTops")]
        public int NPUAiTops { get; set; }

        [DataMemberAttribute(Name = "GPUAITops")]
        public int GPUAITops { get; set; }


        /// <summary>
        /// constructor
        /// </summary>
        public Define_MonitoringData()
        {
            Clear();
        }

        /// <summary>
        /// clear mointoring data
        /// </summary>
        public void Clear()
        {
            // Only part of the members are reset here: NpuUsage, GpuFanSpeed3, GpuFanSpeed4,
            // GpuClock, GpuVRAM, GPU_Name, TotalMemoryInMB and the flops, tops and support values
            // keep their previous values, so on a fresh object those strings are null and the
            // numbers 0 or false.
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
            // A new empty list replaces the old one, so a list reference obtained earlier from
            // UserDiskInfoList is not emptied and still holds its entries.
            UserDiskInfoList = new List<Disk_Info>();
        }

    }

    /// <summary>
    /// Serialized under the contract name Define_Disk_Info although the class is Disk_Info; every
    /// property passes straight through to its backing field with no validation, so nothing stops
    /// Available from exceeding DiskSize.
    /// </summary>
    [DataContractAttribute(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        /// <summary>
        /// Warning status, Yes you should warn to user.
        /// No not yet.
        /// </summary>
        private bool warn;

        [DataMemberAttribute(Name = "Warn")]
        public bool Warn
        {
            get { return warn; }
            set { warn = value; }
        }
        /// <summary>
        /// Disk name.
        /// Ex:"Local Disk C"
        /// </summary>
        private String disk_Name;

        [DataMemberAttribute(Name = "Disk_Name")]
        public String Disk_Name
        {
            get { return disk_Name; }
            set { disk_Name = value; }
        }

        /// <summary>
        /// Total user free space.
        /// unit: GB
        /// </summary>
        private Double available;

        [DataMemberAttribute(Name = "Available")]
        public Double Available
        {
            get
            {
                return available;
            }
            set
            {
                available = value;
            }
        }
        /// <summary>
        /// Total user disk size.
        /// unit: GB
        /// </summary>
        private Double diskSize;

        [DataMemberAttribute(Name = "DiskSize")]
        public Double DiskSize
        {
            get { return diskSize; }
            set { diskSize = value; }
        }

        /// <summary>
        /// Starts true for objects made with new; a deserialized entry with no IsSSD member comes
        /// out false, because the field initializer does not run then.
        /// </summary>
        private bool isSSD = true;

        [DataMemberAttribute(Name = "IsSSD")]
        public bool IsSSD
        {
            get { return isSSD; }
            set { isSSD = value; }
        }
    }
}
