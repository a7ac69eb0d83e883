/*
 * Reads and drives the graphics cards listed in DataCenter.PlatformInfo.Graphics_CardSettings,
 * routing each card by its Manufacturer to the _EX_NDA object (NV) or the _EX_ADLX object (AMD).
 * Init builds one ArrCurDataV2 entry per card, starts only the libraries that some card needs,
 * refreshes the hardware data and publishes static values to the registry. Monitor is meant to run
 * repeatedly: each call refreshes sensors, applies zero-fan mode, the fan curve or a timed
 * full-speed boost, and advances the boost and cooldown counters. Every entry point locks
 * DataCenter.LockVGAObject, and the Core methods run only inside that lock. The lock is reentrant
 * for the same thread, so Process_Main can call Init, and Init can call RefreshHWInfo and
 * PreParseInfo, while the lock is already held.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace API_Engine
{
    /// <summary>
    /// Holds per-engine state that Monitor, SetZeroFrozr and the clock and fan setters share. Index
    /// i in ArrCurDataV2 always matches index i in Graphics_CardSettings.
    /// </summary>
    internal class C_VGA_Engine
    {
        internal CultureInfo CultureInfoUS = new CultureInfo("en-US");
        internal EX_NDA _EX_NDA = null;
        internal EX_ADLX _EX_ADLX = null;
        internal bool Init_SDK_NVIDIA = false;
        internal bool Init_SDK_ADLX = false;
        /// <summary>
        /// One entry per card, created in InitCore and indexed the same way as
        /// Graphics_CardSettings. SDKIndex is the card's index inside its library, and -1 means no
        /// library claimed it.
        /// </summary>
        internal List<Struct_VGA_EngineV2> ArrCurDataV2 = new List<Struct_VGA_EngineV2>();
        /// <summary>
        /// Fan_VeryCool_Status switches on the full-speed boost. While it is set, Monitor counts
        /// ticks in Fan_VeryCool_Run_Counts, then blocks a new boost for a cooldown counted in
        /// Fan_VeryCool_WaitNext_Counts.
        /// </summary>
        internal bool Fan_VeryCool_Status = false;
        internal int Fan_VeryCool_Run_Counts = 0;
        internal int Fan_VeryCool_WaitNext_Counts = 0;
        internal bool bSNOW_Change = false;
        private HashSet<int> SnowCardIndexes = new HashSet<int>();
        /// <summary>
        /// Both Change flags start true, so the first Monitor tick applies zero mode or the curve
        /// without waiting for a state change. Monitor clears them after a card is handled outside
        /// a boost.
        /// </summary>
        internal bool bZeroFrozr_Change = true;
        internal bool bSmartFAN_Change = true;
        public bool Fan_VeryCool_WaitNext_Status = false;
        internal bool IsSupport_ZeroFrozr = false;
        /// <summary>
        /// Only the last card in the list that reports bSupportZero sets this value, so with mixed
        /// cards the later card's default wins.
        /// </summary>
        internal bool IsZeroFrozrDefaultOn = true;
        internal bool IsSupport_FanTool = false;
        internal bool IsSupport_CoolerBoost = true;
        internal bool bLastZeroFrozr = true;
        /// <summary>
        /// The zero-fan switch that is currently in effect. It is set from the registry in
        /// Process_MainCore and changed by SetZeroFrozr.
        /// </summary>
        internal bool bZeroFrozr_Switch = false;
        internal List<string> ListSyncMode = new List<string>();
        internal bool SyncModeZeroFrozr = false;
        internal bool IsSupportSyncFAN = false;

        /// <summary>
        /// Shuts down only the libraries whose Init returned true, so a library that failed to
        /// start, or was never created, is not touched.
        /// </summary>
        public void Destroy()
        {
            lock (DataCenter.LockVGAObject)
            {
                DestroyCore();
            }
        }
        private void DestroyCore()
        {
            if (Init_SDK_NVIDIA) _EX_NDA.Destroy();
            if (Init_SDK_ADLX) _EX_ADLX.Destroy();
        }
        /// <summary>
        /// Returns true when at least one library started and there is at least one card. On false,
        /// Process_MainCore stops and no fan or clock work happens.
        /// </summary>
        internal bool Init()
        {
            lock (DataCenter.LockVGAObject)
            {
                return InitCore();
            }
        }
        private bool InitCore()
        {
            if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
            {
                // Fills the list with one slot per card in a single step. Each slot is then
                // replaced with a fresh struct, so no entry keeps default values.
                ArrCurDataV2 = new Struct_VGA_EngineV2[DataCenter.PlatformInfo.Graphics_CardSettings.Count].ToList();
                for (int i = 0; i < ArrCurDataV2.Count; i++)
                {
                    ArrCurDataV2[i] = new Struct_VGA_EngineV2();
                    // Starts at -1 so that, after both library Init calls, the loop below can tell
                    // which cards no library claimed.
                    ArrCurDataV2[i].SDKIndex = -1;
                    ArrCurDataV2[i].FanCounts = DataCenter.PlatformInfo.Graphics_CardSettings[i].iFanMonitor;
                    // The fan RPM and duty lists get one zero per monitored fan. For example,
                    // iFanMonitor = 2 gives FanRPMs [0, 0].
                    ArrCurDataV2[i].FanRPMs = new int[ArrCurDataV2[i].FanCounts].ToList();
                    ArrCurDataV2[i].FanDutys = new int[ArrCurDataV2[i].FanCounts].ToList();
                    ArrCurDataV2[i].Clock_Offset = 1;
                    ArrCurDataV2[i].MemClock_Offset = 1;
                    ArrCurDataV2[i].ArrExtDataType = new List<int>();
                    ArrCurDataV2[i].ArrExtData = new List<double>();
                }
                #region NV
                // A library is created only when some card needs it. If no card is AMD, _EX_ADLX
                // stays null, and every later use is guarded by Init_SDK_ADLX.
                if (DataCenter.PlatformInfo.Graphics_CardSettings.FindIndex(x => x.Manufacturer == Enum_Manufacturer.NV) > -1)
                {
                    _EX_NDA = new EX_NDA();
                    Init_SDK_NVIDIA = _EX_NDA.Init();
                }
                #endregion
                #region AMD
                if (DataCenter.PlatformInfo.Graphics_CardSettings.FindIndex(x => x.Manufacturer == Enum_Manufacturer.AMD) > -1)
                {
                    _EX_ADLX = new EX_ADLX();
                    Init_SDK_ADLX = _EX_ADLX.Init();
                }
                #endregion
                for (int i = 0; i < ArrCurDataV2.Count; i++)
                {
                    // A card with no SDK index is set to Manufacturer Non. Every later switch
                    // handles only NV and AMD, so that card is skipped from then on.
                    if (ArrCurDataV2[i].SDKIndex == -1)
                        DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer = Enum_Manufacturer.Non;
                    // These support flags are engine-wide ORs: a single card that supports a
                    // feature turns it on for the whole engine.
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportFANTool) IsSupport_FanTool = true;
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportZero)
                    {
                        IsSupport_ZeroFrozr = true;
                        IsZeroFrozrDefaultOn = DataCenter.PlatformInfo.Graphics_CardSettings[i].bZeroFrozrDefaultOn;
                    }
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].IsSupportSyncFAN == 1) IsSupportSyncFAN = true;
                }
                // The hardware refresh and the registry publishing run only if a library started.
                // The refresh runs first because PreParseInfoCore reads clock ranges and VRAM from
                // ArrCurDataV2.
                if (Init_SDK_NVIDIA || Init_SDK_ADLX)
                {
                    RefreshHWInfo(true);
                    PreParseInfo();
                    return true;
                }
            }
            return false;
        }
        internal bool Process_Main()
        {
            lock (DataCenter.LockVGAObject)
            {
                return Process_MainCore();
            }
        }
        /// <summary>
        /// Sets up the VGA registry area and runs Init, then picks the starting zero-fan switch
        /// from the stored setting. Returns false when no library started or there are no cards.
        /// </summary>
        private bool Process_MainCore()
        {
            // When DataCenter.IsClearRegValue is set, this removes the stored VGA_Data tree, which
            // holds per-card values such as user clocks. PreParseInfoCore then falls back to the
            // base clocks.
            if (DataCenter.IsClearRegValue)
            {
                if (C_Registry.IsKeyExist("Component\\Engine\\VGA_Data"))
                {
                    C_Registry.DeleteSubKeyTree("Component\\Engine", "VGA_Data");
                }
            }
            // The root VGA subkey is deleted and recreated on every call, so it always starts
            // empty for this run.
            C_Registry.DeleteSubKeyTree("", "VGA");
            C_Registry.CreateSubKey("", "VGA");
            DataCenter.SupportVGA = Init();
            C_Log.Print("  VGA engine init : " + DataCenter.SupportVGA.ToString());
            if (!DataCenter.SupportVGA) return false;
            else if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
            {
                #region Check Last Zero Frozr
                // A stored On or Off sets both bLastZeroFrozr and bZeroFrozr_Switch. Any other
                // stored value falls to the default case and uses the card default gathered in
                // InitCore.
                switch (C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr"))
                {
                    case ((int)Enum_Status.On): bLastZeroFrozr = true; bZeroFrozr_Switch = true; break;
                    case ((int)Enum_Status.Off): bLastZeroFrozr = false; bZeroFrozr_Switch = false; break;
                    default: bLastZeroFrozr = IsZeroFrozrDefaultOn; bZeroFrozr_Switch = IsZeroFrozrDefaultOn; break;
                }
                #endregion
                return true;
            }
            else return false;
        }
        internal bool RefreshHWInfo(bool bRealGet)
        {
            lock (DataCenter.LockVGAObject)
            {
                return RefreshHWInfoCore(bRealGet);
            }
        }
        /// <summary>
        /// Refreshes each NV or AMD card through its library, using the list index, the card's
        /// HWIndex and its SDK index. bRealGet is passed only to the AMD side. The result reports
        /// only whether a library is active, not whether a refresh worked.
        /// </summary>
        private bool RefreshHWInfoCore(bool bRealGet)
        {
            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
            {
                switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                {
                    case Enum_Manufacturer.NV:
                        if (Init_SDK_NVIDIA)
                        {
                            _EX_NDA.RefreshHWInfo(i, DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex, ArrCurDataV2[i].SDKIndex);
                        }
                        break;
                    case Enum_Manufacturer.AMD:
                        if (Init_SDK_ADLX)
                        {
                            _EX_ADLX.RefreshHWInfo(i, DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex, ArrCurDataV2[i].SDKIndex, bRealGet);
                        }
                        break;
                }
            }
            return Init_SDK_NVIDIA || Init_SDK_ADLX;
        }
        internal void PreParseInfo()
        {
            lock (DataCenter.LockVGAObject)
            {
                PreParseInfoCore();
            }
        }
        /// <summary>
        /// Writes card counts and per-card static data to the registry, and loads each card's saved
        /// core and memory clocks into Clock_Set and MemClock_Set. Registry value names use the
        /// card's HWIndex, while ArrCurDataV2 uses the list index i.
        /// </summary>
        private void PreParseInfoCore()
        {
            C_Registry.SetKeyValue("Monitor", "GPU_Counts", DataCenter.PlatformInfo.Graphics_CardSettings.Count, RegistryValueKind.DWord);
            C_Registry.SetKeyValue("HWInfo\\VGA", "Support GPU Counts", DataCenter.PlatformInfo.Graphics_CardSettings.Count, RegistryValueKind.DWord);
            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
            {
                int iReg_Index = DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex;
                int v = ArrCurDataV2[i].SDKIndex;
                #region Clock
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUDefClock_" + iReg_Index.ToString(), ArrCurDataV2[i].Clock_Base, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMaxClock_" + iReg_Index.ToString(), ArrCurDataV2[i].Clock_Max, RegistryValueKind.DWord);
                int k = C_Registry.GetKeyIntValue("Component\\Engine\\VGA_Data", "Clock_" + iReg_Index.ToString());
                // A saved value of 0 or more is used as is. A negative value falls back to the
                // base clock. For example, a saved 1800 gives Clock_Set 1800, while -1 with
                // Clock_Base 1500 gives 1500. Memory clock below uses the same rule.
                ArrCurDataV2[i].Clock_Set = (k > -1) ? k : ArrCurDataV2[i].Clock_Base;
                #endregion
                #region MemClock
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMemDefClock_" + iReg_Index.ToString(), ArrCurDataV2[i].MemClock_Base, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMemMaxClock_" + iReg_Index.ToString(), ArrCurDataV2[i].MemClock_Max, RegistryValueKind.DWord);
                k = C_Registry.GetKeyIntValue("Component\\Engine\\VGA_Data", "MemClock_" + iReg_Index.ToString());
                ArrCurDataV2[i].MemClock_Set = (k > -1) ? k : ArrCurDataV2[i].MemClock_Base;
                #endregion
                #region FAN
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "FAN Monitor Counts_" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].iFanMonitor, RegistryValueKind.DWord);
                // The control count is the number of fan table rows, one per controllable fan,
                // which can differ from the monitored fan count.
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "FAN Control Counts_" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count, RegistryValueKind.DWord);
                #endregion
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsSupportSyncFAN_" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].IsSupportSyncFAN, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsNaviTruningControl" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].IsNavi_TruningControl, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsNaviBoostControl" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].IsNavi_BoostControl, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "AdapterName_" + iReg_Index.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[i].MKT, RegistryValueKind.String);
                C_Registry.SetKeyValue("HWInfo\\VGA", "VRAM_" + iReg_Index.ToString(), ArrCurDataV2[i].VRAM, RegistryValueKind.DWord);

            }
        }
        /// <summary>
        /// One control tick. For each card, it refreshes sensors and, when a fan module exists or a
        /// boost is requested and DataCenter.bNV_Setting is not set, applies the boost, zero mode
        /// or the curve. It then writes temperature and usage, and finally advances the boost and
        /// cooldown counters.
        /// </summary>
        internal void Monitor()
        {
            lock (DataCenter.LockVGAObject)
            {
                try
                {
                    // Snapshots of the Change flags taken before the loop. The AMD branch reads
                    // these, so a flag cleared by an earlier card in this tick still counts for a
                    // later AMD card. The NV branch reads the live fields.
                    bool bZeroFrozr_Pass = bZeroFrozr_Change;
                    bool bSmartFAN_Pass = bSmartFAN_Change;
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                        {
                            case Enum_Manufacturer.NV:
                                if (Init_SDK_NVIDIA)
                                {
                                    _EX_NDA.RefreshHWInfo(i, DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex, ArrCurDataV2[i].SDKIndex);
                                    #region If Support Hardware
                                    if (DataCenter.IsExistFANModule || DataCenter.IsPELRAVELRobot_CoolorBoost)
                                    {
                                        // The NV side reads GPU_Temperature_Current, indexed by
                                        // the card's SDK index rather than the list index.
                                        int Temp_C = _EX_NDA.ArrSensorsInfo[ArrCurDataV2[i].SDKIndex].GPU_Temperature_Current;
                                        if (!DataCenter.bNV_Setting)
                                        {
                                            if (Fan_VeryCool_Status)
                                            {
                                                // SnowCardIndexes latches the boost so full speed is
                                                // written once rather than every tick. The latch is
                                                // kept per card; the Change flags are engine-wide.
                                                // Raising both Change flags makes the first tick
                                                // after the boost reapply zero mode or the curve.
                                                if (SnowCardIndexes.Add(i))
                                                {
                                                    bSNOW_Change = true;
                                                    bSmartFAN_Change = true;
                                                    bZeroFrozr_Change = true;
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                                                        C_Log.Print("  IsPELRAVELRobot_CoolorBoost.");
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count > 0)
                                                    {
                                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count; j++)
                                                            EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[i].SDKIndex, j, 100);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The temperature is clamped to 1..100 because it
                                                // indexes the fan table as Temp_C - 1, so each table
                                                // row needs at least 100 entries. For example, 65 °C
                                                // uses entry 64, -5 becomes 1 and uses entry 0, and
                                                // 130 becomes 100 and uses entry 99.
                                                if (Temp_C <= 0)
                                                {
                                                    C_Log.Print(string.Format("  GPU Temp : {0} (<= 0).", Temp_C));
                                                    Temp_C = 1;
                                                }
                                                else if (Temp_C > 100)
                                                {
                                                    C_Log.Print(string.Format("  GPU Temp : {0} (> 100).", Temp_C));
                                                    Temp_C = 100;
                                                }
                                                //Control
                                                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportZero && bZeroFrozr_Switch)
                                                {
                                                    // In zero mode, the NV card is returned to default
                                                    // fan control only on a tick where bZeroFrozr_Change
                                                    // is raised, not on every tick.
                                                    if (bZeroFrozr_Change) EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[i].SDKIndex);
                                                }
                                                else
                                                {
                                                    // Outside zero mode, the NV curve is written on
                                                    // every tick, with each row j of the fan table
                                                    // driving fan j at the duty for the current
                                                    // temperature.
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count > 0)
                                                    {
                                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count; j++)
                                                            EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[i].SDKIndex, j, DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[j][Temp_C - 1]);
                                                    }
                                                }
                                            }
                                            // Runs after the control step on every tick without a
                                            // boost. If this card was latched, the boost ends by
                                            // returning the fan to default control and clearing
                                            // the request flag. The Change flags are cleared here,
                                            // right after this card, so an NV card later in the
                                            // same loop sees them as false.
                                            if (!Fan_VeryCool_Status)
                                            {
                                                if (SnowCardIndexes.Remove(i))
                                                {
                                                    bSNOW_Change = false;
                                                    EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[i].SDKIndex);
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                                                    {
                                                        C_Log.Print("  IsPELRAVELRobot_CoolorBoost: Default.");
                                                        DataCenter.IsPELRAVELRobot_CoolorBoost = false;
                                                    }
                                                }
                                                bZeroFrozr_Change = false;
                                                bSmartFAN_Change = false;
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                break;
                            case Enum_Manufacturer.AMD:
                                if (Init_SDK_ADLX)
                                {
                                    _EX_ADLX.RefreshHWInfo(i, DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex, ArrCurDataV2[i].SDKIndex, true);
                                    #region If Support Hardware
                                    if (DataCenter.IsExistFANModule || DataCenter.IsPELRAVELRobot_CoolorBoost)
                                    {
                                        // The AMD side reads GPU_Temperature. It is not clamped,
                                        // because the AMD curve is sent as a whole rather than
                                        // looked up by temperature.
                                        int Temp_C = _EX_ADLX.ArrSensorsInfo[ArrCurDataV2[i].SDKIndex].GPU_Temperature;
                                        if (!DataCenter.bNV_Setting)
                                        {
                                            if (Fan_VeryCool_Status)
                                            {
                                                if (SnowCardIndexes.Add(i))
                                                {
                                                    // On entering a boost, zero-RPM is turned off first
                                                    // when the card supports it and no zero-mode change
                                                    // was pending at the start of the tick, so the 100%
                                                    // speed can take effect.
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportZero && !bZeroFrozr_Pass) EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, 0);
                                                    bSNOW_Change = true;
                                                    bSmartFAN_Change = true;
                                                    bZeroFrozr_Change = true;
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                                                        C_Log.Print("  IsPELRAVELRobot_CoolorBoost.");
                                                    EX_ADLX.ADLX_SetFanSpeedPercent(ArrCurDataV2[i].SDKIndex, 100);
                                                }
                                            }
                                            else
                                            {
                                                // Zero mode is used when the card cannot do zero-RPM
                                                // at all, or when it can and the switch is on. It is
                                                // sent only on a tick where the snapshot shows a
                                                // pending zero-mode change.
                                                if (!DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportZero || (DataCenter.PlatformInfo.Graphics_CardSettings[i].bSupportZero && bZeroFrozr_Switch))
                                                {
                                                    if (bZeroFrozr_Pass)
                                                    {
                                                        C_Log.Print("  Switch zero frozr = on.");
                                                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, 1);
                                                    }
                                                }
                                                else
                                                {
                                                    // bSmartFAN_Change is cleared at once, but this card
                                                    // still acts on the snapshot. The curve is pushed
                                                    // once per change, not on every tick.
                                                    if (bSmartFAN_Pass)
                                                    {
                                                        C_Log.Print("  Switch zero frozr = off.");
                                                        bSmartFAN_Change = false;
                                                        // Sends the first ten values of the first fan table
                                                        // row in one call, so an AMD card in curve mode
                                                        // needs row 0 with at least ten entries.
                                                        EX_ADLX.ADLX_SetFanPoint(ArrCurDataV2[i].SDKIndex,
                                                            DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][0], DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][1],
                                                            DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][2], DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][3],
                                                            DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][4], DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][5],
                                                            DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][6], DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][7],
                                                            DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][8], DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable[0][9]);
                                                    }
                                                }
                                            }
                                            // The AMD boost release clears the latch and the
                                            // request flag the same way as the NV side. It
                                            // restores zero-RPM only when the card has no fan
                                            // table; otherwise the raised Change flags let the
                                            // next tick reapply the mode.
                                            if (!Fan_VeryCool_Status)
                                            {
                                                if (SnowCardIndexes.Remove(i))
                                                {
                                                    bSNOW_Change = false;
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable == null)
                                                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, 1);
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                                                    {
                                                        C_Log.Print("  IsPELRAVELRobot_CoolorBoost: Default.");
                                                        DataCenter.IsPELRAVELRobot_CoolorBoost = false;
                                                    }
                                                }
                                                bZeroFrozr_Change = false;
                                                bSmartFAN_Change = false;
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                break;
                        }
                        // Temperature is published only when some card supports fan sync. Usage is
                        // always published. Both are keyed by HWIndex and read from ArrCurDataV2.
                        if (IsSupportSyncFAN)
                            C_Registry.SetKeyValue(@"HWInfo\VGA\", string.Format("TempC_{0}", DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex), ArrCurDataV2[i].Temp_C, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue("Monitor", string.Format("GPU_Usage_{0}", DataCenter.PlatformInfo.Graphics_CardSettings[i].HWIndex), ArrCurDataV2[i].Usage, RegistryValueKind.DWord);
                    }
                    #region Very Cool Fan status
                    // Counts ticks, not time. The boost ends on the 31st tick after it starts
                    // counting, for example once Run_Counts reaches 31. Cooldown then starts in
                    // the same tick.
                    if (Fan_VeryCool_Status)
                    {
                        Fan_VeryCool_Run_Counts++;
                        // When the boost was requested through the DataCenter flag, that flag is
                        // still set on this tick, because the per-card release clears it only on
                        // the next tick. That is why the cooldown check below sees it.
                        if (Fan_VeryCool_Run_Counts > 30)
                        {
                            Fan_VeryCool_Status = false;
                            Fan_VeryCool_Run_Counts = 0;
                            Fan_VeryCool_WaitNext_Status = true;
                            C_Log.Print("  # Fan VeryCool status : stop for over 30s.");
                            // A boost requested through IsPELRAVELRobot_CoolorBoost skips the
                            // cooldown entirely.
                            if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                            {
                                Fan_VeryCool_WaitNext_Counts = 0;
                                Fan_VeryCool_WaitNext_Status = false;
                                C_Log.Print("  # Fan VeryCool status : recovery available [IsPELRAVELRobot_CoolorBoost].");
                            }
                        }
                    }
                    // When a boost ends, this block runs in the same tick, so the first increment
                    // happens at once. The cooldown clears after 301 ticks in total, including
                    // that one.
                    if (Fan_VeryCool_WaitNext_Status)
                    {
                        Fan_VeryCool_WaitNext_Counts++;
                        if (Fan_VeryCool_WaitNext_Counts > 300)
                        {
                            Fan_VeryCool_WaitNext_Counts = 0;
                            Fan_VeryCool_WaitNext_Status = false;
                            C_Log.Print("  # Fan VeryCool status : recovery available.");
                        }
                    }
                    #endregion
                }
                catch (Exception ex) { C_Log.Print("  # GPU Monitor excpetion : " + ex.Message); }
            }
        }
        internal bool SetMode(string StrMode)
        {
            lock (DataCenter.LockVGAObject)
            {
                return SetModeCore(StrMode);
            }
        }
        /// <summary>
        /// Passes the mode string to each card's library, using the list index and the SDK index.
        /// Cards marked Non are skipped. The result reports only whether a library is active.
        /// </summary>
        private bool SetModeCore(string StrMode)
        {
            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
            {
                switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                {
                    case Enum_Manufacturer.NV:
                        if (Init_SDK_NVIDIA)
                        {
                            _EX_NDA.SetMode(i, ArrCurDataV2[i].SDKIndex, StrMode);
                        }
                        break;
                    case Enum_Manufacturer.AMD:
                        if (Init_SDK_ADLX)
                        {
                            _EX_ADLX.SetMode(i, ArrCurDataV2[i].SDKIndex, StrMode);
                        }
                        break;
                }
            }
            return Init_SDK_NVIDIA || Init_SDK_ADLX;
        }
        internal bool SetZeroFrozr(bool state, bool SyncReg = true)
        {
            lock (DataCenter.LockVGAObject)
            {
                return SetZeroFrozrCore(state, SyncReg);
            }
        }
        /// <summary>
        /// Stores the new zero-fan switch and, when SyncReg is true, saves it to the registry as
        /// ZeroFrozrStatus under Component\\Engine. Outside a boost it applies the switch to the
        /// hardware at once.
        /// </summary>
        private bool SetZeroFrozrCore(bool state, bool SyncReg)
        {
            if (SyncReg) C_Registry.SetKeyValue("Component\\Engine", "ZeroFrozrStatus", (int)(state ? Enum_Status.On : Enum_Status.Off), RegistryValueKind.DWord);
            bZeroFrozr_Switch = state;
            C_Log.Print("  Set zero frozr = " + state.ToString());
            // During a boost only the switch is stored. The boost already raised both Change
            // flags, so Monitor applies the new switch on the first tick after the boost ends.
            if (!Fan_VeryCool_Status)
            {
                // Turning zero mode on raises bZeroFrozr_Change, and turning it off raises
                // bSmartFAN_Change, so the matching branch in Monitor acts on the next tick.
                if (bZeroFrozr_Switch) bZeroFrozr_Change = true; else bSmartFAN_Change = true;
                for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                {
                    switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                    {
                        case Enum_Manufacturer.NV:
                            if (Init_SDK_NVIDIA)
                            {
                                // NV cards are reset to default fan control in either direction.
                                // When the switch is off, the next Monitor tick writes the curve
                                // again, because the NV curve is applied on every tick.
                                EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[i].SDKIndex);
                            }
                            break;
                        case Enum_Manufacturer.AMD:
                            if (Init_SDK_ADLX)
                            {
                                EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, bZeroFrozr_Switch ? 1 : 0);
                            }
                            break;
                    }
                }
            }
            return Init_SDK_NVIDIA || Init_SDK_ADLX;
        }
        internal bool SetUserClock(int iIndex, int iClock, int iMemClock)
        {
            lock (DataCenter.LockVGAObject)
            {
                return SetUserClockCore(iIndex, iClock, iMemClock);
            }
        }
        /// <summary>
        /// Stores the requested clocks for card iIndex, then writes them through that card's
        /// library. iIndex must be a valid list index; it is not checked here.
        /// </summary>
        private bool SetUserClockCore(int iIndex, int iClock, int iMemClock)
        {
            ArrCurDataV2[iIndex].Clock_Set = iClock;
            ArrCurDataV2[iIndex].MemClock_Set = iMemClock;
            switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
            {
                case Enum_Manufacturer.NV:
                    if (Init_SDK_NVIDIA)
                    {
                        EX_NDA.NDA_SetCoreClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].Clock_Set);
                        EX_NDA.NDA_SetVRAMClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].MemClock_Set);
                        // The power cap is 85 when iIndex equals DataCenter.For_SPB_85_Power and
                        // 100 for all other cards. This call receives iIndex itself, not the SDK
                        // index.
                        if (DataCenter.For_SPB_85_Power == iIndex) EX_NDA.NDA_SetPowerCap(iIndex, 85f); else EX_NDA.NDA_SetPowerCap(iIndex, 100f);
                    }
                    break;
                case Enum_Manufacturer.AMD:
                    // AMD values are clamped to the card's range before use, and the clamped value
                    // is kept in ArrCurDataV2. For example, with Clock_Min 500 and Clock_Max 2500,
                    // a request of 3000 is stored and applied as 2500, and 300 becomes 500.
                    if (Init_SDK_ADLX)
                    {
                        //Boundary val
                        if (ArrCurDataV2[iIndex].Clock_Set < ArrCurDataV2[iIndex].Clock_Min)
                            ArrCurDataV2[iIndex].Clock_Set = ArrCurDataV2[iIndex].Clock_Min;
                        else if (ArrCurDataV2[iIndex].Clock_Set > ArrCurDataV2[iIndex].Clock_Max)
                            ArrCurDataV2[iIndex].Clock_Set = ArrCurDataV2[iIndex].Clock_Max;
                        if (ArrCurDataV2[iIndex].MemClock_Set < ArrCurDataV2[iIndex].MemClock_Min)
                            ArrCurDataV2[iIndex].MemClock_Set = ArrCurDataV2[iIndex].MemClock_Min;
                        else if (ArrCurDataV2[iIndex].MemClock_Set > ArrCurDataV2[iIndex].MemClock_Max)
                            ArrCurDataV2[iIndex].MemClock_Set = ArrCurDataV2[iIndex].MemClock_Max;
                        // The card is put back to automatic defaults first, then both clocks are
                        // written together.
                        EX_ADLX.ADLX_SetAutoDefault(ArrCurDataV2[iIndex].SDKIndex);
                        EX_ADLX.ADLX_SetAllClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].Clock_Set, ArrCurDataV2[iIndex].MemClock_Set);
                    }
                    break;
            }
            return Init_SDK_NVIDIA || Init_SDK_ADLX;
        }
        internal bool SetBoostSettings(int IsEnabled)
        {
            lock (DataCenter.LockVGAObject)
            {
                return SetBoostSettingsCore(IsEnabled);
            }
        }
        /// <summary>
        /// Handles AMD cards only. For each one it first reapplies zero-RPM from the current
        /// switch, then, for cards flagged IsNavi_BoostControl, changes the boost setting if
        /// needed. NV cards are untouched, and the method always returns true.
        /// </summary>
        private bool SetBoostSettingsCore(int IsEnabled)
        {
            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
            {
                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.AMD)
                {
                    if (Init_SDK_ADLX)
                    {
                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, bZeroFrozr_Switch ? 1 : 0);
                        C_Log.Print(string.Format("  SetBoostSettings [{0}] : {1}, IsNaviControl : {2}", i, IsEnabled, DataCenter.PlatformInfo.Graphics_CardSettings[i].IsNavi_BoostControl));
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].IsNavi_BoostControl)
                        {
                            int IsEnabledGet = 0;
                            EX_ADLX.ADLX_GetBoostSettings(ArrCurDataV2[i].SDKIndex, out IsEnabledGet);
                            C_Log.Print(string.Format("  ADLX GetBoostSettings [{0}] : {1}", i, IsEnabledGet));
                            // The boost setting is written only when the value read back differs
                            // from the request. For example, a read of 1 with IsEnabled 1 logs and
                            // writes nothing.
                            if (IsEnabledGet != IsEnabled)
                            {
                                C_Log.Print(string.Format("  ADLX SetBoostSettings [{0}]", i));
                                bool bRet = EX_ADLX.ADLX_SetBoostSettings(ArrCurDataV2[i].SDKIndex, IsEnabled);
                                C_Log.Print(string.Format("  Ret_Boost On [{0}] : {1}", i, bRet));
                            }
                        }
                    }
                }
            }
            return true;
        }
        internal void Detect_Afterburner()
        {
            lock (DataCenter.LockVGAObject)
            {
                Detect_AfterburnerCore();
            }
        }
        /// <summary>
        /// Restarts a running process with the name in the call. It takes the executable path from
        /// the first match, ends every match, waits, and starts the file again if it still exists.
        /// </summary>
        private void Detect_AfterburnerCore()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("PELRAVELAfterburner");
                if (processes.Length > 0)
                {
                    // The path is read before the kills, because MainModule cannot be read once
                    // the process has exited. Any failure here, such as access being refused, is
                    // swallowed by the empty catch and nothing is restarted.
                    string FilePath = processes[0].MainModule.FileName;
                    for (int i = 0; i < processes.Length; i++) processes[i].Kill();
                    // The predicate never returns true, so this is a fixed wait of about 100 ms
                    // before the relaunch.
                    SpinWait.SpinUntil(() => { return false; }, 100);
                    if (File.Exists(FilePath)) EX_Task.ExecuteTask(string.Format("{0}", FilePath), "", true, 2);
                }
            }
            catch { }
        }
        /// <summary>
        /// Sets a fixed fan duty on every NV and AMD card. A value of -1 or lower hands the fans
        /// back instead: NV cards return to default control and AMD cards return to the current
        /// zero-RPM switch. Any exception is swallowed and ends the loop early.
        /// </summary>
        internal void SetNV_Fan(int value)
        {
            lock (DataCenter.LockVGAObject)
            {
                try
                {
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                        {
                            case Enum_Manufacturer.NV:
                                if (Init_SDK_NVIDIA)
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count > 0)
                                    {
                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[i].ArrFanTable.Count; j++)
                                        {
                                            // An NV card with an empty fan table is skipped
                                            // entirely. On the default path, the reset is sent
                                            // once for each table row.
                                            if (value > -1)
                                                EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[i].SDKIndex, j, value);
                                            else
                                                EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[i].SDKIndex);
                                        }
                                    }
                                }
                                break;
                            case Enum_Manufacturer.AMD:
                                if (Init_SDK_ADLX)
                                {
                                    // Unlike the NV side, AMD sets one duty for the whole card and
                                    // does not depend on the fan table.
                                    if (value > -1)
                                        EX_ADLX.ADLX_SetFanSpeedPercent(ArrCurDataV2[i].SDKIndex, value);
                                    else
                                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[i].SDKIndex, bZeroFrozr_Switch ? 1 : 0);
                                }
                                break;
                        }
                    }
                }
                catch { }
            }
        }
    }
}
