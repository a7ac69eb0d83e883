/*
 * Declares the enumerations shared across the monitor UI: GPU chipset kind, feature identifiers,
 * UI element kinds, category kinds, pending-apply kinds, skin type and warning type, plus internal
 * numeric ID sets for voltage, fan and temperature sensors. There are no methods or state, only
 * named constants. The public enums take their values from declaration order. The three internal
 * ID enums give every member an explicit hexadecimal code starting at 0x01.
 */
using CS_CommonAPI;
using System.Threading;
using System.Windows;

namespace UC_Monitor
{
    /// <summary>
    /// Members take implicit values None=0, NVIDIA=1, AMD=2, so None is also what an uninitialised
    /// field of this type holds.
    /// </summary>
    public enum GPU_Chipset
    {
        None,
        NVIDIA,
        AMD,
    }

    /// <summary>
    /// Values follow declaration order from None=0: Main is 1, CPU_Usage 2, Voltage 3, GroupVoltage
    /// 4. Inserting or reordering a member shifts the number of every later member, which matters
    /// wherever these values are stored or compared as integers.
    /// </summary>
    public enum EnumFeatures
    {
        None,

        Main,
        //Usage
        CPU_Usage,
        //Voltage
        Voltage,
        GroupVoltage,        
        //Frequency
        CPU_Frequency,
        //Temperature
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
        FAN_JAF,
        Monitor,
        Prfile_Voltage
    }

    /// <summary>
    /// There is no None member here, so the default value 0 is IDButton.
    /// </summary>
    public enum EnumUIType
    {
        IDButton,
        Switch_Icon,
        OnlyString,
        Setting_String,
        Setting_StringT,
        Setting_Icon,
        Information,
    }

    /// <summary>
    /// None is pinned to -1, so the rest count up from 0: Motherboard=0, VGA=1, DRAM=2 and on to
    /// Usage=7. The default of this type is therefore Motherboard, not None.
    /// </summary>
    public enum EnumCType { None = -1, Motherboard, VGA, DRAM, IGP, Fan, Advance, Temerature, Usage };

    /// <summary>
    /// Several names repeat ones in EnumFeatures, but the two enums are numbered independently. For
    /// example, Game_Boost is 4 here and 8 in EnumFeatures, so converting between them by integer
    /// cast gives the wrong member; map them by name instead.
    /// </summary>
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

    /// <summary>
    /// General is 0 and so is the default skin.
    /// </summary>
    public enum eSkinType 
    {
        General,
        NPU
    }


    /// <summary>
    /// None is 0, so a default value means no warning.
    /// </summary>
    public enum Warning_Type
    {
        None,
        Voltage,
        FAN,
        Temperature
    }

    /// <summary>
    /// Each code is set explicitly and runs from 0x01 to 0x64 without gaps. No member has value 0,
    /// so default(Voltage_ID) or a cast of 0 yields an unnamed value for which Enum.IsDefined
    /// returns false. Being internal, it is usable only within this assembly.
    /// </summary>
    internal enum Voltage_ID
    {

