/*
 * Wraps the native ADLX library for AMD graphics adapters and maps its adapters onto the card
 * records kept in DataCenter. Init loads the library, counts adapters, reads each adapter's
 * information and links discrete adapters to configured cards by hardware ID, storing the adapter
 * index as the card's SDKIndex. RefreshHWInfo and SetMode then use that SDKIndex to copy sensor
 * readings into the card records and to apply mode clock presets and zero-fan settings. Destroy
 * restores each AMD card to defaults and unloads the library. A Navi tuning-control change runs on
 * a delayed background thread held in DataCenter.Thread_TuningTimeout, which both SetTuningControl
 * and Destroy interrupt.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Threading;

namespace API_Engine
{
    public class EX_ADLX
    {
        /// <summary>
        /// Every import below binds to this relative path, and P/Invoke loads the native library on
        /// the first call to any of them.
        /// </summary>
        public const string ADLX_DLL_FileName = @"Lib\ADLX.dll";

        /// <summary>
        /// Takes the path of a second native library, which Init gives as amdadlx32.dll. Like every
        /// import here, it reports success as a bool, and CharSet.Unicode marshals the string as
        /// UTF-16.
        /// </summary>
        [DllImport(ADLX_DLL_FileName, EntryPoint="ADLX_Initialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_Initialize(string LocalPath);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_Unload", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_Unload();
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_GetGPUCounts", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_GetGPUCounts(out int GpuCounts);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_GetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_GetInformation(int iAdapterIndex, out ADLX_Information Info);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_GetSensors", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_GetSensors(int iAdapterIndex, out ADLX_Sensors GpuSensors);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetZeroRPM", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetZeroRPM(int iAdapterIndex, int iEnabled);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetFanSpeedPercent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetFanSpeedPercent(int iAdapterIndex, int FanSpeedPercent);
        /// <summary>
        /// Takes a fan curve as five temperature and fan pairs, passed as separate ints in the
        /// order T_1, Fan_1 through T_5, Fan_5.
        /// </summary>
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetFanPoint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetFanPoint(int iAdapterIndex,
                                                   int T_1, int Fan_1,
                                                   int T_2, int Fan_2,
                                                   int T_3, int Fan_3,
                                                   int T_4, int Fan_4,
                                                   int T_5, int Fan_5);
        /// <summary>
        /// SetMode passes the GPU and memory clock values of the chosen preset, or the user-set
        /// clocks, through these two int parameters.
        /// </summary>
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetAllClock", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetAllClock(int iAdapterIndex, int KeepGPUClock, int KeepMemoryClock);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_GetTuningControl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_GetTuningControl(int iAdapterIndex, out int iEnabled);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetTuningControl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetTuningControl(int iAdapterIndex, int iEnabled);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetAutoDefault", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetAutoDefault(int iAdapterIndex);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_GetBoostSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_GetBoostSettings(int iAdapterIndex, out int iEnabled);
        [DllImport(ADLX_DLL_FileName, EntryPoint = "ADLX_SetBoostSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ADLX_SetBoostSettings(int iAdapterIndex, int iEnabled);

        /// <summary>
        /// Set by Init from the native adapter count. It sizes both arrays below, which are indexed
        /// by adapter (SDK) index, not by card index.
        /// </summary>
        internal int GpuCounts = 0;
        /// <summary>
        /// Stays null if Init fails before allocation. Each slot keeps default values when
        /// GetInformation fails for that adapter.
        /// </summary>
        public ADLX_Information[] ArrGraphicsInfo = null;
        /// <summary>
        /// Filled only by RefreshHWInfo, one slot per adapter, when a real read succeeds.
        /// </summary>
        public ADLX_Sensors[] ArrSensorsInfo = null; 
        internal EX_ADLX() { }
        //==========================================================================================
        internal bool Init()
        {
            // On failure nothing is allocated, so both arrays remain null.
            if (!ADLX_Initialize(@"Lib\amdadlx32.dll")) return false;
            // A failed count and a count of zero both end Init here, before any array exists.
            if (!ADLX_GetGPUCounts(out GpuCounts) || GpuCounts <= 0) return false;
            ArrGraphicsInfo = new ADLX_Information[GpuCounts];
            ArrSensorsInfo = new ADLX_Sensors[GpuCounts];
            //========================================================
            for (int i = 0; i < GpuCounts; i++)
            {
                C_Log.Print($"  Begin init [{i}] - ADLX GetInformation");
                // When this call fails, the adapter's slot keeps its default values and the
                // adapter is linked to no card.
                if (ADLX_GetInformation(i, out var tmpInfo))
                {
                    // Copies the marshalled struct into the array slot, so later reads in
                    // RefreshHWInfo use the stored values.
                    C_Marshal.StructClone(tmpInfo, ref ArrGraphicsInfo[i]);
                    //=== ADLX PNP String -> HWID
                    string HWID = "";
                    // Drops everything before "VEN_". When the PNP string has no "VEN_", HWID
                    // stays empty and the regex below cannot match.
                    int iHWIDPos = tmpInfo.PNPString.IndexOf("VEN_");
                    if(iHWIDPos > -1) HWID = tmpInfo.PNPString.Remove(0, iHWIDPos);
                    // The match only confirms the shape. The fixed offsets on the next line depend
                    // on HWID starting with VEN_, which the trim above guarantees.
                    MatchCollection matches = Regex.Matches(HWID, @"VEN_[0-9A-Za-z]{4}&DEV_[0-9A-Za-z]{4}&SUBSYS_[0-9A-Za-z]{8}");
                    if (matches.Count > 0)
                    {
                        // Keeps only the hex fields. For example,
                        // "VEN_AAAA&DEV_BBBB&SUBSYS_CCCCCCCC" gives AAAA from offset 4, BBBB from
                        // offset 13 and CCCCCCCC from offset 25, producing "AAAABBBBCCCCCCCC".
                        HWID = HWID.Substring(4, 4) + HWID.Substring(13, 4) + HWID.Substring(25, 8);
                        // The same index j addresses both Graphics_CardSettings and ArrCurDataV2,
                        // so the two lists are expected to line up card by card.
                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings.Count; j++)
                        {
                            // Only discrete adapters match, and only cards still at SDKIndex -1.
                            // Two cards with the same HWID therefore take adapters in enumeration
                            // order. The string comparison is case-sensitive.
                            if ((tmpInfo.IsDiscrete == 1) && DataCenter.VGA_Engine.ArrCurDataV2[j].SDKIndex == -1 && DataCenter.PlatformInfo.Graphics_CardSettings[j].HWID.Equals(HWID))
                            {
                                DataCenter.VGA_Engine.ArrCurDataV2[j].SDKIndex = i;
                                DataCenter.VGA_Engine.ArrCurDataV2[j].VRAM = tmpInfo.Memory_TotalSize;
                                // Stops after the first match, so one adapter links to at most one
                                // card.
                                break;
                            }
                        }
                    }
                }
                C_Log.Print($"  End init [{i}] - ADLX GetInformation");
            }
            // Returns true once the adapters are enumerated, even if no adapter matched a
            // configured card.
            return true;
        }
        //==========================================================================================
        internal void Destroy()
        {
            C_Log.Print("  Begin ADLX Destroy.");
            try
            {
                // A pending tuning thread is stopped first, before any reset or unload takes
                // place.
                if (DataCenter.Thread_TuningTimeout != null)
                {
                    DataCenter.Thread_TuningTimeout.Interrupt();
                    DataCenter.Thread_TuningTimeout = null;
                }
            }
            catch (Exception e)
            {
                // A failure here is logged and does not prevent the reset and unload below.
                C_Log.Print($"  ADLX Destroy -1 : {e.Message}");
            }

            try
            {
                for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                {
                    // Only cards marked AMD are reset. Each reset uses the adapter index that Init
                    // stored for that card.
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.AMD)
                    {
                        ADLX_SetAutoDefault(DataCenter.VGA_Engine.ArrCurDataV2[i].SDKIndex);
                    }
                }
                // Unload comes after the resets because the resets call into the library. An
                // exception in any reset skips the unload.
                ADLX_Unload();
            }
            catch (Exception e)
            {
                // Errors from the resets or the unload are logged instead of propagating to the
                // caller.
                C_Log.Print($"  ADLX Destroy - 2 : {e.Message}");
            }
            C_Log.Print("  End ADLX Destroy.");
        }
        //==========================================================================================
        internal void RefreshHWInfo(int iIndex, int iHWIndex, int iSDKIndex, bool bRealGet)
        {
            // When bRealGet is false, or the sensor read fails, the card record keeps its previous
            // values.
            if (bRealGet && ADLX_GetSensors(iSDKIndex, out var tmpGpuSensorInfo))
            {
                // Caches the fresh readings per adapter. The base clocks below, however, come from
                // the information that Init captured.
                C_Marshal.StructClone(tmpGpuSensorInfo, ref ArrSensorsInfo[iSDKIndex]);
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Usage = ArrSensorsInfo[iSDKIndex].GPU_Usage;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Temp_C = ArrSensorsInfo[iSDKIndex].GPU_Temperature;
                // Fahrenheit is derived from Celsius as C*9/5+32 with rounding. For example, 65
                // gives 117.0 + 32 = 149, and 61 gives 109.8, which rounds to 110, for 142.
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Temp_F = Convert.ToInt32(ArrSensorsInfo[iSDKIndex].GPU_Temperature * 9 / 5d) + 32;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].VRAM_Used = ArrSensorsInfo[iSDKIndex].Memory_Used;
                // A positive default GPU clock in the card settings overrides the adapter-reported
                // default. Zero or a negative value falls back to the value from ADLX.
                if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Default > 0) DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Base = DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Default;
                else DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Base = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Default;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Cur = ArrSensorsInfo[iSDKIndex].GPU_Clock;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Min = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Min;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Max = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Max;
                // Same override rule as for the GPU clock, applied to memory.
                if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Default > 0) DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Base = DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Default;
                else DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Base = ArrGraphicsInfo[iSDKIndex].Memory_Clock_Default;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Cur = ArrSensorsInfo[iSDKIndex].Memory_Clock;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Min = ArrGraphicsInfo[iSDKIndex].Memory_Clock_Min;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Max = ArrGraphicsInfo[iSDKIndex].Memory_Clock_Max;
                // ADLX gives a single RPM value, so every fan slot of the card receives it. Duty
                // is reported as 0.
                for (int i = 0; i < DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanCounts; i++)
                {
                    DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanRPMs[i] = ArrSensorsInfo[iSDKIndex].GPU_FanSpeed_RPM;
                    DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanDutys[i] = 0;
                }
            }
        }
        //==========================================================================================
        internal void SetMode(int iIndex, int iSDKIndex, string StrMode)
        {
            // Every mode first resets the adapter to auto defaults, so each preset is applied from
            // a known state. An unrecognised StrMode changes nothing.
            switch (StrMode)
            {
                case "None":
                    ADLX_SetAutoDefault(iSDKIndex);
                    if (DataCenter.IsExistFANModule)
                    {
                        // Writes 1 or 2 under Component\Engine to record whether zero-fan was last
                        // on or off.
                        if(DataCenter.VGA_Engine.bLastZeroFrozr) CS_CommonAPI.C_Registry.SetKeyValue("Component\\Engine", "ZeroFrozrStatus", 1, RegistryValueKind.DWord);
                        else CS_CommonAPI.C_Registry.SetKeyValue("Component\\Engine", "ZeroFrozrStatus", 2, RegistryValueKind.DWord);
                    }
                    break;
                case "Silent":
                    ADLX_SetAutoDefault(iSDKIndex);
                    ADLX_SetAllClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Silent, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Silent);
                    if (DataCenter.IsExistFANModule)
                    {
                        // If this mode is listed in ListSyncMode, the synced zero-fan value is
                        // used. Otherwise zero-fan is turned on.
                        if (DataCenter.VGA_Engine.ListSyncMode.Contains("Silent"))
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                        }
                        else
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                    }
                    break;
                case "Balanced":
                    ADLX_SetAutoDefault(iSDKIndex);
                    ADLX_SetAllClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Balance, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Balance);
                    if (DataCenter.IsExistFANModule)
                    {
                        // Same rule as Silent, keyed on "Balanced".
                        if (DataCenter.VGA_Engine.ListSyncMode.Contains("Balanced"))
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                        }
                        else
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                    }
                    break;
                case "OC":
                    ADLX_SetAutoDefault(iSDKIndex);
                    // Navi tuning-control cards switch tuning on through the delayed thread
                    // instead of setting performance clocks.
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].IsNavi_TruningControl) SetTuningControl(iIndex, iSDKIndex, 1);
                    else ADLX_SetAllClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Performance, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Performance);
                    if (DataCenter.IsExistFANModule)
                    {
                        // The list key for this mode is "Performance". Without sync, zero-fan is
                        // turned off rather than on.
                        if (DataCenter.VGA_Engine.ListSyncMode.Contains("Performance"))
                            DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                        else DataCenter.VGA_Engine.SetZeroFrozr(false, true);
                    }
                    break;
                case "User":
                    ADLX_SetAutoDefault(iSDKIndex);
                    // Uses the clocks the user set on the card record rather than a preset from
                    // the card settings.
                    ADLX_SetAllClock(iSDKIndex, DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Set, DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Set);
                    if (DataCenter.IsExistFANModule)
                    {
                        // The list key for this mode is "Customize".
                        if (DataCenter.VGA_Engine.ListSyncMode.Contains("Customize"))
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                        }
                        else
                        {
                            DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                    }
                    break;
            }
        }
        //==========================================================================================
        private void SetTuningControl(int iIndex, int iSDKIndex, int IsEnabled)
        {
            // Interrupts any earlier request, so the most recent call decides the tuning state.
            if (DataCenter.Thread_TuningTimeout != null)
            {
                DataCenter.Thread_TuningTimeout.Interrupt();
                DataCenter.Thread_TuningTimeout = null;
            }
            //=== First For Navi..
            if (DataCenter.Thread_TuningTimeout == null)
            {
                Struct_TuningData tmpTuning = new Struct_TuningData();
                tmpTuning.iIndex = iIndex;
                tmpTuning.iSDKIndex = iSDKIndex;
                tmpTuning.IsEnabled = IsEnabled;
                // The thread receives the card index, the adapter index and the requested state as
                // a boxed Struct_TuningData.
                DataCenter.Thread_TuningTimeout = new Thread(SetThreadTuning);
                DataCenter.Thread_TuningTimeout.Start(tmpTuning);
            }
        }
        //==========================================================================================
        private void SetThreadTuning(object In_TuningData)
        {
            try
            {
                // The condition never becomes true, so this waits the full 4000 ms before acting.
                SpinWait.SpinUntil(() => { return false; }, 4000);
                Struct_TuningData CurData = (Struct_TuningData)In_TuningData;
                C_Log.Print($"  ThreadTuning data [{CurData.iSDKIndex}] : {CurData.IsEnabled}, IsNaviControl : {DataCenter.PlatformInfo.Graphics_CardSettings[CurData.iIndex].IsNavi_TruningControl}" );
                ADLX_GetTuningControl(CurData.iSDKIndex,out var iEnabled);
                C_Log.Print($"  GetTuningControl [{CurData.iSDKIndex}] : {iEnabled}");
                // Writes only when the current state differs from the requested one, which avoids
                // a redundant set.
                if (iEnabled != CurData.IsEnabled)
                {
                    C_Log.Print($"  Begin SetThreadTuning [{CurData.iSDKIndex}].");
                    bool result = ADLX_SetTuningControl(CurData.iSDKIndex, CurData.IsEnabled);
                    C_Log.Print($"  End SetThreadTuning [{CurData.iSDKIndex}] : {result}");
                    
                }
            }
            catch (Exception e)
            {
                // Any exception in the thread, including one raised by an interrupt, is logged
                // here, and the setting is then not applied.
                C_Log.Print($"  Exception : {e.Message}");
            }
        }
    }
}
