/*
 * Data contracts for serialized monitoring data: a list of snapshots, support flags, per-snapshot
 * hardware readings, and disk entries. The Name in each DataContract and DataMember sets the
 * serialized key. Renaming a C# property therefore leaves the wire format alone, but changing a
 * Name string changes it. Define_MonitoringData sets its defaults through Clear, which can also be
 * called later to reset a reused object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        /// <summary>
        /// The serialized key is the singular "Define_MonitoringData", not the property name.
        /// </summary>
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { set; get; }
    }

    [DataContract(Name = "SupportDetailData")]
    public class SupportDetailData
    {
        /// <summary>
        /// Plain ints whose value meanings are not defined in this file.
        /// </summary>
        [DataMember(Name = "IsSupportGPU")]
        public int IsSupportGPU { set; get; }
        [DataMember(Name = "IsSupportCPU")]
        public int IsSupportCPU { set; get; }
        [DataMember(Name = "FanCount")]
        public int FanCount { set; get; }
    }

    /// <summary>
    /// Mixes numeric readings with preformatted strings. CPU and GPU temperatures appear twice,
    /// once as an int and once as a string.
    /// </summary>
    [DataContract(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        [DataMember(Name = "CpuUsage")]
        public int CpuUsage { set; get; }
        [DataMember(Name = "GpuUsage")]
        public int GpuUsage { set; get; }
        [DataMember(Name = "DiskLoading")]
        public int DiskLoading { set; get; }
        [DataMember(Name = "MemoryUsage")]
        public int MemoryUsage { set; get; }
        [DataMember(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { set; get; }
        [DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { set; get; }
        [DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { set; get; }
        [DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { set; get; }
        [DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { set; get; }
        [DataMember(Name = "PowerPlanName")]
        public string PowerPlanName { set; get; }
        [DataMember(Name = "PowerConsumption")]
        public string PowerConsumption { set; get; }
        [DataMember(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { set; get; }
        [DataMember(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { set; get; }
        [DataMember(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { set; get; }
        [DataMember(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { set; get; }
        [DataMember(Name = "CpuTemperature")]
        public string CpuTemperature { set; get; }
        [DataMember(Name = "GpuTemperature")]
        public string GpuTemperature { set; get; }
        [DataMember(Name = "CpuClock")]
        public string CpuClock { set; get; }
        [DataMember(Name = "CpuVClock")]
        public string CpuVClock { set; get; }
        [DataMember(Name = "CPU_Name")]
        public string CPU_Name { set; get; }
        [DataMember(Name = "GPU_Name")]
        public string GPU_Name { set; get; }
        [DataMember(Name = "TotalMemoryInMB")]
        public int TotalMemoryInMB { set; get; }
        [DataMember(Name = "GpuClock")]
        public string GpuClock { set; get; }
        [DataMember(Name = "GpuVRAM")]
        public string GpuVRAM { set; get; }
        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { set; get; }

        /// <summary>
        /// DataContract serializers create instances without running constructors. The defaults
        /// from Clear therefore apply only to objects built with new, and members missing from the
        /// input stay at their type default, such as null strings.
        /// </summary>
        public Define_MonitoringData()
        {
            Clear();
        }

        /// <summary>
        /// Resets the listed members to 0 or "" and replaces the disk list with a new empty list,
        /// so code still holding the old list keeps its items. GpuFanSpeed3, GpuFanSpeed4,
        /// GPU_Name, TotalMemoryInMB, GpuClock and GpuVRAM are not touched and keep their current
        /// values.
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

            UserDiskInfoList = new List<Disk_Info>() ;
        }
    }

    /// <summary>
    /// Serialized under the contract name "Define_Disk_Info", which differs from the class name.
    /// </summary>
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        /// <summary>
        /// Each property below only reads or writes its backing field, with no checks.
        /// </summary>
        private bool warn = false;
        [DataMember(Name = "Warn")]
        public bool Warn
        {
            set
            {
                warn = value;
            }
            get
            {
                return warn;
            }
        }
        private string disk_Name;
        [DataMember(Name = "Disk_Name")]
        public string Disk_Name
        {
            set
            {
                disk_Name = value;
            }
            get
            {
                return disk_Name;
            }
        }
        private double available = 0;
        [DataMember(Name = "Available")]
        public double Available
        {
            set
            {
                available = value;
            }
            get
            {
                return available;
            }
        }
        private double diskSize = 0;
        [DataMember(Name = "DiskSize")]
        public double DiskSize
        {
            set
            {
                diskSize = value;
            }
            get
            {
                return diskSize;
            }
        }
        /// <summary>
        /// The default of true comes from a field initializer, which runs only when the object is
        /// built with new. A deserialized Disk_Info with no IsSSD value gets false.
        /// </summary>
        private bool isSSD = true;
        [DataMember(Name = "IsSSD")]
        public bool IsSSD
        {
            set
            {
                isSSD = value;
            }
            get
            {
                return isSSD;
            }
        }
    }
}
