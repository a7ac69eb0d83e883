/*
 * Wraps a native GPU library loaded from Lib\NDA.dll. Init loads the library, counts adapters and
 * caches each adapter's static information. It then pairs every adapter with the first unpaired
 * configured card slot whose hardware ID matches, recording the adapter index in
 * DataCenter.VGA_Engine.ArrCurDataV2[slot].SDKIndex. From then on calls take two indexes: the slot
 * (iIndex), which indexes ArrCurDataV2 and Graphics_CardSettings, and the adapter (iSDKIndex),
 * which indexes the cached arrays and the native calls. RefreshHWInfo copies a fresh sensor
 * snapshot and the cached clock limits into the slot's live data, SetMode applies per-mode clocks,
 * power caps and fan behaviour, and Destroy restores base clocks and default fans before
 * unloading.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Engine
{
    class EX_NDA
    {
        /// <summary>
        /// Relative library path shared by every extern below; each entry point returns a bool,
        /// which is tested only in Init and RefreshHWInfo.
        /// </summary>
        public const string NDA_DLL_FileName = "Lib\\NDA.dll";
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Initialize();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Unload();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUCounts(out long GpuCounts);                      //取得GPU數量

        /// <summary>
        /// Fills the out struct for one adapter; its BStr fields arrive as managed strings, so the
        /// field order of NDA_InformationV2 must match what the native side writes.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetInformationV2(int iAdapterIndex, out NDA_InformationV2 Info);


        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetSensorsV2(int iAdapterIndex, out NDA_SensorsV2 Sensors);


        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetCoreClock(int iAdapterIndex, int Clock);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetVRAMClock(int iAdapterIndex, int Clock);

        /// <summary>
        /// Takes a float; SetMode passes 85, 100 or the configured iPowerLimit.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetPowerCap(int iAdapterIndex, float power);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetFanSpeedPercent_2(int iAdapterIndex, int CoolerId, int FanPercent);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetDefaultFanSpeed_3(int iAdapterIndex);

        /// <summary>
        /// RefreshHWInfo reads into a local array and copies the value into the slot only when this
        /// returns true.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetFanRPM(int iAdapterIndex, int FanIndex, out int RPM);


        /// <summary>
        /// Adapter count reported by the library; stays 0 if initialization fails, and bounds the
        /// loops in Init and Destroy.
        /// </summary>
        internal long GpuCounts = 0;

        /// <summary>
        /// Static data per adapter index captured in Init; its base clocks are what Destroy and the
        /// None and Balanced modes restore, and entries whose information call failed keep default
        /// values.
        /// </summary>
        internal NDA_InformationV2[] ArrGraphicsInfo = null;
        /// <summary>
        /// Latest sensor snapshot per adapter index, overwritten on each successful RefreshHWInfo.
        /// </summary>
        internal NDA_SensorsV2[] ArrSensorsInfo = null;

        internal EX_NDA()
        {
        }

        /// <summary>
        /// Returns false, with both arrays left null, when the library fails to initialize or
        /// reports zero or fewer adapters; otherwise returns true even if some adapters fail to
        /// report information or match no slot.
        /// </summary>
        internal bool Init()
        {
            if (!NDA_Initialize())
                return false;


            if (!NDA_GetGPUCounts(out GpuCounts) || GpuCounts <= 0)
                return false;

            ArrGraphicsInfo = new NDA_InformationV2[GpuCounts];
            ArrSensorsInfo = new NDA_SensorsV2[GpuCounts];

            for (int i = 0; i < GpuCounts; ++i)
            {
                CS_CommonAPI.C_Log.Print(string.Format("  Begin init [{0}] - NDA GetInformation", i));

                {
                    // A failed information call skips both the cache copy and slot pairing for
                    // this adapter.
                    if (NDA_GetInformationV2(i, out NDA_InformationV2 NDAInfoV2))
                    {
                        CS_CommonAPI.C_Marshal.StructClone<NDA_InformationV2>(NDAInfoV2, ref ArrGraphicsInfo[i]);

                        // Swaps the two 4-character halves of the device ID and appends the
                        // subsystem ID, uppercased: device ID "abcdwxyz" with subsystem "1234"
                        // gives "WXYZABCD1234". A device ID shorter than 8 characters makes
                        // Substring throw.
                        string StrHWID = (NDAInfoV2.Card_pDeviceId.Substring(4, 4) +
                                                        NDAInfoV2.Card_pDeviceId.Substring(0, 4) +
                                                        NDAInfoV2.Card_pSubSystemId).ToUpperInvariant();

                        // ArrCurDataV2 is indexed by the same j, so it needs at least as many
                        // entries as Graphics_CardSettings.
                        for (int j = 0; j < DataCenter.PlatformInfo.Graphics_CardSettings.Count; j++)
                        {
                            // SDKIndex -1 marks an unpaired slot, so two identical cards fill
                            // successive matching slots instead of both landing on the first one.
                            if (DataCenter.VGA_Engine.ArrCurDataV2[j].SDKIndex == -1 && DataCenter.PlatformInfo.Graphics_CardSettings[j].HWID.Equals(StrHWID))
                            {
                                DataCenter.VGA_Engine.ArrCurDataV2[j].SDKIndex = i;
                                DataCenter.VGA_Engine.ArrCurDataV2[j].VRAM = NDAInfoV2.Memory_TotalSize;
                                // A configured core count wins; the adapter's reported count is
                                // used only when the setting is 0.
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_Tensor_Cores == 0)
                                    DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_Tensor_Cores = NDAInfoV2.GPU_Tensor_Cores;
                                // ArrExtDataType and ArrExtData are appended in lockstep so entry
                                // k of one describes entry k of the other; TOPS always carries the
                                // configured value.
                                DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtDataType.Add((int)DataCenterDef.ENUM_ExtDataType.TOPS);
                                DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtData.Add(DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_AI_TOPS);


                                if (DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_CUDA_Cores == 0)
                                    DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_CUDA_Cores = NDAInfoV2.GPU_CUDA_Cores;

                                // TFLOPS and Pixel are appended together, TFLOPS first, with zero
                                // values that RefreshHWInfo later overwrites; it relies on Pixel
                                // sitting right after TFLOPS.
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[j].NVIDIA_CUDA_Cores > 0)
                                {
                                    DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtDataType.Add((int)DataCenterDef.ENUM_ExtDataType.TFLOPS);
                                    DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtDataType.Add((int)DataCenterDef.ENUM_ExtDataType.Pixel);
                                    DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtData.Add(0);
                                    DataCenter.VGA_Engine.ArrCurDataV2[j].ArrExtData.Add(0);
                                }
                                // Stopping at the first match keeps one adapter paired with at
                                // most one slot.
                                break;
                            }
                        }
                    }
                }

                CS_CommonAPI.C_Log.Print(string.Format("  End init [{0}] - NDA GetInformation", i));
            }

            return true;
        }

        /// <summary>
        /// Restores each adapter to its cached base core and memory clocks and to default fan
        /// control, then unloads; results of these calls are not checked.
        /// </summary>
        internal void Destroy()
        {
            for (int i = 0; i < GpuCounts; ++i)
            {
                NDA_SetCoreClock(i, ArrGraphicsInfo[i].GPU_Clock_Base);
                NDA_SetVRAMClock(i, ArrGraphicsInfo[i].VRAM_Clock_Base);
                NDA_SetDefaultFanSpeed_3(i);
            }
            NDA_Unload();
        }

        /// <summary>
        /// iIndex is the slot and iSDKIndex the adapter paired with it in Init. If the sensor call
        /// fails nothing is written and the slot keeps its previous readings.
        /// </summary>
        internal void RefreshHWInfo(int iIndex, int iHWIndex, int iSDKIndex)
        {
            NDA_SensorsV2 SensorsInfo;
            if (NDA_GetSensorsV2(iSDKIndex, out SensorsInfo))
            {
                // Sized from the slot's FanCounts; the slot's FanRPMs and FanDutys arrays must
                // hold at least that many entries.
                int[] arrFanRPM = new int[DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanCounts];
                int[] arrFanDuty = new int[DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanCounts];
                CS_CommonAPI.C_Marshal.StructClone<NDA_SensorsV2>(SensorsInfo, ref ArrSensorsInfo[iSDKIndex]);

                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Usage = ArrSensorsInfo[iSDKIndex].GPU_Usage;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Temp_C = ArrSensorsInfo[iSDKIndex].GPU_Temperature_Current;
                // C*9/5+32 with the multiply in integers and the divide in double: 70 gives
                // 630/5.0+32 = 158, while 31 gives 87.8, which Convert.ToInt32 rounds to 88.
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Temp_F = Convert.ToInt32((ArrSensorsInfo[iSDKIndex].GPU_Temperature_Current * 9 / 5.0) + 32);
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].VRAM_Used = ArrSensorsInfo[iSDKIndex].Memory_Used;

                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Cur = ArrSensorsInfo[iSDKIndex].GPU_Clock_Current;
                // Base, minimum and maximum clocks come from the Init cache rather than the sensor
                // snapshot, so they stay fixed between refreshes.
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Base = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Base;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Min = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Min;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Max = ArrGraphicsInfo[iSDKIndex].GPU_Clock_Max;

                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Cur = ArrSensorsInfo[iSDKIndex].VRAM_Clock_Current;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Base = ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Base;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Min = ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Min;
                DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Max = ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Max;

                for (int j = 0; j < DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanCounts; ++j)
                {
                    // A failed RPM read leaves the slot's previous RPM for that fan in place.
                    if (NDA_GetFanRPM(iSDKIndex, j, out arrFanRPM[j]))
                        DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanRPMs[j] = arrFanRPM[j];

                    // The snapshot carries duty percentages for only two fans; fans from index 2
                    // upward keep whatever duty they had.
                    if (j == 0)
                        DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanDutys[j] = ArrSensorsInfo[iSDKIndex].GPU_FanSpeed_1_Percent;
                    else if (j == 1)
                        DataCenter.VGA_Engine.ArrCurDataV2[iIndex].FanDutys[j] = ArrSensorsInfo[iSDKIndex].GPU_FanSpeed_2_Percent;
                }

                if (DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtDataType != null)
                    for (int j = 0; j < DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtDataType.Count;++j)
                    {
                        // Only TFLOPS entries are recomputed here; TOPS keeps its Init value, and
                        // Pixel is written from within the TFLOPS case.
                        switch(DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtDataType[j])
                        {
                            case (int)DataCenterDef.ENUM_ExtDataType.TFLOPS:
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].NVIDIA_CUDA_Cores > 0)
                                {
                                    // Current clock times configured core count times 2, divided
                                    // by a million: clock 2000 with 10000 cores gives
                                    // 40000000/1000000 = 40.
                                    DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtData[j] = DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Cur * DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].NVIDIA_CUDA_Cores * 2.0 / 1000 / 1000;
                                    // Writes the Pixel entry at j+1, which Init places right after
                                    // TFLOPS, as 15.625 times that value: 40 gives 625.
                                    DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtData[j + 1] = DataCenter.VGA_Engine.ArrCurDataV2[iIndex].ArrExtData[j]*15.625;
                                }

                                break;
                        }
                    }
            }
        }

        /// <summary>
        /// iIndex selects the slot's settings and iSDKIndex the adapter; an unrecognised StrMode
        /// changes nothing. Fan behaviour is applied only when DataCenter.IsExistFANModule is set,
        /// and each mode uses SyncModeZeroFrozr when its name is in ListSyncMode, where OC looks
        /// for "Performance" and User for "Customize".
        /// </summary>
        internal void SetMode(int iIndex, int iSDKIndex, string StrMode)
        {
            switch (StrMode)
            {
                // Cached base clocks, power cap 100, and the last ZeroFrozr state reapplied.
                case "None":
                    {
                        NDA_SetCoreClock(iSDKIndex, ArrGraphicsInfo[iSDKIndex].GPU_Clock_Base);
                        NDA_SetVRAMClock(iSDKIndex, ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Base);
                        NDA_SetPowerCap(iSDKIndex, 100);
                        if (DataCenter.IsExistFANModule)
                            DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.bLastZeroFrozr, true);
                        break;
                    }
                case "Silent":
                    {
                        // Settings above 1000 are absolute clocks, otherwise offsets from the
                        // cached base: with base 1500, a setting of 1200 sets 1200 while -100 sets
                        // 1400.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Silent > 1000)
                            NDA_SetCoreClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Silent);
                        else
                            NDA_SetCoreClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Silent + ArrGraphicsInfo[iSDKIndex].GPU_Clock_Base);

                        if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Silent > 1000)
                            NDA_SetVRAMClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Silent);
                        else
                            NDA_SetVRAMClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Silent + ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Base);

                        // The slot equal to DataCenter.For_SPB_85_Power gets cap 85; other slots
                        // in Silent get the configured iPowerLimit.
                        if (DataCenter.For_SPB_85_Power == iIndex)
                            NDA_SetPowerCap(iSDKIndex, 85);
                        else
                            NDA_SetPowerCap(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].iPowerLimit);

                        // Without a sync entry, Silent, Balanced and User turn ZeroFrozr on while
                        // OC turns it off.
                        if (DataCenter.IsExistFANModule)
                        {
                            if (DataCenter.VGA_Engine.ListSyncMode.Contains("Silent"))
                                DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                            else
                                DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                        break;
                    }
                case "Balanced":
                    {
                        NDA_SetCoreClock(iSDKIndex, ArrGraphicsInfo[iSDKIndex].GPU_Clock_Base);
                        NDA_SetVRAMClock(iSDKIndex, ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Base);
                        if (DataCenter.For_SPB_85_Power == iIndex)
                            NDA_SetPowerCap(iSDKIndex, 85);
                        else
                            NDA_SetPowerCap(iSDKIndex, 100);
                        if (DataCenter.IsExistFANModule)
                        {
                            if (DataCenter.VGA_Engine.ListSyncMode.Contains("Balanced"))
                                DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                            else
                                DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                        break;
                    }
                case "OC":
                    {
                        // Same absolute-or-offset rule as Silent, using the Performance settings.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Performance > 1000)
                            NDA_SetCoreClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Performance);
                        else
                            NDA_SetCoreClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].GPUClock_Performance + ArrGraphicsInfo[iSDKIndex].GPU_Clock_Base);

                        if (DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Performance > 1000)
                            NDA_SetVRAMClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Performance);
                        else
                            NDA_SetVRAMClock(iSDKIndex, DataCenter.PlatformInfo.Graphics_CardSettings[iIndex].MemClock_Performance + ArrGraphicsInfo[iSDKIndex].VRAM_Clock_Base);

                        if (DataCenter.For_SPB_85_Power == iIndex)
                            NDA_SetPowerCap(iSDKIndex, 85);
                        else
                            NDA_SetPowerCap(iSDKIndex, 100);
                        if (DataCenter.IsExistFANModule)
                        {
                            if (DataCenter.VGA_Engine.ListSyncMode.Contains("Performance"))
                                DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                            else
                                DataCenter.VGA_Engine.SetZeroFrozr(false, true);
                        }
                        break;
                    }

                case "User":
                    {
                        // Applies the slot's Clock_Set and MemClock_Set through
                        // VGA_Engine.SetUserClock with the adapter index; the power cap is left as
                        // it was.
                        DataCenter.VGA_Engine.SetUserClock(iSDKIndex, DataCenter.VGA_Engine.ArrCurDataV2[iIndex].Clock_Set, DataCenter.VGA_Engine.ArrCurDataV2[iIndex].MemClock_Set);
                        if (DataCenter.IsExistFANModule)
                        {
                            if (DataCenter.VGA_Engine.ListSyncMode.Contains("Customize"))
                                DataCenter.VGA_Engine.SetZeroFrozr(DataCenter.VGA_Engine.SyncModeZeroFrozr, true);
                            else
                                DataCenter.VGA_Engine.SetZeroFrozr(true, true);
                        }
                        break;
                    }
            }
        }
    }
}
