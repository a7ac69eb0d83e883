/*
 * Manages the system's graphics cards through two SDK wrappers, EX_NDA and EX_ADLX, keeping one
 * Struct_VGA_EngineV2 record per entry of DataCenter.PlatformInfo.Graphics_CardSettings, matched
 * by list position. Process_Main resets registry keys and calls Init, which builds the records,
 * starts the wrapper for each manufacturer present, refreshes them and writes clocks and
 * capabilities to the registry; Process_Main then loads the ZeroFrozr setting. Each Monitor call
 * is one pass: it refreshes sensors, picks a fan action from VeryCool mode, the ZeroFrozr switch
 * and the fan tables, writes usage and temperature, and advances the VeryCool timers. The setters
 * push clocks, modes, boost and fan overrides per card and raise one-shot change flags that the
 * next Monitor pass consumes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using SharpDX.DXGI;
using Microsoft.Win32;
using CS_CommonAPI;

namespace API_Engine
{
    /// <summary>
    /// Each per-card list here is indexed the same way as Graphics_CardSettings, so index i in
    /// ArrCurDataV2 and index i in the settings list describe the same card.
    /// </summary>
    class C_VGA_Engine
    {
        /// <summary>
        /// Shuts down only the wrappers whose Init reported success; a wrapper that was created but
        /// failed to start is not destroyed here.
        /// </summary>
        public void Destroy()
        {
            if (Init_SDK_NVIDIA) _EX_NDA.Destroy();
            if (Init_SDK_ADLX) _EX_ADLX.Destroy();
        }

        internal CultureInfo CultureInfoUS = new CultureInfo("en-US");
        internal EX_NDA _EX_NDA = null;
        internal EX_ADLX _EX_ADLX = null;
        /// <summary>
        /// Set from the wrappers' Init results; every setter returns Init_SDK_NVIDIA ||
        /// Init_SDK_ADLX, so callers get false only when neither SDK started.
        /// </summary>
        internal bool Init_SDK_NVIDIA = false;
        internal bool Init_SDK_ADLX = false;

        /// <summary>
        /// One entry per configured card, rebuilt by Init; a card's SDKIndex is the position passed
        /// to the wrapper calls, and -1 marks a card with no SDK mapping.
        /// </summary>
        internal List<Struct_VGA_EngineV2> ArrCurDataV2 = new List<Struct_VGA_EngineV2>();
        /// <summary>
        /// VeryCool mode forces fans to 100%; Monitor counts passes in Fan_VeryCool_Run_Counts and
        /// ends the mode on the 31st pass.
        /// </summary>
        internal bool Fan_VeryCool_Status = false;
        internal int Fan_VeryCool_Run_Counts = 0;
        /// <summary>
        /// Counts Monitor passes after VeryCool ends; Fan_VeryCool_WaitNext_Status stays true until
        /// this exceeds 300.
        /// </summary>
        internal int Fan_VeryCool_WaitNext_Counts = 0;
        /// <summary>
        /// Pending-transition markers for Monitor: bSNOW_Change is true while VeryCool's 100%
        /// command has been issued and not yet undone; the ZeroFrozr and SmartFAN flags start true
        /// so the first normal pass applies the current fan mode once.
        /// </summary>
        internal bool bSNOW_Change = false;
        internal bool bZeroFrozr_Change = true;
        internal bool bSmartFAN_Change = true;
        public bool Fan_VeryCool_WaitNext_Status = false;
        internal bool IsSupport_ZeroFrozr = false;
        /// <summary>
        /// When several cards support ZeroFrozr, Init leaves the default of the last such card
        /// here.
        /// </summary>
        internal bool IsZeroFrozrDefaultOn = true;
        internal bool IsSupport_FanTool = false;
        internal bool IsSupport_CoolerBoost = true;
        internal bool bLastZeroFrozr = true;
        /// <summary>
        /// Current ZeroFrozr choice, loaded by Process_Main from the registry and changed by
        /// SetZeroFrozr; Monitor, SetBoostSettings and SetNV_Fan read it to decide zero-RPM on or
        /// off.
        /// </summary>
        internal bool bZeroFrozr_Switch = false;
        internal List<string> ListSyncMode = new List<string>();
        internal bool SyncModeZeroFrozr = false;
        internal bool IsSupportSyncFAN = false;

        /// <summary>
        /// Held by Monitor and SetNV_Fan so a monitor pass and a manual fan override never issue
        /// fan commands at the same time.
        /// </summary>
        object locker = new object();

        /// <summary>
        /// Returns false with nothing built when no cards are configured, and false when neither
        /// SDK starts; only a successful start leads to the first refresh and the registry publish.
        /// </summary>
        internal bool Init()
        {
            if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
            {
                // Builds a list of Count null slots, which the loop then fills with fresh records
                // so each card has its own fan lists.
                ArrCurDataV2 = new Struct_VGA_EngineV2[DataCenter.PlatformInfo.Graphics_CardSettings.Count].ToList();
                for (int i = 0; i < ArrCurDataV2.Count; i++)
                {
                    ArrCurDataV2[i] = new Struct_VGA_EngineV2();
                    ArrCurDataV2[i].SDKIndex = -1;
                    ArrCurDataV2[i].FanCounts = DataCenter.PlatformInfo.Graphics_CardSettings[i].iFanMonitor;
                    // Fan RPM and duty lists are sized by the card's iFanMonitor count and start
                    // at zero; a card with iFanMonitor 0 gets empty lists.
                    ArrCurDataV2[i].FanRPMs = new int[ArrCurDataV2[i].FanCounts].ToList();
                    ArrCurDataV2[i].FanDutys = new int[ArrCurDataV2[i].FanCounts].ToList();
                    ArrCurDataV2[i].Clock_Offset = 1;
                    ArrCurDataV2[i].MemClock_Offset = 1;
                    ArrCurDataV2[i].ArrExtDataType = new List<int>();
                    ArrCurDataV2[i].ArrExtData = new List<double>();
                }

                // A wrapper is created only when at least one card of its manufacturer is
                // configured, so _EX_NDA or _EX_ADLX stays null otherwise and every use is guarded
                // by the matching Init flag.
                if (DataCenter.PlatformInfo.Graphics_CardSettings.FindIndex(x => x.Manufacturer == Enum_Manufacturer.NVIDIA) > -1)
                {
                    _EX_NDA = new EX_NDA();
                    Init_SDK_NVIDIA = _EX_NDA.Init();
                }

                if (DataCenter.PlatformInfo.Graphics_CardSettings.FindIndex(x => x.Manufacturer == Enum_Manufacturer.AMD) > -1)
                {
                    _EX_ADLX = new EX_ADLX();
                    Init_SDK_ADLX = _EX_ADLX.Init();
                }

                // Any card whose SDKIndex is still -1 here is relabelled Unknow, which makes every
                // later manufacturer switch skip it; the capability flags are set true when any
                // card has the feature.
                for (int iIndex = 0; iIndex < ArrCurDataV2.Count; iIndex++)
                {
                    if (ArrCurDataV2[iIndex].SDKIndex == -1) DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer = Enum_Manufacturer.Unknow;
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportFANTool) IsSupport_FanTool = true;
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportZero)
                    {
                        IsSupport_ZeroFrozr = true;
                        IsZeroFrozrDefaultOn = DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bZeroFrozrDefaultOn;
                    }
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsSupportSyncFAN == 1) IsSupportSyncFAN = true;
                }

                if (Init_SDK_NVIDIA || Init_SDK_ADLX)
                {
                    // The refresh runs before PreParseInfo, which copies the records' clock and
                    // VRAM fields into the registry.
                    RefreshHWInfo(true);
                    PreParseInfo();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the card count and, per card, base and maximum clocks, fan counts and capability
        /// flags under keys suffixed with the card's HWIndex, and loads any saved user clocks into
        /// Clock_Set and MemClock_Set.
        /// </summary>
        internal void PreParseInfo()
        {
            C_Registry.SetKeyValue("Monitor", "GPU_Counts", DataCenter.PlatformInfo.Graphics_CardSettings.Count, RegistryValueKind.DWord);
            C_Registry.SetKeyValue("HWInfo\\VGA", "Support GPU Counts", DataCenter.PlatformInfo.Graphics_CardSettings.Count, RegistryValueKind.DWord);

            for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
            {
                int iHWIndex = DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex;
                int iSDKIndex = ArrCurDataV2[iIndex].SDKIndex;

                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUDefClock_" + iHWIndex.ToString(), ArrCurDataV2[iIndex].Clock_Base, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMaxClock_" + iHWIndex.ToString(), ArrCurDataV2[iIndex].Clock_Max, RegistryValueKind.DWord);

                // A saved value above -1 becomes the user clock; anything else falls back to the
                // base clock, e.g. a stored 1800 gives Clock_Set 1800, while -1 gives Clock_Set =
                // Clock_Base.
                int userClock = C_Registry.GetKeyIntValue("Component\\Engine\\VGA_Data", "Clock_" + iHWIndex.ToString());
                ArrCurDataV2[iIndex].Clock_Set = userClock>-1? userClock : ArrCurDataV2[iIndex].Clock_Base;

                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMemDefClock_" + iHWIndex.ToString(), ArrCurDataV2[iIndex].MemClock_Base, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "GPUMemMaxClock_" + iHWIndex.ToString(), ArrCurDataV2[iIndex].MemClock_Max, RegistryValueKind.DWord);

                userClock = C_Registry.GetKeyIntValue("Component\\Engine\\VGA_Data", "MemClock_" + iHWIndex.ToString());
                ArrCurDataV2[iIndex].MemClock_Set = userClock > -1 ? userClock : ArrCurDataV2[iIndex].MemClock_Base;

                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "FAN Monitor Counts_" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].iFanMonitor, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "FAN Control Counts_" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsSupportSyncFAN_" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsSupportSyncFAN, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsNaviTruningControl" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsNavi_TruningControl, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "IsNaviBoostControl" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsNavi_BoostControl, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("HWInfo\\VGA", "AdapterName_" + iHWIndex.ToString(), DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MKT, RegistryValueKind.String);
                C_Registry.SetKeyValue("HWInfo\\VGA", "VRAM_" + iHWIndex.ToString(), ArrCurDataV2[iIndex].VRAM, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Asks each card's wrapper to refresh its data; bRealGet is passed only to the EX_ADLX
        /// refresh, and cards marked Unknow are skipped.
        /// </summary>
        internal bool RefreshHWInfo(bool bRealGet)
        {
            for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
            {
                switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
                {
                    case Enum_Manufacturer.NVIDIA:
                        if (Init_SDK_NVIDIA) { _EX_NDA.RefreshHWInfo(iIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex, ArrCurDataV2[iIndex].SDKIndex); }
                        break;
                    case Enum_Manufacturer.AMD:
                        if (Init_SDK_ADLX) { _EX_ADLX.RefreshHWInfo(iIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex, ArrCurDataV2[iIndex].SDKIndex, bRealGet); }
                        break;
                }
            }
            return (Init_SDK_NVIDIA || Init_SDK_ADLX);
        }

        /// <summary>
        /// Exceptions anywhere in the pass are logged and end it early, which also skips the
        /// VeryCool counters for that pass.
        /// </summary>
        internal void Monitor()
        {
            lock (locker)
            {
                try
                {
                    // The change flags are copied once before the card loop because the loop sets
                    // and clears them; every card in this pass then decides from the same values.
                    bool bSNOW_Pass = bSNOW_Change;
                    bool bZeroFrozr_Pass = bZeroFrozr_Change;
                    bool bSmartFAN_Pass = bSmartFAN_Change;
                    for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
                    {
                        switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
                        {
                            case Enum_Manufacturer.NVIDIA:
                                if (Init_SDK_NVIDIA)
                                {
                                    _EX_NDA.RefreshHWInfo(iIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex, ArrCurDataV2[iIndex].SDKIndex);

                                    // Fan control runs only when a fan module exists or the
                                    // CoolorBoost request is set, and is skipped entirely while
                                    // DataCenter.bNV_Setting is true; the sensor refresh and
                                    // registry writes still happen.
                                    if (DataCenter.IsExistFANModule || DataCenter.IsPELRAVELRobot_CoolorBoost)
                                    {
                                        int DeviceTemp = _EX_NDA.ArrSensorsInfo[ArrCurDataV2[iIndex].SDKIndex].GPU_Temperature_Current;

                                        if (!DataCenter.bNV_Setting)
                                        {
                                            if (Fan_VeryCool_Status)
                                            {
                                                // On the first VeryCool pass bSNOW_Pass is false, so
                                                // fans are set to 100% once and all three change
                                                // flags are raised; later VeryCool passes see the
                                                // flag and skip the command, and the raised
                                                // ZeroFrozr and SmartFAN flags make the first pass
                                                // after VeryCool reapply the normal mode.
                                                if (!bSNOW_Pass)
                                                {
                                                    bSNOW_Change = true;
                                                    bSmartFAN_Change = true;
                                                    bZeroFrozr_Change = true;
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost) C_Log.Print("  IsPELRAVELRobot_CoolorBoost.");
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count > 0)
                                                    {
                                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count; j++) EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[iIndex].SDKIndex, j, 100);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The temperature is clamped to 1..100 because it is
                                                // used as a 1-based index into each fan table row;
                                                // e.g. 65 °C reads entry 64, and a reading of -3
                                                // reads entry 0.
                                                if (DeviceTemp <= 0)
                                                {
                                                    C_Log.Print($"  GPU Temp : {DeviceTemp} (<= 0).");
                                                    DeviceTemp = 1;
                                                }
                                                else if (DeviceTemp > 100)
                                                {
                                                    C_Log.Print($"  GPU Temp : {DeviceTemp} (> 100).");
                                                    DeviceTemp = 100;
                                                }

                                                // With ZeroFrozr on for a supporting card, the
                                                // default fan behaviour is restored only on a pass
                                                // with a pending ZeroFrozr change; otherwise the
                                                // fan-table percentage for the current temperature
                                                // is written to each fan on every pass.
                                                if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportZero && bZeroFrozr_Switch)
                                                {
                                                    if (bZeroFrozr_Pass) EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[iIndex].SDKIndex);
                                                }
                                                else
                                                {
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count > 0)
                                                    {
                                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count; j++)
                                                        {
                                                            EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[iIndex].SDKIndex, j, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[j][DeviceTemp - 1]);
                                                        }
                                                    }
                                                }
                                            }

                                            // Outside VeryCool, a pending bSNOW_Change means
                                            // VeryCool just ended, so the card's default fan speed
                                            // is restored and the CoolorBoost request is cleared;
                                            // the ZeroFrozr and SmartFAN flags are then cleared so
                                            // their one-shot commands do not repeat.
                                            if (!Fan_VeryCool_Status)
                                            {
                                                if (bSNOW_Pass)
                                                {
                                                    bSNOW_Change = false;
                                                    EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[iIndex].SDKIndex);
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost) { C_Log.Print($"  IsPELRAVELRobot_CoolorBoost: Default."); DataCenter.IsPELRAVELRobot_CoolorBoost = false; }
                                                }
                                                bZeroFrozr_Change = false;
                                                bSmartFAN_Change = false;
                                            }

                                        }
                                    }
                                }
                                break;
                            case Enum_Manufacturer.AMD:
                                if (Init_SDK_ADLX)
                                {
                                    _EX_ADLX.RefreshHWInfo(iIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex, ArrCurDataV2[iIndex].SDKIndex, true);

                                    if (DataCenter.IsExistFANModule || DataCenter.IsPELRAVELRobot_CoolorBoost)
                                    {
                                        int DeviceTemp = _EX_ADLX.ArrSensorsInfo[ArrCurDataV2[iIndex].SDKIndex].GPU_Temperature;

                                        if (!DataCenter.bNV_Setting)
                                        {
                                            if (Fan_VeryCool_Status)
                                            {
                                                if (!bSNOW_Pass)
                                                {
                                                    // If the card supports ZeroFrozr and no ZeroFrozr
                                                    // change is pending, zero RPM is turned off before
                                                    // the 100% command.
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportZero && !bZeroFrozr_Pass) EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, 0);
                                                    bSNOW_Change = true;
                                                    bSmartFAN_Change = true;
                                                    bZeroFrozr_Change = true;
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost) C_Log.Print("  IsPELRAVELRobot_CoolorBoost.");
                                                    EX_ADLX.ADLX_SetFanSpeedPercent(ArrCurDataV2[iIndex].SDKIndex, 100);
                                                }
                                            }
                                            else
                                            {
                                                // The condition reduces to "no ZeroFrozr support, or
                                                // the switch is on": zero RPM is enabled once per
                                                // pending change; otherwise, once per pending
                                                // SmartFAN change, the first ten values of the first
                                                // fan-table row are sent as the fan curve.
                                                if (!DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportZero || (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].bSupportZero && bZeroFrozr_Switch))
                                                {
                                                    if (bZeroFrozr_Pass)
                                                    {
                                                        C_Log.Print("  Switch zero frozr = on.");
                                                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, 1);
                                                    }
                                                }
                                                else
                                                {
                                                    if (bSmartFAN_Pass)
                                                    {
                                                        C_Log.Print("  Switch zero frozr = off.");
                                                        // Cleared here at once, not only at the end of the
                                                        // pass, so later cards in this pass that read the
                                                        // live flag see no pending change.
                                                        bSmartFAN_Change = false;
                                                        EX_ADLX.ADLX_SetFanPoint(ArrCurDataV2[iIndex].SDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][0], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][1],
                                                        DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][2], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][3], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][4],
                                                        DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][5], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][6], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][7],
                                                        DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][8], DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable[0][9]);
                                                    }
                                                }
                                            }

                                            if (!Fan_VeryCool_Status)
                                            {
                                                if (bSNOW_Pass)
                                                {
                                                    bSNOW_Change = false;
                                                    // After VeryCool ends, zero RPM is switched back on
                                                    // here only for a card whose fan table is null.
                                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable == null) EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, 1);
                                                    if (DataCenter.IsPELRAVELRobot_CoolorBoost) { C_Log.Print($"  IsPELRAVELRobot_CoolorBoost: Default."); DataCenter.IsPELRAVELRobot_CoolorBoost = false; }
                                                }
                                                bZeroFrozr_Change = false;
                                                bSmartFAN_Change = false;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        // The per-card temperature is written only when some card supports fan
                        // sync; usage is written for every card on every pass.
                        if (IsSupportSyncFAN) C_Registry.SetKeyValue(@"HWInfo\VGA\", $"TempC_{DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex}", ArrCurDataV2[iIndex].Temp_C, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue("Monitor", $"GPU_Usage_{DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].HWIndex}", ArrCurDataV2[iIndex].Usage, RegistryValueKind.DWord);
                    }

                    // With one call per pass, VeryCool lasts 31 passes: the counter reaches 31,
                    // the mode stops and the wait period starts, unless the CoolorBoost request is
                    // set, which skips the wait.
                    if (Fan_VeryCool_Status)
                    {
                        Fan_VeryCool_Run_Counts++;
                        if (Fan_VeryCool_Run_Counts > 30)
                        {
                            Fan_VeryCool_Status = false;
                            Fan_VeryCool_Run_Counts = 0;
                            Fan_VeryCool_WaitNext_Status = true;
                            C_Log.Print("  # Fan VeryCool status : stop for over 30s.");
                            if (DataCenter.IsPELRAVELRobot_CoolorBoost)
                            {
                                Fan_VeryCool_WaitNext_Counts = 0;
                                Fan_VeryCool_WaitNext_Status = false;
                                C_Log.Print("  # Fan VeryCool status : recovery available [IsPELRAVELRobot_CoolorBoost].");
                            }
                        }
                    }

                    // The wait period ends on the 301st pass after it starts, when
                    // Fan_VeryCool_WaitNext_Status returns to false.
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
                }
                catch (Exception ex)
                {
                    C_Log.Print("  # GPU Monitor excpetion : " + ex.Message);
                };
            }
        }

        /// <summary>
        /// When IsClearRegValue is set, the saved VGA_Data key is removed first, so PreParseInfo
        /// finds no stored user clocks and every card starts at its base clocks.
        /// </summary>
        internal bool Process_Main()
        {
            if (DataCenter.IsClearRegValue)
            {
                if(C_Registry.IsKeyExist("Component\\Engine\\VGA_Data")) { C_Registry.DeleteSubKeyTree("Component\\Engine", "VGA_Data"); }
            }
            // The VGA key is deleted and recreated on every start, before Init writes to the
            // registry.
            C_Registry.DeleteSubKeyTree("", "VGA");
            C_Registry.CreateSubKey("", "VGA");
            DataCenter.SupportVGA = Init();
            C_Log.Print($"  VGA engine init : {DataCenter.SupportVGA.ToString()}");

            if (!DataCenter.SupportVGA) return false;
            else
            {
                if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                {
                    // A stored 1 means on and 2 means off, the same encoding SetZeroFrozr writes;
                    // any other value uses the default from the last card that supports ZeroFrozr.
                    switch (C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr"))
                    {
                        case 1: bLastZeroFrozr = true; bZeroFrozr_Switch = true; break;
                        case 2: bLastZeroFrozr = false; bZeroFrozr_Switch = false; break;
                        default: bLastZeroFrozr = IsZeroFrozrDefaultOn; bZeroFrozr_Switch = IsZeroFrozrDefaultOn; break;
                    }
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Passes the mode string unchanged to each card's wrapper; the wrapper decides what the
        /// string means.
        /// </summary>
        internal bool SetMode(string StrMode)
        {
            for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
            {
                switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
                {
                    case Enum_Manufacturer.NVIDIA:
                        if (Init_SDK_NVIDIA) { _EX_NDA.SetMode(iIndex, ArrCurDataV2[iIndex].SDKIndex, StrMode); }
                        break;
                    case Enum_Manufacturer.AMD:
                        if (Init_SDK_ADLX) { _EX_ADLX.SetMode(iIndex, ArrCurDataV2[iIndex].SDKIndex, StrMode); }
                        break;
                }
            }
            return (Init_SDK_NVIDIA || Init_SDK_ADLX);
        }

        /// <summary>
        /// The registry write can be skipped with SyncReg false; during VeryCool only the switch is
        /// stored, and the raised change flags make the first pass after VeryCool apply it.
        /// </summary>
        internal bool SetZeroFrozr(bool state, bool SyncReg = true)
        {
            if (SyncReg) C_Registry.SetKeyValue("Component\\Engine", "ZeroFrozrStatus", state ? 1 : 2, RegistryValueKind.DWord);
            bZeroFrozr_Switch = state;
            C_Log.Print("  Set zero frozr = " + state.ToString());
            if (!Fan_VeryCool_Status)
            {
                // Raising the matching change flag makes the next Monitor pass send the new mode
                // once, in addition to the immediate command below.
                if (bZeroFrozr_Switch) bZeroFrozr_Change = true;
                else bSmartFAN_Change = true;
                for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
                {
                    switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
                    {
                        case Enum_Manufacturer.NVIDIA:
                            if (Init_SDK_NVIDIA) { EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[iIndex].SDKIndex); }
                            break;
                        case Enum_Manufacturer.AMD:
                            if (Init_SDK_ADLX) { EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, bZeroFrozr_Switch?1:0); }
                            break;
                    }
                }
            }
            return (Init_SDK_NVIDIA || Init_SDK_ADLX);
        }

        /// <summary>
        /// iIndex is a position in Graphics_CardSettings and is not range-checked here; the
        /// requested values are stored before any manufacturer check, so an Unknow card keeps them
        /// without any SDK call.
        /// </summary>
        internal bool SetUserClock(int iIndex, int iClock, int iMemClock)
        {
            ArrCurDataV2[iIndex].Clock_Set = iClock;
            ArrCurDataV2[iIndex].MemClock_Set = iMemClock;
            switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
            {
                case Enum_Manufacturer.NVIDIA:
                    if (Init_SDK_NVIDIA)
                    {
                        EX_NDA.NDA_SetCoreClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].Clock_Set);
                        EX_NDA.NDA_SetVRAMClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].MemClock_Set);
                        // The card whose index equals DataCenter.For_SPB_85_Power gets an 85 power
                        // cap and every other card 100; clocks are passed to the SDK unclamped on
                        // this path.
                        if (DataCenter.For_SPB_85_Power==iIndex)
                            EX_NDA.NDA_SetPowerCap(iIndex, 85.0F);
                        else
                            EX_NDA.NDA_SetPowerCap(iIndex, 100.0F);
                    }
                    break;
                case Enum_Manufacturer.AMD:
                    if (Init_SDK_ADLX)
                    {
                        // The requested clocks are clamped to the card's range, e.g. Clock_Min 500
                        // and Clock_Max 2500 turn a request of 3000 into 2500, and the clamped
                        // value stays in Clock_Set.
                        if (ArrCurDataV2[iIndex].Clock_Set < ArrCurDataV2[iIndex].Clock_Min) ArrCurDataV2[iIndex].Clock_Set = ArrCurDataV2[iIndex].Clock_Min;
                        else if (ArrCurDataV2[iIndex].Clock_Set > ArrCurDataV2[iIndex].Clock_Max) ArrCurDataV2[iIndex].Clock_Set = ArrCurDataV2[iIndex].Clock_Max;
                        if (ArrCurDataV2[iIndex].MemClock_Set < ArrCurDataV2[iIndex].MemClock_Min) ArrCurDataV2[iIndex].MemClock_Set = ArrCurDataV2[iIndex].MemClock_Min;
                        else if (ArrCurDataV2[iIndex].MemClock_Set > ArrCurDataV2[iIndex].MemClock_Max) ArrCurDataV2[iIndex].MemClock_Set = ArrCurDataV2[iIndex].MemClock_Max;
                        // ADLX_SetAutoDefault is called before ADLX_SetAllClock for this card.
                        EX_ADLX.ADLX_SetAutoDefault(ArrCurDataV2[iIndex].SDKIndex);
                        EX_ADLX.ADLX_SetAllClock(ArrCurDataV2[iIndex].SDKIndex, ArrCurDataV2[iIndex].Clock_Set, ArrCurDataV2[iIndex].MemClock_Set);
                    }
                    break;
            }
            return (Init_SDK_NVIDIA || Init_SDK_ADLX);
        }

        /// <summary>
        /// Acts only on Enum_Manufacturer.AMD cards and returns true regardless of whether any SDK
        /// started or any call succeeded.
        /// </summary>
        internal bool SetBoostSettings(int IsEnabled)
        {
            for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
            {
                if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer == Enum_Manufacturer.AMD)
                {
                    if (Init_SDK_ADLX)
                    {
                        // The zero-RPM state is reapplied from the current switch before the boost
                        // setting is checked.
                        EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, bZeroFrozr_Switch ? 1 : 0);
                        C_Log.Print($"  SetBoostSettings [{iIndex}] : {IsEnabled}, IsNaviControl : {DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsNavi_BoostControl}");
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsNavi_BoostControl)
                        {
                            int TmpIsEnabled;
                            EX_ADLX.ADLX_GetBoostSettings(ArrCurDataV2[iIndex].SDKIndex, out TmpIsEnabled);
                            C_Log.Print($"  ADLX GetBoostSettings [{iIndex}] : {TmpIsEnabled}");
                            // The current boost state is read first, and the set call is made only
                            // when it differs from the request, so an unchanged setting causes no
                            // write.
                            if (TmpIsEnabled != IsEnabled)
                            {
                                C_Log.Print($"  ADLX SetBoostSettings [{iIndex}]");
                                bool ret = EX_ADLX.ADLX_SetBoostSettings(ArrCurDataV2[iIndex].SDKIndex, IsEnabled);
                                C_Log.Print($"  Ret_Boost On [{iIndex}] : {ret}");
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds processes with the given name, records the first one's executable path before
        /// killing all of them, waits and restarts that path; any exception, including one from
        /// reading MainModule, is swallowed.
        /// </summary>
        internal void Detect_Afterburner()
        {
            try
            {
                Process[] ArrProcess = Process.GetProcessesByName("PELRAVELAfterburner");
                if (ArrProcess.Length > 0)
                {
                    string PathName = ArrProcess[0].MainModule.FileName;
                    for (int i = 0; i < ArrProcess.Length; i++) ArrProcess[i].Kill();
                    // SpinUntil with a condition that never becomes true returns after the 100 ms
                    // timeout, giving the killed processes time to exit before the restart.
                    SpinWait.SpinUntil(() => false, 100);
                    if (File.Exists(PathName)) EX_Task.ExecuteTask($"{PathName}", "", true, 2);
                }
            }
            catch { };
        }
        /// <summary>
        /// A value of 0 or more is applied as a fixed fan percentage to every card; -1 or below
        /// returns NVIDIA cards to their default fan speed and AMD cards to the zero-RPM state from
        /// the current switch.
        /// </summary>
        internal void SetNV_Fan(int value)
        {
            lock (locker)
            {
                try
                {
                    for (int iIndex = 0; iIndex < DataCenter.PlatformInfo.Graphics_CardSettings.Count; iIndex++)
                    {
                        switch (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].Manufacturer)
                        {
                            case Enum_Manufacturer.NVIDIA:
                                if (Init_SDK_NVIDIA) 
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count > 0)
                                    {
                                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].ArrFanTable.Count; j++)
                                        {
                                            // The command is sent once per fan-table entry, so an
                                            // NVIDIA card with an empty fan table gets no command
                                            // at all.
                                            if (value> -1) EX_NDA.NDA_SetFanSpeedPercent_2(ArrCurDataV2[iIndex].SDKIndex, j, value);
                                            else EX_NDA.NDA_SetDefaultFanSpeed_3(ArrCurDataV2[iIndex].SDKIndex);
                                        }
                                    }
                                }
                                break;
                            case Enum_Manufacturer.AMD:
                                if (Init_SDK_ADLX) 
                                {
                                    if (value > -1) EX_ADLX.ADLX_SetFanSpeedPercent(ArrCurDataV2[iIndex].SDKIndex, value);
                                    else EX_ADLX.ADLX_SetZeroRPM(ArrCurDataV2[iIndex].SDKIndex, bZeroFrozr_Switch ? 1 : 0);
                                }
                                break;
                        }
                    }
                }
                catch { };
            }
        }
    }
}
