/*
 * Builds the display records that the monitor UI binds to, using hardware readings held in the
 * shared DataCenter state. The constructor prepares the GPU clock record grid. CreateData then
 * reads the motherboard engine's frequency and voltage tables into per-slot voltage lists, and
 * records which list positions hold DRAM, board or integrated-graphics voltages. CreateBinding and
 * CreateMonitorBinding each clear and refill one DataCenter list of BindingStruct_Commands: the
 * first holds setting-style entries and controllable fans, the second holds live readings such as
 * disks, CPU usage, fans, GPU, temperatures and IGP. Both read the voltage list built by
 * CreateData for their IGP entries, so CreateData has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Monitor
{
    /// <summary>
    /// The methods share the scratch fields BindingData and GetID, so calls on one instance must
    /// not overlap. All results land in DataCenter lists and fields rather than in this object, and
    /// the UI reads them from there.
    /// </summary>
    class CC_Data
    {
        #region internal
        /// <summary>
        /// Allocates the GPU clock record grid and sets bfirst. The outer array has three slots.
        /// Each slot up to CC_ArrayCounts gets four records, so a count of 2 yields two slots of
        /// four records each, and any remaining outer slot stays null.
        /// </summary>
        internal CC_Data()
        {
            // The outer size is fixed at three, matching the three-slot voltage array that
            // CreateData allocates. The inner loops fill only the slots counted by CC_ArrayCounts.
            DataCenter.DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];

            for (int j = 0; j < DataCenter.CC_ArrayCounts; j++)
            {
                DataCenter.DArray_CC_BD_GPU_Clock[j] = new BindingStruct_GPU_Clock[4];

                // Each record is created eagerly, so bindings that read the grid find a live
                // object at every inner position of a filled slot.
                for (int k = 0; k < 4; k++)
                {
                    DataCenter.DArray_CC_BD_GPU_Clock[j][k] = new BindingStruct_GPU_Clock();
                }
            }

            // bfirst stays true from construction until CreateMonitorBinding begins, which lets
            // outside code tell whether the monitor list has been built at least once.
            bfirst = true;
        }

        /// <summary>
        /// Reads the motherboard engine's frequency limits and voltage table into DataCenter. It
        /// must run before CreateBinding or CreateMonitorBinding, because their IGP entries index
        /// AList_CC_BD_Voltage[0] through CC_VolID_IGP and CC_VolID_IGP2, which are set here. Any
        /// exception during the read is only printed, so lists filled before the failure keep their
        /// partial content.
        /// </summary>
        internal void CreateData()
        {
            // The voltage array and both ID lists are replaced on every call, so a repeated call
            // starts from empty lists. CC_VolID_IGP and CC_VolID_IGP2 are only assigned when a
            // matching voltage is found, so they keep earlier values otherwise.
            DataCenter.AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];
            DataCenter.List_CC_VolID_MB = new List<int>();
            DataCenter.List_CC_VolID_DRAM = new List<int>();

            // Without motherboard support nothing more happens. The voltage array then holds only
            // null slots and both ID lists stay empty.
            if (DataCenter.SupportMB)
            {
                try
                {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        // Walks the frequency IDs the engine reports. Each recognised ID sets its
                        // Has flag to true and copies its limits. No branch here sets a flag back
                        // to false.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.FrequencyID.Length; i++)
                        {
                            switch (DataCenter.SM_CC_Engine.FrequencyID[i])
                            {
                                // For the CPU ratio, the minimum, maximum and step size come from
                                // the CPU frequency item, and the step is taken from its first
                                // FrequencyOption.
                                case (int)Frequency_ID.CPU:
                                    DataCenter.CC_HasRatio = true;
                                    DataCenter.CC_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU].MinFreqValue;
                                    DataCenter.CC_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU].MaxFreqValue;
                                    DataCenter.CC_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU].FrequencyOption[0].ValueOffset;
                                    break;
                                // The RingBus frequency item feeds the BaseClock fields, so the
                                // base-clock limits and step reflect that item's values.
                                case (int)Frequency_ID.RingBus:
                                    DataCenter.CC_HasBaseClock = true;
                                    DataCenter.CC_BaseClock_Min = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.RingBus].MinFreqValue;
                                    DataCenter.CC_BaseClock_Max = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.RingBus].MaxFreqValue;
                                    DataCenter.CC_BaseClock_Offset = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.RingBus].FrequencyOption[0].ValueOffset;
                                    break;
                                // The item is indexed by FrequencyID[i], which equals IGPV1 inside
                                // this case. The result is the same as indexing by the enum value
                                // directly.
                                case (int)Frequency_ID.IGPV1:
                                    DataCenter.CC_HasIGPClock = true;
                                    DataCenter.CC_IGP_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[DataCenter.SM_CC_Engine.FrequencyID[i]].MinFreqValue;
                                    DataCenter.CC_IGP_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[DataCenter.SM_CC_Engine.FrequencyID[i]].MaxFreqValue;
                                    DataCenter.CC_IGP_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[DataCenter.SM_CC_Engine.FrequencyID[i]].FrequencyOption[0].ValueOffset;
                                    break;
                            }
                        }

                        DataCenter.CC_MaxTruboRatio = DataCenter.SM_CC_Engine.MaxTruboRatio;

                        BindingStruct_Voltage BD_Voltage = null;

                        // One voltage list is built per slot up to CC_ArrayCounts, using the same
                        // engine data each time. The slots end up with equal content but separate
                        // record objects, so changing a record in one slot leaves the other slots
                        // as they are.
                        for (int j = 0; j < DataCenter.CC_ArrayCounts; j++)
                        {
                            DataCenter.AList_CC_BD_Voltage[j] = new List<BindingStruct_Voltage>();

                            // The loop runs to VoltageItemCounts, but the inner check skips any
                            // position past the end of VoltageID, so a count larger than the ID
                            // array adds nothing extra.
                            for (int i = 0; i < DataCenter.SM_CC_Engine.VoltageItemCounts; i++)
                            {
                                if (i < DataCenter.SM_CC_Engine.VoltageID.Count())
                                {
                                    GetID = DataCenter.SM_CC_Engine.VoltageID[i];

                                    // An ID of zero marks an empty position and is skipped
                                    // entirely: it gets no record and no classification.
                                    if (GetID > 0)
                                    {
                                        // Enum.GetName returns null for a value that the
                                        // Voltage_ID enum does not define. Such IDs get no record,
                                        // and the classification below skips them as well.
                                        var TemplD = System.Enum.GetName(typeof(Voltage_ID), GetID);

                                        if (TemplD != null)
                                        {
                                            BD_Voltage = new BindingStruct_Voltage();
                                            // The enum name doubles as a resource key.
                                            // TryFindResource returns null when no resource
                                            // matches, and Convert.ToString turns that null into
                                            // an empty string, so the display name is then blank
                                            // rather than null.
                                            var str = Convert.ToString(Application.Current.TryFindResource(TemplD));
                                            BD_Voltage.CurVoltageName = str;
                                            // TargetArrayIndex holds the engine's voltage ID, not
                                            // the record's position in the list. That ID is the
                                            // index used into VoltageItem throughout.
                                            BD_Voltage.TargetArrayIndex = GetID;

                                            // The limit fields are copied only when the item is
                                            // controllable (Control > 0). Otherwise they keep
                                            // their defaults and no range text or tooltip is
                                            // built.
                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                                            {
                                                BD_Voltage.WarningMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMaxIndex;
                                                BD_Voltage.WarningMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMinIndex;
                                                BD_Voltage.RangeMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMaxIndex;
                                                BD_Voltage.RangeMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMinIndex;
                                                BD_Voltage.StartVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].StartVol;
                                                BD_Voltage.EndVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].EndVol;
                                                BD_Voltage.VolOffset = DataCenter.SM_CC_Engine.VoltageItem[GetID].VolOffset;
                                                // Each index maps to a voltage as StartVol + index ×
                                                // VolOffset. For example, StartVol 0.5, VolOffset
                                                // 0.005, RangeMinIndex 0 and RangeMaxIndex 300 give
                                                // "0.5000 - 2.0000 V", formatted with
                                                // DataCenter.TheCulture.
                                                BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", (BD_Voltage.StartVol + BD_Voltage.RangeMinIndex * BD_Voltage.VolOffset), (BD_Voltage.StartVol + BD_Voltage.RangeMaxIndex * BD_Voltage.VolOffset));
                                            }

                                            // A current reading is shown only when it is positive.
                                            // Otherwise CurVoltage keeps its default, and
                                            // CreateMonitorBinding compares the IGP entries'
                                            // CurVoltage with "" before listing them.
                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol > 0)
                                            {
                                                BD_Voltage.CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                                BD_Voltage.MonitorUint = "  V";
                                            }

                                            // DefIndex is copied for every record, controllable or
                                            // not, because the tooltip default line below converts
                                            // it with the same index formula.
                                            BD_Voltage.DefIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].DefIndex;

                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                                            {
                                                // When the item supports Auto, the range text
                                                // replaces the lower bound with the T_Auto resource.
                                                // The result reads like "Auto - 2.0000 V".
                                                if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Auto > 0)
                                                {
                                                    BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0} - {1:0.0000} V", Application.Current.TryFindResource("T_Auto") as string, (BD_Voltage.StartVol + BD_Voltage.RangeMaxIndex * BD_Voltage.VolOffset));

                                                    // A WarningMaxIndex of 999999 is the value that
                                                    // leads to a "N/A" warning line in the tooltip
                                                    // instead of a computed threshold.
                                                    if (BD_Voltage.WarningMaxIndex == 999999)
                                                    {
                                                        // The tooltip has three lines: range (Auto up to
                                                        // EndVol), warning level, and default. A DefIndex of
                                                        // 0 shows the Auto label as the default. Any other
                                                        // DefIndex shows StartVol + DefIndex × VolOffset,
                                                        // e.g. 0.5 + 100 × 0.005 = 1.0000.
                                                        BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                                                        Application.Current.TryFindResource("T_Range") as string,
                                                        Application.Current.TryFindResource("T_Auto") as string,
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_Warning_Level") as string,
                                                        Application.Current.TryFindResource("T_Default") as string,
                                                        BD_Voltage.DefIndex == 0 ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", (BD_Voltage.StartVol + BD_Voltage.DefIndex * BD_Voltage.VolOffset))
                                                        );
                                                    }
                                                    else
                                                    {
                                                        // The warning line runs from the voltage at
                                                        // WarningMaxIndex up to EndVol. For example,
                                                        // StartVol 0.5, offset 0.005 and WarningMaxIndex 200
                                                        // give a warning start of 1.5000. The default line
                                                        // here uses the T_BM_Default resource key instead of
                                                        // T_Default.
                                                        BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                                                        Application.Current.TryFindResource("T_Range") as string,
                                                        Application.Current.TryFindResource("T_Auto") as string,
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_Warning_Level") as string,
                                                        (BD_Voltage.StartVol + (BD_Voltage.WarningMaxIndex) * BD_Voltage.VolOffset),
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_BM_Default") as string,
                                                        BD_Voltage.DefIndex == 0 ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", (BD_Voltage.StartVol + BD_Voltage.DefIndex * BD_Voltage.VolOffset))
                                                        );
                                                    }
                                                }
                                                else
                                                {
                                                    // Items without Auto show both numeric bounds,
                                                    // computed with the same index formula as the range
                                                    // text above.
                                                    BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", (BD_Voltage.StartVol + BD_Voltage.RangeMinIndex * BD_Voltage.VolOffset), (BD_Voltage.StartVol + BD_Voltage.RangeMaxIndex * BD_Voltage.VolOffset));

                                                    if (BD_Voltage.WarningMaxIndex == 999999)
                                                    {
                                                        // In this branch the range line uses StartVol and
                                                        // EndVol directly, and a DefIndex of 0 is converted
                                                        // numerically to StartVol rather than shown as Auto.
                                                        BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                                                        Application.Current.TryFindResource("T_Range") as string,
                                                        BD_Voltage.StartVol,
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_Warning_Level") as string,
                                                        Application.Current.TryFindResource("T_Default") as string,
                                                        string.Format(DataCenter.TheCulture, "{0:0.0000}", (BD_Voltage.StartVol + BD_Voltage.DefIndex * BD_Voltage.VolOffset)));
                                                    }
                                                    else
                                                    {
                                                        // The default voltage is computed first so the
                                                        // branch below can replace it for the listed rail
                                                        // IDs before the tooltip is formatted.
                                                        double def = (BD_Voltage.StartVol + BD_Voltage.DefIndex * BD_Voltage.VolOffset);

                                                        // For these rail IDs, the default shown in the
                                                        // tooltip is half the DRAM default rather than the
                                                        // rail's own value.
                                                        if (GetID == (int)CS_CommonAPI.Voltage_ID.VIN || GetID == (int)CS_CommonAPI.Voltage_ID.VTT || GetID == (int)CS_CommonAPI.Voltage_ID.VPch || GetID == (int)CS_CommonAPI.Voltage_ID.IGP_VIN || GetID == (int)CS_CommonAPI.Voltage_ID.P_IGP ||
                                                             GetID == (int)CS_CommonAPI.Voltage_ID.MAIN_PLLPCH || GetID == (int)CS_CommonAPI.Voltage_ID.MC || GetID == (int)CS_CommonAPI.Voltage_ID.mc_PVDD || GetID == (int)CS_CommonAPI.Voltage_ID.mc_PVDDVTT || GetID == (int)CS_CommonAPI.Voltage_ID.mc_VPP ||
                                                             GetID == (int)CS_CommonAPI.Voltage_ID.mc_VDDP)
                                                        {
                                                            // The search covers only records already added to
                                                            // this slot, which means IDs that came earlier in
                                                            // VoltageID order. It stops at the first DRAM-type
                                                            // record. For example, a DRAM default of 1.2 V shows
                                                            // as 0.6000. If no DRAM record precedes the rail,
                                                            // the rail's own default stays.
                                                            foreach (var ID in DataCenter.AList_CC_BD_Voltage[j])
                                                            {
                                                                if (ID.TargetArrayIndex == (int)CS_CommonAPI.Voltage_ID.DRAM_VDD || ID.TargetArrayIndex == (int)CS_CommonAPI.Voltage_ID.mc_VDD || ID.TargetArrayIndex == (int)CS_CommonAPI.Voltage_ID.smDRAM_VDD)
                                                                {
                                                                    def = (ID.StartVol + ID.DefIndex * ID.VolOffset) / 2;
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                                                        Application.Current.TryFindResource("T_Range") as string,
                                                        BD_Voltage.StartVol,
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_Warning_Level") as string,
                                               (BD_Voltage.StartVol + (BD_Voltage.WarningMaxIndex) * BD_Voltage.VolOffset),
                                                        BD_Voltage.EndVol,
                                                        Application.Current.TryFindResource("T_BM_Default") as string,
                                               string.Format(DataCenter.TheCulture, "{0:0.0000}", def));
                                                    }
                                                }
                                            }

                                            // Every ID whose enum name resolves gets exactly one
                                            // record per slot, so positions in each slot list line
                                            // up with each other.
                                            DataCenter.AList_CC_BD_Voltage[j].Add(BD_Voltage);
                                        }

                                        // Classification runs only for slot 0, so each position is
                                        // recorded once. The ID lists and the IGP indexes
                                        // therefore refer to positions in AList_CC_BD_Voltage[0].
                                        if (j == 0)
                                        {
                                            TemplD = System.Enum.GetName(typeof(Voltage_ID), GetID);

                                            if (TemplD != null)
                                            {
                                                // The tests run in order, so a name containing
                                                // "DRAM" is always classed as DRAM even if it also
                                                // contains a later keyword. Names that match nothing
                                                // fall through to the motherboard list.
                                                if (TemplD.Contains("DRAM"))
                                                {
                                                    // Count - 1 is the position of the record that was
                                                    // just added, because this check uses the same name
                                                    // test as the add above.
                                                    DataCenter.List_CC_VolID_DRAM.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                                }
                                                else if (TemplD.Contains("m_GT"))
                                                {
                                                    // Only one position is kept per IGP kind. If several
                                                    // names contain "m_GT", the last one processed wins.
                                                    DataCenter.CC_VolID_IGP = DataCenter.AList_CC_BD_Voltage[0].Count - 1;
                                                }
                                                else if(TemplD.Contains("m_VCC_GT"))
                                                {
                                                    DataCenter.CC_VolID_IGP2 = DataCenter.AList_CC_BD_Voltage[0].Count - 1;
                                                }
                                                else
                                                {
                                                    // List_CC_VolID_MB collects every remaining position
                                                    // in list order, and the caller uses it to pick the
                                                    // board voltages out of slot 0.
                                                    DataCenter.List_CC_VolID_MB.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception stops the whole read, so everything built before the failure
                    // stays in place.
                    DataCenter.Print(ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds List_CC_BindingData with setting-style entries for the motherboard, each GPU,
        /// DRAM, IGP and controllable fans. It also refills the per-kind fan lists that pair engine
        /// fan IDs with slot indexes. The IGP part reads AList_CC_BD_Voltage[0], so CreateData has
        /// to run before this method.
        /// </summary>
        internal void CreateBinding()
        {
            // The list is cleared rather than replaced, so any binding that holds the same list
            // object sees the new entries.
            DataCenter.List_CC_BindingData.Clear();

            // The six fan index lists are always recreated. When the motherboard is unsupported or
            // the engine is not ready, they remain empty.
            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

            // The motherboard entries need both motherboard support and a ready engine, because
            // they read engine buffers such as NBChip.
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                // The chip text is decoded with Encoding.Default from the first NBChipLenth bytes
                // of the NBChip buffer.
                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.Motherboard,
                    UIType = EnumUIType.Setting_String,
                    TargetFeatures = EnumFeatures.MB_Information,
                    Title = Application.Current.TryFindResource("T_MB_Information") as string,
                    CurValue = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.NBChip, 0, DataCenter.SM_CC_Engine.NBChipLenth)
                };

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.Motherboard,
                    UIType = EnumUIType.Setting_String,
                    TargetFeatures = EnumFeatures.CPU_Information,
                    Title = Application.Current.TryFindResource("T_CPU_Information") as string,
                    CurValue = DataCenter.PlatformInfo.CPUInfo.Processor
                };

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.Motherboard,
                    UIType = EnumUIType.Setting_String,
                    TargetFeatures = EnumFeatures.CPU_Frequency,
                    Title = Application.Current.TryFindResource("T_CPU_Frequency") as string,
                    CurUnit = "  MHz"
                };

                // AddBindingData stamps Index with the list position. Only objects passed to it
                // appear in List_CC_BindingData.
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.Motherboard,
                    UIType = EnumUIType.Setting_Icon,
                    TargetFeatures = EnumFeatures.GroupVoltage,
                    Title = Application.Current.TryFindResource("T_Voltage") as string
                };

                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.Motherboard,
                    UIType = EnumUIType.Setting_Icon,
                    TargetFeatures = EnumFeatures.MB_Warring,
                    Title = Application.Current.TryFindResource("T_Warning") as string,
                    TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Warning") as ImageSource
                };
            }

            // GPU entries are built once per counted GPU, with TargetArrayIndex set to that GPU's
            // position. This part runs whether or not motherboard support is present.
            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
            {
                // Any manufacturer other than NVIDIA is labelled "AMD" here.
                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.VGA,
                    UIType = EnumUIType.Setting_String,
                    TargetFeatures = EnumFeatures.VGA_Information,
                    TargetArrayIndex = i,
                    Title = Application.Current.TryFindResource("T_VGA_Information") as string,
                    CurValue = DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.NVIDIA ? "NVIDIA" : "AMD"
                };

                AddBindingData(BindingData);

                // The core clock and memory clock entries both carry the GPU index and MHz units
                // for the current and second value.
                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.VGA,
                    UIType = EnumUIType.IDButton,
                    TargetUserControl = null,
                    TargetFeatures = EnumFeatures.VGA_Clock,
                    TargetArrayIndex = i,
                    Title = Application.Current.TryFindResource("T_VGA_Frequency") as string,
                    CurUnit = "  MHz",
                    CurUnit2 = "  MHz"
                };

                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.VGA,
                    UIType = EnumUIType.IDButton,
                    TargetUserControl = null,
                    TargetFeatures = EnumFeatures.VGA_MemoryClock,
                    TargetArrayIndex = i,
                    Title = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string,
                    CurUnit = "  MHz",
                    CurUnit2 = "  MHz"
                };

                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.VGA,
                    UIType = EnumUIType.Setting_StringT,
                    TargetUserControl = null,
                    TargetFeatures = EnumFeatures.VGA_Temperature,
                    TargetArrayIndex = i,
                    Title = Application.Current.TryFindResource("T_GPU_Temperature") as string,
                    CurUnit = " °C",
                    CurUnit2 = " °F",
                };
            }

            // The DRAM and IGP groups and the fan list depend on the same motherboard support and
            // engine-ready check as the first block.
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.DRAM,
                    UIType = EnumUIType.Setting_String,
                    TargetFeatures = EnumFeatures.DRAM_Information,
                    Title = Application.Current.TryFindResource("T_DRAM_Information") as string,
                    CurValue = "DDR4"
                };

                // The DRAM information entry carries the fixed text "DDR4" rather than a value
                // read from the engine.
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.DRAM,
                    UIType = EnumUIType.OnlyString,
                    TargetFeatures = EnumFeatures.DRAM_Frequency,
                    Title = Application.Current.TryFindResource("T_DRAM_Speed") as string,
                    CurUnit = "  MT/s"
                };


                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.DRAM,
                    UIType = EnumUIType.Setting_Icon,
                    TargetFeatures = EnumFeatures.GroupVoltage,
                    Title = Application.Current.TryFindResource("T_Voltage") as string,
                    TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Voltage") as ImageSource
                };

                AddBindingData(BindingData);

                // IGP entries appear only when the engine reports IGP support. The voltage entries
                // need a position greater than zero from CreateData, so a voltage at position 0,
                // or one never found, is not listed.
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {
                    if (DataCenter.CC_VolID_IGP > 0)
                    {
                        // The title is reused from the slot-0 voltage record, so it matches the
                        // resource-derived name set in CreateData. TargetArrayIndex is that list
                        // position.
                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.IGP,
                            UIType = EnumUIType.IDButton,
                            TargetFeatures = EnumFeatures.Voltage,
                            TargetArrayIndex = DataCenter.CC_VolID_IGP,
                            Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName
                        };

                        AddBindingData(BindingData);
                    }

                    if (DataCenter.CC_VolID_IGP2 > 0)
                    {
                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.IGP,
                            UIType = EnumUIType.IDButton,
                            TargetFeatures = EnumFeatures.Voltage,
                            TargetArrayIndex = DataCenter.CC_VolID_IGP2,
                            Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurVoltageName
                        };

                        AddBindingData(BindingData);
                    }

                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.IGP,
                        UIType = EnumUIType.OnlyString,
                        TargetFeatures = EnumFeatures.IGP_Frequency,
                        TargetArrayIndex = DataCenter.List_CC_BindingData.Count,
                        Title = Application.Current.TryFindResource("T_IGP_Frequency") as string,
                        CurUnit = "  MHz"
                    };

                    // TargetArrayIndex is taken from the list count just before the add, which
                    // equals the Index that AddBindingData assigns. The ratio entry therefore
                    // points at its own position.
                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.IGP,
                        UIType = EnumUIType.IDButton,
                        TargetFeatures = EnumFeatures.IGP_Ratio,
                        TargetArrayIndex = DataCenter.List_CC_BindingData.Count,
                        Title = Application.Current.TryFindResource("T_IGP_Ratio") as string,
                        CurUnit = ""
                    };

                    // CC_IGP_Ratio_Index is shared with CreateMonitorBinding, which also assigns
                    // it. Whichever of the two methods runs last decides its value.
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;

                    AddBindingData(BindingData);
                }

                // -1 means no group entry has been added yet. The first SYS or EXT fan sets it to
                // that entry's list position.
                int Index_Fan_SYS = -1;

                // FanControl, FanName and CurFanID are read with the same slot index i, so the
                // engine's fan arrays are treated as parallel.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    // Only slots whose FanControl value is 0 produce setting entries. The monitor
                    // list built later does not apply this filter.
                    if (DataCenter.SM_CC_Engine.FanControl[i] == 0)
                    {
                        GetID = DataCenter.SM_CC_Engine.CurFanID[i];

                        // Only IDs from 1 to 99 are used, and the enum name must resolve, so
                        // undefined IDs are skipped.
                        if (GetID > 0 && GetID < 100)
                        {
                            var TemplD = System.Enum.GetName(typeof(Fan_ID), GetID);

                            if (TemplD != null)
                            {
                                BindingData = new BindingStruct_Commands
                                {
                                    CType = EnumCType.Fan,
                                    UIType = EnumUIType.Setting_String,
                                    TargetArrayIndex = i,
                                    CurUnit = "  RPM"
                                };

                                // The keyword tests run in order. A name containing "CPU" is
                                // classed as CPU even if it also contains "PUMP" or another later
                                // keyword.
                                if (TemplD.Contains("CPU"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_CPU;

                                    // The fan name is decoded with Encoding.Default from the first
                                    // FanNameLenth bytes, and the text "CPU Fan" is swapped for
                                    // the T_CPU_Fan resource. Any other text in the name is kept.
                                    string TempTitle = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    BindingData.Title = TempTitle.Replace("CPU Fan", Application.Current.TryFindResource("T_CPU_Fan") as string);
                                    AddBindingData(BindingData);

                                    // Each Fan_IDIndex pairs the engine fan ID with the fan slot
                                    // index i, not with the position in the binding list.
                                    DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (TemplD.Contains("PUMP"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                    BindingData.Title = Application.Current.TryFindResource("T_PUMP_Fan") as string;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (TemplD.Contains("SYS"))
                                {
                                    // Only the first SYS fan gets its own entry in the binding
                                    // list, and its list position is kept in Index_Fan_SYS.
                                    if (DataCenter.List_CC_FanIDIndex_SYS.Count == 0)
                                    {
                                        Index_Fan_SYS = DataCenter.List_CC_BindingData.Count;

                                        BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                        BindingData.Title = Application.Current.TryFindResource("T_SYS_Fan") as string;
                                        AddBindingData(BindingData);
                                    }

                                    // Every SYS fan is recorded, including those that share the
                                    // first fan's entry. The list therefore holds the whole group.
                                    DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });

                                    // When a second SYS fan arrives, the single entry becomes an
                                    // icon entry with the fan icon, so one row stands for the
                                    // whole group. The check on UIType makes the change happen
                                    // only once.
                                    if (DataCenter.List_CC_FanIDIndex_SYS.Count > 1 && DataCenter.List_CC_BindingData[Index_Fan_SYS].UIType != EnumUIType.Setting_Icon)
                                    {
                                        DataCenter.List_CC_BindingData[Index_Fan_SYS].UIType = EnumUIType.Setting_Icon;
                                        DataCenter.List_CC_BindingData[Index_Fan_SYS].TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                    }
                                }
                                else if (TemplD.Contains("EXT"))
                                {
                                    // EXT fans follow the same grouping as SYS fans, and they
                                    // write their first entry's position into the same
                                    // Index_Fan_SYS variable. After this point the variable refers
                                    // to the EXT entry.
                                    if (DataCenter.List_CC_FanIDIndex_EXT.Count == 0)
                                    {
                                        Index_Fan_SYS = DataCenter.List_CC_BindingData.Count;

                                        BindingData.TargetFeatures = EnumFeatures.FAN_EXT;
                                        BindingData.Title = Application.Current.TryFindResource("T_EXT_Fan") as string;
                                        AddBindingData(BindingData);
                                    }

                                    DataCenter.List_CC_FanIDIndex_EXT.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });

                                    if (DataCenter.List_CC_FanIDIndex_EXT.Count > 1 && DataCenter.List_CC_BindingData[Index_Fan_SYS].UIType != EnumUIType.Setting_Icon)
                                    {
                                        DataCenter.List_CC_BindingData[Index_Fan_SYS].UIType = EnumUIType.Setting_Icon;
                                        DataCenter.List_CC_BindingData[Index_Fan_SYS].TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                    }
                                }
                                else if (TemplD.Contains("Chipset"))
                                {
                                    // Chipset and MOS fans each get their own entry per slot, with
                                    // no grouping.
                                    BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                    BindingData.Title = Application.Current.TryFindResource("T_Chipset_Fan") as string;
                                    AddBindingData(BindingData);

                                    DataCenter.List_CC_FanIDIndex_Chipset.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (TemplD.Contains("MOS"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                    BindingData.Title = Application.Current.TryFindResource("T_MOS_Fan") as string;
                                    AddBindingData(BindingData);

                                    DataCenter.List_CC_FanIDIndex_MOS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds List_Monitor_BindingData with live readings: disk usage, CPU usage, fans, GPU
        /// clocks, temperatures and fans, board and DRAM temperatures, IGP and Resizable BAR state.
        /// Any exception ends the build and is only printed, so the list keeps whatever was added
        /// before the failure.
        /// </summary>
        internal void CreateMonitorBinding()
        {
            try
            {
                // bfirst is cleared at the start, so it reads false even if the build later fails.
                bfirst = false;

                DataCenter.Print("CC_Data CreateMonitorBinding >> 1");

                // The list is cleared in place and then appended to in display order.
                DataCenter.List_Monitor_BindingData.Clear();

                // The disk information comes from the client as a byte reply to the GetDiskInfo
                // command. It is decoded as UTF-8 JSON into an array of Class_Disk_Info.
                byte[] SingleResult = C_Client.SendData(DataCenter.ComponentID, 9999, DataCenter.CMD_CommonEngine_GetDiskInfo);

                Class_Disk_Info[] RetDiskInfoEx = EX_JSON.JSONDeSerializer<Class_Disk_Info[]>(System.Text.Encoding.UTF8.GetString(SingleResult));

                int HDD_T = 0, SSD_T = 0, HDD_F = 0, SSD_F = 0;

                // A null result skips the disk entries, and a non-empty array is needed before the
                // counts are reset and summed.
                if (RetDiskInfoEx != null)
                {
                    if (RetDiskInfoEx.Length > 0)
                    {
                        HDD_T = 0;
                        SSD_T = 0;
                        HDD_F = 0;
                        SSD_F = 0;

                        // The shared SSD and HDD counts are reset only when disks are reported. An
                        // empty array leaves the values from the previous build.
                        DataCenter.SSD_TotalCounts = 0;
                        DataCenter.HDD_TotalCounts = 0;

                        for (int i = 0; i < RetDiskInfoEx.Length; i++)
                        {
                            var DType = RetDiskInfoEx[i].DiskType;
                            var Total = RetDiskInfoEx[i].TotalSize;
                            var Free = RetDiskInfoEx[i].FreeSize;

                            // Only HDD and SSD types are counted and summed. Any other disk type
                            // is ignored.
                            switch (DType)
                            {
                                case (int)EnumHMDiskStorageType.eHDD:

                                    DataCenter.HDD_TotalCounts++;
                                    HDD_T += Total;
                                    HDD_F += Free;

                                    break;
                                case (int)EnumHMDiskStorageType.eSSD:

                                    DataCenter.SSD_TotalCounts++;
                                    SSD_T += Total;
                                    SSD_F += Free;

                                    break;
                            }
                        }

                        // An entry appears only when both total and free space are positive, so a
                        // completely full SSD group gets no entry.
                        if (SSD_T > 0 && SSD_F > 0)
                        {
                            // Usage is an integer percentage of used space. For example, total
                            // 1000 and free 250 give 100 - 25000 / 1000 = 75. Integer division
                            // truncates, so free 333 of 1000 gives 100 - 33 = 67.
                            var Usage = 100 - (SSD_F * 100) / SSD_T;

                            // The description shows free space divided by 1024 and rounded to two
                            // places under a GB label. For example, 512000 becomes "500 GB"
                            // followed by the available text.
                            BindingData = new BindingStruct_Commands
                            {
                                CType = EnumCType.None,
                                UIType = EnumUIType.OnlyString,
                                TargetFeatures = EnumFeatures.DRAM_Information,
                                Title = Application.Current.TryFindResource("T_HM_SSD") as string,
                                Desc = string.Format("{0} GB {1}", Math.Round((double)SSD_F / 1024, 2), Application.Current.TryFindResource("T_HM_Available") as string),
                                CurValue = Usage.ToString(),
                                CurUnit = "%",
                            };

                            AddMonitorBindingData(BindingData);

                        }

                        if (HDD_T > 0 && HDD_F > 0)
                        {
                            // HDD usage uses the same integer formula as SSD usage: for example,
                            // total 2000 and free 500 give 75.
                            var Usage = 100 - (HDD_F * 100) / HDD_T;

                            BindingData = new BindingStruct_Commands
                            {
                                CType = EnumCType.None,
                                UIType = EnumUIType.OnlyString,
                                TargetFeatures = EnumFeatures.DRAM_Information,
                                Title = Application.Current.TryFindResource("T_HM_HDD") as string,
                                Desc = string.Format("{0} GB {1}", Math.Round((double)HDD_F / 1024, 2), Application.Current.TryFindResource("T_HM_Available") as string),
                                CurValue = Usage.ToString(),
                                CurUnit = "%",
                            };

                            AddMonitorBindingData(BindingData);
                        }
                    }

                    DataCenter.Print("CC_Data CreateMonitorBinding >> Disk OK");
                }

                // The CPU usage entry depends on SupportVGA and a non-null engine. Its value is
                // CPUusage[0] rounded to a whole number.
                if (DataCenter.SupportVGA && DataCenter.SM_CC_Engine != null)
                {
                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.Usage,
                        UIType = EnumUIType.OnlyString,
                        TargetFeatures = EnumFeatures.CPU_Usage,
                        Title = Application.Current.TryFindResource("T_CPU_Usage") as string,
                        CurValue = Convert.ToString((int)Math.Round(DataCenter.SM_CC_Engine.CPUusage[0])),
                        CurUnit = "  %"
                    };

                    AddMonitorBindingData(BindingData);
                }

                // Fan entries need motherboard support, a ready engine and a non-null engine.
                // Unlike CreateBinding, every fan slot is considered here, whatever its FanControl
                // value.
                if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready && DataCenter.SM_CC_Engine != null)
                {
                    for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                    {
                        GetID = DataCenter.SM_CC_Engine.CurFanID[i];

                        // IDs from 1 to 99 whose enum name resolves are used, the same range check
                        // as in CreateBinding.
                        if (GetID > 0 && GetID < 100)
                        {
                            var strTempFanID = System.Enum.GetName(typeof(Fan_ID), GetID);

                            if (strTempFanID != null)
                            {
                                // TargetData keeps the raw fan name decoded from the engine, while
                                // Title gets the localised form below.
                                BindingData = new BindingStruct_Commands
                                {
                                    CType = EnumCType.Fan,
                                    UIType = EnumUIType.OnlyString,
                                    TargetArrayIndex = i,
                                    TargetData = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth),
                                    CurUnit = "  RPM"
                                };

                                if (strTempFanID.Contains("CPU"))
                                {
                                    // A fan is listed only while it spins (speed > 0), unless
                                    // bDisplay is set, in which case stopped fans are listed too.
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_CPU;

                                        string TempTitle = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                        BindingData.Title = TempTitle.Replace("CPU Fan", Application.Current.TryFindResource("T_CPU_Fan") as string);
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("PUMP"))
                                {
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        var strTempFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);

                                        // The name tests decide which fixed phrase is swapped for
                                        // its resource text. "PUMP SYS Fan" is checked first, then
                                        // "CPU Fan", then "PUMP Fan".
                                        if (strTempFanName.Contains("SYS"))
                                        {
                                            BindingData.Title = strTempFanName.Replace("PUMP SYS Fan", Application.Current.TryFindResource("T_PUMP_SYS_Fan") as string);
                                        }
                                        else if (strTempFanName.Contains("CPU"))
                                        {
                                            BindingData.Title = strTempFanName.Replace("CPU Fan", Application.Current.TryFindResource("T_CPU_Fan") as string);
                                        }
                                        else
                                        {
                                            BindingData.Title = strTempFanName.Replace("PUMP Fan", Application.Current.TryFindResource("T_PUMP_Fan") as string);
                                        }

                                        BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("SYS") || strTempFanID.Contains("EXT"))
                                {
                                    // SYS and EXT fans both get the FAN_SYS feature here. Only
                                    // their titles differ, depending on whether the name contains
                                    // "SYS".
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        var strTempFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);

                                        if(strTempFanName.Contains("SYS"))
                                        {
                                            BindingData.Title = strTempFanName.Replace("SYS Fan", Application.Current.TryFindResource("T_SYS_Fan") as string);
                                        }
                                        else
                                        {
                                            BindingData.Title = strTempFanName.Replace("EXT Fan", Application.Current.TryFindResource("T_EXT_Fan") as string);
                                        }

                                        BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("Chipset"))
                                {
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                        BindingData.Title = Application.Current.TryFindResource("T_Chipset_Fan") as string;
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("MOS"))
                                {
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                        BindingData.Title = Application.Current.TryFindResource("T_MOS_Fan") as string;
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("W_FLOW"))
                                {
                                    // The flow reading comes from the same speed array as the fans
                                    // but is shown in L/M. The engine's name is used as the title
                                    // unchanged.
                                    float flowSpeed = DataCenter.SM_CC_Engine.CurFanSpeed[i];

                                    // When the Water_Mater status is 1, readings below 1 are
                                    // treated as 0. Such a low flow is then hidden unless bDisplay
                                    // is set.
                                    if (DataCenter.SM_CC_Engine.OtherStatus[(int)Feature_ID.Water_Mater] == 1 && flowSpeed < 1f)
                                    {
                                        flowSpeed = 0;
                                    }

                                    if (flowSpeed > 0 || DataCenter.bDisplay)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_W_FLOW;
                                        BindingData.CurUnit = "  L/M";
                                        BindingData.Title = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else if (strTempFanID.Contains("JAF"))
                                {
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 || DataCenter.bDisplay)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_JAF;

                                        var strTempFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);

                                        // Names containing "EZ" get the EZ Conn resource in place
                                        // of "EZ Conn Fan". Other JAF fans get the T_JAF_Fan
                                        // resource in place of "JAF Fan".
                                        if (strTempFanName.Contains("EZ"))
                                        {
                                            BindingData.Title = strTempFanName.Replace("EZ Conn Fan", Application.Current.TryFindResource("T_EZ_Conn_Fan") as string);
                                        }
                                        else
                                        {
                                            BindingData.Title = strTempFanName.Replace("JAF Fan", Application.Current.TryFindResource("T_JAF_Fan") as string);
                                        }

                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                            }
                        }
                    }

                    DataCenter.Print("CC_Data CreateMonitorBinding >> Fan OK");
                }

                // Each counted GPU whose manufacturer is not None contributes entries. Their
                // TargetArrayIndex values identify the GPU.
                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                {
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.None)
                    {
                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.VGA,
                            UIType = EnumUIType.Setting_String,
                            TargetFeatures = EnumFeatures.VGA_Information,
                            TargetArrayIndex = i,
                            Title = Application.Current.TryFindResource("T_VGA_Information") as string,
                            CurValue = DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.NVIDIA ? "NVIDIA" : "AMD"
                        };

                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.VGA,
                            UIType = EnumUIType.OnlyString,
                            TargetUserControl = null,
                            TargetFeatures = EnumFeatures.VGA_Clock,
                            TargetArrayIndex = i * 2,
                            Title = Application.Current.TryFindResource("T_VGA_Frequency") as string,
                            CurUnit = "  MHz",
                            CurUnit2 = "  MHz"
                        };

                        // The memory clock value is read from VGA_EngineV2 for this GPU at build
                        // time and formatted with TheCulture.
                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.VGA,
                            UIType = EnumUIType.OnlyString,
                            TargetUserControl = null,
                            TargetFeatures = EnumFeatures.VGA_MemoryClock,
                            TargetArrayIndex = i,
                            Title = Application.Current.TryFindResource("T_HM_GPUMemClock") as string,
                            CurUnit = "  MHz",
                            CurUnit2 = "  MHz",
                            CurValue = DataCenter.VGA_EngineV2[i].MemClock_Cur.ToString(DataCenter.TheCulture)
                        };

                        // The memory clock and temperature entries are added only when both
                        // motherboard and VGA support are set.
                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                        {
                            AddMonitorBindingData(BindingData);
                        }

                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.VGA,
                            UIType = EnumUIType.OnlyString,
                            TargetUserControl = null,
                            TargetFeatures = EnumFeatures.VGA_Temperature,
                            TargetArrayIndex = i,
                            Title = Application.Current.TryFindResource("T_GPU_Temperature") as string,
                            CurUnit = " °C",
                            CurUnit2 = " °F",
                            CurValue = DataCenter.VGA_EngineV2[i].Temp_C.ToString(DataCenter.TheCulture)
                        };

                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                        {
                            AddMonitorBindingData(BindingData);
                        }

                        // Fan entries also need the GPU position to exist in Graphics_CardSettings
                        // and VGA_EngineV2 to be non-empty.
                        if (i < DataCenter.PlatformInfo.Graphics_CardSettings.Count && DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                        {
                            for (int j = 0; j < DataCenter.VGA_EngineV2[i].FanCounts; j++)
                            {
                                // TargetArrayIndex packs GPU and fan as i × 100 + j. For example,
                                // the third fan of the second GPU gets 1 × 100 + 2 = 102, so each
                                // GPU can hold up to 100 distinct fan codes.
                                BindingData = new BindingStruct_Commands
                                {
                                    CType = EnumCType.VGA,
                                    UIType = EnumUIType.OnlyString,
                                    TargetUserControl = null,
                                    TargetFeatures = EnumFeatures.VGA_FAN_RPM,
                                    TargetArrayIndex = i * 100 + j,
                                    Title = Application.Current.TryFindResource("T_GPU_FanRPM") as string,
                                    CurUnit = "  RPM",
                                    CurUnit2 = "  RPM",
                                    CurValue = DataCenter.VGA_EngineV2[i].FanRPMs[j].ToString(DataCenter.TheCulture)
                                };

                                // The title resource carries placeholders %1 for the GPU and %2
                                // for the fan. With a single GPU, " %1 " collapses to one space.
                                // Otherwise %1 becomes the 1-based GPU number.
                                if (DataCenter.GPU_TotalCounts < 2)
                                {
                                    BindingData.Title = BindingData.Title.Replace(" %1 ", " ");
                                }
                                else
                                {
                                    BindingData.Title = BindingData.Title.Replace("%1", (i + 1).ToString(DataCenter.TheCulture));
                                }

                                // With one fan, " %2" is removed. Otherwise %2 becomes the 1-based
                                // fan number, so GPU 2 fan 3 fills in as 2 and 3.
                                if (DataCenter.VGA_EngineV2[i].FanCounts < 2)
                                {
                                    BindingData.Title = BindingData.Title.Replace(" %2", "");
                                }
                                else
                                {
                                    BindingData.Title = BindingData.Title.Replace("%2", (j + 1).ToString(DataCenter.TheCulture));
                                }

                                AddMonitorBindingData(BindingData);
                            }
                        }
                    }
                }

                DataCenter.Print("CC_Data CreateMonitorBinding >> VGA OK");

                // Board temperatures, the board voltage group, DRAM and IGP entries require
                // motherboard support and a ready engine.
                if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
                {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        // The loop runs to TemperatureCounts but only reads positions inside
                        // CurTempID.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                        {
                            if (i < DataCenter.SM_CC_Engine.CurTempID.Length)
                            {
                                GetID = DataCenter.SM_CC_Engine.CurTempID[i];

                                // An ID of 0 ends the loop, so any IDs after the first zero are
                                // ignored.
                                if (GetID == 0)
                                {
                                    break;
                                }

                                // IDs 21 to 28 are DIMM sensors, matched below to DIMM1 through
                                // DIMM8. All other IDs are treated as board sensors.
                                if (GetID >= 21 && GetID <= 28)
                                {
                                    var tempPrefix = System.Enum.GetName(typeof(Temperature_ID), GetID);
                                    // TargetData is derived from the enum name. The first two and
                                    // last two characters are dropped, underscores become spaces,
                                    // and " Temperature" is appended. A name of n characters keeps
                                    // characters 2 through n - 3.
                                    tempPrefix = tempPrefix.Substring(2, tempPrefix.Length - 4);
                                    tempPrefix = tempPrefix.Replace("_", " ");
                                    tempPrefix += " Temperature";

                                    BindingData = new BindingStruct_Commands
                                    {
                                        CType = EnumCType.Temerature,
                                        UIType = EnumUIType.OnlyString,
                                        TargetArrayIndex = i,
                                        TargetData = tempPrefix,
                                        CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C"
                                    };

                                    // Only sensors with a positive reading are listed. A reading
                                    // of 0 or below leaves the sensor out.
                                    if (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.DRAM_Temperature;

                                        // DIMM1 to DIMM8 map in pairs to the A1, A2, B1, B2, C1,
                                        // C2, D1 and D2 title resources.
                                        switch (GetID)
                                        {
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM1:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_A1_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM2:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_A2_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM3:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_B1_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM4:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_B2_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM5:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_C1_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM6:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_C2_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM7:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_D1_T") as string;
                                                break;
                                            case (int)CS_CommonAPI.Temperature_ID.DIMM8:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_D2_T") as string;
                                                break;
                                        }

                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else
                                {
                                    // For board sensors, the raw enum name is TargetData. The
                                    // title is looked up under "HM_" plus that name, and is null
                                    // if no such resource exists.
                                    var strTempTemp = System.Enum.GetName(typeof(Temperature_ID), GetID);

                                    BindingData = new BindingStruct_Commands
                                    {
                                        CType = EnumCType.Temerature,
                                        UIType = EnumUIType.OnlyString,
                                        TargetArrayIndex = i,
                                        TargetData = strTempTemp,
                                        CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C"
                                    };

                                    if (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.MB_Temperature;
                                        BindingData.Title = Application.Current.TryFindResource("HM_" + strTempTemp) as string;

                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                            }
                        }

                        DataCenter.Print("CC_Data CreateMonitorBinding >> Temperature OK");
                    }

                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.Motherboard,
                        UIType = EnumUIType.Setting_String,
                        TargetFeatures = EnumFeatures.CPU_Frequency,
                        Title = Application.Current.TryFindResource("T_CPU_Frequency") as string,
                        CurUnit = "  MHz"
                    };

                    // The board voltage group entry is added with no title.
                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.Motherboard,
                        UIType = EnumUIType.Setting_Icon,
                        TargetFeatures = EnumFeatures.GroupVoltage
                    };

                    AddMonitorBindingData(BindingData);

                    DataCenter.Print("CC_Data CreateMonitorBinding >> Motherboard OK");

                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.DRAM,
                        UIType = EnumUIType.Setting_String,
                        TargetFeatures = EnumFeatures.DRAM_Information,
                        Title = Application.Current.TryFindResource("T_DRAM_Information") as string,
                        CurValue = "DDR4"
                    };

                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.DRAM,
                        UIType = EnumUIType.Setting_String,
                        TargetFeatures = EnumFeatures.DRAM_Frequency,
                        Title = Application.Current.TryFindResource("T_DRAM_Speed") as string,
                        CurUnit = "  MT/s"
                    };

                    // The DRAM speed entry is added only when the engine reports a positive DRAM
                    // frequency.
                    if (DataCenter.SM_CC_Engine.DRAMFrequency > 0)
                    {
                        AddMonitorBindingData(BindingData);
                    }

                    if (DataCenter.SM_CC_Engine.ChannelItemCounts > 0)
                    {
                        BindingData = new BindingStruct_Commands
                        {
                            CType = EnumCType.DRAM,
                            UIType = EnumUIType.Setting_Icon,
                            TargetFeatures = EnumFeatures.DRAM_Timings,
                            Title = Application.Current.TryFindResource("T_DRAM_Timings") as string,
                            TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Timings") as ImageSource
                        };
                    }

                    BindingData = new BindingStruct_Commands
                    {
                        CType = EnumCType.DRAM,
                        UIType = EnumUIType.Setting_Icon,
                        TargetFeatures = EnumFeatures.GroupVoltage
                    };

                    DataCenter.Print("CC_Data CreateMonitorBinding >> DRAM OK");

                    // IGP entries appear only with engine IGP support. Each voltage entry also
                    // needs a position above zero and a slot-0 record whose CurVoltage is not the
                    // empty string.
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                        {
                            if (DataCenter.CC_VolID_IGP > 0 && DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltage != "")
                            {
                                BindingData = new BindingStruct_Commands
                                {
                                    CType = EnumCType.IGP,
                                    UIType = EnumUIType.OnlyString,
                                    TargetFeatures = EnumFeatures.Voltage,
                                    TargetArrayIndex = DataCenter.CC_VolID_IGP,
                                    Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName
                                };

                                AddMonitorBindingData(BindingData);
                            }

                            if (DataCenter.CC_VolID_IGP2 > 0 && DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurVoltage != "")
                            {
                                BindingData = new BindingStruct_Commands
                                {
                                    CType = EnumCType.IGP,
                                    UIType = EnumUIType.OnlyString,
                                    TargetFeatures = EnumFeatures.Voltage,
                                    TargetArrayIndex = DataCenter.CC_VolID_IGP2,
                                    Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurVoltageName
                                };

                                AddMonitorBindingData(BindingData);
                            }

                            // TargetArrayIndex is the list count before the add, so it equals this
                            // entry's own Index in the monitor list.
                            BindingData = new BindingStruct_Commands
                            {
                                CType = EnumCType.IGP,
                                UIType = EnumUIType.OnlyString,
                                TargetFeatures = EnumFeatures.IGP_Frequency,
                                TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count,
                                Title = Application.Current.TryFindResource("T_IGP_Frequency") as string,
                                CurUnit = "  MHz"
                            };

                            AddMonitorBindingData(BindingData);

                            // The ratio entry's TargetArrayIndex is taken after the frequency
                            // entry is added. It is therefore the next free position in the
                            // monitor list.
                            BindingData = new BindingStruct_Commands
                            {
                                CType = EnumCType.IGP,
                                UIType = EnumUIType.IDButton,
                                TargetFeatures = EnumFeatures.IGP_Ratio,
                                TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count,
                                Title = Application.Current.TryFindResource("T_IGP_Ratio") as string,
                                CurUnit = ""
                            };

                            // This overwrites the CC_IGP_Ratio_Index value set by CreateBinding,
                            // so the value depends on which method ran last.
                            DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                        }

                        DataCenter.Print("CC_Data CreateMonitorBinding >> IGP OK");
                    }
                }

                // The Resizable BAR entry is added whenever the build gets this far, regardless of
                // platform support. It shows the enabled or disabled resource text.
                BindingData = new BindingStruct_Commands
                {
                    CType = EnumCType.None,
                    UIType = EnumUIType.OnlyString,
                    TargetFeatures = EnumFeatures.DRAM_Information,
                    Title = Application.Current.TryFindResource("T_HM_ResizableBar") as string,
                    CurValue = DataCenter.ResizableBarEnabled ? Application.Current.TryFindResource("T_HM_Enabled") as string : Application.Current.TryFindResource("T_HM_Disabled") as string
                };

                AddMonitorBindingData(BindingData);

                DataCenter.Print("CC_Data CreateMonitorBinding >> 2");
            }
            catch (Exception ex)
            {
                // Only the message is printed. The monitor list keeps the entries added before the
                // exception.
                DataCenter.Print("CreateBinding Error >> " + ex.Message);
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Scratch record reused by every build step. Each step assigns a new object before filling
        /// it, and only objects handed to an add helper are kept.
        /// </summary>
        private BindingStruct_Commands BindingData;
        /// <summary>
        /// Scratch engine ID shared by the voltage, fan and temperature loops across all three
        /// build methods.
        /// </summary>
        private int GetID;

        /// <summary>
        /// True after construction and set to false when CreateMonitorBinding starts. The field is
        /// public, so outside code can read it.
        /// </summary>
        public bool bfirst;

        private Dictionary<int, float> Dictionary_Ratio = new Dictionary<int, float>();

        /// <summary>
        /// Sets Index to the current count before appending, so Index always equals the record's
        /// position in List_CC_BindingData. The list must already exist, because CreateBinding only
        /// clears it.
        /// </summary>
        private void AddBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_CC_BindingData.Count;

            DataCenter.List_CC_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Stamps Index with the position the record will occupy in List_Monitor_BindingData, then
        /// appends it. The first record gets 0, the next 1, and so on.
        /// </summary>
        private void AddMonitorBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_Monitor_BindingData.Count;

            DataCenter.List_Monitor_BindingData.Add(BindingData);
        }
        #endregion
    }
}
