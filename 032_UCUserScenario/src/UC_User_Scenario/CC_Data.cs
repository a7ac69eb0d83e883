/*
 * Builds the control-center model shared through the static DataCenter and sends its profile
 * settings back to the engine. The constructor allocates the GPU clock slots. ParseRegData reads
 * fast-boot settings from the registry. CreateData turns the engine snapshot SM_CC_Engine and a
 * JSON reply from C_Client into frequency limits, per-slot voltage lists, voltage ID groupings and
 * GPU clock entries. CreateBinding turns these into the ordered List_CC_BindingData and reads the
 * ID lists and fast-boot flags the other two calls fill, so it must run after them.
 * SyncProfileData formats the active profile slot from SM_CC_Engine_Set into text commands and
 * sends each one on the shared CMD_CC_Engine_TransferCMD buffer.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    /// <summary>
    /// Holds no model data of its own; every result is written to DataCenter. Its fields are
    /// scratch values reused inside single calls and carry nothing from one call to the next.
    /// </summary>
    class CC_Data
    {
        /// <summary>
        /// Scratch binding item. Each feature block in CreateBinding assigns a new instance before
        /// filling it, so later writes never change items already added to List_CC_BindingData.
        /// </summary>
        private BindingStruct_Commands BindingData;
        /// <summary>
        /// Scratch integer: registry values in ParseRegData, and fan IDs or clock differences in
        /// SyncProfileData.
        /// </summary>
        private int GetIntValue;
        /// <summary>
        /// Scratch index. In CreateBinding it is a position in AList_CC_BD_Voltage[0]. In
        /// SyncProfileData it is first a GPU clock slot and then a Voltage_ID value.
        /// </summary>
        private int GetArrayIndex;
        /// <summary>
        /// Current voltage or fan ID while CreateData and CreateBinding walk the engine's ID
        /// arrays.
        /// </summary>
        private int GetID;
        /// <summary>
        /// Core number to ratio limit. SyncProfileData fills it in core order just before sending
        /// the per-core ratio commands, and ParseRegData clears it.
        /// </summary>
        private Dictionary<int, float> Dictionary_Ratio = new Dictionary<int, float>();
        /// <summary>
        /// Fan_ID enum name of the current fan slot; substrings of it choose the fan category in
        /// CreateBinding.
        /// </summary>
        private string GetIDName = "";
        /// <summary>
        /// Accumulates the temperature and duty pairs of one smart-fan curve; it is reset to empty
        /// before each fan.
        /// </summary>
        private string StrBuffer = "";

        #region Data Initialization

        /// <summary>
        /// Allocates the GPU clock table. The outer array has 3 profile slots, and each of the
        /// first CC_ArrayCounts slots gets 4 default entries, so CC_ArrayCounts must not exceed 3.
        /// CreateData later replaces some entries with engine values, and every slot it skips keeps
        /// these defaults.
        /// </summary>
        internal CC_Data()
        {
            //GPU Clock

            DataCenter.DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];
            for (int X = 0; X < DataCenter.CC_ArrayCounts; X++)
            {
                // Every one of the 4 entries is created up front, so later reads of an untouched
                // entry get default values rather than null.
                DataCenter.DArray_CC_BD_GPU_Clock[X] = new BindingStruct_GPU_Clock[4];
                for (int i = 0; i < 4; i++)
                {
                    DataCenter.DArray_CC_BD_GPU_Clock[X][i] = new BindingStruct_GPU_Clock();
                }
            }
        }

        #endregion Data Initialization

        #region Binding Data Function

        /// <summary>
        /// Appends a feature item and stamps it with its list position. With 5 items already
        /// present, the new item gets Index 5 and sits at position 5. The parameter shadows the
        /// BindingData field, so the argument is what gets stored. Callers that need the position
        /// afterwards read Count - 1, or read Count before the call.
        /// </summary>
        private void AddBindingData(BindingStruct_Commands BindingData)
        {
            // Index is set before Add, so it equals the position the item is about to take.
            BindingData.Index = DataCenter.List_CC_BindingData.Count;
            DataCenter.List_CC_BindingData.Add(BindingData);
        }

        #endregion Binding Data Function

        #region Parsing Data And Set Data Function

        /// <summary>
        /// Fills DataCenter from the engine snapshot: frequency capabilities and limits, one
        /// voltage list per profile slot, the lists that group voltages for the UI, and GPU clock
        /// entries. The motherboard part runs only when SupportMB is set, and the VGA part only
        /// when SupportVGA is set.
        /// </summary>
        internal void CreateData()
        {
            // The voltage array and both ID lists are recreated on every call, so a repeated call
            // starts empty. The array always has 3 slots, and all of them stay null when SupportMB
            // is false.
            DataCenter.AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];
            DataCenter.List_CC_VolID_MB = new List<int>();
            DataCenter.List_CC_VolID_DRAM = new List<int>();
            BindingStruct_Voltage V1;

            // Without motherboard support, flags such as CC_HasRatio and CC_HasBaseClock keep
            // whatever values they already held.
            if (DataCenter.SupportMB)
            {
                // Any exception in the motherboard part is swallowed. Flags, limits and voltage
                // lists can then be left partly built, and later slots of AList_CC_BD_Voltage can
                // stay null.
                try
                {
                    // Only the lowest bit of status word 14 is kept. When it is 1, both ratio
                    // control and base clock control are turned off below.
                    int SPSEL = DataCenter.SM_CC_Engine.OtherStatus[14] & 0x0001;
                    // Each FrequencyID entry names one capability. IDs 1, 2 and 3 are handled and
                    // any other is ignored. Limits are read from FrequencyItem at the fixed index
                    // equal to the ID, not at position i.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.FrequencyID.Length; i++)
                    {
                        int GetFreqID = DataCenter.SM_CC_Engine.FrequencyID[i];
                        switch (GetFreqID)
                        {
                            case 1:
                                // Ratio control is on unless the status bit is set or status word
                                // 25 or word 29 equals 1. Min, max and step are still read when it
                                // is off.
                                DataCenter.CC_HasRatio = true;
                                if (SPSEL == 1 || DataCenter.SM_CC_Engine.OtherStatus[25] == 1 || DataCenter.SM_CC_Engine.OtherStatus[29] == 1)
                                {
                                    DataCenter.CC_HasRatio = false;
                                }
                                DataCenter.CC_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[1].MinFreqValue;
                                DataCenter.CC_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[1].MaxFreqValue;
                                // The step comes from the first option of the item. An item with
                                // no options throws, and the catch below swallows it.
                                DataCenter.CC_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[0].ValueOffset;
                                break;
                            case 2:
                                // Base clock control is turned off by the status bit, by word 29,
                                // or only when words 25 and 28 are both 1. Word 25 alone is enough
                                // to turn off the ratio, but not the base clock.
                                DataCenter.CC_HasBaseClock = true;
                                if (SPSEL == 1 || (DataCenter.SM_CC_Engine.OtherStatus[25] == 1 && DataCenter.SM_CC_Engine.OtherStatus[28] == 1) ||
                                    DataCenter.SM_CC_Engine.OtherStatus[29] == 1)
                                {
                                    DataCenter.CC_HasBaseClock = false;
                                }
                                DataCenter.CC_BaseClock_Min = DataCenter.SM_CC_Engine.FrequencyItem[2].MinFreqValue;
                                DataCenter.CC_BaseClock_Max = DataCenter.SM_CC_Engine.FrequencyItem[2].MaxFreqValue;
                                DataCenter.CC_BaseClock_Offset = DataCenter.SM_CC_Engine.FrequencyItem[2].FrequencyOption[0].ValueOffset;
                                break;
                            case 3:
                                // IGP clock support has no status conditions; the presence of ID 3
                                // alone turns it on.
                                DataCenter.CC_HasIGPClock = true;
                                DataCenter.CC_IGP_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[3].MinFreqValue;
                                DataCenter.CC_IGP_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[3].MaxFreqValue;
                                DataCenter.CC_IGP_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[3].FrequencyOption[0].ValueOffset;
                                break;
                            default:
                                break;
                        }
                    }

                    // The max turbo ratio is copied as is, with no status checks.
                    DataCenter.CC_MaxTruboRatio = DataCenter.SM_CC_Engine.MaxTruboRatio;

                    // Every profile slot gets a list built from the same snapshot, so all lists
                    // hold the same items in the same order. The ID lists below are built from
                    // slot 0 only.
                    for (int j = 0; j < DataCenter.CC_ArrayCounts; j++)
                    {
                        DataCenter.AList_CC_BD_Voltage[j] = new List<BindingStruct_Voltage>();
                        // Walks at most VoltageItemCounts IDs and stops early if the VoltageID
                        // array is shorter than that count.
                        for (int GK = 0; GK < DataCenter.SM_CC_Engine.VoltageItemCounts;GK++)
                        {
                            if (GK >= DataCenter.SM_CC_Engine.VoltageID.Count()) break;
                            GetID = DataCenter.SM_CC_Engine.VoltageID[GK];
                            // ID 77 anywhere in the walked range sets bAM5, whether or not an item
                            // is made for it.
                            if (GetID == 77) DataCenter.bAM5 = true;
                            // Only an ID above 0 whose engine item has a nonzero Control, and
                            // which has a name in Voltage_ID, becomes a list item.
                            if (GetID > 0 && DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                            {
                                string GetName = Enum.GetName(typeof(Voltage_ID), GetID);
                                if (GetName != null)
                                {
                                    V1 = new BindingStruct_Voltage();
                                    // The display name is looked up in the application resources
                                    // under the enum name; a missing resource leaves it null.
                                    V1.CurVoltageName = Application.Current.TryFindResource(GetName) as string;
                                    V1.TargetArrayIndex = GetID;
                                    V1.WarningMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMaxIndex;
                                    V1.WarningMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMinIndex;
                                    V1.RangeMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMaxIndex;
                                    V1.RangeMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMinIndex;
                                    V1.StartVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].StartVol;
                                    V1.EndVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].EndVol;
                                    V1.VolOffset = DataCenter.SM_CC_Engine.VoltageItem[GetID].VolOffset;
                                    // Every voltage is computed as StartVol + index * VolOffset.
                                    // Example: StartVol 0.6, VolOffset 0.005, RangeMinIndex 0 and
                                    // RangeMaxIndex 200 give "0.6000 - 1.6000". Both branches
                                    // below replace this text.
                                    V1.VoltageRange = String.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} v", (V1.StartVol + (V1.RangeMinIndex * V1.VolOffset)),
                                                        (V1.StartVol + (V1.RangeMaxIndex * V1.VolOffset)));
                                    // A reading of 0 or less leaves CurVoltage and its unit unset,
                                    // so no live value is shown.
                                    if (DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol > 0.0f)
                                    {
                                        V1.CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                        V1.MonitorUint ="  v";
                                    }
                                    // The current index comes from the settings copy
                                    // SM_CC_Engine_Set, while every limit comes from SM_CC_Engine.
                                    V1.CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetID].CurIndex;
                                    V1.DefIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].DefIndex;
                                    // For Auto items, the range text starts at StartVol itself and
                                    // ignores RangeMinIndex. A DefIndex of 0 shows the Auto label
                                    // as the default instead of a voltage.
                                    if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Auto > 0)//AUTO
                                    {
                                        V1.VoltageRange = String.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", V1.StartVol, (V1.StartVol + (V1.RangeMaxIndex * V1.VolOffset)));
                                        // When WarningMaxIndex is 999999, the tooltip shows N/A
                                        // for the warning level instead of a computed voltage.
                                        if (V1.WarningMaxIndex == 999999)
                                        {
                                            V1.ToolTip = String.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                 Application.Current.TryFindResource("T_Range") as string, V1.StartVol, V1.EndVol,
                 Application.Current.TryFindResource("T_Warning_Level") as string, Application.Current.TryFindResource("T_Default") as string,
                 (V1.DefIndex == 0) ? (Application.Current.TryFindResource("T_Auto") as string) :
                 String.Format(DataCenter.TheCulture, "{0:0.0000}", V1.StartVol + (V1.DefIndex * V1.VolOffset)));
                                        }
                                        else
                                        {
                                            // The warning level runs from the voltage at
                                            // WarningMaxIndex up to EndVol. Example: StartVol 0.6,
                                            // VolOffset 0.005 and WarningMaxIndex 120 give "1.2000
                                            // ~ EndVol".
                                            V1.ToolTip = String.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                 Application.Current.TryFindResource("T_Range") as string, V1.StartVol, V1.EndVol,
                 Application.Current.TryFindResource("T_Warning_Level") as string,
                 V1.StartVol + (V1.WarningMaxIndex * V1.VolOffset), V1.EndVol,
                 Application.Current.TryFindResource("T_BM_Default") as string,
                 (V1.DefIndex == 0) ? (Application.Current.TryFindResource("T_Auto") as string) :
                 String.Format(DataCenter.TheCulture, "{0:0.0000}", V1.StartVol + (V1.DefIndex * V1.VolOffset)));
                                        }
                                    }
                                    else
                                    {
                                        // Non-Auto items use the full index range and always show
                                        // a numeric default. With DefIndex 0 that default is
                                        // StartVol.
                                        V1.VoltageRange = String.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", (V1.StartVol + (V1.RangeMinIndex * V1.VolOffset)),
                                                        (V1.StartVol + (V1.RangeMaxIndex * V1.VolOffset)));
                                        if (V1.WarningMaxIndex == 999999)
                                        {
                                            V1.ToolTip = String.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                 Application.Current.TryFindResource("T_Range") as string, V1.StartVol, V1.EndVol,
                 Application.Current.TryFindResource("T_Warning_Level") as string,
                 Application.Current.TryFindResource("T_Default") as string, String.Format(DataCenter.TheCulture, "{0:0.0000}", V1.StartVol + (V1.DefIndex * V1.VolOffset)));
                                        }
                                        else
                                        {
                                            // By default, the shown default voltage is this item's
                                            // own, computed from DefIndex.
                                            double defVol=V1.StartVol + (V1.DefIndex * V1.VolOffset);
                                            // For this fixed set of IDs, the shown default is half
                                            // the default voltage of the first item already in
                                            // this slot's list whose ID is 8, 29 or 30. Only
                                            // earlier items are searched, so this applies only
                                            // when such an ID comes first in VoltageID; otherwise
                                            // the item's own default stays. Example: StartVol 0.8,
                                            // DefIndex 100 and VolOffset 0.005 give 1.3 V, shown
                                            // as 0.6500.
                                            if (GetID == 37 || GetID == 38 || GetID == 33 || GetID == 34 || GetID == 35 || GetID == 36 || GetID == 51 || GetID == 52 || GetID == 53 || GetID == 54 || GetID == 58)
                                            {
                                                foreach (var V2 in DataCenter.AList_CC_BD_Voltage[j])
                                                {
                                                    if(V2.TargetArrayIndex == 8 || V2.TargetArrayIndex == 29 || V2.TargetArrayIndex == 30)
                                                    {
                                                        defVol = ((V2.StartVol + (V2.DefIndex * V2.VolOffset)))/2;
                                                        break;                                                         
                                                    }
                                                }
                                            }

                                            V1.ToolTip = String.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                 Application.Current.TryFindResource("T_Range") as string, V1.StartVol, V1.EndVol,
                 Application.Current.TryFindResource("T_Warning_Level") as string,
                 V1.StartVol + (V1.WarningMaxIndex * V1.VolOffset), V1.EndVol,
                 Application.Current.TryFindResource("T_BM_Default") as string,
                    String.Format(DataCenter.TheCulture, "{0:0.0000}", defVol));

                                        }
                                    }

                                    // Items are appended in VoltageID order, which is the order
                                    // the UI lists and the ID lists below rely on.
                                    DataCenter.AList_CC_BD_Voltage[j].Add(V1);

                                }
                                // The ID lists are built once, from slot 0. They hold positions in
                                // AList_CC_BD_Voltage[0], not Voltage_ID values, and Count - 1 is
                                // the position of the item just added.
                                if (j == 0)//Create VolID List.
                                {
                                    GetName = Enum.GetName(typeof(Voltage_ID), GetID);
                                    if (GetName != null)
                                    {
                                        // The tests run in order, so a name containing DRAM or
                                        // VDDIO_MEM always goes to the DRAM list. Names containing
                                        // m_GT or m_VCC_GT set single IGP positions, each
                                        // overwritten by a later match. Every other name goes to
                                        // the motherboard list.
                                        if (GetName.Contains("DRAM") || (GetName.Contains("VDDIO_MEM")))
                                        {
                                            DataCenter.List_CC_VolID_DRAM.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                        }
                                        else if (GetName.Contains("m_GT"))
                                        {
                                            DataCenter.CC_VolID_IGP = DataCenter.AList_CC_BD_Voltage[0].Count - 1;
                                        }
                                        else if (GetName.Contains("m_VCC_GT"))
                                        {
                                            DataCenter.CC_VolID_IGP2 = DataCenter.AList_CC_BD_Voltage[0].Count - 1;
                                        }
                                        else
                                        {
                                            DataCenter.List_CC_VolID_MB.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            //VGA Data
            if (DataCenter.SupportVGA)
            {

                // GPU engine data is fetched only when none is cached, so later calls reuse the
                // first non-empty reply.
                if ((DataCenter.VGA_EngineV2 == null)|| (DataCenter.VGA_EngineV2.Count == 0))
                {
                    byte[] Result = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                    // A reply of 0 or 1 byte counts as no data and leaves VGA_EngineV2 as it was.
                    if (Result.Length > 1)
                    {
                        // The reply is UTF-8 JSON holding a list of engine entries, read by the
                        // same index as Graphics_CardSettings below.
                        string JSonData64 = Encoding.UTF8.GetString(Result);
                        DataCenter.VGA_EngineV2 =
                            EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(JSonData64);
                    }
               }

                // Entries are built only when engine data is present, whether it was cached or
                // just fetched. Otherwise the constructor defaults stay.
                if (DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                {
                    // Cards are matched to engine entries by position i, so VGA_EngineV2 needs an
                    // element for every listed card. The card index also picks the outer slot of
                    // DArray_CC_BD_GPU_Clock, so it must be below 3.
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        // Cards whose manufacturer is None get no entries and keep the constructor
                        // defaults.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.None)
                        {
                            // Entry 0 is the card's core clock and entry 1 its memory clock.
                            for (int j = 0; j < 2; j++)
                            {
                                BindingStruct_GPU_Clock GPUClock = new BindingStruct_GPU_Clock();
                                GPUClock.TargetArrayIndex = i;
                                // Only the two listed manufacturers set a chipset; any other value
                                // leaves Chipset at its default.
                                switch (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer)
                                {
                                    case Enum_Manufacturer.NVIDIA:
                                        GPUClock.Chipset = GPU_Chipset.NVIDIA;
                                        break;
                                    case Enum_Manufacturer.AMD:
                                        GPUClock.Chipset = GPU_Chipset.AMD;
                                        break;
                                    default:
                                        break;
                                }

                                if (j == 0)
                                {
                                    GPUClock.CurClockName = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                                    // Default is the base clock, and Range_Min and Offset are
                                    // taken directly from the engine entry.
                                    GPUClock.Default = DataCenter.VGA_EngineV2[i].Clock_Base;
                                    GPUClock.Range_Min = DataCenter.VGA_EngineV2[i].Clock_Min;
                                    GPUClock.Offset = DataCenter.VGA_EngineV2[i].Clock_Offset;
                                    // Older SDK versions (minor below 2023, or 2023 with a build
                                    // below 308) report Clock_Set as an offset added to the base.
                                    // Newer ones report an absolute clock, where 0 means unset.
                                    // Example: base 1500 and set 100 give 1600 on an older SDK and
                                    // 100 on a newer one; set 0 gives 1500 on either.
                                    if (DataCenter.sSDK_Version.Minor <2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build <308))
                                    {
                                        GPUClock.SetValue = DataCenter.VGA_EngineV2[i].Clock_Base + DataCenter.VGA_EngineV2[i].Clock_Set;
                                    }
                                    else
                                    { 
                                        if (DataCenter.VGA_EngineV2[i].Clock_Set == 0)
                                        {
                                            GPUClock.SetValue = DataCenter.VGA_EngineV2[i].Clock_Base;
                                        }
                                        else
                                        {
                                            GPUClock.SetValue = DataCenter.VGA_EngineV2[i].Clock_Set;
                                        }
                                    }
                                }
                                else
                                {
                                    GPUClock.CurClockName = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                                    GPUClock.Default = DataCenter.VGA_EngineV2[i].MemClock_Base;
                                    GPUClock.Range_Min = DataCenter.VGA_EngineV2[i].MemClock_Min;
                                    GPUClock.Offset = DataCenter.VGA_EngineV2[i].MemClock_Offset;
                                    // The same version rule as the core clock, applied to the
                                    // memory clock fields.
                                    if (DataCenter.sSDK_Version.Minor <2023 || 
                                        (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build <308))
                                    {
                                        GPUClock.SetValue = DataCenter.VGA_EngineV2[i].MemClock_Base + DataCenter.VGA_EngineV2[i].MemClock_Set;
                                    }
                                    else
                                    { 
                                        if (DataCenter.VGA_EngineV2[i].MemClock_Set == 0)
                                        {
                                            GPUClock.SetValue = DataCenter.VGA_EngineV2[i].MemClock_Base;
                                        }
                                        else
                                        {
                                            GPUClock.SetValue = DataCenter.VGA_EngineV2[i].MemClock_Set;
                                        }
                                    }
                                }

                                // If the entry has no text value yet, the default clock is shown,
                                // formatted with TheCulture.
                                if (String.IsNullOrEmpty(GPUClock.SetStrValue))
                                {
                                    GPUClock.SetStrValue = GPUClock.Default.ToString(DataCenter.TheCulture);
                                }

                                // The new entry replaces the constructor's default in the card's
                                // slot.
                                DataCenter.DArray_CC_BD_GPU_Clock[i][j] = GPUClock;
                            }
                        }
                    }
                }
            }
        }


        //Create all features (exculde Reboot feature) to Binding Data List. 

        internal void CreateBinding()
        {
            // Rebuilds the feature list from scratch in a fixed order: motherboard, VGA, DRAM,
            // IGP, then fans. Every index recorded in DataCenter below is a position in this list
            // and holds only until the next rebuild. The fan index lists are recreated as well.
            DataCenter.List_CC_BindingData.Clear();

            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_JAF = new List<Fan_IDIndex>();

            //Motherboard
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.MB_Information;
                BindingData.Title = Application.Current.TryFindResource("T_MB_Information") as string;
                BindingData.CurValue = Encoding.Default.GetString(DataCenter.SM_CC_Engine.NBChip, 0, DataCenter.SM_CC_Engine.NBChipLenth);
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Information;
                BindingData.Title = Application.Current.TryFindResource("T_CPU_Information") as string;
                BindingData.CurValue = DataCenter.PlatformInfo.CPUInfo.Processor;

                // The CPU frequency control is stored in DataCenter and also set as the target
                // control of its item, so both refer to the same instance.
                DataCenter._CC_CPU_Frequency = new UC_CC_CPU_Frequency();
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetUserControl = DataCenter._CC_CPU_Frequency;
                BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                BindingData.Title = Application.Current.TryFindResource("T_CPU_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                AddBindingData(BindingData);

                // The Section of the first game boost item decides whether the item exists (above
                // 0) and, for two of the IDs, which title it gets.
                int SPSEL = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                if (SPSEL > 0)
                {
                    // The game boost control is created only when its item is added.
                    DataCenter._GameBoost = new UC_CC_GameBoost();
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetUserControl = DataCenter._GameBoost;
                    BindingData.TargetFeatures = EnumFeatures.Game_Boost;

                    // The title depends on the ID. For two IDs, Section 1 or 8 selects a resource
                    // string and any other Section a fixed literal. An ID not listed leaves Title
                    // null, and that null is also what str_GAMEBOOST receives.
                    switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                    {
                        case (int)AIOT_OFF_ID.GameBoost:
                            if (SPSEL == 1 || SPSEL == 8)//B450 / B550E
                            {
                                BindingData.Title = Application.Current.TryFindResource("T_US_Game_Boost") as string;
                            }
                            else//lastest version
                            {
                                BindingData.Title = "PELRAVEL Boost";
                            }
                            break;
                        case (int)AIOT_OFF_ID.OC_GENIE:
                            BindingData.Title = Application.Current.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string;
                            break;
                        case (int)AIOT_OFF_ID.CREATOR_GENIE:
                            if (SPSEL == 1 || SPSEL == 8)//B450 / B550E
                            {
                                BindingData.Title = Application.Current.TryFindResource("T_GameBoost_CREATOR_GENIE") as string;
                            }
                            else//lastest version
                            {
                                BindingData.Title = "PELRAVEL BOOST";
                            }
                            break;
                        case (int)AIOT_OFF_ID.PELRAVEL_Boost:
                            BindingData.Title = "PELRAVEL Boost";
                            break;
                        default:
                            break;
                    }
                    DataCenter.str_GAMEBOOST = BindingData.Title;

                    BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Game_Boost") as ImageSource;
                    AddBindingData(BindingData);
                }

                // The fast boot item appears only when ParseRegData found support, and its switch
                // state is the status that call read.
                if (DataCenter.CC_FastBoot_Support)
                {
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Switch_Icon;
                    BindingData.TargetUserControl = null;
                    BindingData.TargetFeatures = EnumFeatures.PELRAVEL_Fast_Boot;
                    BindingData.TargetData = DataCenter.CC_FastBoot_Status;
                    BindingData.Title = Application.Current.TryFindResource("T_US_PELRAVEL_Fast_Boot") as string;
                    AddBindingData(BindingData);
                    // Records the position of the item just added, so it can be found in the list
                    // later.
                    DataCenter.CC_FastBoot_Index = DataCenter.List_CC_BindingData.Count - 1;
                }

                // More than 2 motherboard voltages are grouped behind one item that opens a
                // voltage control for the whole ID list; 2 or fewer get one button each. Example:
                // 3 IDs give one group item, while 2 IDs give two buttons.
                if (DataCenter.List_CC_VolID_MB.Count > 2)
                {
                    // The control receives the ID list itself, whose values are positions in
                    // AList_CC_BD_Voltage[0].
                    DataCenter._CC_MB_Voltage = new UC_CC_Voltage(DataCenter.List_CC_VolID_MB);
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetUserControl = DataCenter._CC_MB_Voltage;
                    BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                    BindingData.Title = Application.Current.TryFindResource("T_Voltage") as string;
                    BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Voltage") as ImageSource;
                    AddBindingData(BindingData);
                }
                else
                {//only create voltage ID button
                    for (int j = 0; j < DataCenter.List_CC_VolID_MB.Count; j++)
                    {
                        // Because the ID list holds positions in AList_CC_BD_Voltage[0], the same
                        // value serves as TargetArrayIndex and as the index for the title.
                        GetArrayIndex = DataCenter.List_CC_VolID_MB[j];
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.Motherboard;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = GetArrayIndex;
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][GetArrayIndex].CurVoltageName;
                        AddBindingData(BindingData);
                    }
                }

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.MB_Warring;
                BindingData.Title = Application.Current.TryFindResource("T_Warning") as string;
                BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Warning") as ImageSource;
           }


            //VGA
            for (int j = 0; j < DataCenter.GPU_TotalCounts; j++)
            {
                //VGA Information.
                BindingData = new BindingStruct_Commands();
                // Items for each GPU carry j as TargetArrayIndex, and j also indexes
                // Graphics_CardSettings, so that list needs at least GPU_TotalCounts elements.
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                BindingData.TargetArrayIndex = j;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_Information") as string;
                // Only one manufacturer value gets the first label; every other value, None
                // included, gets the second.
                BindingData.CurValue = DataCenter.PlatformInfo.Graphics_CardSettings[j].Manufacturer == Enum_Manufacturer.NVIDIA ? "NVIDIA" : "AMD";
                AddBindingData(BindingData);

                // The core and memory clock buttons have no control of their own; TargetArrayIndex
                // j links each to its GPU.
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Clock;
                BindingData.TargetArrayIndex = j;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_MemoryClock;
                BindingData.TargetArrayIndex = j;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_StringT;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Temperature;
                BindingData.TargetArrayIndex = j;
                BindingData.Title = Application.Current.TryFindResource("T_GPU_Temperature") as string;
                BindingData.CurUnit = " °C";
                BindingData.CurUnit2 = " °F";
            }


            // DRAM, IGP and fan items follow the VGA items, under the same motherboard conditions
            // as the first block.
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                //DRAM
                if (C_Registry.GetKeyIntValue("MB", "DRAM_Counts") > 0)
                {
                    // DRAM items appear only when the registry's DRAM count under MB is above 0.
                    DataCenter._CC_DRAM_Info = new UC_CC_DRAM_Info();
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_String;
                    BindingData.TargetUserControl = DataCenter._CC_DRAM_Info;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Information") as string;
                    // The DDR type byte is printed as two hex digits and parsed back in base 16,
                    // which gives the same number; e.g. 0x12 becomes "12" and then 18.
                    // Enum.GetName returns null when DDRTypeID has no name for that number.
                    BindingData.CurValue = Enum.GetName(typeof(DDRTypeID),
                        Convert.ToInt32(DataCenter.SM_CC_Engine.CurMemoryInfo[0].byDDRTypeID.ToString("X2", DataCenter.TheCulture), 16));
                    AddBindingData(BindingData);
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.OnlyString;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                    BindingData.CurUnit = "  MT/s";

                    // The timings item is added only when the engine reports at least one memory
                    // channel.
                    if (DataCenter.SM_CC_Engine.ChannelItemCounts > 0)
                    {
                        DataCenter._CC_DRAM_Timings = new UC_CC_DRAM_Timings();
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.DRAM;
                        BindingData.UIType = EnumUIType.Setting_Icon;
                        BindingData.TargetUserControl = DataCenter._CC_DRAM_Timings;
                        BindingData.TargetFeatures = EnumFeatures.DRAM_Timings;
                        BindingData.Title = Application.Current.TryFindResource("T_DRAM_Timings") as string;
                        BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Timings") as ImageSource;
                        AddBindingData(BindingData);
                    }
                }

                // The same grouping rule as the motherboard voltages: more than 2 DRAM voltages
                // share one group item.
                if (DataCenter.List_CC_VolID_DRAM.Count > 2)
                {
                    DataCenter._CC_DRAM_Voltage = new UC_CC_Voltage(DataCenter.List_CC_VolID_DRAM);
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetUserControl = DataCenter._CC_DRAM_Voltage;
                    BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                    BindingData.Title = Application.Current.TryFindResource("T_Voltage") as string;
                    BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Voltage") as ImageSource;
                    AddBindingData(BindingData);
                }
                else
                {//only create voltage ID button
                    for (int j = 0; j < DataCenter.List_CC_VolID_DRAM.Count; j++)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.DRAM;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.List_CC_VolID_DRAM[j];
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.List_CC_VolID_DRAM[j]].CurVoltageName;
                        AddBindingData(BindingData);
                    }
                }

                //IGP
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {

                    // A position of 0 counts as no IGP voltage, so a voltage at position 0 of the
                    // list gets no button here. The value is whatever CreateData last stored.
                    if (DataCenter.CC_VolID_IGP > 0)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.IGP;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP;
                        // The title is the display name of the voltage item at that position in
                        // slot 0.
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName;
                        AddBindingData(BindingData);
                    }
                    if (DataCenter.CC_VolID_IGP2 > 0)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.IGP;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP2;
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurVoltageName;
                        AddBindingData(BindingData);
                    }

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.OnlyString;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Frequency;
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = Application.Current.TryFindResource("T_IGP_Frequency") as string;
                    BindingData.CurUnit = "  MHz";

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.IDButton;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Ratio;
                    // TargetArrayIndex is the current Count, which is the position this item takes
                    // once added, and that position is saved as CC_IGP_Ratio_Index.
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = Application.Current.TryFindResource("T_IGP_Ratio") as string;
                    BindingData.CurUnit = "";
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                    AddBindingData(BindingData);
                }


                bool PumpZero = false;
                // For one platform, matched by its exact MKT string, pump fans get no items.
                if (DataCenter.PlatformInfo.MKT.Equals("Desktop MPG Z790 Infinite X2")) PumpZero = true;//Under PUMP Title has no Zero FAN


                //Fan Control
                DataCenter._CC_FanControl = new UC_CC_FanControl();

                // Each engine fan slot i becomes at most one item. TargetArrayIndex holds the slot
                // i, not the list position, and each Fan_IDIndex pairs the fan ID with that slot.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    // Only slots whose FanControl value is 0 are listed.
                    if(DataCenter.SM_CC_Engine.FanControl[i]==0 || (DataCenter.bCoolingWizard && DataCenter.SM_CC_Engine.FanControl[i]==0))
                    {
                        GetID = DataCenter.SM_CC_Engine.CurFanID[i];
                        // Only IDs from 1 to 99 that have a Fan_ID name are used; all others are
                        // skipped.
                        if (GetID > 0 && GetID < 100)
                        {
                            GetIDName = Enum.GetName(typeof(Fan_ID), GetID);
                            if (GetIDName != null)
                            {
                                BindingData = new BindingStruct_Commands();
                                BindingData.CType = EnumCType.Fan;
                                BindingData.UIType = EnumUIType.Setting_String;
                                BindingData.TargetUserControl = DataCenter._CC_FanControl;
                                BindingData.TargetArrayIndex = i;
                                BindingData.CurUnit = "  RPM";
                                // The category is chosen by substrings of the enum name, tested in
                                // the order CPU, PUMP, SYS or EXT, Chipset, MOS, JAF. A name
                                // matching none of them adds nothing, and a name with two of these
                                // words takes the first match.
                                if (GetIDName.Contains("CPU"))//CPU
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                    // The title starts from the engine's name bytes, decoded with
                                    // the system default code page over FanNameLenth bytes. The
                                    // English label inside is then replaced by the localized
                                    // resource, while the rest of the name, such as a number,
                                    // stays.
                                    string GetFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    BindingData.Title = GetFanName.Replace("CPU Fan", Application.Current.TryFindResource("T_CPU_Fan") as string);
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    // The CPU index list records this fan's ID and slot i.
                                    DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex() {ID=GetID,Index=BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("PUMP"))//PUMP
                                {
                                    if (!PumpZero)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                        string GetFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                        // Names containing SYS get the pump-sys label and others
                                        // the pump label; both become FAN_PUMP items.
                                        if (GetFanName.Contains("SYS"))
                                        {
                                            BindingData.Title = GetFanName.Replace("PUMP SYS Fan", Application.Current.TryFindResource("T_PUMP_SYS_Fan") as string);
                                        }
                                        else
                                        {
                                            BindingData.Title = GetFanName.Replace("PUMP Fan", Application.Current.TryFindResource("T_PUMP_Fan") as string);
                                        }
                                        BindingData.UIType = EnumUIType.Setting_Icon;
                                        AddBindingData(BindingData);
                                        DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                    }
                                }
                                else if (GetIDName.Contains("SYS") || GetIDName.Contains("EXT"))//SYS-0/1/2/3  EXT-0/1/2/3
                                {
                                    string GetFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    if (GetFanName.Contains("SYS"))
                                    {
                                        BindingData.Title = GetFanName.Replace("SYS Fan", Application.Current.TryFindResource("T_SYS_Fan") as string);
                                        // A SYS title containing 1 but no X marks system fan 1.
                                        // Its slot and the list position it is about to take
                                        // (Count read before AddBindingData) are stored on the fan
                                        // control.
                                        if (BindingData.Title.Contains("1")&&(!BindingData.Title.Contains("X")))
                                        {
                                            DataCenter._CC_FanControl.SYSFan1Index = BindingData.TargetArrayIndex;
                                            DataCenter._CC_FanControl.SYSFan1Tag = DataCenter.List_CC_BindingData.Count;
                                        }
                                    }
                                    else
                                    {
                                        BindingData.Title = GetFanName.Replace("EXT Fan", Application.Current.TryFindResource("T_EXT_Fan") as string);
                                    }
                                    // SYS and EXT fans both become FAN_SYS items and both go into
                                    // the SYS index list, which leaves List_CC_FanIDIndex_EXT
                                    // empty.
                                    BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("Chipset"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                    // Chipset and MOS fans use a fixed resource title and ignore
                                    // the engine name.
                                    BindingData.Title = Application.Current.TryFindResource("T_Chipset_Fan") as string;
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_Chipset.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("MOS"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                    BindingData.Title = Application.Current.TryFindResource("T_MOS_Fan") as string;
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_MOS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("JAF"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_JAF;
                                    string GetFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    // Names containing EZ get the connector label and all others
                                    // the JAF label.
                                    if (GetFanName.Contains("EZ"))
                                    {
                                        BindingData.Title = GetFanName.Replace("EZ Conn Fan", Application.Current.TryFindResource("T_EZ_Conn_Fan") as string);
                                    }
                                    else
                                    {
                                        BindingData.Title = GetFanName.Replace("JAF Fan", Application.Current.TryFindResource("T_JAF_Fan") as string);
                                    }
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_JAF.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                            }
                        }
                    }



                }

            }

        }


        /// <summary>
        /// Reads fast-boot settings from the registry, only for a motherboard whose CPU info
        /// reports IsIntel. On other platforms CC_FastBoot_Support and CC_FastBoot_Status keep
        /// their previous values. Dictionary_Ratio is cleared on every call.
        /// </summary>
        internal void ParseRegData()
        {
            Dictionary_Ratio.Clear();
            //MB
            if (DataCenter.SupportMB && DataCenter.PlatformInfo.CPUInfo.IsIntel == true)
            {
                //Fast Boot        
                DataCenter.CC_FastBoot_Support = C_Registry.GetKeyIntValue(@"Setting\FastBoot", "FastBoot_Support") == 1;//Platform existed
                // The reboot and user values are read only when the support value is exactly 1.
                if (DataCenter.CC_FastBoot_Support)
                {
                    GetIntValue = C_Registry.GetKeyIntValue(@"Setting\FastBoot", "FastBoot_Reboot");
                    // A reboot value of 0 or more adds fast boot to List_CC_Reboot_Features; a
                    // negative value leaves it out.
                    if (GetIntValue > -1)
                    {
                        DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.PELRAVEL_Fast_Boot);
                    }

                    GetIntValue = C_Registry.GetKeyIntValue(@"Setting\FastBoot", "FastBoot");//User Setting
                    // Only 1 means on; every other value means off.
                    DataCenter.CC_FastBoot_Status = (GetIntValue == 1);
                }
            }
        }


        /// <summary>
        /// Sends the active profile's settings to the engine as text commands, in this order: base
        /// clock, CPU ratio, voltages, fans. Profile 0 sends nothing. Each command is copied in
        /// after the first 8 bytes of the shared CMD_CC_Engine_TransferCMD buffer, and the buffer
        /// is resized to exactly 8 plus the text length, so a shorter command never carries the
        /// tail of a longer one.
        /// </summary>
        internal void SyncProfileData()
        {
            if (DataCenter.ProfileIndex > 0)
            {
                //VGA
                if (DataCenter.SupportVGA)
                {
                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                    {
                        GetArrayIndex = (i * 2) + 0;
                        GetIntValue = DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].Default;
                        GetArrayIndex = (i * 2) + 1;
                        GetIntValue = DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].Default;
                    }
                }

                //MB
                if (DataCenter.SupportMB)
                {
                    // The base clock comes from FrequencyItem 2 of the settings copy, with one
                    // decimal. Example: 100 gives "SetClock;100.0", 14 bytes, so the buffer
                    // becomes 22 bytes.
                    if (DataCenter.CC_HasBaseClock)
                    {
                        byte[] ByteStr = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetClock;{0:0.0}",
                        DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue));

                        // Array.Resize keeps the first 8 bytes as they were, and the text is then
                        // copied in from offset 8.
                        System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr.Length);
                        System.Array.Copy(ByteStr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }

                    if (DataCenter.CC_HasRatio)
                    {
                        // Blocks the calling thread for about 200 ms before any ratio command is
                        // sent.
                        System.Threading.Thread.CurrentThread.Join(200);
                        // Ratio commands are skipped entirely while SetGameBoost is set.
                        if (!DataCenter.SetGameBoost)
                        {
                            // A selected core of 99 for this profile sends one command with 99 as
                            // the core field and the ratio from FrequencyItem 1. Any other value
                            // sends one command per core.
                            if (DataCenter.CC_SelectCore[DataCenter.ProfileIndex] == 99)
                            {
                                byte[] ByteStr = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.0}", 99,
                                DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue));
                                System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr.Length);
                                System.Array.Copy(ByteStr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr.Length);
                                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            }
                            else
                            {
                                Dictionary_Ratio.Clear();
                                // One entry per core from 0 to CoreNo - 1 is taken from
                                // CurCPURatioLimit, which needs at least CoreNo elements. Example:
                                // core 0 at 45 gives "SetRatio;0;45.0".
                                for (int i = 0; i < DataCenter.SM_CC_Engine.CoreNo; i++)
                                {
                                    Dictionary_Ratio.Add(i, DataCenter.SM_CC_Engine_Set.CurCPURatioLimit[i]);
                                }

                                foreach (KeyValuePair<int, float> kvp in Dictionary_Ratio)
                                {
                                    byte[] ByteStr = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.0}", kvp.Key, kvp.Value));
                                    System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr.Length);
                                    System.Array.Copy(ByteStr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                                }
                            }
                        }


                    }


                    // Each voltage item in this profile's list sends its settings index, keyed by
                    // Voltage_ID; the item gives the ID, and the index is read from
                    // SM_CC_Engine_Set. While SetGameBoost is set, only the NB_SVID voltage is
                    // skipped.
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex].Count; i++)
                    {
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex][i].TargetArrayIndex;

                        if ((!DataCenter.SetGameBoost) || (GetArrayIndex != (int)CS_CommonAPI.Voltage_ID.NB_SVID))
                        {
                            byte[] ByteStr = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex,
                            DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex));
                            System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr.Length);
                            System.Array.Copy(ByteStr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        }
                    }
                    // The loop bound is FanCounts of the settings copy, while IDs come from
                    // SM_CC_Engine. ID 0, ID 13 and the AIO pump are skipped.
                    for (int i = 0; i < DataCenter.SM_CC_Engine_Set.FanCounts; i++)
                    {
                        GetIntValue = DataCenter.SM_CC_Engine.CurFanID[i];
                        if (GetIntValue > 0 && GetIntValue != 13 && GetIntValue != (int)Fan_ID.AIO_PUMP)
                        {
                            // Mode 1 sends the smart fan curve, mode 2 a manual duty, and any
                            // other mode sends nothing.
                            switch (DataCenter.SM_CC_Engine_Set.CurMode[i])
                            {
                                case 1://SmartFan
                                    StrBuffer = "";
                                    // Each level adds its temperature and duty pair. Example:
                                    // levels (40, 30) and (60, 50) for fan ID 5 give
                                    // "SetSmartFAN;5;40;30;60;50;", with a trailing semicolon.
                                    for (int j = 0; j < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; j++)
                                    {
                                        StrBuffer += String.Format(DataCenter.TheCulture, "{0};{1};", DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T[j],
                                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D[j]);
                                    }
                                    byte[] ByteStr = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", GetIntValue,
                                        StrBuffer));
                                    System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr.Length);
                                    System.Array.Copy(ByteStr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                                    break;
                                case 2://Manual
                                    // Manual mode sends the duty followed by a trailing semicolon,
                                    // e.g. "SetManualFAN;5;60;".
                                    byte[] ByteStr2 = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};",
                                        GetIntValue, DataCenter.SM_CC_Engine_Set.CurManualDuty[i]));
                                    System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + ByteStr2.Length);
                                    System.Array.Copy(ByteStr2, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, ByteStr2.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

            }

        }

        #endregion Parsing Data And Set Data Function
    }
}
