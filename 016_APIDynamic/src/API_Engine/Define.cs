namespace API_Engine
{
    // The engine's own definitions ("Enum Define in Define of API Engine"), numbered as the
    // values the board engine, the registry and the UI plug-ins exchange.

    /// <summary>
    /// Struct_CC_Engine.MBSupport as the board engine reports it. The UI plug-ins read 2 as
    /// "answered, not supported" and any other positive value as supported; 0 is a block not yet
    /// written (the older engine closed the mutex on 0 and opened it again).
    /// </summary>
    internal enum MB_Support
    {
        SMBus_Fail = 0,
        DC_SCEWIN = 1,
        Disabled = 2,
        Enabled = 3,
        ED = 5,
        SCEWIN_Enabled = 6
    }

    /// <summary>
    /// Indexes into Struct_CC_Engine.OtherStatus. Index 16 is the SCEWIN check flag that
    /// C_CC_Engine.Process_Main reads by number.
    /// </summary>
    internal enum eOtherStatus
    {
        DRAMInitEnd = 0
    }

    /// <summary>
    /// Frequency IDs (Struct_CC_Engine.FrequencyID) and the index of each item in FrequencyItem:
    /// the user scenario page sets FrequencyItem[1] as the ratio and FrequencyItem[2] as the base
    /// clock.
    /// </summary>
    internal enum eFrequency
    {
        Ratio = 1,
        BaseClock = 2
    }

    /// <summary>
    /// Struct_CC_Engine.CurMode of a fan: 1 smart-fan curve, 2 manual duty.
    /// </summary>
    internal enum eFAN_Mode
    {
        Smart = 1,
        Manual = 2
    }

    /// <summary>
    /// Struct_CC_Engine.FanControl of a fan: the fan can be controlled by software.
    /// </summary>
    internal enum eFanControl
    {
        Manual = 1
    }

    /// <summary>
    /// The two first-launch Cooling Wizard fan modes (DataCenter.iCoolingWizard_CurrentMode),
    /// numbered after the modes SetCoolingWizard treats by number: 1 follows the user scenario,
    /// 2 keeps the system default, 3 is the customized curve.
    /// </summary>
    internal enum eCoolingWizard_CurrentMode
    {
        Ultra_Quiet = 4,
        Full_Speed = 5
    }

    /// <summary>
    /// The Cooling Wizard profile model that leaves the fans at the system default.
    /// </summary>
    internal enum Excel_Model
    {
        ModeSystemDefault = 2
    }

    /// <summary>
    /// On/off as the registry keeps it (ZeroFrozr values: 1 on, 2 off).
    /// </summary>
    internal enum Enum_Status
    {
        On = 1,
        Off = 2
    }

    internal static class DataCenterDef
    {
        /// <summary>
        /// Kinds of Struct_VGA_EngineV2.ArrExtData values, as the monitor page reads them (1001
        /// TOPS, 1002 TFLOPS, 1003 the figure shown beside them).
        /// </summary>
        internal enum ENUM_ExtDataType
        {
            TOPS = 1001,
            TFLOPS = 1002,
            Pixel = 1003
        }
    }
}
