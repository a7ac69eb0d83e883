/*
 * Detects display adapters through WMI and matches each one's vendor, device and subsystem IDs
 * against entries from a data file. Matched adapters go to one of two helper objects, ADL_FN or
 * NDA_FN, which read sensors and apply clock, fan and power settings. Process_Main must run first.
 * It fills List_VGAData, List_VGA_AdapterSettings, List_Support_Index and CurData, which the
 * refresh methods and clock setters later read by adapter position. Results go to the registry and
 * to DataCenter. Most getters and setters route to whichever helper initialized, trying ADL_FN
 * first, and return 0 or an empty string when neither is ready.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace API_Dynamic
{
    /// <summary>
    /// Holds detection results, mode flags and timers for all adapters. CurData.VGA_Info has two
    /// slots, so at most two adapters are configured. The index i used across methods is a position
    /// in List_VGA_AdapterSettings, and List_Support_Index[i] maps it to the helper's own adapter
    /// index.
    /// </summary>
    internal class C_VGA_Engine
    {
        /// <summary>
        /// The entry function for the VGA engine.
        /// </summary>
        internal void Process_Main()
        {

//// Part.A : Clear inherited settings.

            if (DataCenter.IsClearRegValue)
            {
                // With IsClearRegValue set, saved VGA_Data values are removed, so ParseRegData
                // finds no saved GPUClock or GPUMemClock values to restore later in this run.
                if (C_Registry.IsKeyExist(@"Component\Engine\VGA_Data"))
                {
                    C_Registry.DeleteSubKeyTree(@"Component\Engine", @"VGA_Data");
                }
            }

            // The VGA key is reset on every run. It only gets GPU_Counts again further down, and
            // only when an adapter is fully configured.
            C_Registry.DeleteSubKeyTree("", "VGA");
            C_Registry.CreateSubKey("", "VGA");

//// Part.B : Get all available VGA hardware.

            List<Struct_WMIData> getWin32_VideoController = EX_WMI.QueryCIMV2("Select Name, AdapterRAM, PNPDeviceID FROM Win32_VideoController");
            // An empty WMI result skips Part C entirely. Part D still writes the SDK flags, with
            // DataCenter.SupportVGA left as it was before this call.
            if (getWin32_VideoController.Count > 0)
            {
                object GetObject;
                // Reused for each of the three marker searches. A missing marker drops the adapter
                // through continue.
                int CompareIndex = -1;
                for (int i = 0; i < getWin32_VideoController.Count; i++)
                {
                    // An adapter is added only after its PNP-derived IDs, Name and AdapterRAM are
                    // all read. Any missing property or marker drops it without logging.
                    VGAData newVGAData = new VGAData();

                    /* Sample 
                     * PNPDeviceID : PCI\VEN_1002&DEV_687F&SUBSYS_0B361002&REV_C1\4&332c7486&0&0008
                    */

                    if (getWin32_VideoController[i].DictData.TryGetValue("PNPDeviceID", out GetObject))
                    {
                        // Upper-casing here lets the case-sensitive prefix checks in Init_VGA
                        // match whatever case WMI returned. A null property becomes an empty
                        // string and is skipped just below.
                        newVGAData.PNPDeviceID = Convert.ToString(GetObject).ToUpperInvariant();
                        if (string.IsNullOrWhiteSpace(newVGAData.PNPDeviceID))
                        {
                            continue;
                        }

                        //// VID
                        CompareIndex = newVGAData.PNPDeviceID.IndexOf("VEN_", StringComparison.OrdinalIgnoreCase);
                        if (CompareIndex > -1)
                        {
                            // The four characters after the marker are taken. With the sample ID
                            // above, VEN_1002 gives VID "1002" and DEV_687F gives DID "687F".
                            newVGAData.VID = newVGAData.PNPDeviceID.Substring(CompareIndex + 4, 4);
                        }
                        else
                        {
                            continue;
                        }

                        //// DID
                        CompareIndex = newVGAData.PNPDeviceID.IndexOf("DEV_", StringComparison.OrdinalIgnoreCase);
                        if (CompareIndex > -1)
                        {
                            newVGAData.DID = newVGAData.PNPDeviceID.Substring(CompareIndex + 4, 4);
                        }
                        else
                        {
                            continue;
                        }

                        //// SSID
                        CompareIndex = newVGAData.PNPDeviceID.IndexOf("SUBSYS_", StringComparison.OrdinalIgnoreCase);
                        if (CompareIndex > -1)
                        {
                            // SUBSYS_ is followed by eight characters, which are split in half.
                            // For SUBSYS_0B361002 the first four, "0B36", become SSID and the last
                            // four, "1002", become SVID. This is the order Compare_Support_VGA
                            // uses to build its match key.
                            newVGAData.SSID = newVGAData.PNPDeviceID.Substring(CompareIndex + 7, 8).Substring(0, 4);
                            newVGAData.SVID = newVGAData.PNPDeviceID.Substring(CompareIndex + 7, 8).Substring(4, 4);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }

                    if (getWin32_VideoController[i].DictData.TryGetValue("Name", out GetObject))
                    {
                        // Name is stored but plays no part in matching. The adapter name used
                        // later comes from field 4 of the data file entry.
                        newVGAData.Name = Convert.ToString(GetObject);
                    }
                    else
                    {
                        continue;
                    }

                    if (getWin32_VideoController[i].DictData.TryGetValue("AdapterRAM", out GetObject))
                    {
                        // Convert.ToInt64 returns 0 for a null value, so an adapter reporting a
                        // null AdapterRAM is still kept, with 0.
                        newVGAData.AdapterRAM = Convert.ToInt64(GetObject);
                    }
                    else
                    {
                        continue;
                    }

                    // Entries are appended in WMI order. That order decides which adapters take
                    // the first two positions in List_VGA_AdapterSettings.
                    List_VGAData.Add(newVGAData);
                }
            }

