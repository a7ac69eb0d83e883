using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_User_Scenario
{
    #region 
    /// <summary>
    /// None is -1, so default(EnumCType) and any uninitialized field are Motherboard (0), not None.
    /// </summary>
    public enum EnumCType
    {
        None = -1,
        Motherboard = 0,
        VGA = 1,
        DRAM = 2,
        IGP = 3,
        Fan = 4,
        Advance = 5
    }

    // 當標記為 Flags 屬性時， enum 的值為可以透過位元運算作業結合的兩兩次方。
    [Flags()]
    public enum ImageListDrawStateConstants
    {
        // FLAGS FOR DrawState (u.ustate)
        ILS_NORMAL = 0x00000000,
        ILS_GLOW = 0x00000001,		// The color for the glow effect is defined by the system. The Shell version 4.71 provides a color blend parameter. (ILS_GLOW works the same as ILS_SATURATE if highlight color is (0x0000FF)
        ILS_SHADOW = 0x00000002,		// The color for the drop shadow effect is defined by the system. The Shell version 4.71  provides a color blend parameter. ( Ignored if image does not have an alpha channel.)
        ILS_SATURATE = 0x00000004,		// Saturates to blend with highlight color, otherwise it renders in gray scale. ( Not supported on monochrome bitmaps.)
        ILS_ALPHA = 0x00000008		// Use a constant alpha blend. (Applies only to color images.The alpha value is placed in the high byte of the color. Ignored if image does not have an alpha channel.)
    }

    /// <summary>
    /// The zero member in these flag enums means no bits are set. HasFlag with it is always true,
    /// so test for it with ==.
    /// </summary>
    [Flags()]
    public enum ImageListDrawItemConstants
    {
        // FLAGS FOR ImageList_Draw
        ILD_NORMAL = 0x00000000,
        ILD_TRANSPARENT = 0x00000001,		// // Display the image transparently using the background color.
        ILD_BLEND25 = 0x00000002,		// BLEND25
        ILD_SELECTED = 0x00000004,
        ILD_MASK = 0x00000010,
        ILD_IMAGE = 0x00000020,
        ILD_ROP = 0x00000040,
        ILD_PRESERVEALPHA = 0x00001000,		// This preserves the alpha channel in dest
        ILD_SCALE = 0x00002000,		// Causes the image to be scaled to cx, cy instead of clipped
        ILD_DPISCALE = 0x00004000
    }

    // 當標記為 Flags 屬性時， enum 的值為可以透過位元運算作業結合的兩兩次方。
    [Flags()]
    public enum ShellIconStateConstants
    {
        // FLAGS FOR GetIcon
        ShellIconStateNormal = 0x00000000,
        ShellIconStateLinkOverlay = 0x00008000,
        ShellIconStateSelected = 0x00010000,
        /// <summary>
        /// The bits are independent of listing order. For example, LinkOverlay | Open is 0x8002.
        /// </summary>
        ShellIconStateOpen = 0x00000002,
        ShellIconAddOverlays = 0x00000020
    }

    /// <summary>
    /// jumbo is 4, not 3, so these values are not a contiguous index.
    /// </summary>
    public enum SysImageListSize
    {
        largeIcons = 0,
        smallIcons = 1,
        extraLargeIcons = 2,
        jumbo = 4
    }

    /// <summary>
    /// Values are implicit from None = 0 (Main = 1, CPU_Usage = 2). Inserting a member renumbers
    /// everything after it.
    /// </summary>
    public enum EnumFeatures
    {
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
    /// Values are implicit from 0: OnlyWait is 1 and LoadingGIF_Center is 6, so new entries belong
    /// at the end.
    /// </summary>
    public enum MessageType
    {
        OnlyMessage = 0,
        OnlyWait,
        LoadingGIF,
        Confirm,
        YesNo,
        RebootCancel,
        LoadingGIF_Center,
        LastWarningCancel
    }

    /// <summary>
    /// Numbering starts at 1 and continues implicitly across the blank lines, so m_5V is 2 and
    /// m_CPUCore_V is 4. Inserting a member shifts every later value, so append new ones at the
    /// end. Zero names no member.
    /// </summary>
    internal enum Voltage_ID
    {
        m_3_3V = 1,
        m_5V,
        m_12V,

        m_CPUCore_V,
        m_VCCIN_V,
        m_CPUNB_V,
        m_CPUVDDP_V,
        m_DRAM_V,
        m_CPU1P8_V,

        m_DRAMVPP_V,
        m_VCCIN_V_O,
        m_CPUCore_V_O,
        m_Ring_V_O,
        m_UnCore_V_O,

        m_Ring_V,

        m_PROMCore_V,
        m_PROMPHY_V,

        m_CPUNB_Soc_V,

        m_STV6_V,
        m_STU51_V,

        m_IO_V,
        m_PCH_V,
        m_ST_V,
        m_PLL_V,
        m_PLLOC_V,
        m_PCHCLK_V,
        m_STPLL_V,
        m_DMI_V,
        m_DRAMCH_A_B_V,
        m_DRAMCH_C_D_V,
        m_DRAMVPPCH_A_B_V,
        m_DRAMVPPCH_C_D_V,
        m_DRAMVREF_A_V,
        m_DRAMVREF_B_V,
        m_DRAMVREF_C_V,
        m_DRAMVREF_D_V,
        m_DRAM_A_VREF_V,
        m_DRAM_B_VREF_V,


        m_GT_V,
        m_SA_V,
        m_Clock_V,
        m_VDDSOC_V,
        m_VTT_V,
        m_VCCA_PLL1_V,
        m_VCCA_OC_V,
        m_VCCA_PLL2_V,
        m_CHIP_SOC_V,
        m_CHIP_CLDO_V,
        m_UnCore_V,
        m_STG_V,
        m_DRAM_DIMMA1_VREF_V,
        m_DRAM_DIMMA2_VREF_V,
        m_DRAM_DIMMB1_VREF_V,
        m_DRAM_DIMMB2_VREF_V,

        m_IO_2_V,

        m_CHIP_Core_V,
        m_CHIP_PHY_V,

        m_DRAM_VTT_V,
        m_CPUVDD2_V,
        m_CPU1P05_V,
        m_PCH0P82_V,
        m_VCCIN_AUX_V,
        m_DRAM_A1_V,
        m_DRAM_A2_V,
        m_DRAM_B1_V,
        m_DRAM_B2_V,
        m_DRAM_VDDQ_A1_V,
        m_DRAM_VDDQ_A2_V,
        m_DRAM_VDDQ_B1_V,
        m_DRAM_VDDQ_B2_V,
        m_DRAM_VPP_A1_V,
        m_DRAM_VPP_A2_V,
        m_DRAM_VPP_B1_V,
        m_DRAM_VPP_B2_V,
        m_CPU_VDDQ_V,
        m_ECore_L2_V,
        m_CPU_VDDIO_MEM_V,
        m_CHIP_1P8_V,
        m_VDD_MISC_V,
        m_CPU1P05_2_V,
        m_DRAM_VDDQ_V,

        m_CPU_VNNAON_V,
        m_CPU_PROC_1P8_V,
        m_CPU_SOC_1P8_V,
        m_CPU_DDR_1P8_V,
        m_SOC_NGU_V,
        m_VCC_Core_V,
        m_VCC_SA_V,
        m_P_Core_V,
        m_E_Core_V,
        m_VCC_GT_V,
        m_SOC_SA_V,
        m_SOC_MemSS_V,
        m_SOC_NPU_V,
        m_VCC_PROC_1P8_V,
        m_VCC_Compute_1P8_V,
        m_VCC_FLTR_1P8_V,

        m_VCC_PCORE0_01_DLVR_V,
        m_VCC_ECORE0_0_DLVR_V,
        m_VCC_CCF_0_DLVR_V
    }

    /// <summary>
    /// As with Voltage_ID, values start at 1 and run on implicitly, so append only. Zero is the
    /// unnamed default.
    /// </summary>
    internal enum Temperature_ID
    {
        m_CPU1_T = 1,
        m_CPU2_T,
        m_SYS_T,
        m_MOS_T,
        m_PCH_T,
        m_PCIE_1_T,
        m_PCIE_2_T,
        m_PCIE_3_T,
        m_PCIE_4_T,
        m_PCIE_5_T,
        m_M2_1_T,
        m_M2_2_T,
        m_M2_3_T,
        m_M2_4_T,
        m_T_SEN1_T,
        m_T_SEN2_T,
        m_T_SEN3_T,
        m_CHIPSET_T,
        m_CHIPSET_A_T,
        m_CHIPSET_B_T,
        m_DRAM_A1_T,
        m_DRAM_A2_T,
        m_DRAM_B1_T,
        m_DRAM_B2_T,
        m_DRAM_C1_T,
        m_DRAM_C2_T,
        m_DRAM_D1_T,
        m_DRAM_D2_T
    }

    /// <summary>
    /// Values start at 1, so default(GAME_BOOST_ID) is 0 and matches no member.
    /// </summary>
    public enum GAME_BOOST_ID
    {
        GAME_BOOST = 1,
        OC_GENIE4 = 2,
        CREATOR_GENIE = 3
    }
    public enum Warning_Type
    {
        None =0,
        Voltage,
        FAN,
        Temperature
    }
    /// <summary>
    /// These values are fixed codes, not a sequence, so default(DDRTypeID) is 0 and names no
    /// member.
    /// </summary>
    public enum DDRTypeID
    {
        DDR4 = 12,
        DDR5 = 18,
    }

    /// <summary>
    /// The names follow size = 256 &lt;&lt; value for the S entries (S512 = 1, S32768 = 7) and 512
    /// &lt;&lt; (value - 80) for the D entries (D1024 = 81, D65536 = 87).
    /// </summary>
    public enum DDRSizeID
    {
        S512 = 1,
        S1024 = 2,
        S2048 = 3,
        S4096 = 4,
        S8192 = 5,
        S16384 = 6,
        S32768 = 7,
        D1024 = 81,
        D2048 = 82,
        D4096 = 83,
        D8192 = 84,
        D16384 = 85,
        D32768 = 86,
        D65536 = 87,
    }

    public enum GPU_Chipset
    {
        None = 0,
        NVIDIA = 1,
        AMD = 2
    }

    public enum EnumWaitUIApply
    {
        None=0,
        DRAMTiming=1,
        FANTune=2,
        PELRAVEL_Fast_Boot=3,
        Game_Boost=4,
        IGP_Ratio=5,
        CPU_Ratio=6,
        DisableGAMEBOOST=7,
        MBVoltage=8,
        DRAMVoltage=9,
        DisableGAMEBOOST_CW=10
    }

    public enum EnumUIType
    {
        IDButton=0,
        Switch_Icon =1,
        OnlyString=2,
        Setting_String=3,
        Setting_StringT=4,
        Setting_Icon=5,
        Information=6
    }

    #endregion
    #region Win32 呼叫結構

    /// <summary>
    /// This record has three BSTR fields in this order. It is embedded singly and in the fixed
    /// four-element LAN array of Struct_Information, so a change here alters all of them.
    /// </summary>
    public struct Struct_Driver_Information
    {
        [MarshalAs(UnmanagedType.BStr)]// 這裡代表字串要轉成 BSTR，如果沒有指定，預設會轉成 LPStr
        public string HardwareID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Chipset;
        [MarshalAs(UnmanagedType.BStr)]
        public string DriverVer;
    }

    /// <summary>
    /// Every field is a BSTR in this fixed order, and the whole record sits inline at the end of
    /// Struct_Information.
    /// </summary>
    public struct Struct_CPU_Information
    {
        [MarshalAs(UnmanagedType.BStr)]// 這裡代表字串要轉成 BSTR，如果沒有指定，預設會轉成 LPStr
        public string Name;//CPU | ? |名稱
        [MarshalAs(UnmanagedType.BStr)]
        public string Processor;//CPU | ? |處理器
        [MarshalAs(UnmanagedType.BStr)]
        public string Socket;//CPU | ? | 插槽 ？
        [MarshalAs(UnmanagedType.BStr)]
        public string Technology;//CPU | ? | 技術
        [MarshalAs(UnmanagedType.BStr)]
        public string CoreAndThread;//CPU | ? | Core and Thread
        [MarshalAs(UnmanagedType.BStr)]
        public string CPUID;//CPU | ? | Core Stepping
        [MarshalAs(UnmanagedType.BStr)]
        public string ExtFamily;//CPU | ? | Display Family
        [MarshalAs(UnmanagedType.BStr)]
        public string ExtModel;//CPU | ? | Display Model
        [MarshalAs(UnmanagedType.BStr)]
        public string TDP;//CPU | ? | TDP
        [MarshalAs(UnmanagedType.BStr)]
        public string Instructions;//CPU | ? | Instructions
        [MarshalAs(UnmanagedType.BStr)]
        public string Specification;//CPU | ? | Specification
        [MarshalAs(UnmanagedType.BStr)]
        public string MARKET_NAME;//CPU | ? | MARKET_NAME
        [MarshalAs(UnmanagedType.BStr)]
        public string Revisions;// hidden | N/A
        [MarshalAs(UnmanagedType.BStr)]
        public string L1_Data;//CPU | Cache | L1 Data Cache
        [MarshalAs(UnmanagedType.BStr)]
        public string L1_Inst;//CPU | Cache | L1 Instruction Cache
        [MarshalAs(UnmanagedType.BStr)]
        public string Level2;//CPU | Cache | Level2
        [MarshalAs(UnmanagedType.BStr)]
        public string Level3;//CPU | Cache | Level3
    }

    /// <summary>
    /// Fields are laid out sequentially in declaration order. Reordering, inserting or removing a
    /// field changes the native layout of this record.
    /// </summary>
    public struct Struct_Information
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint OS_MajorVersion;
        [MarshalAs(UnmanagedType.U4)]
        public uint OS_MinorVersion;
        [MarshalAs(UnmanagedType.U4)]
        public uint OS_BuildNumber;
        [MarshalAs(UnmanagedType.U4)]
        public uint OS_LCID;
        /// <summary>
        /// U1 marshals this bool as a single byte. Without it, a bool struct field becomes a
        /// four-byte Win32 BOOL and every later field shifts.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Is64Bit;
        [MarshalAs(UnmanagedType.U1)]
        public bool IsIntel;
        [MarshalAs(UnmanagedType.BStr)]
        //8F_
        public string BIOS_Data8F;
        //ME Ver
        [MarshalAs(UnmanagedType.BStr)]
        public string ME_Ver;
        //Manufacturer
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_Manufacturer;
        //有SPB
        [MarshalAs(UnmanagedType.U1)]
        public bool MB_IsSPB;
        //MODEL
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_Model;
        //MKT
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_MKT;
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_PCB_Ver;
        //Chipset
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_Chipset;
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_SuperIO;
        [MarshalAs(UnmanagedType.BStr)]
        public string MB_SouthBridge;
        [MarshalAs(UnmanagedType.BStr)]
        public string BIOS_Ver;
        [MarshalAs(UnmanagedType.BStr)]
        public string BIOS_BuildDate;
        [MarshalAs(UnmanagedType.BStr)]
        public string BIOS_Brand;

        /// <summary>
        /// UnmanagedType.Struct embeds the nested record by value, so its three BSTR fields take
        /// space here instead of a single pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public Struct_Driver_Information Audio_Information;
        [MarshalAs(UnmanagedType.Struct)]
        public Struct_Driver_Information VGA_Information;
        [MarshalAs(UnmanagedType.I4)]
        public int VGA_MemorySize;

        /// <summary>
        /// ByValArray with SizeConst = 4 embeds exactly four records inline. When marshaling to
        /// native, an array of any other length throws rather than being padded or truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_Driver_Information[] LAN_Information;

        [MarshalAs(UnmanagedType.Struct)]
        public Struct_CPU_Information CPU_Information;
    }
    #endregion
}
