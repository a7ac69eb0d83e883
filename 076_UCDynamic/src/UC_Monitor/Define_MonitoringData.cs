/*
 * Carries one sample of machine monitoring values as a data contract. It holds integer load and
 * temperature readings, many readings kept as strings, disk entries in a Disk_Info list, and
 * capability flags. The constructor runs Clear, so a new object starts from a known baseline of
 * zeros, empty strings and an empty disk list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Monitor
{
    /// <summary>
    /// The contract Name and each DataMember Name fix the serialized names. Renaming the class or a
    /// property leaves the wire format alone, but changing one of these strings breaks data written
    /// or read by the other side.
    /// </summary>
    [DataContract(Name = "Define_MonitoringData")]
    public class Define_MonitoringData
    {
        // Percentage
        [DataMember(Name = "CpuUsage")]
        public int CpuUsage { get; set; }

        [DataMember(Name = "NpuUsage")]
        public int NpuUsage { get; set; }

        [DataMember(Name = "GpuUsage")]
        public int GpuUsage { get; set; }

        [DataMember(Name = "DiskLoading")]
        public int DiskLoading { get; set; }

        [DataMember(Name = "MemoryUsage")]
        public int MemoryUsage { get; set; }

        [DataMember(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { get; set; }

        // temperature(°C)
        [DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { get; set; }

        /// <summary>
        /// Temperatures appear twice, as these ints and as the CpuTemperature and GpuTemperature
        /// strings further down, and nothing here keeps the two in step.
        /// </summary>
        [DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { get; set; }

        // Network Throghput
        [DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { get; set; }

        [DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { get; set; }

        [DataMember(Name = "PowerPlanName")]
        public string PowerPlanName { get; set; }

        //Power Consumption
        [DataMember(Name = "PowerConsumption")]
        public string PowerConsumption { get; set; }

        //FanSpeed
        [DataMember(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }

        [DataMember(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { get; set; }

        [DataMember(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { get; set; }

        //Temperature
        [DataMember(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }

        [DataMember(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }

        //Clock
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

        //GPU Graphic Detail Clock
        [DataMember(Name = "GpuClock")]
        public string GpuClock { get; set; }

        [DataMember(Name = "GpuVRAM")]
        public string GpuVRAM { get; set; }

        //Storage
        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }

        [DataMember(Name = "SupportNVDetail")]
        public bool SupportNVDetail { get; set; }

        [DataMember(Name = "SFlops")]
        public double SFlops { get; set; }

        [DataMember(Name = "DFlops")]
        public double DFlops { get; set; }

        [DataMember(Name = "SupportIntelNPUTops")]
        public bool SupportIntelNPUTops { get; set; }

        [DataMember(Name = "NPUAiTops")]
        public int NPUAiTops { get; set; }

        [DataMember(Name = "GPUAITops")]
        public int GPUAITops { get; set; }
        
        /// <summary>
        /// DataContract serializers do not run this constructor when deserializing, so after
        /// reading, members absent from the input stay null or zero rather than taking the values
        /// Clear sets.
        /// </summary>
        public Define_MonitoringData() { Clear(); }

        /// <summary>
        /// Only the members assigned here are reset; others, such as NpuUsage and the FLOPS, TOPS
        /// and support flags, keep their current values.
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
            // A new list is assigned instead of clearing the old one, so a list reference handed
            // out earlier keeps its disks.
            UserDiskInfoList = new List<Disk_Info>();
        }
    }
}
