/*
 * Declares enums for UI control kinds, GPU vendors, hardware categories, features, wait-apply
 * steps and warning types; each member takes its implicit sequential integer value except
 * EnumCType.None.
 */
namespace UC_Dynamic
{
    public enum EnumUIType
    {
        /// <summary>
        /// Values run 0 to 6 in declaration order, so inserting or reordering a member changes
        /// every later value and any integer already cast or stored.
        /// </summary>
        IDButton,
        Switch_Icon,
        OnlyString,
        Setting_String,
        Setting_StringT,
        Setting_Icon,
        Information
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
        /// With None at -1, Motherboard is 0 and Advance is 5, so a cast from 0 gives Motherboard,
        /// not None.
        /// </summary>
        None = -1,
        Motherboard,
        VGA,
        DRAM,
        IGP,
        Fan,
        Advance
    }

    public enum EnumFeatures
    {
        /// <summary>
        /// None is 0, the default for an unset field; Prfile_Voltage ends the list at 35.
        /// </summary>
        None,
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
        Prfile_Voltage
    }

    public enum EnumWaitUIApply
    {
        /// <summary>
        /// Game_Boost and PELRAVEL_Fast_Boot here have different numeric values than in
        /// EnumFeatures, so casting between the two enums does not map them.
        /// </summary>
        None,
        DRAMTiming,
        FANTune,
        PELRAVEL_Fast_Boot,
        Game_Boost,
        IGP_Ratio,
        CPU_Ratio
    }

    public enum Warning_Type
    {
        None,
        Voltage,
        FAN,
        Temperature
    }
}