//// Part.C : Parse vga graphics list and compare vga status.

            if (List_VGAData.Count > 0)
            {
                // Part C passes four gates in order: the file must parse, an adapter must match
                // it, a helper must initialize, and adapter settings must exist. A missing or
                // unparsable file leaves SupportVGA unchanged, while any later failing gate sets
                // it false.
                if (ParseCfgFile())
                {
                    DataCenter.SupportVGA = Compare_Support_VGA(List_Graphics);
                    C_Log.Print("Parse VGA Data (Compare) : " + DataCenter.SupportVGA.ToString());
                    if (DataCenter.SupportVGA)
                    {
                        DataCenter.SupportVGA = Init_VGA();
                        C_Log.Print("Parse VGA Data (Init) : " + DataCenter.SupportVGA.ToString());

                        if (DataCenter.SupportVGA)
                        {
                            // The saved choice is read as follows: 1 turns zero-fan on, 2 turns it
                            // off, and any other value falls back to IsZeroFrozr_Default.
                            // Compare_Support_VGA may have set that default from field 35, so this
                            // switch must follow that call. Both flags start equal here.
                            switch (C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr"))
                            {
                                case 1:
                                    bLastZeroFrozr = true;
                                    bZeroFrozr_Switch = true;
                                    break;
                                case 2:
                                    bLastZeroFrozr = false;
                                    bZeroFrozr_Switch = false;
                                    break;
                                default:
                                    bLastZeroFrozr = IsZeroFrozr_Default;
                                    bZeroFrozr_Switch = IsZeroFrozr_Default;
                                    break;
                            }


                            if (List_VGA_AdapterSettings.Count > 0)
                            {
                                //// Part.1 : Set ZeroFrozr and refresh data.
                                DataCenter.VGA_Engine.Set_ZeroFrozr(bZeroFrozr_Switch, false);
                                Monitor();

                                //// Part.2 : Final adapter conunts.
                                if (List_VGA_AdapterSettings.Count > 2)
                                {
                                    // Only two adapters fit CurData.VGA_Info. With three or more,
                                    // the registry gets 2, and adapters past the second are never
                                    // configured.
                                    CurData.AdapterCounts = 2;

                                    //// Invalid condition...
                                    C_Registry.SetKeyValue(@"Monitor", "GPU_Counts", CurData.AdapterCounts, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"VGA", "GPU_Counts", CurData.AdapterCounts, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    CurData.AdapterCounts = List_VGA_AdapterSettings.Count;
                                    C_Registry.SetKeyValue(@"Monitor", "GPU_Counts", List_VGA_AdapterSettings.Count, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"VGA", "GPU_Counts", List_VGA_AdapterSettings.Count, RegistryValueKind.DWord);
                                }

                                // Two slots are allocated whatever the count. With one adapter,
                                // slot 1 is never filled by the loop below.
                                CurData.VGA_Info = new Struct_VGA_Info[2];
                                // Zero-fan support is taken from the first adapter only.
                                IsSupport_ZeroFrozr = List_VGA_AdapterSettings[0].bZero_Fan;

                                //// Part.3 : Get some specific data and modify supported clock setting.
                                //// Sync HW Data.

                                Struct_VGAInfo[] SyncVGAInfo = new Struct_VGAInfo[CurData.AdapterCounts];

                                // SyncVGAInfo is built completely before the platform list is
                                // replaced, because the matching below still reads the old list.
                                for (int i = 0; i < CurData.AdapterCounts; i++)
                                {
                                    // Picks the first platform entry whose HardwareID is a
                                    // substring of the adapter's PNP string. An adapter with no
                                    // match leaves its SyncVGAInfo slot null.
                                    int FindIndex = DataCenter.PlatformInfo.VGAInfo.FindIndex(x => List_VGA_AdapterSettings[i].PNPString.Contains(x.HardwareID));

                                    if (FindIndex > -1)
                                    {
                                        SyncVGAInfo[i] = new Struct_VGAInfo();

                                        SyncVGAInfo[i].HardwareID = DataCenter.PlatformInfo.VGAInfo[FindIndex].HardwareID;
                                        SyncVGAInfo[i].Chipset = DataCenter.PlatformInfo.VGAInfo[FindIndex].Chipset;
                                        SyncVGAInfo[i].DriverVer = DataCenter.PlatformInfo.VGAInfo[FindIndex].DriverVer;
                                        // VRAM and VBIOS version come from the helper, by adapter
                                        // position. The other fields are copied from the matched
                                        // platform entry.
                                        SyncVGAInfo[i].VRAM = Get_MemorySize(i);
                                        SyncVGAInfo[i].VBIOSVer = Get_BIOSVersion(i);
                                        SyncVGAInfo[i].Manufacturer = DataCenter.PlatformInfo.VGAInfo[FindIndex].Manufacturer;
                                        SyncVGAInfo[i].Provider = DataCenter.PlatformInfo.VGAInfo[FindIndex].Provider;
                                    }
                                }

                                // VGAInfo is replaced, not merged. It now holds exactly
                                // AdapterCounts entries in adapter order, nulls included.
                                // RefreshVGARegData relies on this when it indexes VGAInfo by
                                // adapter position.
                                DataCenter.PlatformInfo.VGAInfo = new List<Struct_VGAInfo>();
                                for (int i = 0; i < CurData.AdapterCounts; i++)
                                {
                                    DataCenter.PlatformInfo.VGAInfo.Add(SyncVGAInfo[i]);

                                    C_Log.Print(string.Format("  Device ID ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].PNPString));
                                    C_Log.Print(string.Format("  Adapter Name ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].AdapterName));
                                    C_Log.Print(string.Format("  GPU Clock ({0}) : {1}, {2}, {3}", i + 1, List_VGA_AdapterSettings[i].Clock_OC, List_VGA_AdapterSettings[i].Clock_Gaming, List_VGA_AdapterSettings[i].Clock_Silent));
                                    C_Log.Print(string.Format("  Memory Clock ({0}) : {1}, {2}, {3}", i + 1, List_VGA_AdapterSettings[i].Memory_OC, List_VGA_AdapterSettings[i].Memory_Gaming, List_VGA_AdapterSettings[i].Memory_Silent));
                                    C_Log.Print(string.Format("  New Setting ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].bNewClockSetting));
                                    C_Log.Print(string.Format("  Power Limit ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].iPower_Limit));
                                    C_Log.Print(string.Format("  Fan Monitor ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].iFanMonitor));
                                    C_Log.Print(string.Format("  Fan Cooler ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].iFanCooler));
                                    C_Log.Print(string.Format("  Navi Truning Control ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].IsNavi_TruningControl));
                                    C_Log.Print(string.Format("  Navi Boost Control ({0}) : {1}", i + 1, List_VGA_AdapterSettings[i].IsNavi_BoostControl));

                                    // GetAdapterIndex maps position i to the helper's adapter
                                    // index. It names the registry values written below and is
                                    // stored as TargetArrayIndex.
                                    GetAdapterIndex = List_Support_Index[i];
                                    CurData.VGA_Info[i] = new Struct_VGA_Info();

                                    // A fixed 64-byte buffer, filled from the adapter name further
                                    // down.
                                    CurData.VGA_Info[i].AdapterName = new byte[64];

                                    //// FAN Counts
                                    for (int j = 0; j < List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting.Count; j++)
                                    {
                                        // Counts fan tables up to the first empty one.
                                        // Compare_Support_VGA adds one or two tables, so the count
                                        // is 0, 1 or 2.
                                        if (List_VGA_AdapterSettings[i].List_Array_VGA_FanSetting[j].Length == 0)
                                        {
                                            break;
                                        }
                                        CurData.VGA_Info[i].FAN_Counts++;
                                    }
                                    C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", @"FAN Control Counts_" + i.ToString(), CurData.VGA_Info[i].FAN_Counts, RegistryValueKind.DWord);

                                    // FAN_Counts is then overwritten with the configured monitor
                                    // count. The struct ends up holding iFanMonitor, while the
                                    // registry keeps both numbers under separate names.
                                    CurData.VGA_Info[i].FAN_Counts = List_VGA_AdapterSettings[i].iFanMonitor;
                                    C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", @"FAN Monitor Counts_" + i.ToString(), List_VGA_AdapterSettings[i].iFanMonitor, RegistryValueKind.DWord);

                                    // Each array gets two slots: fans 0 and 1, or GPU (0) and
                                    // memory (1) clock data.
                                    CurData.VGA_Info[i].FAN_RPM = new int[2];
                                    CurData.VGA_Info[i].FAN_Duty = new int[2];
                                    CurData.VGA_Info[i].Clock_Info = new Struct_VGA_Clock_Info[2];

                                    //// GPU(0)/VRAM(1) clock setting.
                                    for (int j = 0; j < 2; j++)
                                    {
                                        switch (j)
                                        {
                                            case 0:
                                                // Cur is read from the sensor array that Monitor
                                                // refreshed above. Default becomes the base for Min
                                                // and for the offsets applied later.
                                                CurData.VGA_Info[i].Clock_Info[0].Cur = GetCurrentGPUClock(i);
                                                CurData.VGA_Info[i].Clock_Info[0].Default = Get_DefaultGPUClock(i);

                                                // Clock_Silent above 1000 is treated as an absolute
                                                // clock, otherwise as an offset from Default. With
                                                // Default 1500, a Silent value of -100 gives Min
                                                // 1400, while 1300 gives Min 1300.
                                                if (List_VGA_AdapterSettings[i].Clock_Silent > 1000) CurData.VGA_Info[i].Clock_Info[0].Min = List_VGA_AdapterSettings[i].Clock_Silent;
                                                else CurData.VGA_Info[i].Clock_Info[0].Min = CurData.VGA_Info[i].Clock_Info[j].Default + List_VGA_AdapterSettings[i].Clock_Silent;
                                                CurData.VGA_Info[i].Clock_Info[0].Max = Get_MaxGPUClock(i);

                                                // Registry names use the helper index, for example
                                                // GPUDefClock0. They follow the helper's numbering,
                                                // not position i.
                                                C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "GPUDefClock" + GetAdapterIndex.ToString(), DataCenter.VGA_Engine.CurData.VGA_Info[i].Clock_Info[0].Default, RegistryValueKind.DWord);
                                                C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "GPUMaxClock" + GetAdapterIndex.ToString(), DataCenter.VGA_Engine.CurData.VGA_Info[i].Clock_Info[0].Max, RegistryValueKind.DWord);
                                                break;
                                            case 1:
                                                CurData.VGA_Info[i].Clock_Info[1].Cur = GetCurrentVRAMClock(i);
                                                CurData.VGA_Info[i].Clock_Info[1].Default = Get_DefaultMemoryClock(i);

                                                // Same rule as the GPU clock: Memory_Silent above
                                                // 1000 is absolute, otherwise it is added to the
                                                // default memory clock.
                                                if (List_VGA_AdapterSettings[i].Memory_Silent > 1000) CurData.VGA_Info[i].Clock_Info[1].Min = List_VGA_AdapterSettings[i].Memory_Silent;
                                                else CurData.VGA_Info[i].Clock_Info[1].Min = CurData.VGA_Info[i].Clock_Info[1].Default + List_VGA_AdapterSettings[i].Memory_Silent;
                                                CurData.VGA_Info[i].Clock_Info[1].Max = Get_MaxMemoryClock(i);

                                                C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "GPUMemDefClock" + GetAdapterIndex.ToString(), DataCenter.VGA_Engine.CurData.VGA_Info[i].Clock_Info[1].Default, RegistryValueKind.DWord);
                                                C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "GPUMemMaxClock" + GetAdapterIndex.ToString(), DataCenter.VGA_Engine.CurData.VGA_Info[i].Clock_Info[1].Max, RegistryValueKind.DWord);
                                                break;
                                        }

                                        CurData.VGA_Info[i].Clock_Info[j].Offset = 1;
                                        if (string.IsNullOrWhiteSpace(CurData.VGA_Info[i].Clock_Info[j].Set.ToString()))
                                        {
                                            CurData.VGA_Info[i].Clock_Info[j].Set = CurData.VGA_Info[i].Clock_Info[j].Default;
                                        }
                                    }

                                    //// Special case
                                    if (List_VGA_AdapterSettings[i].PNPString.IndexOf("VEN_10DE", StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        // A PNP string containing VEN_10DE gets this Vender value,
                                        // and NDA_FN's clock list entries are adjusted. Entries
                                        // are found by an Index equal to position i.
                                        CurData.VGA_Info[i].Vender = VGA_Vender.NVIDIA;

                                        // Sync offset value to array.
                                        int TempArrayIndex = NDA_FN.List_ClockSetting.FindIndex(x => x.Index == i);
                                        if (TempArrayIndex > -1)
                                        {
                                            // Values above 1000 in the helper's lists become
                                            // offsets from the default clock. For example,
                                            // Clock_OC 1700 with Default 1500 becomes 200. The
                                            // test reads List_VGA_AdapterSettings, while the
                                            // subtraction changes the helper's own list entry.
                                            if (List_VGA_AdapterSettings[i].Clock_OC > 1000) NDA_FN.List_ClockSetting[TempArrayIndex].Clock_OC -= CurData.VGA_Info[i].Clock_Info[0].Default;
                                            if (List_VGA_AdapterSettings[i].Clock_Silent > 1000) NDA_FN.List_ClockSetting[TempArrayIndex].Clock_Silent -= CurData.VGA_Info[i].Clock_Info[0].Default;
                                        }

                                        TempArrayIndex = NDA_FN.List_MemoryClockSetting.FindIndex(x => x.Index == i);
                                        if (TempArrayIndex > -1)
                                        {
                                            if (List_VGA_AdapterSettings[i].Memory_OC > 1000) NDA_FN.List_MemoryClockSetting[TempArrayIndex].MemoryClock_OC -= CurData.VGA_Info[i].Clock_Info[1].Default;
                                            if (List_VGA_AdapterSettings[i].Memory_Silent > 1000) NDA_FN.List_MemoryClockSetting[TempArrayIndex].MemoryClock_Silent -= CurData.VGA_Info[i].Clock_Info[1].Default;
                                        }
                                    }
                                    else if (List_VGA_AdapterSettings[i].PNPString.IndexOf("VEN_1002", StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        // The same conversion runs for VEN_1002 adapters, using
                                        // ADL_FN's lists. An adapter matching neither marker keeps
                                        // its default Vender value, and no helper list is touched.
                                        CurData.VGA_Info[i].Vender = VGA_Vender.ATI;

                                        // Sync offset value to array.
                                        int TempArrayIndex = ADL_FN.List_ClockSetting.FindIndex(x => x.Index == i);
                                        if (TempArrayIndex > -1)
                                        {
                                            if (List_VGA_AdapterSettings[i].Clock_OC > 1000) ADL_FN.List_ClockSetting[TempArrayIndex].Clock_OC -= CurData.VGA_Info[i].Clock_Info[0].Default;
                                            if (List_VGA_AdapterSettings[i].Clock_Silent > 1000) ADL_FN.List_ClockSetting[TempArrayIndex].Clock_Silent -= CurData.VGA_Info[i].Clock_Info[0].Default;
                                        }

                                        TempArrayIndex = ADL_FN.List_MemoryClockSetting.FindIndex(x => x.Index == i);
                                        if (TempArrayIndex > -1)
                                        {
                                            if (List_VGA_AdapterSettings[i].Memory_OC > 1000) ADL_FN.List_MemoryClockSetting[TempArrayIndex].MemoryClock_OC -= CurData.VGA_Info[i].Clock_Info[1].Default;
                                            if (List_VGA_AdapterSettings[i].Memory_Silent > 1000) ADL_FN.List_MemoryClockSetting[TempArrayIndex].MemoryClock_Silent -= CurData.VGA_Info[i].Clock_Info[1].Default;
                                        }
                                    }

                                    // The length is the name's character count, and that many
                                    // UTF-8 bytes are copied into the 64-byte buffer. The name
                                    // must therefore be at most 64 characters. For non-ASCII names
                                    // the copy covers only the first Length bytes of the encoded
                                    // text.
                                    CurData.VGA_Info[i].AdapterName_Lenth = List_VGA_AdapterSettings[i].AdapterName.Length;
                                    Array.Copy(Encoding.UTF8.GetBytes(List_VGA_AdapterSettings[i].AdapterName), CurData.VGA_Info[i].AdapterName, CurData.VGA_Info[i].AdapterName_Lenth);
                                    CurData.VGA_Info[i].TargetArrayIndex = GetAdapterIndex;
                                }


                                //// Part.4 : Output all availble capability.

                                C_Log.Print(string.Format("  Support Creator Mode : {0}", DataCenter.IsVGA_SupportCreatorMode));
                                C_Log.Print(string.Format("  Support Fan Tool : {0}", DataCenter.VGA_Engine.IsSupport_FanTool));
                                C_Log.Print(string.Format("  Support Zero Frozr : {0}, Default : {1}", DataCenter.VGA_Engine.IsSupport_ZeroFrozr, DataCenter.VGA_Engine.IsZeroFrozr_Default));
                                C_Log.Print(string.Format("  Support Cooler Boost : {0}", DataCenter.VGA_Engine.IsSupport_CoolerBoost));


                                // Order matters. RefreshVGARegData writes per-device flags, and
                                // RefreshStructData fills the sensor fields. ParseRegData runs
                                // last, so saved GPUClock and GPUMemClock values overwrite the Set
                                // values left by the loop above.
                                RefreshVGARegData();
                                RefreshStructData();
                                ParseRegData();
                            }
                            else
                            {
                                DataCenter.SupportVGA = false;
                            }
                        }
                    }
                }
            }

//// Part.D : Send SDK shared data to system.

            string strJSON = EX_JSON.JSONSerializer<List<Struct_VGAInfo>>(DataCenter.PlatformInfo.VGAInfo);
            byte[] RecJsonData = Encoding.UTF8.GetBytes(strJSON);
            byte[] RecBuffer = new byte[] { 5, 3, 1, 8, 0, 0, 0, 10 };
            Array.Resize(ref RecBuffer, 8 + RecJsonData.Length);
            Array.Copy(RecJsonData, 0, RecBuffer, 8, RecJsonData.Length);

            // The flags use 1 for true and 2 for false, the same convention as ZeroFrozrStatus.
            // They are written whether or not detection succeeded.
            C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_VGA", DataCenter.SupportVGA ? 1 : 2, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\SDK", "IsVGA_SupportCreatorMode", DataCenter.IsVGA_SupportCreatorMode ? 1 : 2, RegistryValueKind.DWord);

            C_Log.Print("Parse VGA Data (Support) : " + DataCenter.SupportVGA.ToString());
        }

        /// <summary>
        /// Refresh VGA graphics settings related data in regedit.
        /// </summary>
        internal void RefreshVGARegData()
        {
            // Writes nothing unless SupportVGA is set. Each HWInfo\VGA entry i is paired with the
            // first adapter setting whose PNP string contains HardwareID_i, and its values go
            // under entry i's suffix. Entries with no matching adapter are left untouched.
            if (DataCenter.SupportVGA)
            {
                //// Sync setting array to regedit.
                int PNP_Conunts = C_Registry.GetKeyIntValue(@"HWInfo\VGA", "Counts");
                for (int i = 0; i < PNP_Conunts; i++)
                {
                    string StrHWID = C_Registry.GetKeyValue(@"HWInfo\VGA", "HardwareID_" + i.ToString());
                    int iFindIndex = List_VGA_AdapterSettings.FindIndex(x => x.PNPString.Contains(StrHWID));

                    if (iFindIndex > -1)
                    {
                        C_Registry.SetKeyValue(@"HWInfo\VGA", "IsSupportSyncFAN_" + i.ToString(), List_VGA_AdapterSettings[iFindIndex].IsSupportSyncFAN, RegistryValueKind.DWord);
                        // These two names lack the underscore the others use, so readers must look
                        // for IsNaviTruningControl0 rather than IsNaviTruningControl_0.
                        C_Registry.SetKeyValue(@"HWInfo\VGA", "IsNaviTruningControl" + i.ToString(), List_VGA_AdapterSettings[iFindIndex].IsNavi_TruningControl, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"HWInfo\VGA", "IsNaviBoostControl" + i.ToString(), List_VGA_AdapterSettings[iFindIndex].IsNavi_BoostControl, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"HWInfo\VGA", "AdapterName_" + i.ToString(), List_VGA_AdapterSettings[iFindIndex].AdapterName, RegistryValueKind.String);

                        // This uses the adapter-settings index to index VGAInfo. It relies on
                        // VGAInfo having been rebuilt in that same order; an adapter with no VGAInfo
                        // entry, or a null one, is skipped.
                        if (iFindIndex < DataCenter.PlatformInfo.VGAInfo.Count && DataCenter.PlatformInfo.VGAInfo[iFindIndex] != null)
                        {
                            C_Registry.SetKeyValue(@"HWInfo\VGA", "VRAM_" + i.ToString(), DataCenter.PlatformInfo.VGAInfo[iFindIndex].VRAM, RegistryValueKind.DWord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the per-adapter sensor fields in CurData: VRAM size, temperature, both fan
        /// readings, usage and current clocks. It reads CurData.VGA_Info and List_Support_Index, so
        /// Process_Main must have built them first. With AdapterCounts 0 it does nothing.
        /// </summary>
        internal void RefreshStructData()
        {
            for (int i = 0; i < CurData.AdapterCounts; i++)
            {
                GetAdapterIndex = List_Support_Index[i];

                CurData.VGA_Info[i].VRAMSize = Get_MemorySize(i);

                CurData.VGA_Info[i].Temperature_C = Get_Temperature(i);
                // The integer multiply happens before the floating divide, and Convert.ToInt32
                // rounds the result. For example, 65 °C gives 585 / 5.0 = 117, plus 32, which is
                // 149. A reading of 1 gives 1.8, which rounds to 2, giving 34.
                CurData.VGA_Info[i].Temperature_F = Convert.ToInt32(CurData.VGA_Info[i].Temperature_C * 9 / 5.0) + 32;

                CurData.VGA_Info[i].FAN_RPM = new int[2];
                // bNewClockSetting from field 21 is passed as the card type that picks the fan
                // read path. Fans 0 and 1 are read for every adapter.
                CurData.VGA_Info[i].FAN_RPM[0] = Get_FAN_RPM(i, List_VGA_AdapterSettings[i].bNewClockSetting, 0);
                CurData.VGA_Info[i].FAN_RPM[1] = Get_FAN_RPM(i, List_VGA_AdapterSettings[i].bNewClockSetting, 1);

                CurData.VGA_Info[i].FAN_Duty = new int[2];
                CurData.VGA_Info[i].FAN_Duty[0] = Get_FAN_Percent(i, List_VGA_AdapterSettings[i].bNewClockSetting, 0);
                CurData.VGA_Info[i].FAN_Duty[1] = Get_FAN_Percent(i, List_VGA_AdapterSettings[i].bNewClockSetting, 1);

                CurData.VGA_Info[i].Usage = Get_GPU_Usage(i);

                for (int j = 0; j < 2; j++)
                {
                    switch (j)
                    {
                        case 0:
                            CurData.VGA_Info[i].Clock_Info[0].Cur = GetCurrentGPUClock(i);
                            break;
                        case 1:
                            CurData.VGA_Info[i].Clock_Info[1].Cur = GetCurrentVRAMClock(i);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Read the [Graphics] section of VGADataV1.dat into <see cref="List_Graphics"/>.
        /// </summary>
        private bool ParseCfgFile()
        {
            // Path_Data is joined directly with the file name, so it must already end with a
            // directory separator.
            string FilePath = DataCenter.PlatformInfo.Path_Data + "VGADataV1.dat";
            if (!System.IO.File.Exists(FilePath))
            {
                return false;
            }

            List<string> FileContent = C_File.GetFileContent_List(FilePath, new string[] { ";" });
            if (FileContent.Count == 0)
            {
                return false;
            }

            // The header must match exactly, case and spacing included. Every line after it, up to
            // the end of the file, is taken, so a later section header would also end up in
            // List_Graphics.
            int SectionIndex = FileContent.FindIndex(Content => Content.Equals("[Graphics]"));
            if (SectionIndex == -1)
            {
                return false;
            }

            // List_Graphics is cleared only once the section is found. On any false return it
            // keeps its earlier content.
            List_Graphics.Clear();
            for (int i = SectionIndex + 1; i < FileContent.Count; i++)
            {
                List_Graphics.Add(FileContent[i]);
            }
            return true;
        }

        /// <summary>
        /// Compare the detected hardware with the supported graphics list and build the adapter settings.
        /// </summary>
        public bool Compare_Support_VGA(List<string> List_Support)
        {
            // Rebuilds List_VGA_AdapterSettings from scratch. Default_GamingMode, Default_OCMode,
            // IsSupport_FanTool and DataCenter.IsVGA_SupportCreatorMode are only ever raised here,
            // never lowered, so a true value from an earlier call persists. ListSyncMode is
            // appended to, not cleared.
            VGA_FanSetting[] FanSettings = null;
            List_VGA_AdapterSettings.Clear();
            int FanCounts = 0;
            string CompareStr = "";
            int FindIndex = -1;

            for (int i = 0; i < List_VGAData.Count; i++)
            {
                FanCounts = 0;
                // The key is VID|DID|SSID|SVID. For the sample PNP ID it is 1002|687F|0B36|1002.
                // The first list entry that starts with the key, ignoring case, is used.
                CompareStr = string.Format("{0}|{1}|{2}|{3}", List_VGAData[i].VID, List_VGAData[i].DID, List_VGAData[i].SSID, List_VGAData[i].SVID);
                FindIndex = List_Support.FindIndex(x => x.IndexOf(CompareStr, StringComparison.OrdinalIgnoreCase) == 0);
                if (FindIndex < 0)
                {
                    continue;
                }

                // Fields 0–3 hold the key, field 4 the name, fields 5–7 the OC, Gaming and Silent
                // GPU clocks, field 8 the type and field 9 the first fan-table size. An entry with
                // ten or fewer fields is skipped.
                string[] Fields = List_Support[FindIndex].Split('|');
                if (Fields.Length <= 10)
                {
                    continue;
                }

                VGA_AdapterSettings newSettings = new VGA_AdapterSettings();
                // The defaults below apply whenever a later field is absent: all three modes
                // supported, no memory clocks, no zero fan, power limit 100 and no LED control.
                newSettings.BIOSNumber = "";
                newSettings.AdapterName = Fields[4];
                newSettings.PNPString = List_VGAData[i].PNPDeviceID;
                newSettings.Clock_OC = int.Parse(Fields[5]);
                newSettings.Clock_Gaming = int.Parse(Fields[6]);
                newSettings.Clock_Silent = int.Parse(Fields[7]);
                newSettings.AdapterType = Fields[8];
                newSettings.List_Array_VGA_FanSetting = new List<VGA_FanSetting[]>();
                newSettings.Memory_OC = 0;
                newSettings.Memory_Gaming = 0;
                newSettings.Memory_Silent = 0;
                newSettings.bZero_Fan = false;
                newSettings.iControlColorLED = 0;
                newSettings.Support_OC = true;
                newSettings.Support_Gaming = true;
                newSettings.Support_Silent = true;
                newSettings.iPower_Limit = 100f;
                newSettings.bControlLED = false;

                // A value of -1 marks a mode unsupported. A value of 0 for Gaming or OC raises the
                // class-wide default-mode flag, which any one matched adapter can set.
                if (newSettings.Clock_OC == -1) newSettings.Support_OC = false;
                if (newSettings.Clock_Gaming == -1) newSettings.Support_Gaming = false;
                if (newSettings.Clock_Silent == -1) newSettings.Support_Silent = false;
                if (newSettings.Clock_Gaming == 0) Default_GamingMode = true;
                if (newSettings.Clock_OC == 0) Default_OCMode = true;

                //// First fan table.
                FanCounts = int.Parse(Fields[9]);
                FanSettings = new VGA_FanSetting[0];
                if (FanCounts > 0)
                {
                    // Each fan table entry takes two fields, a temperature and an RPM percent. If
                    // this length check fails, an empty table is added below.
                    if (Fields.Length >= 10 + FanCounts * 2)
                    {
                        // Pairs start at field 10. With FanCounts 3 the table reads fields
                        // (10,11), (12,13) and (14,15), and at least 16 fields are needed.
                        FanSettings = new VGA_FanSetting[FanCounts];
                        for (int j = 0; j < FanCounts; j++)
                        {
                            FanSettings[j] = new VGA_FanSetting();
                            FanSettings[j].Temperature = int.Parse(Fields[10 + 2 * j]);
                            FanSettings[j].RPM_Percent = int.Parse(Fields[10 + 2 * j + 1]);
                        }
                    }
                }
                else
                {
                    FanSettings = new VGA_FanSetting[0];
                }
                // The first table is always added, even when empty, so
                // List_Array_VGA_FanSetting[0] exists for every matched adapter.
                newSettings.List_Array_VGA_FanSetting.Add(FanSettings);

                if (Fields.Length > 17)
                {
                    // Field 17 drives three values: LED control when it is 1 or more, the LED
                    // colour value itself, and iColorSkin. iColorSkin is class-wide, so the last
                    // matched adapter sets it.
                    newSettings.bControlFan = int.Parse(Fields[16]) == 1;
                    newSettings.bControlLED = int.Parse(Fields[17]) >= 1;
                    newSettings.iControlColorLED = int.Parse(Fields[17]);
                    iColorSkin = int.Parse(Fields[17]);
                }

                if (Fields.Length > 20)
                {
                    // Memory clocks need at least 21 fields. Memory_Silent later follows the same
                    // rule as Clock_Silent, where values above 1000 are absolute.
                    newSettings.Memory_OC = int.Parse(Fields[18]);
                    newSettings.Memory_Gaming = int.Parse(Fields[19]);
                    newSettings.Memory_Silent = int.Parse(Fields[20]);
                }

                if (Fields.Length > 21) newSettings.bNewClockSetting = int.Parse(Fields[21]);
                if (Fields.Length > 22) newSettings.bZero_Fan = int.Parse(Fields[22]) == 1;
                // The power limit is parsed with en-US culture, so a value like 87.5 reads the
                // same under any system locale. The int fields above use the current culture.
                if (Fields.Length > 23) newSettings.iPower_Limit = float.Parse(Fields[23], CultureInfoUS);
                if (Fields.Length > 24) newSettings.bNewVoltageGet = int.Parse(Fields[24]) == 1;

                //// Second fan table.
                if (Fields.Length > 25)
                {
                    // The second table mirrors the first, with its count in field 25 and pairs
                    // starting at 26. For example, two entries use fields 26–29.
                    FanCounts = int.Parse(Fields[25]);
                    FanSettings = new VGA_FanSetting[0];
                    if (FanCounts > 0)
                    {
                        if (Fields.Length >= 26 + FanCounts * 2)
                        {
                            FanSettings = new VGA_FanSetting[FanCounts];
                            for (int j = 0; j < FanCounts; j++)
                            {
                                FanSettings[j] = new VGA_FanSetting();
                                FanSettings[j].Temperature = int.Parse(Fields[26 + 2 * j]);
                                FanSettings[j].RPM_Percent = int.Parse(Fields[26 + 2 * j + 1]);
                            }
                        }
                    }
                    else
                    {
                        FanSettings = new VGA_FanSetting[0];
                    }
                    newSettings.List_Array_VGA_FanSetting.Add(FanSettings);
                }

                if (Fields.Length > 32) newSettings.bSilentTargetZero = int.Parse(Fields[32]);

                if (Fields.Length > 33)
                {
                    // Once any matched adapter turns creator-mode support on, a later adapter's
                    // "0" cannot turn it off.
                    if (!DataCenter.IsVGA_SupportCreatorMode) DataCenter.IsVGA_SupportCreatorMode = Fields[33] == "1";
                }

                if (Fields.Length > 34)
                {
                    if (!IsSupport_FanTool) IsSupport_FanTool = Fields[34] == "1";
                }

                // Unlike the sticky flags around it, this default is overwritten by each matched
                // adapter that has field 35, so the last one wins.
                if (Fields.Length > 35) IsZeroFrozr_Default = Fields[35] == "1";

                if (Fields.Length > 36)
                {
                    // Any value other than "0" enables cooler boost. The same field is also
                    // converted to an integer for iFanCooler, so it must be numeric.
                    IsSupport_CoolerBoost = Fields[36] != "0";
                    newSettings.iFanCooler = Convert.ToInt32(Fields[36]);
                }

                if (Fields.Length > 37) newSettings.iFanMonitor = int.Parse(Fields[37]);
                if (Fields.Length > 38) newSettings.IsSupportSyncFAN = int.Parse(Fields[38]);

                //// Modes synced with zero frozr, taken from the first adapter only.
                if (List_VGA_AdapterSettings.Count == 0 && Fields.Length > 40)
                {
                    if (Fields[39].Contains("A")) ListSyncMode.Add("Performance");
                    if (Fields[39].Contains("B")) ListSyncMode.Add("Balanced");
                    if (Fields[39].Contains("C")) ListSyncMode.Add("Silent");
                    if (Fields[39].Contains("D")) ListSyncMode.Add("Creator Mode");
                    if (Fields[39].Contains("E")) ListSyncMode.Add("Customize");
                    SyncModeZeroFrozr = Fields[40].Equals("ON");
                }

                if (Fields.Length > 41)
                {
                    // Field 41 sets both Navi flags. Field 42, when present, then overrides the
                    // boost flag alone.
                    newSettings.IsNavi_TruningControl = Fields[41].Equals("1");
                    newSettings.IsNavi_BoostControl = newSettings.IsNavi_TruningControl;
                }

                if (Fields.Length > 42) newSettings.IsNavi_BoostControl = Fields[42].Equals("1");

                List_VGA_AdapterSettings.Add(newSettings);
            }

            // True when at least one detected adapter matched an entry with enough fields.
            return List_VGA_AdapterSettings != null && List_VGA_AdapterSettings.Count > 0;
        }

        /// <summary>
        /// Initialize the AMD or NVIDIA function set for the supported adapters.
        /// </summary>
        public bool Init_VGA()
        {
            // Walks the matched adapters and builds at most one helper per vendor prefix. A helper
            // is rebuilt only when it is missing or its earlier init failed, so repeated calls
            // reuse a working helper.
            if (List_VGA_AdapterSettings == null)
            {
                return false;
            }

            for (int i = 0; i < List_VGA_AdapterSettings.Count; i++)
            {
                // Only a PNP string that starts with PCI\VEN_1002 or PCI\VEN_10DE selects a
                // helper. Any other adapter is passed over.
                if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_1002") == 0)
                {
                    if (ADL_FN == null || !Init_VGA_AMD_Status)
                    {
                        ADL_FN = new C_ADL_FN(this);
                        Init_VGA_AMD_Status = ADL_FN.Init_ADL_Fn();
                        // List_Support_Index comes from whichever helper initialized last. With
                        // adapters under both prefixes, the later helper's list replaces the
                        // earlier one.
                        List_Support_Index = ADL_FN.List_Support_Index;
                    }
                }
                else if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_10DE") == 0)
                {
                    if (NDA_FN == null || !Init_VGA_NVIDIA_Status)
                    {
                        NDA_FN = new C_NDA_FN(this);
                        Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                        List_Support_Index = NDA_FN.List_Support_Index;
                    }
                }
            }

            // Success depends only on the support index list being non-empty, not on the init
            // status flags.
            return List_Support_Index.Count != 0;
        }

        /// <summary>
        /// Refresh sensor data and the fan very-cool timers.
        /// </summary>
        public void Monitor()
        {
            // All sensor refreshes and timer steps run under locker, so concurrent calls are
            // serialized. Each call also republishes usage for every configured adapter to the
            // Monitor key.
            lock (locker)
            {
                if (ADL_FN != null && Init_VGA_AMD_Status) ADL_FN.Monitor();
                if (NDA_FN != null && Init_VGA_NVIDIA_Status) NDA_FN.Monitor();

                for (int i = 0; i < CurData.AdapterCounts; i++)
                {
                    C_Registry.SetKeyValue("Monitor", "GPU_Usage_" + i.ToString(), Get_GPU_Usage(i), RegistryValueKind.DWord);
                }

                // Each call while the very-cool state is active counts one step. On the 31st step
                // the state stops and the wait phase starts.
                if (Fan_VeryCool_Status)
                {
                    Fan_VeryCool_Run_Counts++;
                    if (Fan_VeryCool_Run_Counts > 30)
                    {
                        Fan_VeryCool_Status = false;
                        Fan_VeryCool_Run_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = true;
                        C_Log.Print("# Fan VeryCool status : stop for over 30s.");
                    }
                }

                // The wait phase ends on its 301st step, which resets its counter and clears the
                // wait flag.
                if (Fan_VeryCool_WaitNext_Status)
                {
                    Fan_VeryCool_WaitNext_Counts++;
                    if (Fan_VeryCool_WaitNext_Counts > 300)
                    {
                        Fan_VeryCool_WaitNext_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = false;
                        C_Log.Print("# Fan VeryCool status : recovery available.");
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new zero-fan state in bZeroFrozr_Switch before calling each initialized
        /// helper's Set_ZeroFrozr, and both helpers are called when both are ready.
        /// Get_FAN_Percent's type-3 path reads the switch. With SyncReg true, the state is also
        /// saved as ZeroFrozrStatus, 1 for on and 2 for off.
        /// </summary>
        public void Set_ZeroFrozr(bool state, bool SyncReg = true)
        {
            if (SyncReg)
            {
                C_Registry.SetKeyValue(@"Component\Engine", "ZeroFrozrStatus", state ? 1 : 2, RegistryValueKind.DWord);
            }

            bZeroFrozr_Switch = state;
            C_Log.Print("Set zero frozr = " + state.ToString());

            if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_ZeroFrozr();
            if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_ZeroFrozr();
        }

        /// <summary>
        /// Forwards the OC mode to each initialized helper. Nothing happens while Set_Mode_Restart
        /// is true.
        /// </summary>
        public void Set_OC_Mode(bool bAuto = false)
        {
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_OC_Mode();
                if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_OC_Mode();
            }
        }

        /// <summary>
        /// Forwards the balanced mode to each initialized helper, under the same Set_Mode_Restart
        /// gate as the other mode setters.
        /// </summary>
        public void Set_Balanced_Mode(bool bAuto = false)
        {
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_Balanced_Mode();
                if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_Balanced_Mode();
            }
        }

        /// <summary>
        /// Forwards the silent mode to each initialized helper. It is skipped while
        /// Set_Mode_Restart is true.
        /// </summary>
        public void Set_Silent_Mode(bool bAuto = false)
        {
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_Silent_Mode();
                if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_Silent_Mode();
            }
        }

        /// <summary>
        /// Unlike the other mode setters, this one is not blocked by Set_Mode_Restart.
        /// </summary>
        public void Set_None_Mode()
        {
            if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_None_Mode();
            if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_None_Mode();
        }

        /// <summary>
        /// Only ADL_FN receives the user mode. With only NDA_FN initialized, the call does nothing.
        /// </summary>
        public void Set_User_Mode()
        {
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.Set_User_Mode();
            }
        }

        /// <summary>
        /// Forwarded to ADL_FN only, with IsEnabled passed through unchanged.
        /// </summary>
        public void SetBoostSettings(int IsEnabled)
        {
            if (Init_VGA_AMD_Status && ADL_FN != null) ADL_FN.SetBoostSettings(IsEnabled);
        }

        /// <summary>
        /// Reads the state through NDA_FN only, and returns false when that helper is not ready.
        /// </summary>
        public bool Get_G_Sync_State()
        {
            if (Init_VGA_NVIDIA_Status && NDA_FN != null) return NDA_FN.Get_G_Sync_State();
            else return false;
        }

        /// <summary>
        /// Applied only through NDA_FN, and ignored otherwise.
        /// </summary>
        public void Set_G_Sync_State(bool state)
        {
            if (Init_VGA_NVIDIA_Status && NDA_FN != null) NDA_FN.Set_G_Sync_State(state);
        }

        /// <summary>
        /// Graphics entries read from the [Graphics] section of VGADataV1.dat.
        /// </summary>
        public List<string> List_Graphics = new List<string>();

        /// <summary>
        /// Maps adapter position i to the helper's own adapter index. Init_VGA replaces it with the
        /// list from the last helper it initialized.
        /// </summary>
        public List<int> List_Support_Index = new List<int>();
        /// <summary>
        /// Init_VGA creates the helpers. Callers test both the reference and the matching status
        /// flag, because a helper object exists even after its init failed.
        /// </summary>
        public C_ADL_FN ADL_FN = null;
        public C_NDA_FN NDA_FN = null;
        public bool Init_VGA_AMD_Status = false;
        public bool Init_VGA_NVIDIA_Status = false;

        /// <summary>
        /// Step counters for the two very-cool phases advanced in Monitor. Each resets to 0 when
        /// its phase ends.
        /// </summary>
        public int Fan_VeryCool_Run_Counts = 0;
        public int Fan_VeryCool_WaitNext_Counts = 0;
        public bool Fan_VeryCool_Status = false;
        public bool Fan_VeryCool_WaitNext_Status = false;

        /// <summary>
        /// Raised by Compare_Support_VGA when a matched entry has 0 for the Gaming or OC clock.
        /// They are not cleared there.
        /// </summary>
        public bool Default_GamingMode = false;
        public bool Default_OCMode = false;

        public bool Color_VGA_Mode = false;
        public bool VR_VGA_Support = false;
        /// <summary>
        /// While true, the OC, Balanced, Silent and User mode setters do nothing.
        /// </summary>
        public bool Set_Mode_Restart = false;

        public int iColorSkin = 0;

        public string Main_Display = @"\\\\.\\DISPLAYxx";

        /// <summary>
        /// One entry per matched adapter, in WMI order. Position i here is the adapter position
        /// used throughout this class.
        /// </summary>
        public List<VGA_AdapterSettings> List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();
        /// <summary>
        /// Used for the power-limit field, so its decimal point parses the same under any system
        /// locale.
        /// </summary>
        public CultureInfo CultureInfoUS = new CultureInfo("en-US");

        /// <summary>
        ///  Current adapter indinex.
        ///  This index value refer to array index for single device setting access.
        /// </summary>
        private int GetAdapterIndex = 0;

        /// <summary>
        /// Saving all graphics hardware data and settings.
        /// </summary>
        internal Struct_VGA_Engine CurData = new Struct_VGA_Engine();

        // RegData
        private Dictionary<string, object> RegData = null;
        /// <summary>
        /// Scratch values for ParseRegData.
        /// </summary>
        private int GetIntValue = 0;
        private int GetArrayIndex = 0;
        /// <summary>
        /// Defaults apply until the data file says otherwise: zero-fan default on, fan tool off and
        /// cooler boost on. Process_Main copies IsSupport_ZeroFrozr from the first adapter.
        /// </summary>
        internal bool IsSupport_ZeroFrozr = false;
        internal bool IsZeroFrozr_Default = true;
        internal bool IsSupport_FanTool = false;
        internal bool IsSupport_CoolerBoost = true;

        /// <summary>
        /// Before use mode and target zero setting's status.
        /// </summary>
        internal bool bLastZeroFrozr = true;

        /// <summary>
        /// New Zero frozr status.
        /// </summary>
        internal bool bZeroFrozr_Switch = false;

        /// <summary>
        /// For sync to mode and assign this mode to use zero frozr when user switch to.
        /// </summary>
        internal List<string> ListSyncMode = new List<string>();

        /// <summary>
        /// For sync to mode and assign this mode to use zero frozr when user switch to.
        /// </summary>
        internal bool SyncModeZeroFrozr = false;

        /// <summary>
        /// Adapters that passed the PNP and property checks in Process_Main, in WMI order. This is
        /// the input to Compare_Support_VGA.
        /// </summary>
        internal List<VGAData> List_VGAData = new List<VGAData>();

        /// <summary>
        /// Execute AMD or NVIDIA lock
        /// </summary>
        private Object locker = new Object();

        /// <param name="AdapterIndex">Assign device for data getter.</param>
        public int GetCurrentGPUClock(int AdapterIndex)
        {
            // Like the getters that follow, the ADL_FN branch is tried first, so with both helpers
            // ready NDA_FN is never read. AdapterIndex is a position in the sensor array that
            // Monitor fills, and 0 is returned when no helper is ready.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Array_SensorsInfo[AdapterIndex].GPU_Clock_Current;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Array_SensorsInfo[AdapterIndex].GPU_Clock_Current;
            else return 0;
        }

        /// <summary>
        /// Returns the constant 999 on the ADL_FN path. On the NDA_FN path it asks for the clock of
        /// that helper's main adapter, as no adapter position is taken.
        /// </summary>
        public int GetGPUClockSet()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return 999;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_GPUClock(NDA_FN.MainAdapterIndex);
            else return 0;
        }

        /// <summary>
        /// Usage comes from the sensor array last refreshed by Monitor, which also republishes it
        /// to the registry.
        /// </summary>
        public int Get_GPU_Usage(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Array_SensorsInfo[AdapterIndex].GPU_Usage;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Array_SensorsInfo[AdapterIndex].GPU_Usage;
            else return 0;
        }

        /// <summary>
        /// Forwards to the ready helper's own performance query for that adapter position.
        /// </summary>
        public int Get_Performance(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_Performance(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_Performance(AdapterIndex);
            else return 0;
        }

        /// <summary>
        /// Temperature comes from the ready helper, in the unit RefreshStructData treats as Celsius
        /// before converting to Fahrenheit.
        /// </summary>
        public int Get_Temperature(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_Temperature(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_Temperature(AdapterIndex);
            else return 0;
        }

        /// <summary>
        /// On the ADL_FN path the position is first mapped through List_Support_Index, while the
        /// NDA_FN path passes the position itself. On the NDA_FN path, card types 2 and 3 read the
        /// RPM of FanIndex, and every other type reads a fan-speed value, ignoring FanIndex.
        /// </summary>
        public int Get_FAN_RPM(int iAdapterIndex, int CardType, int FanIndex)
        {
            int GetValue = 0;
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                DLL_ADL.ADL_GetFanSpeed(List_Support_Index[iAdapterIndex], out GetValue);
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                switch (CardType)
                {
                    case 0:
                        DLL_NDA.NDA_GetFanSpeed(iAdapterIndex, out GetValue);
                        break;
                    case 1:
                        DLL_NDA.NDA_GetFanSpeed(iAdapterIndex, out GetValue);
                        break;
                    case 2:
                        DLL_NDA.NDA_GetFanRPM(iAdapterIndex, FanIndex, out GetValue);
                        break;
                    case 3:
                        DLL_NDA.NDA_GetFanRPM(iAdapterIndex, FanIndex, out GetValue);
                        break;
                    default:
                        DLL_NDA.NDA_GetFanSpeed(iAdapterIndex, out GetValue);
                        break;
                }
            }
            return GetValue;
        }

        //// FAN , AMD = 1%, NVIDIA = 10% 
        public int Get_FAN_Percent(int iAdapterIndex, int CardType, int FanIndex)
        {
            // The ADL_FN path ignores CardType and FanIndex and reads the cached sensor array. On
            // the NDA_FN path, types 0, 1 and unknown types also use the cache, and type 2 queries
            // FanIndex directly. Type 3 additionally passes bZeroFrozr_Switch as 1 or 0.
            int GetValue = 0;
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                GetValue = ADL_FN.Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                switch (CardType)
                {
                    case 0:
                        GetValue = NDA_FN.Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
                        break;
                    case 1:
                        GetValue = NDA_FN.Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
                        break;
                    case 2:
                        DLL_NDA.NDA_GetFanPercent(iAdapterIndex, FanIndex, out GetValue);
                        break;
                    case 3:
                        DLL_NDA.NDA_GetFanPercent_2(iAdapterIndex, FanIndex, bZeroFrozr_Switch ? 1 : 0, out GetValue);
                        break;
                    default:
                        GetValue = NDA_FN.Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
                        break;
                }
            }
            return GetValue;
        }

        /// <summary>
        /// The two helpers expose the memory clock under different sensor field names.
        /// </summary>
        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Array_SensorsInfo[AdapterIndex].Memory_Clock_Current;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Array_SensorsInfo[AdapterIndex].VRAM_Clock_Current;
            else return 0;
        }

        public int Get_VRAM_Performance(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_VRAM_Performance(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_VRAM_Performance(AdapterIndex);
            else return 0;
        }

        /// <summary>
        /// Reads adapter position 0 whatever adapters exist, with the same ADL_FN-first routing.
        /// </summary>
        public int Get_CurrentT()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_Temperature(0);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_Temperature(0);
            else return 0;
        }

        /// <summary>
        /// On the NDA_FN path this returns the part number, the same value Get_BIOSPartNumber
        /// gives. Process_Main stores the result as VBIOSVer.
        /// </summary>
        public string Get_BIOSVersion(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_BIOSVersion(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_BIOSPartNumber(AdapterIndex);
            else return "";
        }

        public string Get_BIOSPartNumber(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_BIOSPartNumber(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_BIOSPartNumber(AdapterIndex);
            else return "";
        }

        public string Get_DeviceID(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_DeviceID(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_DeviceID(AdapterIndex);
            else return "";
        }

        public int Get_MemorySize(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_VRAMSize(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_VRAMSize(AdapterIndex);
            else return 0;
        }

        public string Get_MemoryType(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_MemoryType(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_MemoryType(AdapterIndex);
            else return "";
        }

        /// <summary>
        /// Returns an empty string on the ADL_FN path. Only NDA_FN supplies a width.
        /// </summary>
        public string Get_MemoryWidth(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return "";
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_MemoryWidth(AdapterIndex);
            else return "";
        }

        /// <summary>
        /// Default clocks become Clock_Info Default in Process_Main, the base for Min and for the
        /// offsets Set_GPU_AllClock applies.
        /// </summary>
        public int Get_DefaultGPUClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_DefaultGPUClock(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_DefaultGPUClock(AdapterIndex);
            else return 0;
        }

        public int Get_DefaultMemoryClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_DefaultMemoryClock(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_DefaultMemoryClock(AdapterIndex);
            else return 0;
        }

        /// <summary>
        /// Max clocks become Clock_Info Max, the upper clamp on Set_GPU_AllClock's ADL_FN path.
        /// </summary>
        public int Get_MaxGPUClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_MaxGPUClock(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_MaxGPUClock(AdapterIndex);
            else return 0;
        }

        public int Get_MaxMemoryClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1) return ADL_FN.Get_MaxMemoryClock(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1) return NDA_FN.Get_MaxMemoryClock(AdapterIndex);
            else return 0;
        }

        /// <summary>
        /// The ADL_FN path goes through the helper, while the NDA_FN path calls the native function
        /// with the adapter position. Neither path updates CurData.
        /// </summary>
        public void Set_GPUClock(int iAdapterIndex, int GPUClock)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                ADL_FN.Set_GPUClock(iAdapterIndex, GPUClock);
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                DLL_NDA.NDA_SetGPUClock(iAdapterIndex, GPUClock);
            }
        }

        /// <summary>
        /// Same routing as Set_GPUClock, for the memory clock. CurData is left unchanged.
        /// </summary>
        public void Set_MemoryClock(int iAdapterIndex, int MemoryClock)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                ADL_FN.Set_MemoryClock(iAdapterIndex, MemoryClock);
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                DLL_NDA.NDA_SetMemoryClock(iAdapterIndex, MemoryClock);
            }
        }

        /// <summary>
        /// On the ADL_FN path, GPUClock and MemoryClock are offsets added to each default and
        /// clamped to Min and Max, and the absolute results are sent in one call. The NDA_FN path
        /// stores both values as given and passes them on unclamped. In user mode it first sets a
        /// power cap of 85 for the adapter equal to DataCenter.For_SPB_85_Power, and 100 otherwise.
        /// </summary>
        public void Set_GPU_AllClock(bool UserMode, int iIndex, int GPUClock, int MemoryClock)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                // The previous Set offsets are kept so a non-user call can restore them after the
                // reset flags are computed.
                int LastGPUClock = CurData.VGA_Info[iIndex].Clock_Info[0].Set;
                int LastMemoryClock = CurData.VGA_Info[iIndex].Clock_Info[1].Set;

                int NewGPUClock = GPUClock + CurData.VGA_Info[iIndex].Clock_Info[0].Default;
                int NewMemoryClock = MemoryClock + CurData.VGA_Info[iIndex].Clock_Info[1].Default;
                // Clamping example: Default 1500, Max 1800 and an offset of 400 give 1900. This is
                // clamped to 1800, and Set becomes the applied offset, 300.
                if (NewGPUClock < CurData.VGA_Info[iIndex].Clock_Info[0].Min)
                {
                    NewGPUClock = CurData.VGA_Info[iIndex].Clock_Info[0].Min;
                    CurData.VGA_Info[iIndex].Clock_Info[0].Set = NewGPUClock - CurData.VGA_Info[iIndex].Clock_Info[0].Default;
                }
                else if (NewGPUClock > CurData.VGA_Info[iIndex].Clock_Info[0].Max)
                {
                    NewGPUClock = CurData.VGA_Info[iIndex].Clock_Info[0].Max;
                    CurData.VGA_Info[iIndex].Clock_Info[0].Set = NewGPUClock - CurData.VGA_Info[iIndex].Clock_Info[0].Default;
                }
                else CurData.VGA_Info[iIndex].Clock_Info[0].Set = GPUClock;

                if (NewMemoryClock < CurData.VGA_Info[iIndex].Clock_Info[1].Min)
                {
                    NewMemoryClock = CurData.VGA_Info[iIndex].Clock_Info[1].Min;
                    CurData.VGA_Info[iIndex].Clock_Info[1].Set = NewMemoryClock - CurData.VGA_Info[iIndex].Clock_Info[1].Default;
                }
                else if (NewMemoryClock > CurData.VGA_Info[iIndex].Clock_Info[1].Max)
                {
                    NewMemoryClock = CurData.VGA_Info[iIndex].Clock_Info[1].Max;
                    CurData.VGA_Info[iIndex].Clock_Info[1].Set = NewMemoryClock - CurData.VGA_Info[iIndex].Clock_Info[1].Default;
                }
                else CurData.VGA_Info[iIndex].Clock_Info[1].Set = MemoryClock;

                // The flag is 1 exactly when clamping changed the requested offset. Otherwise the
                // value is deleted.
                if (GPUClock == CurData.VGA_Info[iIndex].Clock_Info[0].Set)
                {
                    C_Registry.DeleteKey(@"Component\Engine\VGA_Data", "IsReset_GPUClock" + iIndex.ToString());
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "IsReset_GPUClock" + iIndex.ToString(), 1, RegistryValueKind.DWord);
                }

                if (MemoryClock == CurData.VGA_Info[iIndex].Clock_Info[1].Set)
                {
                    C_Registry.DeleteKey(@"Component\Engine\VGA_Data", "IsReset_GPUMemClock" + iIndex.ToString());
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\Engine\VGA_Data", "IsReset_GPUMemClock" + iIndex.ToString(), 1, RegistryValueKind.DWord);
                }

                if (UserMode)
                {
                    DLL_ADL.ADL_SetPowerLimit(List_Support_Index[iIndex], 100);
                }

                // Outside user mode the hardware still receives the new clocks, but CurData keeps
                // the earlier offsets.
                if (!UserMode)
                {
                    CurData.VGA_Info[iIndex].Clock_Info[0].Set = LastGPUClock;
                    CurData.VGA_Info[iIndex].Clock_Info[1].Set = LastMemoryClock;
                }

                DLL_ADL.ADL_Set_AllClock(List_Support_Index[iIndex], NewGPUClock, NewMemoryClock);

            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                if (UserMode)
                {
                    // The power cap is set only in user mode. The DataCenter.For_SPB_85_Power
                    // value selects the single adapter index that gets 85.
                    if (DataCenter.For_SPB_85_Power == iIndex)
                    {
                        DLL_NDA.NDA_SetPowerCap(iIndex, 85f);
                    }
                    else
                    {
                        DLL_NDA.NDA_SetPowerCap(iIndex, 100f);
                    }
                }

                CurData.VGA_Info[iIndex].Clock_Info[0].Set = GPUClock;
                CurData.VGA_Info[iIndex].Clock_Info[1].Set = MemoryClock;

                DLL_NDA.NDA_SetGPUClock(iIndex, GPUClock);
                DLL_NDA.NDA_SetMemoryClock(iIndex, MemoryClock);
            }
        }

        /// <summary>
        /// Destory C Sharp API
        /// </summary>
        public void Destroy()
        {
            // Only helpers whose init succeeded are torn down. References and status flags are
            // left unchanged.
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                ADL_FN.Destroy_ADL_Fn();
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status) NDA_FN.Destroy_NDA_Fn();
        }

        /// <summary>
        /// Reads every value under VGA_Data and restores Set offsets from GPUClock{n} and
        /// GPUMemClock{n}, with n as the position in VGA_Info. For example, GPUClock1 = 50 sets
        /// VGA_Info[1].Clock_Info[0].Set to 50. Names such as GPUDefClock0, GPUMemMaxClock0 or
        /// IsReset_GPUClock0 do not start with either prefix and are ignored. Indices at or above
        /// AdapterCounts are skipped.
        /// </summary>
        private void ParseRegData()
        {
            RegData = C_Registry.GetSubKeyValues(@"Component\Engine\VGA_Data");
            foreach (KeyValuePair<string, object> data in RegData)
            {
                if (data.Key.IndexOf("GPUClock") == 0)
                {
                    GetArrayIndex = Convert.ToInt32(data.Key.Replace("GPUClock", ""));
                    if (GetArrayIndex < CurData.AdapterCounts)
                    {
                        GetIntValue = Convert.ToInt32(data.Value);
                        CurData.VGA_Info[GetArrayIndex].Clock_Info[0].Set = GetIntValue;
                    }
                }
                else if (data.Key.IndexOf("GPUMemClock") == 0)
                {
                    GetArrayIndex = Convert.ToInt32(data.Key.Replace("GPUMemClock", ""));
                    if (GetArrayIndex < CurData.AdapterCounts)
                    {
                        GetIntValue = Convert.ToInt32(data.Value);
                        CurData.VGA_Info[GetArrayIndex].Clock_Info[1].Set = GetIntValue;
                    }
                }
            }
        }

        /// <summary>
        /// Looks for processes with the name given to GetProcessesByName. If any run, it records
        /// the first one's executable path, ends every instance, and waits 100 ms. SpinUntil with a
        /// condition that is never true simply runs to its timeout. It then starts the executable
        /// again through EX_Task if the file still exists. Any exception, such as one from reading
        /// MainModule or from Kill, ends the method silently.
        /// </summary>
        internal void Detect_Afterburner()
        {
            Process[] window = Process.GetProcessesByName("MSIAfterburner");
            try
            {
                if (window.Length != 0)
                {
                    string Task_Path = window[0].MainModule.FileName;
                    for (int i = 0; i < window.Length; i++)
                    {
                        window[i].Kill();
                    }

                    SpinWait.SpinUntil(() => false, 100);

                    if (System.IO.File.Exists(Task_Path))
                    {
                        EX_Task.ExecuteTask(string.Format(@"{0}", Task_Path), "", true, 2);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
