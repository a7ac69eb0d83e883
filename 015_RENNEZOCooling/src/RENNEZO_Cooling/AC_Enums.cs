/*
 * Declares named constants for UI element kinds, pending apply kinds, GPU vendor, component
 * category, feature ids and warning types. None of them carries behaviour.
 */
namespace RENNEZO_Cooling
{
    public enum EnumUIType
    {
        IDButton = 0,
        Switch_Icon,
        OnlyString,
        Setting_String,
        Setting_StringT,
        Setting_Icon,
        Information,
    }

    public enum EnumWaitUIApply
    {
        None = 0,
        DRAMTiming,
        FANTune,
        PELRAVEL_Fast_Boot,
        Game_Boost,
        IGP_Ratio,
        CPU_Ratio,
    }

    public enum GPU_Chipset
    {
        None,
        NVIDIA,
        AMD
    }

    public enum EnumCType
    {
        /// <summary>
        /// None is -1 so that Motherboard is 0 and each later member counts up by one: VGA is 1,
        /// DRAM is 2, and so on.
        /// </summary>
        None = -1,
        Motherboard = 0,
        VGA,
        DRAM,
        IGP,
        Fan,
        Advance,
    }

    public enum EnumFeatures
    {
        /// <summary>
        /// A member without an explicit value takes the previous value plus one. Inserting or
        /// reordering members here therefore renumbers every later one, which matters wherever
        /// these are stored or compared as integers.
        /// </summary>
        None = 0,
        Main,
        CPU_Usage,
        Voltage,
        GroupVoltage,
        CPU_Frequency,
        CPU_Temperature,
        MB_Temperature,
        Game_Boost,
        PELRAVEL_Fast_Boot,
        MB_Information,
        MB_Warring,
        CPU_Information,
        VGA_Information,
        VGA_Clock,
        VGA_MemoryClock,
        VGA_Temperature,
        VGA_Usage,
        VGA_FAN_Duty,
        VGA_FAN_RPM,
        DRAM_Frequency,
        DRAM_Information,
        DRAM_Timings,
        IGP_Frequency,
        IGP_Ratio,
        FAN_Control,
        FAN,
        FAN_CPU,
        FAN_PUMP,
        FAN_SYS,
        FAN_EXT,
        FAN_W_FLOW,
        FAN_Chipset,
        FAN_MOS,
        Monitor,
        Prfile_Voltage,
    }

    public enum Warning_Type
    {
        None = 0,
        Voltage,
        FAN,
        Temperature
    }
}
