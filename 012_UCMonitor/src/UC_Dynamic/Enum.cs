/*
 * Enumerations naming monitored features, hardware categories, UI element kinds, pending apply
 * operations and GPU vendors for the dynamic monitor controls.
 */
namespace UC_Dynamic
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting one shifts the number
    /// of every later member.
    /// </summary>
    public enum EnumFeatures
    {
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
        DRAM_Temperature,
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

    public enum EnumCType
    {
        /// <summary>
        /// None is -1, which makes Motherboard 0, with the remaining categories counting up from
        /// there.
        /// </summary>
        None = -1,
        Motherboard,
        VGA,
        DRAM,
        IGP,
        Fan,
        Advance,
        Temerature
    }

    public enum EnumUIType
    {
        IDButton,
        Switch_Icon,
        OnlyString,
        Setting_String,
        Setting_StringT,
        Setting_Icon,
        Information
    }

    public enum EnumWaitUIApply
    {
        None,
        DRAMTiming,
        FANTune,
        PELRAVEL_Fast_Boot,
        Game_Boost,
        IGP_Ratio,
        CPU_Ratio
    }

    public enum GPU_Chipset
    {
        /// <summary>
        /// None is 0, the default value of an uninitialised field of this type.
        /// </summary>
        None,
        NVIDIA,
        AMD
    }
}
