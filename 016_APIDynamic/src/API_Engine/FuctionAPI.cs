/*
 * Declares the interop surface and plain data types the engine shares: P/Invoke entry points into
 * API_Kernel.dll and psapi.dll, structs that native libraries fill through out parameters, and
 * enums and setting holders with no behaviour of their own. The marshalled structs cross the
 * native boundary field by field in declaration order, so member order and types define their
 * binary layout. EX_NDA fills NDA_InformationV2 and NDA_SensorsV2 this way and reads the results.
 */
using CS_CommonAPI;
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace API_Engine
{
    /// <summary>
    /// Both strings marshal as BSTRs, and field order is part of the layout.
    /// </summary>
    public struct ADL_DriverInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string CatalystVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public string DriverVer;
    }

    /// <summary>
    /// A class, so holders are shared by reference, unlike the VoltageSetting struct, which is
    /// copied on assignment.
    /// </summary>
    public class MemoryClockSetting
    {
        public int MemoryClock_OC;
        public int MemoryClock_Gaming;
        public int MemoryClock_Silent;
        public int Index;
    }

    /// <summary>
    /// StdCall declarations; string arguments pass as UTF-16 because of CharSet.Unicode.
    /// </summary>
    internal static class Define_Dll
    {
        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendCommand(string Command);

        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPowerPlan();

        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPowerPlan(int iMode);

        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void GetPowerPlan_GUID();

        /// <summary>
        /// When a caller omits bDirectSet the compiler supplies false; a bool parameter marshals as
        /// a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("API_Kernel.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPowerPlan_GUID_V2(string StrGUID, bool bDirectSet = false);

        /// <summary>
        /// Windows call that trims the working set of the process whose handle is passed; nonzero
        /// means success.
        /// </summary>
        [DllImport("psapi.dll")]
        public static extern int EmptyWorkingSet(IntPtr hwProc);
    }

    #region Cooler

    /// <summary>
    /// Members without initialisers count up from the one before: EFF_FULL_ON to EFF_RAPID_FIRE are
    /// 0 to 12, EFF_MULTI_1 to EFF_MULTI_4 are 0xE0 to 0xE3, and EFF_OFF is 0xFE. Inserting a
    /// member shifts every implicit value after it.
    /// </summary>
    public enum EFF_INDEX
    {
        EFF_FULL_ON = 0,
        EFF_BREATH,
        EFF_BREATH_CYCLE,
        EFF_SINGLE,
        EFF_WAVE,
        EFF_RIPPLE,
        EFF_CROSS,
        EFF_RAIN,
        EFF_STAR,
        EFF_SNAKE,
        EFF_REC,
        EFF_SPECTRUM,
        EFF_RAPID_FIRE,
        EFF_MULTI_1 = 0xE0, /*清醒逍遙*/
        EFF_MULTI_2,        /*抑鬱孤僻*/
        EFF_MULTI_3,        /*怒不可渴*/
        EFF_MULTI_4,        /*無聊空虛*/
        EFF_OFF = 0xFE,
    }

    /// <summary>
    /// Implicit values 0 to 4 in declaration order.
    /// </summary>
    public enum DEVICE_INDEX
    {
        DEV_MKeys_L = 0,
        DEV_MKeys_S,
        DEV_MKeys_L_White,
        DEV_MKeys_M_White,
        DEV_MMouse_L,
    }
    #endregion

    public enum Enum_RegType
    {
        DWORD,
        String
    }

    public struct FanSetting
    {
        public int RPM_Percent;
    }
    /// <summary>
    /// Sequential layout, so adding, removing or reordering fields changes where the native side's
    /// values land.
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

        /// <summary>
        /// Sixteen ints declared in one statement keep their listed order in the layout.
        /// </summary>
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
    /// Eleven int fields, with the adapter index first.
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
    /// Cached per adapter by EX_NDA, which builds the hardware ID from Card_pDeviceId and
    /// Card_pSubSystemId and restores settings from the base clocks.
    /// </summary>
    public struct NDA_InformationV2
    {
        internal int iAdapterIndex;

        internal int IsDiscrete;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_FullName;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_BIOS_PartNumber;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_BIOS_Version;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_pDeviceId;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_pSubSystemId;

        [MarshalAs(UnmanagedType.BStr)]
        internal string Card_pRevisionId;

        internal int GPU_CUDA_Cores,
        GPU_Tensor_Cores,
        GPU_FanPercent_1_Max,
        GPU_FanPercent_1_Min,
        GPU_FanPercent_2_Max,
        GPU_FanPercent_2_Min,
        GPU_Clock_Base,
        GPU_Clock_Max,
        GPU_Clock_Min,
        VRAM_Clock_Base,
        VRAM_Clock_Max,
        VRAM_Clock_Min,
        Memory_TotalSize,
        Memory_TypeID,
        Bus_Width;
    }
    /// <summary>
    /// The float voltage sits between int fields, so its position matters to the layout as much as
    /// its type.
    /// </summary>
    public struct NDA_SensorsV2
    {
        internal int iAdapterIndex,
        GPU_Clock_Current,
        VRAM_Clock_Current;
        internal float GPU_Voltage_Current;
        internal int GPU_Temperature_Current,
        GPU_FanSpeed_1_Percent,
        GPU_FanSpeed_1_RPM,
        GPU_FanSpeed_2_Percent,
        GPU_FanSpeed_2_RPM,
        Memory_Used,
        GPU_Usage,
        FB_Usage,
        VID_Usage,
        BUS_Usage,
        GPU_Power,
        GPU_Power_Normalized;
    }


    /// <summary>
    /// Every value is explicit, so declaration order does not affect them.
    /// </summary>
    public enum NV_GPU_RAM_TYPE
    {
        NV_GPU_RAM_TYPE_UNKNOWN = 0,
        NV_GPU_RAM_TYPE_SDRAM = 0x1,
        NV_GPU_RAM_TYPE_DDR1 = 0x2,
        NV_GPU_RAM_TYPE_DDR2 = 0x3,
        NV_GPU_RAM_TYPE_GDDR2 = 0x4,
        NV_GPU_RAM_TYPE_GDDR3 = 0x5,
        NV_GPU_RAM_TYPE_GDDR4 = 0x6,
        NV_GPU_RAM_TYPE_DDR3 = 0x7,
        NV_GPU_RAM_TYPE_GDDR5 = 0x8,
        NV_GPU_RAM_TYPE_LPDDR2 = 0x9,
        NV_GPU_RAM_TYPE_GDDR5X = 0xA,
        NV_GPU_RAM_TYPE_HBM1 = 0xB,
        NV_GPU_RAM_TYPE_HBM2 = 0xC,
        NV_GPU_RAM_TYPE_SDDR4 = 0xD,

        NV_GPU_RAM_TYPE_GDDR6 = 0xE,
    }

    /// <summary>
    /// Class with reference semantics, holding core-clock values in the same shape as
    /// MemoryClockSetting.
    /// </summary>
    public class ClockSetting
    {
        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;
        public int Index;
    }

    public struct VoltageSetting
    {
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
    }

    /// <summary>
    /// Starts at 1, so SpiralRainbow to SlowLongBreathe are 1 to 20.
    /// </summary>
    internal enum PELRAVELStyleId
    {
        SpiralRainbow = 1,
        RainbowWave,
        Visor,
        Rain,
        ColorShift,
        ColorPulse,
        ColorWave,
        Ripple,
        Wave,
        SolidColor,
        RainbowPulse,
        SingleBlink,
        DoubleBlink,
        RapidBlink,
        AlternatingRapidBlink,
        Heartbeat,
        OffBeat,
        Breathe,
        SlowBreathe,
        SlowLongBreathe
    }

    /// <summary>
    /// KB is 0, Mouse 1, KB_and_Mouse 2.
    /// </summary>
    enum PELRAVELDeviceId
    {
        KB = 0,
        Mouse,
        KB_and_Mouse
    }

    /// <summary>
    /// All values are explicit, 0 to 4.
    /// </summary>
    public enum GSKILL_EFF_INDEX
    {
        NoAnimation = 0,
        Breathing = 1,
        ColorCycle = 2,
        Ripple = 3,
        Wave = 4
    }
}
