/*
 * Defines data-contract types for one snapshot of system readings and the disks in it, for use
 * with the DataContract serializers such as DataContractJsonSerializer. Each property's serialized
 * name is fixed by its DataMember attribute, so renaming a property leaves the wire format alone
 * but changing a Name breaks it. Readings are stored either as integers or as preformatted
 * strings, and the CPU and GPU temperatures appear in both forms. Disk_Info entries travel inside
 * the snapshot's UserDiskInfoList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace UC_Dynamic
{
    [DataContract(Name = "Define_MonitoringData")]
    public  class Define_MonitoringData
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

        /// <summary>
        /// The DataContract serializers create objects without running constructors, so the
        /// defaults from Clear apply only to instances built with new; a deserialized snapshot has
        /// null for any string or list absent from the input.
        /// </summary>
        public Define_MonitoringData()
        {
            Clear();
        }

        /// <summary>
        /// Resets integer readings to 0 and most text fields to empty strings, and replaces the
        /// disk list with a new empty one, so any list handed out earlier keeps its old entries
        /// while this object starts clean for the next sample.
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


    /// <summary>
    /// One disk's entry; Available and DiskSize are doubles with no unit fixed here.
    /// </summary>
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        [DataMember(Name = "Warn")]
        public bool Warn { get { return this.warn; } set { this.warn = value; } }

        [DataMember(Name = "Disk_Name")]
        public string Disk_Name { get { return this.disk_Name; } set { this.disk_Name = value; } }

        [DataMember(Name = "Available")]
        public double Available { get { return this.available; } set { this.available = value; } }

        [DataMember(Name = "DiskSize")]
        public double DiskSize { get { return this.diskSize; } set { this.diskSize = value; } }

        [DataMember(Name = "IsSSD")]
        public bool IsSSD { get { return this.isSSD; } set { this.isSSD = value; } }

        private bool warn;
        private string disk_Name;
        private double available;
        private double diskSize;
        /// <summary>
        /// Defaults to true for new instances; a deserialized Disk_Info that lacks IsSSD keeps
        /// false because field initializers do not run.
        /// </summary>
        private bool isSSD = true;
    }
}
