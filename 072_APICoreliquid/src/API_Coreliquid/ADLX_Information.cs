using System.Runtime.InteropServices;

// Also built in the Case plug-in (028, which defines API_CASE), in its namespace.
#if API_CASE
namespace API_Case
#else
namespace API_Coreliquid
#endif
{
    /// <summary>
    /// Adapter information filled by ADLX.dll's ADLX_GetInformation (DLL_ADLX). The native layout is
    /// the one part 016 declares for the same DLL (its fields are internal there, so it can't be
    /// shared); field order and types must match it.
    /// </summary>
    public struct ADLX_Information
    {
        internal int AdapterIndex;

        [MarshalAs(UnmanagedType.BStr)]
        internal string VendorID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string DeviceID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string SubSystemID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string SubSystemVendorID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string RevisionID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string UniqueID;

        [MarshalAs(UnmanagedType.BStr)]
        internal string BIOS_PartNumber;

        [MarshalAs(UnmanagedType.BStr)]
        internal string BIOS_Version;

        [MarshalAs(UnmanagedType.BStr)]
        internal string BIOS_Date;

        [MarshalAs(UnmanagedType.BStr)]
        internal string GPU_Name;

        [MarshalAs(UnmanagedType.BStr)]
        internal string DriverPath;

        [MarshalAs(UnmanagedType.BStr)]
        internal string PNPString;

        internal int GPU_Clock_Max,
        GPU_Clock_Min,
        GPU_Clock_Default,
        GPU_Voltage_Max,
        GPU_Voltage_Min,
        GPU_Voltage_Default,
        Memory_Clock_Max,
        Memory_Clock_Min,
        Memory_Clock_Default,
        Memory_TotalSize,
        FanSpeed_Max,
        FanSpeed_Min,
        FanTemperature_Max,
        FanTemperature_Min,
        PowerLimit_Max,
        PowerLimit_Min;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Memory_Type;

        internal int IsExternal,
        IsDiscrete,
        HasDesktops;
    }

    /// <summary>
    /// Sensor readings filled by ADLX.dll's ADLX_GetSensors, in the same native layout as part 016's.
    /// </summary>
    public struct ADLX_Sensors
    {
        internal int AdapterIndex;
        internal int GPU_Usage,
        GPU_Clock,
        GPU_Temperature,
        GPU_Hotspot_Temperature,
        GPU_FanSpeed_RPM,
        GPU_PowerConsumption_Watt,
        GPU_PowerLimit,
        GPU_Voltage,
        Memory_Clock,
        Memory_Used;
    }

    /// <summary>
    /// The out parameter of NDA.dll's NDA_GetGraphicsInfo (DLL_NDA). Nothing calls that function
    /// and its layout is not in the repo, so no field is declared.
    /// </summary>
    public struct NDA_GraphicsInfo
    {
    }
}