        m_3_3V = 0x01,
        m_5V = 0x02,
        m_12V = 0x03,
        m_CPUCore_V = 0x04,
        m_VCCIN_V = 0x05,
        m_CPUNB_V = 0x06,
        m_CPUVDDP_V = 0x07,
        m_DRAM_V = 0x08,
        m_CPU1P8_V = 0x09,
        m_DRAMVPP_V = 0x0A,
        m_VCCIN_V_O = 0x0B,
        m_CPUCore_V_O = 0x0C,
        m_Ring_V_O = 0x0D,
        m_UnCore_V_O = 0x0E,
        m_Ring_V = 0x0F,
        m_PROMCore_V = 0x10,
        m_PROMPHY_V = 0x11,
        m_CPUNB_Soc_V = 0x12,
        m_STV6_V = 0x13,
        m_STU51_V = 0x14,
        m_IO_V = 0x15,
        m_PCH_V = 0x16,
        m_ST_V = 0x17,
        m_PLL_V = 0x18,
        m_PLLOC_V = 0x19,
        m_PCHCLK_V = 0x1A,
        m_STPLL_V = 0x1B,
        m_DMI_V = 0x1C,
        m_DRAMCH_A_B_V = 0x1D,
        m_DRAMCH_C_D_V = 0x1E,
        m_DRAMVPPCH_A_B_V = 0x1F,
        m_DRAMVPPCH_C_D_V = 0x20,
        m_DRAMVREF_A_V = 0x21,
        m_DRAMVREF_B_V = 0x22,
        m_DRAMVREF_C_V = 0x23,
        m_DRAMVREF_D_V = 0x24,
        m_DRAM_A_VREF_V = 0x25,
        m_DRAM_B_VREF_V = 0x26,
        m_GT_V = 0x27,
        m_SA_V = 0x28,
        m_Clock_V = 0x29,
        m_VDDSOC_V = 0x2A,
        m_VTT_V = 0x2B,
        m_VCCA_PLL1_V = 0x2C,
        m_VCCA_OC_V = 0x2D,
        m_VCCA_PLL2_V = 0x2E,
        m_CHIP_SOC_V = 0x2F,      //CPU_SOC
        m_CHIP_CLDO_V = 0x30,     //CPU_VCCIO_CLDO
        m_UnCore_V = 0x31,        //CPU_VCCSA_V
        m_STG_V = 0x32,
        m_DRAM_DIMMA1_VREF_V = 0x33,
        m_DRAM_DIMMA2_VREF_V = 0x34,
        m_DRAM_DIMMB1_VREF_V = 0x35,
        m_DRAM_DIMMB2_VREF_V = 0x36,
        m_IO_2_V = 0x37,
        m_CHIP_Core_V = 0x38,     //CPU_VCC
        m_CHIP_PHY_V = 0x39,      //CPU_PHY_IF
        m_DRAM_VTT_V = 0x3A,
        //MB control V
        m_CPUVDD2_V = 0x3B,
        m_CPU1P05_V = 0x3C,       //CPU_PLL_1.05
        m_PCH0P82_V = 0x3D,
        m_VCCIN_AUX_V = 0x3E,
        //DRAM control V
        m_DRAM_A1_V = 0x3F,
        m_DRAM_A2_V = 0x40,
        m_DRAM_B1_V = 0x41,
        m_DRAM_B2_V = 0x42,
        m_DRAM_VDDQ_A1_V = 0x43,
        m_DRAM_VDDQ_A2_V = 0x44,
        m_DRAM_VDDQ_B1_V = 0x45,
        m_DRAM_VDDQ_B2_V = 0x46,
        m_DRAM_VPP_A1_V = 0x47,
        m_DRAM_VPP_A2_V = 0x48,
        m_DRAM_VPP_B1_V = 0x49,
        m_DRAM_VPP_B2_V = 0x4A,
        m_CPU_VDDQ_V = 0x4B,
        m_ECore_L2_V = 0x4C,
        m_CPU_VDDIO_MEM_V = 0x4D,
        m_CHIP_1P8_V = 0x4E,
        m_VDD_MISC_V = 0x4F,
        m_CPU1P05_2_V = 0x50,
        m_DRAM_VDDQ_V = 0x51,
        m_CPU_VNNAON_V = 0x52,
        m_CPU_PROC_1P8_V = 0x53,
        m_CPU_SOC_1P8_V = 0x54,
        m_CPU_DDR_1P8_V = 0x55,
        m_SOC_NGU_V = 0x56,
        m_VCC_Core_V = 0x57,
        m_VCC_SA_V = 0x58,
        m_P_Core_V = 0x59,
        m_E_Core_V = 0x5A,
        m_VCC_GT_V = 0x5B,
        m_SOC_SA_V = 0x5C,
        m_SOC_MemSS_V = 0x5D,
        m_SOC_NPU_V = 0x5E,
        m_VCC_PROC_1P8_V = 0x5F,
        m_VCC_Compute_1P8_V = 0x60,
        m_VCC_FLTR_1P8_V = 0x61,
        m_VCC_PCORE0_01_DLVR_V = 0x62,
        m_VCC_ECORE0_0_DLVR_V = 0x63,
        m_VCC_CCF_0_DLVR_V = 0x64,
    }


    /// <summary>
    /// Codes run from 0x01 to 0x10 with no zero member, so 0 never names a fan. The SYS entries
    /// occupy the consecutive codes 0x04 to 0x0B in order SYS1 to SYS8.
    /// </summary>
    internal enum Fan_ID
    {
        m_CPU1 = 0x01,
        m_PUMP = 0x02,
        m_PUMP_2 = 0x03,
        m_SYS1 = 0x04,
        m_SYS2 = 0x05,
        m_SYS3 = 0x06,
        m_SYS4 = 0x07,
        m_SYS5 = 0x08,
        m_SYS6 = 0x09,
        m_SYS7 = 0x0A,
        m_SYS8 = 0x0B,
        m_W_Flow = 0x0C,
        m_CHIPSET = 0x0D,
        m_MOS = 0x0E,
        m_JAF1 = 0x0F,
        m_JAF2 = 0x10,
    }

    /// <summary>
    /// Codes run from 0x01 to 0x1C with no zero member. The DRAM entries fill 0x15 to 0x1C, two per
    /// channel letter A to D.
    /// </summary>
    internal enum Temperature_ID
    {
        m_CPU1_T = 0x01,
        m_CPU2_T = 0x02,
        m_SYS_T = 0x03,
        m_MOS_T = 0x04,
        m_PCH_T = 0x05,
        m_PCIE_1_T = 0x06,
        m_PCIE_2_T = 0x07,
        m_PCIE_3_T = 0x08,
        m_PCIE_4_T = 0x09,
        m_PCIE_5_T = 0x0A,
        m_M2_1_T = 0x0B,
        m_M2_2_T = 0x0C,
        m_M2_3_T = 0x0D,
        m_M2_4_T = 0x0E,
        m_T_SEN1_T = 0x0F,
        m_T_SEN2_T = 0x10,
        m_T_SEN3_T = 0x11,
        m_CHIPSET_T = 0x12,
        m_CHIPSET_A_T = 0x13,
        m_CHIPSET_B_T = 0x14,
        m_DRAM_A1_T = 0x15,
        m_DRAM_A2_T = 0x16,
        m_DRAM_B1_T = 0x17,
        m_DRAM_B2_T = 0x18,
        m_DRAM_C1_T = 0x19,
        m_DRAM_C2_T = 0x1A,
        m_DRAM_D1_T = 0x1B,
        m_DRAM_D2_T = 0x1C,
    }

}
