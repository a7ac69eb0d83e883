/*
 * Data contracts for monitoring readings: a wrapper holding a list of snapshots, per-machine
 * support counts, one snapshot of CPU, GPU, memory, disk, network, power and fan values, and
 * per-disk details. The Name in each DataContract and DataMember fixes the serialized element
 * name. Renaming a C# property therefore leaves the serialized form unchanged, but editing a Name
 * breaks compatibility with data already written. Many readings come in two forms: an int field
 * for numeric use and a string field for display.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_General_Settings;

[DataContract(Name = "Define_MonitoringDataList")]
public class Define_MonitoringDataList
{
    /// <summary>
    /// The list is serialized under the element name "Define_MonitoringData", not the property
    /// name. Nothing here initializes it, so it is null until assigned.
    /// </summary>
    [DataMember(Name = "Define_MonitoringData")]
    public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
}

[DataContract(Name = "SupportDetailData")]
public class SupportDetailData
{
    /// <summary>
    /// These support flags are ints, not bools, so the serialized form carries a number.
    /// </summary>
    [DataMember(Name = "IsSupportGPU")]
    public int IsSupportGPU { get; set; }

    [DataMember(Name = "IsSupportCPU")]
    public int IsSupportCPU { get; set; }
    [DataMember(Name = "FanCount")]
    public int FanCount { get; set; }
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

    /// <summary>
    /// The int temperature fields are separate from the string CpuTemperature and GpuTemperature
    /// below. Clear resets both forms, but they are not kept in sync automatically.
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

    /// <summary>
    /// Clear replaces this list with a new empty one, so a fresh snapshot never starts with a null
    /// list.
    /// </summary>
    [DataMember(Name = "UserDiskInfoList")]
    public List<Disk_Info> UserDiskInfoList { get; set; }


    /// <summary>
    /// Calling Clear here gives an object built in code zeros, empty strings and an empty disk
    /// list. DataContractSerializer builds objects without running constructors, so a deserialized
    /// instance gets no such defaults, and members missing from the data stay null or 0.
    /// </summary>
    public Define_MonitoringData()
    {
        Clear();
    }

    /// <summary>
    /// Resets the listed members only. GpuFanSpeed3, GpuFanSpeed4, GPU_Name, TotalMemoryInMB,
    /// GpuClock and GpuVRAM keep their current values. On a new instance those are null or 0.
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
        // Clear assigns a new list rather than emptying the old one, so any code still holding the
        // previous list keeps its items.
        UserDiskInfoList = new List<Disk_Info>();
    }
}

/// <summary>
/// Serialized under the contract name "Define_Disk_Info", which differs from the class name.
/// </summary>
[DataContract(Name = "Define_Disk_Info")]
public class Disk_Info
{
    private bool warn;

    private string disk_Name;

    private double available;

    private double diskSize;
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
        get { return this.available; }
        set { this.available = value; }
    }

    [DataMember(Name = "DiskSize")]
    public double DiskSize
    {
        get { return this.diskSize; }
        set { this.diskSize = value; }
    }

    [DataMember(Name = "IsSSD")]
    public bool IsSSD
    {
        get { return this.isSSD; }
        set { this.isSSD = value; }
    }

    /// <summary>
    /// Because of this initializer, a Disk_Info constructed in code reports IsSSD as true until it
    /// is set.
    /// </summary>
    private bool isSSD = true;
}
