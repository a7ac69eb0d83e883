/*
 * Drives a native GPU library (DLL_ADL) for the adapters that match the engine's configured
 * adapter settings. Init_ADL_Fn starts the library and pairs each settings entry with a GPU index
 * by PNP string and optional BIOS part number. For each match it builds 100-entry fan tables and
 * clock presets, appending to List_Support_Index and the preset lists in the same order. Monitor
 * is then called repeatedly: it refreshes per-adapter info and sensor snapshots and applies fan
 * behaviour through three change flags that Set_ZeroFrozr also sets. The mode setters and getters
 * take a position in List_Support_Index, so Init must run first and Monitor before any getter;
 * Destroy_ADL_Fn restores defaults and unloads the library.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Threading;

namespace API_Dynamic
{
    /// <summary>
    /// Every public method after Init_ADL_Fn takes or loops over a position in List_Support_Index,
    /// not a raw GPU index, and converts it with List_Support_Index[i] before calling the library.
    /// </summary>
    public class C_ADL_FN
    {
        /// <summary>
        /// Engine that owns the adapter settings list and the status flags this class reads and
        /// writes, such as Init_VGA_AMD_Status, Color_VGA_Mode and Fan_VeryCool_Status.
        /// </summary>
        private C_VGA_Engine Fun_VGA = null;
        /// <summary>
        /// Created on the first Monitor call, with one element per List_Support_Index entry, and
        /// never resized. It stays null until then, so getters called before Monitor have no
        /// snapshot to read.
        /// </summary>
        public ADL_Information[] Array_GraphicsInfo = null;
        public ADL_Sensors[] Array_SensorsInfo = null; 
        private List<int> List_FirstGPUClock = new List<int>();
        private List<int> List_FirstGPUMemoryClock = new List<int>();
        /// <summary>
        /// GPU indices reported by the library that matched a settings entry, in match order. They
        /// are deduplicated at the end of Init_ADL_Fn, keeping the first occurrence of each.
        /// </summary>
        public List<int> List_Support_Index = new List<int>();
        /// <summary>
        /// One preset per matched settings entry, in the same order as the matches; the mode
        /// setters read element i for loop position i.
        /// </summary>
        public List<ClockSetting> List_ClockSetting = new List<ClockSetting>();
        public List<MemoryClockSetting> List_MemoryClockSetting = new List<MemoryClockSetting>();
        /// <summary>
        /// One list per matched adapter, holding a 100-entry fan-percent table for each configured
        /// fan curve that has points. A curve with no points adds no table.
        /// </summary>
        public List<List<int[]>> DList_FanSetting = new List<List<int[]>>();
        private int GpuCounts = 0;
        /// <summary>
        /// Position in List_Support_Index whose DisplayName equals the engine's main display.
        /// Monitor resets it to 0 at the start of each pass.
        /// </summary>
        public int MainAdapterIndex = -1;
        /// <summary>
        /// Stays -1 unless Init_ADL_Fn finds at least one supported GPU.
        /// </summary>
        public int iFirstIndex = -1;
        /// <summary>
        /// Set to true after each Monitor pass with very-cool status on. It makes the 100% fan
        /// command run only once, and makes the next pass without very-cool restore default fans.
        /// </summary>
        private bool bSNOW_Change = false;
        /// <summary>
        /// One-shot trigger for enabling zero RPM in Monitor. It starts true so the first pass
        /// without very-cool applies the setting; Set_ZeroFrozr and entering very-cool can raise it
        /// again.
        /// </summary>
        private bool bZeroFrozr_Change = true;
        /// <summary>
        /// One-shot trigger for reapplying the default fan and fan points in Monitor. It starts
        /// true, is raised by Set_ZeroFrozr or by entering very-cool, and is cleared after a pass
        /// without very-cool.
        /// </summary>
        private bool bSmartFAN_Change = true;

        /// <summary>
        /// Only stores the engine; the library is not touched until Init_ADL_Fn runs.
        /// </summary>
        internal C_ADL_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        /// <summary>
        /// 初始化顯卡訊息及資料
        /// </summary>
        /// <returns></returns>
        public bool Init_ADL_Fn()
        {
            bool Return_Value = false;

            // If the library fails to start, the method returns false at once and leaves
            // Init_VGA_AMD_Status unchanged.
            Return_Value = DLL_ADL.ADL_Initialize();

            if (Return_Value)
                Fun_VGA.Init_VGA_AMD_Status = true;
            else
                return false;

            // A failed count does not return early: it sets the status false and continues.
            // Return_Value then holds this call's result, which the query check below compares
            // against.
            Return_Value = DLL_ADL.ADL_GetGPUCounts(out GpuCounts);

            if (Return_Value)
            {
                Fun_VGA.Init_VGA_AMD_Status = true;
            }
            else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }

            if (GpuCounts > 0)
            {
                ADL_Information Adl_Info;
                string Card_PNPDeviceID;
                List<int> ListControlColorLED = new List<int>();
                ListControlColorLED.Clear();
                List<VGA_AdapterSettings> ListAdapterSettings = new List<VGA_AdapterSettings>();
                ListAdapterSettings.Clear();
                List<VGA_FanSetting[]> ListFanSetting = null;
                int[] FanPercent = null;
                List<int[]> DListFanSetting = new List<int[]>();
                List<int> ListTemp = new List<int>();
                float fTemp = 0;
                int iTemp = 0;
                float iCalTemp = 0;
                // The outer loop walks the settings entries and the inner loop walks GPU indices.
                // A match breaks the inner loop, so each entry pairs with at most one GPU, but
                // several entries can pair with the same GPU.
                for (int i = 0; i < Fun_VGA.List_VGA_AdapterSettings.Count; i++)
                {
                    for (int j = 0; j < GpuCounts; j++)
                    {
                        // The query result is compared with Return_Value from the count call
                        // rather than with true.
                        if (Return_Value == DLL_ADL.ADL_GetInformation(j, out Adl_Info))
                        {
                            Card_PNPDeviceID = Fun_VGA.List_VGA_AdapterSettings[i].PNPString;
                            // The reported PNP string must start with the fixed vendor prefix and
                            // equal the settings entry's PNP string exactly. The null check comes
                            // first so IndexOf is never called on null.
                            if (Adl_Info.Card_PNP != null && Adl_Info.Card_PNP.IndexOf("PCI\\VEN_1002") == 0 && Card_PNPDeviceID.Equals(Adl_Info.Card_PNP))
                            {
                                // Because && binds tighter than ||, this reads as: BIOSNumber is
                                // null or empty, or (the reported part number is non-null and
                                // equal to it). An empty BIOSNumber therefore accepts any BIOS.
                                if (String.IsNullOrEmpty(Fun_VGA.List_VGA_AdapterSettings[i].BIOSNumber) || Adl_Info.Card_BIOS_PartNumber != null && Fun_VGA.List_VGA_AdapterSettings[i].BIOSNumber.Equals(Adl_Info.Card_BIOS_PartNumber))
                                {
                                    List_Support_Index.Add(j);
                                    ListAdapterSettings.Add(Fun_VGA.List_VGA_AdapterSettings[i]);
                                    // VR_VGA_Support is set when the adapter name contains both
                                    // substrings; nothing in this method clears it.
                                    if (Fun_VGA.List_VGA_AdapterSettings[i].AdapterName.IndexOf("R9") >= 0 && Fun_VGA.List_VGA_AdapterSettings[i].AdapterName.IndexOf("390") >= 0)
                                        Fun_VGA.VR_VGA_Support = true;
                                    // Collected here and examined after the loops to decide
                                    // Color_VGA_Mode.
                                    ListControlColorLED.Add(Fun_VGA.List_VGA_AdapterSettings[i].iControlColorLED);
                                    ListFanSetting = Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting;
                                    DListFanSetting = new List<int[]>();
                                    // Each fan curve becomes a 100-entry table indexed by
                                    // temperature minus one, so index 0 stands for 1 degree and
                                    // index 99 for 100 degrees. A point temperature outside 1..100
                                    // would index outside the table.
                                    for (int Index = 0; Index < ListFanSetting.Count; Index++)
                                    {
                                        if (ListFanSetting[Index].Length > 0)
                                        {
                                            // A new table for each curve; any entry not written
                                            // below stays 0.
                                            FanPercent = new int[100];
                                            // A single point fills from its temperature up to 100
                                            // and leaves lower entries at 0. For example, point
                                            // (60, 40) sets indices 59..99 to 40 and leaves 0..58
                                            // at 0.
                                            if (ListFanSetting[Index].Length == 1)
                                            {
                                                for (int x = ListFanSetting[Index][0].Temperature - 1; x < 100; x++)
                                                    FanPercent[x] = ListFanSetting[Index][0].RPM_Percent;
                                            }
                                            else
                                            {
                                                // ListTemp is shared across curves, so it is cleared
                                                // before collecting this curve's point indices.
                                                ListTemp.Clear();
                                                for (int x = 0; x < ListFanSetting[Index].Length; x++)
                                                {
                                                    // Each point is written at its own index. The steps
                                                    // below treat ListTemp[0] as the lowest point and
                                                    // the last entry as the highest, so points are
                                                    // expected in ascending temperature.
                                                    FanPercent[ListFanSetting[Index][x].Temperature - 1] = ListFanSetting[Index][x].RPM_Percent;
                                                    ListTemp.Add(ListFanSetting[Index][x].Temperature - 1);
                                                }

                                                // Entries below the first point take the first
                                                // point's percent, so the table is flat at the low
                                                // end.
                                                for (int x = 0; x < ListTemp[0]; x++)
                                                {
                                                    FanPercent[x] = ListFanSetting[Index][0].RPM_Percent;
                                                }

                                                // Linear interpolation between consecutive points,
                                                // truncated by the int cast. For points (40, 30) and
                                                // (60, 50), indices 39 and 59 hold 30 and 50, and
                                                // the slope is 20 / 20 = 1.0. Index 40 gets 31,
                                                // index 41 gets 32, and so on up to 49 at index 58.
                                                for (int x = 0; x < ListTemp.Count - 1; x++)
                                                {
                                                    iTemp = 0;
                                                    fTemp = FanPercent[ListTemp[x]];
                                                    iCalTemp = ((float)FanPercent[ListTemp[x + 1]] - (float)FanPercent[ListTemp[x]]) / (ListTemp[x + 1] - ListTemp[x]);
                                                    for (int y = ListTemp[x] + 1; y < ListTemp[x + 1]; y++)
                                                    {
                                                        iTemp++;
                                                        FanPercent[y] = (int)(fTemp + iTemp * iCalTemp);
                                                    }
                                                }

                                                // Entries above the last point repeat its percent up
                                                // to index 99.
                                                for (int x = ListTemp[ListTemp.Count - 1] + 1; x < 100; x++)
                                                    FanPercent[x] = FanPercent[ListTemp[ListTemp.Count - 1]];
                                            }

                                            // Only curves with at least one point add a table, so
                                            // the table count can be lower than the curve count.
                                            DListFanSetting.Add(FanPercent);
                                        }
                                    }
                                    // Appended once per match, in the same order as
                                    // List_Support_Index before deduplication.
                                    DList_FanSetting.Add(DListFanSetting);
                                    ClockSetting MyClock = new ClockSetting();
                                    // Index records the settings position i, not the GPU index.
                                    MyClock.Index = i;
                                    MyClock.Clock_OC = Fun_VGA.List_VGA_AdapterSettings[i].Clock_OC;
                                    MyClock.Clock_Gaming = Fun_VGA.List_VGA_AdapterSettings[i].Clock_Gaming;
                                    MyClock.Clock_Silent = Fun_VGA.List_VGA_AdapterSettings[i].Clock_Silent;
                                    List_ClockSetting.Add(MyClock);
                                    MemoryClockSetting myMemoryClock = new MemoryClockSetting();
                                    myMemoryClock.Index = i;
                                    myMemoryClock.MemoryClock_OC = Fun_VGA.List_VGA_AdapterSettings[i].Memory_OC;
                                    myMemoryClock.MemoryClock_Gaming = Fun_VGA.List_VGA_AdapterSettings[i].Memory_Gaming;
                                    myMemoryClock.MemoryClock_Silent = Fun_VGA.List_VGA_AdapterSettings[i].Memory_Silent;
                                    List_MemoryClockSetting.Add(myMemoryClock);
                                    // Stops scanning GPUs for this settings entry once it has
                                    // matched.
                                    break;
                                }
                            }
                        }
                    }
                }

                // The settings list is replaced by the matched entries only, in match order, so
                // later code that uses position i in both lists refers to the same adapter. If
                // nothing matched, the original list is kept.
                if (ListAdapterSettings.Count > 0)
                {
                    Fun_VGA.List_VGA_AdapterSettings.Clear();
                    Fun_VGA.List_VGA_AdapterSettings = ListAdapterSettings;
                }

                // Deduplication keeps first-seen order. Only List_Support_Index is deduplicated;
                // the adapter settings and clock preset lists keep one entry per match.
                if (List_Support_Index.Count > 0)
                {
                    List<int> List_UnRepeatIndex = new List<int>();
                    bool IsRepeat;
                    for (int j = 0; j < List_Support_Index.Count; j++)
                    {
                        IsRepeat = false;
                        foreach (int x in List_UnRepeatIndex)
                        {
                            if (x == List_Support_Index[j])
                            {
                                IsRepeat = true;
                                break;
                            }
                        }

                        if (!IsRepeat)
                            List_UnRepeatIndex.Add(List_Support_Index[j]);
                    }
                    List_Support_Index = List_UnRepeatIndex;
                    iFirstIndex = List_Support_Index[0];
                }

                // Any matched entry with iControlColorLED above 1 turns Color_VGA_Mode on; this
                // method never turns it off.
                for(int i=0;i<ListControlColorLED.Count;i++)
                {
					if(ListControlColorLED[i] > 1)
					{
					    Fun_VGA.Color_VGA_Mode = true;
						break;
					}
                }
            }
            else
            {
                // When the library reports no GPUs, initialization counts as failed.
                Fun_VGA.Init_VGA_AMD_Status = false;
            }

            // The result follows the library calls, not whether any adapter matched, so it can be
            // true while List_Support_Index is empty.
            return Fun_VGA.Init_VGA_AMD_Status;
        }

        /// <summary>
        /// 顯卡釋放函數
        /// </summary>
        public void Destroy_ADL_Fn()
        {
            // A pending tuning thread is interrupted before teardown. Exceptions are swallowed,
            // and the field is cleared only if Interrupt did not throw.
            if(DataCenter.Thread_TuningTimeout != null)
            {
                try
                {
                    DataCenter.Thread_TuningTimeout.Interrupt();
                    DataCenter.Thread_TuningTimeout = null;
                }
                catch { }
            }

            // Clocks are reset for each supported GPU only when Init produced at least one clock
            // preset.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
				for (int i = 0; i < List_Support_Index.Count; i++)
				{
					DLL_ADL.ADL_SetGPUClock_Destroy(List_Support_Index[i], 0, 0, 0, 0);
				}
            }
            
            // Default fan speed and auto mode are restored only for adapters whose settings,
            // looked up by position i, have fan curves.
            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                if (Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting != null && Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting.Count > 0)
                {
                    DLL_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                    DLL_ADL.ADL_SetAutoDefault(List_Support_Index[i]);
                }
            }

            // The library is unloaded last, after all per-adapter calls have been made.
            DLL_ADL.ADL_Unload();
        }

        /// <summary>
        /// 顯卡監控函數
        /// </summary>
        public void Monitor()
        {
            int Index = 0;
            // Nothing is read or written unless initialization succeeded.
            if (Fun_VGA.Init_VGA_AMD_Status)
            {
                if (List_Support_Index.Count > 0)
                {
                    // The arrays are sized from List_Support_Index on the first pass and filled
                    // with default structs, so every position has a value even before a query
                    // succeeds.
                    if (Array_GraphicsInfo == null)
                    {
                        Array_GraphicsInfo = new ADL_Information[List_Support_Index.Count];
                        Array_SensorsInfo = new ADL_Sensors[List_Support_Index.Count];
                        for (int i = 0; i < List_Support_Index.Count; i++)
                        {
                            Array_GraphicsInfo[i] = new ADL_Information();
                            Array_SensorsInfo[i] = new ADL_Sensors();
                        }
                    }
                    // Resetting to 0 means that, when no display name matches, the first adapter
                    // is treated as the main one instead of keeping a stale value.
                    MainAdapterIndex = 0;
                    ADL_Information ADL_Info;
                    ADL_Sensors ADL_Sen;
                    for (int i = 0; i < List_Support_Index.Count; i++)
                    {
                        Index = List_Support_Index[i];
                        // A failed query keeps the previous snapshot for this position, or the
                        // default-constructed one on the first pass.
                        if (DLL_ADL.ADL_GetInformation(Index, out ADL_Info))
                        {
                            C_Marshal.StructClone<ADL_Information>(ADL_Info, ref Array_GraphicsInfo[i]);
                        }

                        if (DLL_ADL.ADL_GetSensors(Index, out ADL_Sen))
                        {
                            C_Marshal.StructClone<ADL_Sensors>(ADL_Sen, ref Array_SensorsInfo[i]);
                            // For adapters flagged for fan sync, the current GPU temperature is
                            // written as a DWORD named TempC_<position> under the VGA registry key
                            // path.
                            if(Fun_VGA.List_VGA_AdapterSettings[i].IsSupportSyncFAN == 1)
                            {
                                //Write GPU Temperature C for HardwareInfo
                                C_Registry.SetKeyValue(DataCenter.KeyPath_VGA + "\\",
                                                                        "TempC_" + i.ToString(),
                                                                        Array_SensorsInfo[i].GPU_Temperature_Current,
                                                                        Microsoft.Win32.RegistryValueKind.DWord);
                            }
                            
                        }

                        // When several adapters match the main display, the last one wins.
                        if (Array_GraphicsInfo[i].DisplayName.Equals(Fun_VGA.Main_Display))
                            MainAdapterIndex = i;
                    }
                }

                // Fan control runs only when the data centre reports a fan module.
                if (DataCenter.IsExistFANModule)
                {
                if (List_Support_Index.Count > 0 && Array_GraphicsInfo != null && Array_GraphicsInfo.Length > 0)
                {
                    for (int i = 0; i < List_Support_Index.Count; i++)
                    {
                        // Very-cool mode acts only on its first pass, while bSNOW_Change is still
                        // false. It raises bSmartFAN_Change so fan settings are reapplied on exit,
                        // turns zero RPM off once if it was on, and forces the fan to 100%.
                        if (Fun_VGA.Fan_VeryCool_Status)
                        {
                            if (!bSNOW_Change)
                            {
                                bSmartFAN_Change = true;
                                if (Fun_VGA.List_VGA_AdapterSettings[i].bZero_Fan && !bZeroFrozr_Change)
                                {
                                    bZeroFrozr_Change = true;
                                    DLL_ADL.ADL_SetZeroRPM(List_Support_Index[i], 0);
                                }
                                DLL_ADL.ADL_SetFanSpeedPercent(List_Support_Index[i], 100);
                            }
                        }
                        else
                        {
                            // When zero-frozr applies and its trigger is pending, the fan is reset
                            // to default and zero RPM is enabled.
                            if (Fun_VGA.List_VGA_AdapterSettings[i].bZero_Fan && DataCenter.VGA_Engine.bZeroFrozr_Switch)
                            {
                                if (bZeroFrozr_Change)
                                {
                                    CS_CommonAPI.C_Log.Print("Switch zero frozr = on.");
                                    DLL_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                                    DLL_ADL.ADL_SetZeroRPM(List_Support_Index[i], 1);
                                }
                            }
                            else
                            {
                                // Otherwise, when the smart-fan trigger is pending, the fan is
                                // reset. If the first curve has exactly three points, they are
                                // programmed, with the third point repeated to fill the last three
                                // slots.
                                if (bSmartFAN_Change)
                                {
                                    CS_CommonAPI.C_Log.Print("Switch zero frozr = off.");
                                    DLL_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                                    if (Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0].Length == 3)
                                    {
                                        DLL_ADL.ADL_SetFanPoint(List_Support_Index[i],
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][0].Temperature,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][0].RPM_Percent,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][1].Temperature,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][1].RPM_Percent,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].Temperature,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].RPM_Percent,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].Temperature,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].RPM_Percent,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].Temperature,
                                                                Fun_VGA.List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[0][2].RPM_Percent
                                                                );                                       
                                    }
                                }
                            }
                        }
                    }
                    // The flags are updated once after all adapters are handled, so every adapter
                    // in a pass sees the same flag values.
                    if (Fun_VGA.Fan_VeryCool_Status)
                        bSNOW_Change = true;
                    if (!Fun_VGA.Fan_VeryCool_Status)
                    { 
                        // On the first pass after very-cool ends, adapters with no fan tables go
                        // back to default fan speed. Adapters with curves were already handled by
                        // the branches above.
                        if (bSNOW_Change)
                        {
                            bSNOW_Change = false;
                            for (int i = 0; i < List_Support_Index.Count; i++)
                            {
                                if (DList_FanSetting[i].Count == 0)
                                {
                                    DLL_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                                }
                            }
                        }
                        // Clearing the pending triggers stops later passes from reapplying them
                        // until Set_ZeroFrozr or very-cool raises them again.
                        if (bZeroFrozr_Change)
                        {
                            bZeroFrozr_Change = false;
                        }
                        if (bSmartFAN_Change)
                        {
                            bSmartFAN_Change = false;
                        }
                    }
                }
                }
            }
        }

        public void Set_ZeroFrozr()
        {
            // Does nothing while either of the two named external fan-control processes is
            // running.
            if (System.Diagnostics.Process.GetProcessesByName("PELRAVELFanControl").Length == 0
                && System.Diagnostics.Process.GetProcessesByName("MSIVGAFanControl").Length == 0)
            {
                // Raises the trigger for whichever branch Monitor must apply on its next pass
                // without very-cool.
                if (DataCenter.VGA_Engine.bZeroFrozr_Switch)
                    bZeroFrozr_Change = true;
                else
                    bSmartFAN_Change = true;

                // While very-cool is active, the 100% fan command stays in force and zero RPM is
                // not changed here.
                if (!Fun_VGA.Fan_VeryCool_Status)
                {
                    for (int i = 0; i < List_Support_Index.Count; i++)
                    {
                        DLL_ADL.ADL_SetZeroRPM(List_Support_Index[i], DataCenter.VGA_Engine.bZeroFrozr_Switch ? 1 : 0);
                    }
                }
            }
        }

        /// <summary>
        /// iIarration is the position in the settings list and iAdapterIndex is the GPU index. The
        /// tuning state is applied now and checked again on a thread about two seconds later.
        /// </summary>
        private void SetTuningControl(int iIarration,int iAdapterIndex,int IsEnabled)
        {
            // A thread that has already started is interrupted and dropped. One still in the
            // Unstarted state is left in place, so no new thread is created below.
            if(DataCenter.Thread_TuningTimeout != null)
            {
                if(DataCenter.Thread_TuningTimeout.ThreadState != System.Threading.ThreadState.Unstarted)
                {
                    DataCenter.Thread_TuningTimeout.Interrupt();
                    DataCenter.Thread_TuningTimeout = null;
                }
            }

            if(DataCenter.Thread_TuningTimeout == null)
            {
                Struct_TuningData TuningData = new Struct_TuningData();
                TuningData.iIndex = iIarration;
                TuningData.iAdapterIndex = iAdapterIndex;
                TuningData.IsEnabled = IsEnabled;
                DataCenter.Thread_TuningTimeout = new Thread(new ParameterizedThreadStart(SetThreadTuning));
                DataCenter.Thread_TuningTimeout.Start(TuningData);
            }
            
            // The tuning state is written only when the value read back differs from the requested
            // one.
            int tuningControlGet;
            DLL_ADL.ADL_GetTuningControl(iAdapterIndex, out tuningControlGet);

            if (tuningControlGet != IsEnabled)
            {
                DLL_ADL.ADL_SetTuningControl(iAdapterIndex, IsEnabled);
            }
        }

        /// <summary>
        /// Runs on the timeout thread. After the wait it re-reads the tuning state and writes it
        /// only if it still differs. Any exception is swallowed, so the thread ends quietly.
        /// </summary>
        private void SetThreadTuning(object In_TuningData)
        {
            try
            {
                // The condition is always false, so this simply waits the full 2000 ms timeout.
                SpinWait.SpinUntil(() => false, 2000);
                Struct_TuningData TuningData = (Struct_TuningData)In_TuningData;
                // The logged adapter number is the GPU index plus one.
                C_Log.Print("  SetTuningControl ("+(TuningData.iAdapterIndex + 1) + ") : " + TuningData.IsEnabled +
                    ", IsNaviControl : " + DataCenter.VGA_Engine.List_VGA_AdapterSettings[TuningData.iIndex].IsNavi_TruningControl);
                int tuningControlGet;
                DLL_ADL.ADL_GetTuningControl(TuningData.iAdapterIndex, out tuningControlGet);

                if (tuningControlGet != TuningData.IsEnabled)
                {
                    DLL_ADL.ADL_SetTuningControl(TuningData.iAdapterIndex, TuningData.IsEnabled);
                }
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Only adapters whose settings at position i enable boost control are touched, and the
        /// boost setting is written only when the value read back differs.
        /// </summary>
        public void SetBoostSettings(int IsEnabled)
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                int AdapterIndex = List_Support_Index[i];
                C_Log.Print("  SetBoostSettings ("+(AdapterIndex + 1) + ") : " + IsEnabled +
                    ", IsNaviControl : " + DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_BoostControl);
                if (DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_BoostControl)
                {
                    int boostGet;
                    DLL_ADL.ADL_GetBoostSettings(AdapterIndex, out boostGet);

                    if (boostGet != IsEnabled)
                    {
                        DLL_ADL.ADL_SetBoostSettings(AdapterIndex, IsEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// 進入OC模式
        /// </summary>
        public void Set_OC_Mode()
        {
            // This is a no-op unless Init produced clock presets. Each adapter first has
            // auto-default turned off.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
				    DLL_ADL.ADL_SetAutoDefaultEx(List_Support_Index[i], 0);
                    if(DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_TruningControl)
                    {
                        // Adapters using tuning control only get tuning enabled, with no power
                        // limit or clock change; the others get a power limit of 100 and their OC
                        // clock presets.
                        SetTuningControl(i, List_Support_Index[i], 1);
                    }
                    else
                    {
                        DLL_ADL.ADL_SetPowerLimit(List_Support_Index[i], 100);
                        DataCenter.VGA_Engine.Set_GPU_AllClock(false, i, List_ClockSetting[i].Clock_OC, List_MemoryClockSetting[i].MemoryClock_OC);
                    }
                }
            }
        }

        /// <summary>
        /// 進入Balanced模式
        /// </summary>
        public void Set_Balanced_Mode()
        {
            // Tuning-controlled adapters get tuning disabled. Every adapter then gets a power
            // limit of 100 and clocks of 0, 0 passed to the engine.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    DLL_ADL.ADL_SetAutoDefaultEx(List_Support_Index[i], 0);
                    if(DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_TruningControl)
                    {
                        SetTuningControl(i, List_Support_Index[i], 0);
                    }
                    DLL_ADL.ADL_SetPowerLimit(List_Support_Index[i], 100);
                    DataCenter.VGA_Engine.Set_GPU_AllClock(false, i, 0, 0);
                }
            }
        }

        /// <summary>
        /// 進入靜音模式
        /// </summary>
        public void Set_Silent_Mode()
        {
            // Same sequence as Balanced, except the power limit comes from the adapter's settings
            // and the silent clock presets are used.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
				    DLL_ADL.ADL_SetAutoDefaultEx(List_Support_Index[i], 0);
                    if(DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_TruningControl)
                    {
                        SetTuningControl(i, List_Support_Index[i], 0);
                    }
                    DLL_ADL.ADL_SetPowerLimit(List_Support_Index[i], Convert.ToInt32(DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].iPower_Limit));
                    DataCenter.VGA_Engine.Set_GPU_AllClock(false, i, List_ClockSetting[i].Clock_Silent, List_MemoryClockSetting[i].MemoryClock_Silent);
                }
            }
        }

        /// <summary>
        /// 進入無模式 Default
        /// </summary>
        public void Set_None_Mode()
        {
            // Unlike the other modes, auto-default is turned on last, after tuning, power limit
            // and clocks have been reset.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    if (DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_TruningControl)
                    {
                        SetTuningControl(i, List_Support_Index[i], 0);
                    }
                    DLL_ADL.ADL_SetPowerLimit(List_Support_Index[i], 100);
                    DataCenter.VGA_Engine.Set_GPU_AllClock(false, i, 0, 0);
                    DLL_ADL.ADL_SetAutoDefaultEx(List_Support_Index[i], 1);
                }
            }
        }

        /// <summary>
        /// 進入使用者模式 User
        /// </summary>
        public void Set_User_Mode()
        {
            // Only disables tuning where flagged and sets the power limit to 100; clocks are left
            // as they are.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
				    DLL_ADL.ADL_SetAutoDefaultEx(List_Support_Index[i], 0);
                    if(DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].IsNavi_TruningControl)
                    {
                        SetTuningControl(i, List_Support_Index[i], 0);
                    }
                    DLL_ADL.ADL_SetPowerLimit(List_Support_Index[i], 100);
                }
            }
        }

        /// <summary>
        /// 獲取當前GPU時脈使用率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_Performance(int iAdapterIndex)
        {
            // The guard checks List_Support_Index but not the arrays, so this relies on Monitor
            // having run. The current clock is scaled by 100 before dividing: 1200 * 100 / 1500 =
            // 80.0, giving 80. Convert.ToInt16 rounds the one-decimal result to the nearest
            // integer, with halves going to even.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                float GPU_Clock_Current = Array_SensorsInfo[iAdapterIndex].GPU_Clock_Current * 100;
                float GPU_Clock_Max = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;
                if (GPU_Clock_Current > 0 && GPU_Clock_Max > 0)
                    return Convert.ToInt16(Math.Round(GPU_Clock_Current / GPU_Clock_Max, 1));
            }

            return 0;
        }

        /// <summary>
        /// 獲取當前顯存使用率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_VRAM_Performance(int iAdapterIndex)
        {
            // Same calculation as Get_Performance, using memory clocks. For example, 875 * 100 /
            // 1750 = 50.0, giving 50.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                float Memory_Clock_Current = Array_SensorsInfo[iAdapterIndex].Memory_Clock_Current * 100;
                float Memory_Clock_Max = Array_GraphicsInfo[iAdapterIndex].Memory_Clock_Max;
                if (Memory_Clock_Current > 0 && Memory_Clock_Max > 0)
                    return Convert.ToInt16(Math.Round(Memory_Clock_Current / Memory_Clock_Max, 1));
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯卡溫度
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_Temperature(int iAdapterIndex)
        {
            // Returns the temperature from the last Monitor snapshot at this position.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_SensorsInfo[iAdapterIndex].GPU_Temperature_Current;
            }

            return 0;
        }

        public int Get_Current_Fan(int iAdapterIndex)
        {
            // Returns the fan percent from the last Monitor snapshot; 0 also means no adapter is
            // supported.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
            }

            return 0;
        }

        public float Get_Current_Vol(int iAdapterIndex)
        {
            // Returns the voltage from the last Monitor snapshot.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_SensorsInfo[iAdapterIndex].GPU_Voltage_Current;
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯卡BIOS版本
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public String Get_BIOSVersion(int iAdapterIndex)
        {
            // Returns an empty string when no adapter is supported.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Card_BIOS_Version;
            }

            return "";
        }

        /// <summary>
        /// 獲取顯卡BIOS序號
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public String Get_BIOSPartNumber(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber;
            }

            return "";
        }

        /// <summary>
        /// 獲取顯卡DeviceID-DeviceSubID
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public String Get_DeviceID(int iAdapterIndex)
        {
            // Characters 4..7 of the device id are placed before characters 0..3, then " - " and
            // the subsystem id follow. For example, "ABCD1234" gives "1234ABCD - " followed by the
            // subsystem id. The id must be at least 8 characters long.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Card_DeviceId.Substring(4, 4) + Array_GraphicsInfo[iAdapterIndex].Card_DeviceId.Substring(0, 4) + " - " + Array_GraphicsInfo[iAdapterIndex].Card_SubSystemId;
            }

            return "";
        }

        /// <summary>
        /// 獲取顯存容量
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_VRAMSize(int iAdapterIndex)
        {
            // Returns the total memory size from the last info snapshot.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Memory_TotalSize;
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯存類型
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public String Get_MemoryType(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Memory_Type;
            }

            return "";
        }

        /// <summary>
        /// 獲取顯卡預設GPU頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_DefaultGPUClock(int iAdapterIndex)
        {
            // Returns the default GPU clock from the last info snapshot.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Default;
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯卡預設顯存頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_DefaultMemoryClock(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Memory_Clock_Default;
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯卡最大GPU頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_MaxGPUClock(int iAdapterIndex)
        {
            // This maximum is the divisor Get_Performance uses.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;
            }

            return 0;
        }

        /// <summary>
        /// 獲取顯卡最大顯存頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public int Get_MaxMemoryClock(int iAdapterIndex)
        {
            // This maximum is the divisor Get_VRAM_Performance uses.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Memory_Clock_Max;
            }

            return 0;
        }

        /// <summary>
        /// 設定GPU頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <param name="GPUClock"></param>
        public void Set_GPUClock(int iAdapterIndex, int GPUClock)
        {
            // iAdapterIndex is a position and is mapped to the GPU index. The call is made only
            // when Init produced clock presets.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                DLL_ADL.ADL_SetClock_GPU(List_Support_Index[iAdapterIndex], 0, GPUClock);
            }
        }

        /// <summary>
        /// 設定顯存頻率
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <param name="MemoryClock"></param>
        public void Set_MemoryClock(int iAdapterIndex, int MemoryClock)
        {
            // Same mapping and guard as Set_GPUClock, applied to the memory clock.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                DLL_ADL.ADL_SetClock_Memory(List_Support_Index[iAdapterIndex], 0, MemoryClock);
            }
        }
     
    }
}
