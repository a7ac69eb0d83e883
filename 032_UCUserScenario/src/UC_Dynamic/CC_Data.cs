/*
 * Builds the data behind a hardware settings view and sends the selected profile's settings to a
 * service. CreateData reads the motherboard snapshot in DataCenter.SM_CC_Engine into per-profile
 * voltage rows and frequency limits, and reads graphics adapter clocks into
 * DataCenter.DArray_CC_BD_GPU_Clock. ParseRegData reads fast-boot settings from the registry.
 * CreateBinding turns these results into the ordered command list DataCenter.List_CC_BindingData
 * and per-category fan index lists, so CreateData and ParseRegData must run first for voltage,
 * fast-boot and IGP entries to appear. SyncProfileData sends the active profile's clock, ratio,
 * voltage and fan values as text commands through C_Client, and Print appends timestamped lines to
 * a daily log. Shared state lives in the static DataCenter; the instance fields only hold working
 * values and the log path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Holds no hardware state of its own: every method reads and writes static DataCenter members,
    /// so the order in which a caller runs them decides what the UI sees.
    /// </summary>
    internal class CC_Data
    {
        /// <summary>
        /// Entry being filled in CreateBinding. Each new entry gets a fresh instance, and only
        /// instances passed to AddBindingData reach DataCenter.List_CC_BindingData.
        /// </summary>
        private BindingStruct_Commands BindingData;
        /// <summary>
        /// Maps core number to the ratio limit sent for that core. SyncProfileData rebuilds it
        /// before each per-core send, and ParseRegData clears it.
        /// </summary>
        private Dictionary<int, float> Dictionary_Ratio = new Dictionary<int, float>();
        /// <summary>
        /// GetIntValue, GetArrayIndex, GetID, GetIDName and StrBuffer are scratch values that
        /// several methods overwrite. They carry nothing from one call to the next.
        /// </summary>
        private int GetIntValue;
        private int GetArrayIndex;
        private int GetID;
        private string GetIDName = "";
        private string StrBuffer = "";
        /// <summary>
        /// The path is built once, when the instance is created, under the common application data
        /// folder. The date in the file name is therefore fixed at construction, and an instance
        /// still running the next day keeps writing to the earlier day's file.
        /// </summary>
        private string Log_FilePath = string.Format(DataCenter.TheCulture, "{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\User Scenario", "User Scenario", DateTime.Now.ToString("yyyy_MM_dd"));

        /// <summary>
        /// Allocates the GPU clock table before CreateData runs, so every row below CC_ArrayCounts
        /// holds four non-null slots before any real adapter data is stored.
        /// </summary>
        internal CC_Data()
        {
            // The outer array has three rows, and the loop fills rows 0 to CC_ArrayCounts - 1.
            DataCenter.DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];
            for (int i = 0; i < DataCenter.CC_ArrayCounts; i++)
            {
                DataCenter.DArray_CC_BD_GPU_Clock[i] = new BindingStruct_GPU_Clock[4];

                for (int j = 0; j < 4; j++)
                {
                    DataCenter.DArray_CC_BD_GPU_Clock[i][j] = new BindingStruct_GPU_Clock();
                }
            }
        }

        /// <summary>
        /// Stamps each entry with its own position in the shared list before adding it, so Index
        /// always equals the entry's list position. The first entry after a Clear gets 0, the next
        /// gets 1, and so on.
        /// </summary>
        private void AddBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_CC_BindingData.Count;
            DataCenter.List_CC_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Runs two independent passes. The motherboard pass fills frequency limits, per-profile
        /// voltage rows and the index lists that group voltages into motherboard, DRAM and IGP. The
        /// graphics pass fills per-adapter core and memory clock slots.
        /// </summary>
        internal void CreateData()
        {
            // Fresh containers on every call. A rerun drops the earlier voltage rows and category
            // lists before rebuilding them.
            DataCenter.AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];
            DataCenter.List_CC_VolID_MB = new List<int>();
            DataCenter.List_CC_VolID_DRAM = new List<int>();
            BindingStruct_Voltage Cur_BD_Voltage = null;
            if (DataCenter.SupportMB)
            {
                // Any exception inside the motherboard pass ends it without notice. The rows and
                // index lists keep whatever was built up to that point, and the graphics pass
                // below still runs.
                try
                {
                    // Only IDs listed in FrequencyID set a Has flag and limits. When an ID is
                    // absent, its CC_Has flag and limits keep their earlier values.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.FrequencyID.Length; i++)
                    {
                        int FrequrncyID = DataCenter.SM_CC_Engine.FrequencyID[i];
                        switch (FrequrncyID)
                        {
                            case (int)Frequency_ID.CPU_Ratio:
                                DataCenter.CC_HasRatio = true;
                                // Min and max come from the item addressed by the enum value. The
                                // step offset is taken from the first FrequencyOption, so that
                                // option list must hold at least one element.
                                DataCenter.CC_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_Ratio].MinFreqValue;
                                DataCenter.CC_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_Ratio].MaxFreqValue;
                                DataCenter.CC_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_Ratio].FrequencyOption[0].ValueOffset;
                                break;
                            case (int)Frequency_ID.CPU_BaseClock:
                                DataCenter.CC_HasBaseClock = true;
                                DataCenter.CC_BaseClock_Min = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_BaseClock].MinFreqValue;
                                DataCenter.CC_BaseClock_Max = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_BaseClock].MaxFreqValue;
                                DataCenter.CC_BaseClock_Offset = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.CPU_BaseClock].FrequencyOption[0].ValueOffset;
                                break;
                            case (int)Frequency_ID.IGP_Ratio:
                                DataCenter.CC_HasIGPClock = true;
                                DataCenter.CC_IGP_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.IGP_Ratio].MinFreqValue;
                                DataCenter.CC_IGP_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.IGP_Ratio].MaxFreqValue;
                                DataCenter.CC_IGP_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[(int)Frequency_ID.IGP_Ratio].FrequencyOption[0].ValueOffset;
                                break;
                            default:
                                break;
                        }
                    }
                    DataCenter.CC_MaxTruboRatio = DataCenter.SM_CC_Engine.MaxTruboRatio;
                    // Every profile row is built from the same engine snapshot, so all rows start
                    // with the same voltage entries in the same order. Only row 0 also feeds the
                    // category index lists.
                    for (int ArrayIndex = 0; ArrayIndex < DataCenter.CC_ArrayCounts; ArrayIndex++)
                    {
                        DataCenter.AList_CC_BD_Voltage[ArrayIndex] = new List<BindingStruct_Voltage>();

                        for (int j = 0; j < DataCenter.SM_CC_Engine.VoltageItemCounts; j++)
                        {
                            // VoltageItemCounts can be larger than the VoltageID array. Positions
                            // past the end of VoltageID are skipped, not read.
                            if (j < DataCenter.SM_CC_Engine.VoltageID.Count())
                            {
                                GetID = DataCenter.SM_CC_Engine.VoltageID[j];

                                // The flag is set, never cleared, whenever DRAM_MEM appears. This
                                // happens once per profile pass, with the same result.
                                if (GetID == (int)Voltage_ID.DRAM_MEM)
                                {
                                    DataCenter.bAM5 = true;
                                }

                                // An entry is built only for a positive ID whose item reports
                                // Control above zero. IDs of zero or below, and items with Control
                                // of zero, produce no row entry and no category index.
                                if (GetID > 0 && DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                                {
                                    // IDs with no Voltage_ID member give a null name. Such IDs are
                                    // dropped both here and in the row-0 categorisation below,
                                    // which keeps the two steps in step.
                                    string VolName = Enum.GetName(typeof(Voltage_ID), GetID);

                                    if (VolName != null)
                                    {
                                        Cur_BD_Voltage = new BindingStruct_Voltage();
                                        Cur_BD_Voltage.CurVoltageName = VolName;
                                        // The enum name serves only as a resource key. If no
                                        // resource of that name is found, TryFindResource returns
                                        // null and the display name becomes null.
                                        Cur_BD_Voltage.CurVoltageName = Application.Current.TryFindResource(Cur_BD_Voltage.CurVoltageName) as string;
                                        Cur_BD_Voltage.TargetArrayIndex = GetID;
                                        Cur_BD_Voltage.WarningMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMaxIndex;
                                        Cur_BD_Voltage.WarningMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMinIndex;
                                        Cur_BD_Voltage.RangeMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMaxIndex;
                                        Cur_BD_Voltage.RangeMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMinIndex;
                                        Cur_BD_Voltage.StartVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].StartVol;
                                        Cur_BD_Voltage.EndVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].EndVol;
                                        Cur_BD_Voltage.VolOffset = DataCenter.SM_CC_Engine.VoltageItem[GetID].VolOffset;
                                        // Range text is StartVol plus index times step. For
                                        // example, StartVol 0.8, VolOffset 0.005, RangeMinIndex 0
                                        // and RangeMaxIndex 100 give "0.8000 - 1.3000 v". Both
                                        // branches below overwrite this value.
                                        Cur_BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} v",
                                            Cur_BD_Voltage.StartVol + Cur_BD_Voltage.RangeMinIndex * Cur_BD_Voltage.VolOffset,
                                            Cur_BD_Voltage.StartVol + Cur_BD_Voltage.RangeMaxIndex * Cur_BD_Voltage.VolOffset);

                                        // A reading of zero or below leaves CurVoltage and its
                                        // unit unset, so no live value is shown.
                                        if (DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol > 0)
                                        {
                                            Cur_BD_Voltage.CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                            Cur_BD_Voltage.MonitorUint = "  v";
                                        }
                                        // The current index comes from the settings snapshot
                                        // SM_CC_Engine_Set. The limits and the default come from
                                        // SM_CC_Engine.
                                        Cur_BD_Voltage.CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetID].CurIndex;
                                        Cur_BD_Voltage.DefIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].DefIndex;

                                        // Items with Auto set show a range that starts at StartVol
                                        // itself, ignoring RangeMinIndex, and show the localized
                                        // Auto text as default when DefIndex is 0.
                                        if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Auto > 0)
                                        {
                                            Cur_BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V",
                                                Cur_BD_Voltage.StartVol,
                                                Cur_BD_Voltage.StartVol + Cur_BD_Voltage.RangeMaxIndex * Cur_BD_Voltage.VolOffset);
                                            // A WarningMaxIndex of 999999 prints N/A as the
                                            // warning level instead of a voltage window.
                                            if (Cur_BD_Voltage.WarningMaxIndex == 999999)
                                            {
                                                Cur_BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                                                    Application.Current.TryFindResource("T_Range") as string,
                                                    Cur_BD_Voltage.StartVol,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_Warning_Level") as string,
                                                    Application.Current.TryFindResource("T_Default") as string,
                                                    (Cur_BD_Voltage.DefIndex == 0) ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", Cur_BD_Voltage.StartVol + Cur_BD_Voltage.DefIndex * Cur_BD_Voltage.VolOffset));
                                            }
                                            else
                                            {
                                                // The warning window runs from the voltage at
                                                // WarningMaxIndex up to EndVol. For example,
                                                // StartVol 0.8, step 0.005 and WarningMaxIndex 80
                                                // give 1.2000 ~ EndVol.
                                                Cur_BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                                                    Application.Current.TryFindResource("T_Range") as string,
                                                    Cur_BD_Voltage.StartVol,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_Warning_Level") as string,
                                                    Cur_BD_Voltage.StartVol + Cur_BD_Voltage.WarningMaxIndex * Cur_BD_Voltage.VolOffset,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_BM_Default") as string,
                                                    ((Cur_BD_Voltage.DefIndex == 0) ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", Cur_BD_Voltage.StartVol + Cur_BD_Voltage.DefIndex * Cur_BD_Voltage.VolOffset)));
                                            }
                                        }
                                        else
                                        {
                                            // Items without Auto use both range indexes and always
                                            // show a numeric default, including when DefIndex is
                                            // 0.
                                            Cur_BD_Voltage.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V",
                                                Cur_BD_Voltage.StartVol + Cur_BD_Voltage.RangeMinIndex * Cur_BD_Voltage.VolOffset,
                                                Cur_BD_Voltage.StartVol + Cur_BD_Voltage.RangeMaxIndex * Cur_BD_Voltage.VolOffset);

                                            if (Cur_BD_Voltage.WarningMaxIndex == 999999)
                                            {
                                                Cur_BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}",
                                                    Application.Current.TryFindResource("T_Range") as string,
                                                    Cur_BD_Voltage.StartVol,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_Warning_Level") as string,
                                                    Application.Current.TryFindResource("T_Default") as string,
                                                    string.Format(DataCenter.TheCulture, "{0:0.0000}", Cur_BD_Voltage.StartVol + Cur_BD_Voltage.DefIndex * Cur_BD_Voltage.VolOffset));
                                            }
                                            else
                                            {
                                                // Default voltage is StartVol + DefIndex ×
                                                // VolOffset. For the IDs listed below it can be
                                                // replaced by a value derived from another entry.
                                                double Default = Cur_BD_Voltage.StartVol + Cur_BD_Voltage.DefIndex * Cur_BD_Voltage.VolOffset;

                                                // For these IDs, the shown default is half the
                                                // default of the first memory-controller voltage
                                                // entry found in this row. When there is no such
                                                // entry, the item's own default is used.
                                                if (GetID == (int)Voltage_ID.Vcore_SA || GetID == (int)Voltage_ID.VGT1 ||
                                                    GetID == (int)Voltage_ID.Vccio1 || GetID == (int)Voltage_ID.Vccio2 ||
                                                    GetID == (int)Voltage_ID.Vccio3 || GetID == (int)Voltage_ID.Vccio4 ||
                                                    GetID == (int)Voltage_ID.Vccst1 || GetID == (int)Voltage_ID.Vccst2 ||
                                                    GetID == (int)Voltage_ID.Vccst3 || GetID == (int)Voltage_ID.Vccst4 ||
                                                    GetID == (int)Voltage_ID.PCH_Core)
                                                {
                                                    // The search covers only entries already added to
                                                    // this row. The memory-controller entry must
                                                    // therefore come earlier in VoltageID than the item,
                                                    // or it is not found.
                                                    foreach (BindingStruct_Voltage bindingData in DataCenter.AList_CC_BD_Voltage[ArrayIndex])
                                                    {
                                                        if (bindingData.TargetArrayIndex == (int)Voltage_ID.VDDIMC_SA_5Plus2 ||
                                                            bindingData.TargetArrayIndex == (int)Voltage_ID.VDDImc1 ||
                                                            bindingData.TargetArrayIndex == (int)Voltage_ID.VDDImc2)
                                                        {
                                                            // Half the other entry's default. For example,
                                                            // StartVol 0.9, DefIndex 60 and VolOffset 0.005 give
                                                            // 1.2 V, so 0.6000 is shown.
                                                            Default = (bindingData.StartVol + bindingData.DefIndex * bindingData.VolOffset) / 2;
                                                            break;
                                                        }
                                                    }
                                                }

                                                Cur_BD_Voltage.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}",
                                                    Application.Current.TryFindResource("T_Range") as string,
                                                    Cur_BD_Voltage.StartVol,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_Warning_Level") as string,
                                                    Cur_BD_Voltage.StartVol + Cur_BD_Voltage.WarningMaxIndex * Cur_BD_Voltage.VolOffset,
                                                    Cur_BD_Voltage.EndVol,
                                                    Application.Current.TryFindResource("T_BM_Default") as string,
                                                    string.Format(DataCenter.TheCulture, "{0:0.0000}", Default));
                                            }

                                        }
                                        DataCenter.AList_CC_BD_Voltage[ArrayIndex].Add(Cur_BD_Voltage);
                                    }

                                    // The category lists store positions within row 0, not voltage
                                    // IDs. Count - 1 is the entry just added, because this branch
                                    // runs only when the name check above also passed.
                                    if (ArrayIndex == 0)
                                    {
                                        VolName = Enum.GetName(typeof(Voltage_ID), GetID);

                                        if (VolName != null)
                                        {
                                            // Checks run in order: a name containing "DRAM" is
                                            // filed as DRAM even if it also contains "GT", and
                                            // anything matching neither goes to the motherboard
                                            // list.
                                            if (VolName.Contains("DRAM"))
                                            {
                                                DataCenter.List_CC_VolID_DRAM.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                            }
                                            else if (VolName.Contains("GT"))
                                            {
                                                // Only one IGP position is kept. If several names
                                                // contain "GT", the last one wins.
                                                DataCenter.CC_VolID_IGP = DataCenter.AList_CC_BD_Voltage[0].Count - 1;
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
                }
                catch
                { }                
            }
            // Each adapter gets two clock slots: index 0 for the core clock, index 1 for memory.
            // Both are read from the matching Clock_Info element.
            if (DataCenter.SupportVGA)
            {
                for (int i = 0; i < DataCenter.VGA_Engine.AdapterCounts; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        BindingStruct_GPU_Clock bd_GPU_Clock = new BindingStruct_GPU_Clock();
                        bd_GPU_Clock.TargetArrayIndex = i;
                        // Vendors other than nVidia and AMD leave Chipset at the value the new
                        // object starts with.
                        switch (DataCenter.VGA_Engine.VGA_Info[i].Vender)
                        {
                            case VGA_Vender.nVidia:
                                bd_GPU_Clock.Chipset = GPU_Chipset.NVIDIA;
                                break;
                            case VGA_Vender.AMD:
                                bd_GPU_Clock.Chipset = GPU_Chipset.AMD;
                                break;
                            default:
                                break;
                        }
                        if (j == 0)
                        {
                            bd_GPU_Clock.CurClockName = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                        }
                        else
                        {
                            bd_GPU_Clock.CurClockName = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                        }
                        bd_GPU_Clock.Default = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Default;
                        bd_GPU_Clock.Range_Min = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Min;
                        bd_GPU_Clock.Offset = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Offset;
                        // SetValue is the absolute target, default plus stored change. A default
                        // of 1500 with Set 100 gives 1600.
                        bd_GPU_Clock.SetValue = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Default + DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Set;

                        // A fresh object with no text yet shows the default clock as its string
                        // value.
                        if (string.IsNullOrEmpty(bd_GPU_Clock.SetStrValue))
                            bd_GPU_Clock.SetStrValue = bd_GPU_Clock.Default.ToString(DataCenter.TheCulture);
                        // The first index here is the adapter number i, and the second is the
                        // clock slot.
                        DataCenter.DArray_CC_BD_GPU_Clock[i][j] = bd_GPU_Clock;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the command list from scratch. The order of AddBindingData calls decides each
        /// entry's Index and its place in the list. Motherboard entries come first, then per-GPU
        /// entries, then DRAM, IGP and fan entries.
        /// </summary>
        internal void CreateBinding()
        {
            // Clearing restarts Index numbering at 0. Indexes saved below, such as
            // CC_FastBoot_Index and CC_IGP_Ratio_Index, refer to this rebuilt list.
            DataCenter.List_CC_BindingData.Clear();
            // All six fan lists are recreated even when the motherboard block is skipped, so
            // readers always find empty lists rather than stale ones.
            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();
            // Motherboard entries need both support and a ready engine. Without them, only the GPU
            // entries further down are built.
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.MB_Information;
                BindingData.Title = Application.Current.TryFindResource("T_MB_Information") as string;
                // The chip name is decoded from the first NBChipLenth bytes of NBChip, using the
                // system default code page.
                BindingData.CurValue = Encoding.Default.GetString(DataCenter.SM_CC_Engine.NBChip, 0, DataCenter.SM_CC_Engine.NBChipLenth);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Information;
                BindingData.Title = Application.Current.TryFindResource("T_CPU_Information") as string;
                BindingData.CurValue = DataCenter.PlatformInfo.CPUInfo.Processor;
                // The frequency control is created here and published through DataCenter, and the
                // entry that follows points at that same instance.
                DataCenter._CC_CPU_Frequency = new UC_CC_CPU_Frequency();
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetUserControl = DataCenter._CC_CPU_Frequency;
                BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                BindingData.Title = Application.Current.TryFindResource("T_CPU_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                AddBindingData(BindingData);

                // Game Boost appears only when the first Game Boost item reports a Section above
                // zero.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section > 0)
                {
                    DataCenter._GameBoost = new UC_CC_GameBoost();
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetUserControl = DataCenter._GameBoost;
                    BindingData.TargetFeatures = EnumFeatures.Game_Boost;
                    // IDs 1 to 3 select the title resource. Any other ID leaves Title unset.
                    switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                    {
                        case 1:
                            BindingData.Title = Application.Current.TryFindResource("T_US_Game_Boost") as string;
                            break;
                        case 2:
                            BindingData.Title = Application.Current.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string;
                            break;
                        case 3:
                            BindingData.Title = Application.Current.TryFindResource("T_GameBoost_CREATOR_GENIE") as string;
                            break;
                    }
                    BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Game_Boost") as ImageSource;
                    AddBindingData(BindingData);
                }

                // Depends on ParseRegData having set CC_FastBoot_Support and CC_FastBoot_Status
                // before this call.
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
                    // Count - 1 is the position of the fast-boot entry just added, so later code
                    // can find it by index.
                    DataCenter.CC_FastBoot_Index = DataCenter.List_CC_BindingData.Count - 1;
                }

                // More than two motherboard voltages collapse into one grouped entry backed by a
                // UC_CC_Voltage control. Two or fewer each get their own button; three voltages
                // give one group entry, two give two buttons.
                if (DataCenter.List_CC_VolID_MB.Count > 2)
                {                    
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
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_MB.Count; i++)
                    {
                        // The value is a position in voltage row 0 taken from CreateData's list,
                        // and it becomes the entry's TargetArrayIndex.
                        GetArrayIndex = DataCenter.List_CC_VolID_MB[i];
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
            // For each GPU, the information, core clock and memory clock entries are added, each
            // with TargetArrayIndex set to that GPU's number.
            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_Information") as string;
                // Any vendor other than nVidia is shown as AMD.
                BindingData.CurValue = (DataCenter.VGA_Engine.VGA_Info[i].Vender == VGA_Vender.nVidia) ? "NVIDIA" : "AMD";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Clock;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_MemoryClock;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_StringT;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Temperature;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = Application.Current.TryFindResource("T_GPU_Temperature") as string;
                BindingData.CurUnit = " °C";
                BindingData.CurUnit2 = " °F";
            }
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                // DRAM entries depend on a DRAM count stored in the registry, not on the engine
                // snapshot.
                if (C_Registry.GetKeyIntValue("MB", "DRAM_Counts") > 0)
                {
                    DataCenter._CC_DRAM_Info = new UC_CC_DRAM_Info();
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_String;
                    BindingData.TargetUserControl = DataCenter._CC_DRAM_Info;
                    
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Information") as string;
                    // The type byte is formatted as two hex digits and parsed back from base 16,
                    // which gives the same number (18 becomes "12" and then 18). The enum name for
                    // that number is shown, or null if none exists.
                    BindingData.CurValue = Enum.GetName(typeof(DDRTypeID), Convert.ToInt32(DataCenter.SM_CC_Engine.CurMemoryInfo[0].byDDRTypeID.ToString("X2", DataCenter.TheCulture), 16));
                    AddBindingData(BindingData);
                    
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.OnlyString;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                    BindingData.CurUnit = "  MHz";
                    // The timings page is offered only when the engine reports at least one memory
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
                // Uses the same rule as the motherboard voltages: more than two DRAM voltages
                // become one group entry, otherwise each gets a button.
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
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_DRAM.Count; i++)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.DRAM;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.List_CC_VolID_DRAM[i];
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.List_CC_VolID_DRAM[i]].CurVoltageName;
                        AddBindingData(BindingData);
                    }
                }

                // IGP entries need IGPSupport above zero. The IGP voltage button also needs a
                // recorded position above zero in voltage row 0.
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {
                    if (DataCenter.CC_VolID_IGP > 0)
                    {                        
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.IGP;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;                        
                        BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP;
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName;
                        AddBindingData(BindingData);
                    }
                    
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.OnlyString;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Frequency;
                    // The list count before adding equals the Index this entry would receive.
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = Application.Current.TryFindResource("T_IGP_Frequency") as string;
                    BindingData.CurUnit = "  MHz";
                    
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.IDButton;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Ratio;
                    // The count before adding is exactly the Index that AddBindingData assigns
                    // next, so TargetArrayIndex and the saved CC_IGP_Ratio_Index both point at
                    // this entry itself.
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = Application.Current.TryFindResource("T_IGP_Ratio") as string;
                    BindingData.CurUnit = "";
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                    AddBindingData(BindingData);
                }

                // One fan control instance is shared by every fan entry. Entries tell fans apart
                // only by TargetArrayIndex, the fan slot number.
                DataCenter._CC_FanControl = new UC_CC_FanControl();
                // A slot is listed only when its FanControl value is 0 and its ID is between 1 and
                // 99 and has a Fan_ID name.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.FanControl[i] == 0)
                    {
                        GetID = DataCenter.SM_CC_Engine.CurFanID[i];
                        if (GetID > 0 && GetID < 100)
                        {
                            GetIDName = Enum.GetName(typeof(Fan_ID), GetID);
                            if (GetIDName != null)
                            {
                                BindingData = new BindingStruct_Commands();
                                BindingData.CType = EnumCType.Fan;
                                BindingData.UIType = EnumUIType.Setting_String;
                                BindingData.TargetUserControl = DataCenter._CC_FanControl;
                                // TargetArrayIndex and the Index stored in each Fan_IDIndex are
                                // the engine's fan slot i, not the entry's position in the command
                                // list.
                                BindingData.TargetArrayIndex = i;
                                BindingData.CurUnit = "  RPM";
                                // Name checks run in order CPU, PUMP, SYS or EXT, Chipset, MOS,
                                // and the first match wins. Names matching none of these get no
                                // entry.
                                if (GetIDName.Contains("CPU"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                    BindingData.Title = Application.Current.TryFindResource("T_CPU_Fan") as string;
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("PUMP"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                    // The label shown comes from the device's own fan name bytes,
                                    // decoded with the system default code page, with the English
                                    // label part swapped for the localized text.
                                    string FanName = Encoding.Default.GetString(DataCenter.SM_CC_Engine_Set.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine_Set.FanName[i].FanNameLenth);
                                    BindingData.Title = FanName.Replace("PUMP Fan", Application.Current.TryFindResource("T_PUMP_Fan") as string);
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("SYS") || GetIDName.Contains("EXT"))
                                {
                                    string FanName = Encoding.Default.GetString(DataCenter.SM_CC_Engine_Set.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine_Set.FanName[i].FanNameLenth);
                                    if (FanName.Contains("SYS"))
                                    {
                                        BindingData.Title = FanName.Replace("SYS Fan", Application.Current.TryFindResource("T_SYS_Fan") as string);
                                        // The slot is recorded as SYS fan 1 when the localized
                                        // title contains the character "1" anywhere.
                                        if (BindingData.Title.Contains("1"))
                                        {
                                            DataCenter._CC_FanControl.SYSFan1Index = BindingData.TargetArrayIndex;
                                        }
                                    }
                                    else
                                    {
                                        BindingData.Title = FanName.Replace("EXT Fan", Application.Current.TryFindResource("T_EXT_Fan") as string);
                                    }
                                    BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                    BindingData.UIType = EnumUIType.Setting_Icon;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (GetIDName.Contains("Chipset"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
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
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the fast-boot settings that CreateBinding uses later, so it needs to run before
        /// that method.
        /// </summary>
        internal void ParseRegData()
        {
            Dictionary_Ratio.Clear();

            // Only Intel motherboards are read. On other platforms CC_FastBoot_Support and
            // CC_FastBoot_Status keep whatever values they already had.
            if (DataCenter.SupportMB && DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                DataCenter.CC_FastBoot_Support = C_Registry.GetKeyIntValue("Setting\\FastBoot", "FastBoot_Support") == 1;
                if (DataCenter.CC_FastBoot_Support)
                {
                    GetIntValue = C_Registry.GetKeyIntValue("Setting\\FastBoot", "FastBoot_Reboot");
                    // Any reboot value of 0 or higher marks fast boot as needing a reboot. It is
                    // appended to the shared list without a duplicate check.
                    if (GetIntValue > -1)
                    {
                        DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.PELRAVEL_Fast_Boot);
                    }

                    GetIntValue = C_Registry.GetKeyIntValue("Setting\\FastBoot", "FastBoot");
                    // Only a stored value of exactly 1 counts as enabled.
                    DataCenter.CC_FastBoot_Status = GetIntValue == 1;
                }
            }
        }

        /// <summary>
        /// Sends the active profile's settings one command at a time in a fixed order: base clock,
        /// a 200 ms pause, CPU ratio, voltages, then fans. Every command uses the same buffer,
        /// whose first 8 bytes are kept and whose payload is rewritten for each send.
        /// </summary>
        internal void SyncProfileData()
        {
            // Profile 0 is never sent; only profiles numbered 1 and above are synced.
            if (DataCenter.ProfileIndex > 0)
            {
                if (DataCenter.SupportVGA)
                {
                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                    {
                        GetArrayIndex = i * 2;
                        GetIntValue = DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].Default;
                        GetArrayIndex = i * 2 + 1;
                        GetIntValue = DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[DataCenter.ProfileIndex][GetArrayIndex].Default;

                    }
                }
                if (DataCenter.SupportMB)
                {
                    if (DataCenter.CC_HasBaseClock)
                    {
                        // The text uses the culture's decimal separator. For example, a base clock
                        // of 100 gives "SetClock;100.0", 14 bytes.
                        byte[] Data_Bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetClock;{0:0.0}", DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)Frequency_ID.CPU_BaseClock].CurValue));
                        // Array.Resize keeps the existing first 8 bytes and sizes the buffer to
                        // header plus payload, 22 bytes for the example above. The payload is then
                        // copied in from offset 8.
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes.Length);
                        Array.Copy(Data_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    if (DataCenter.CC_HasRatio)
                    {
                        // Joining the current thread with a timeout blocks it for 200 ms before
                        // any ratio command is sent.
                        System.Threading.Thread.CurrentThread.Join(200);
                        // While Game Boost is set, no ratio commands are sent.
                        if (!DataCenter.SetGameBoost)
                        {
                            // A selected core of 99 sends one ratio command with core key 99 and
                            // the profile's CPU ratio value. Any other selection sends one command
                            // per core.
                            if (DataCenter.CC_SelectCore[DataCenter.ProfileIndex] == 99)
                            {
                                byte[] Data_Bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.0}", 99, DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)Frequency_ID.CPU_Ratio].CurValue));
                                Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes.Length);
                                Array.Copy(Data_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes.Length);
                                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            }
                            else
                            {
                                Dictionary_Ratio.Clear();

                                // Cores 0 to CoreNo - 1 each send their own limit from
                                // CurCPURatioLimit, for example "SetRatio;0;45.0", then
                                // "SetRatio;1;45.0".
                                for (int i = 0; i < DataCenter.SM_CC_Engine.CoreNo; i++)
                                {
                                    Dictionary_Ratio.Add(i, DataCenter.SM_CC_Engine_Set.CurCPURatioLimit[i]);
                                }

                                foreach (KeyValuePair<int, float> pair in Dictionary_Ratio)
                                {
                                    byte[] Data_Bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.0}", pair.Key, pair.Value));
                                    Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes.Length);
                                    Array.Copy(Data_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                                }
                            }
                        }
                    }
                    // One SetVoltage command is sent for each entry in the profile's voltage row,
                    // using the voltage ID and its current index from the settings snapshot.
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex].Count; i++)
                    {
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex][i].TargetArrayIndex;

                        // While Game Boost is set, the DRAM voltage is left out; every other
                        // voltage is still sent.
                        if (!DataCenter.SetGameBoost || GetArrayIndex != (int)Voltage_ID.DRAM)
                        {
                            byte[] Data_Bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex));
                            Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes.Length);
                            Array.Copy(Data_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        }
                    }
                    for (int i = 0; i < DataCenter.SM_CC_Engine_Set.FanCounts; i++)
                    {
                        GetIntValue = DataCenter.SM_CC_Engine.CurFanID[i];
                        // IDs of 0 or below, and IDs 13 and 14, send nothing. Mode 1 sends the fan
                        // curve, mode 2 sends a fixed duty, and any other mode sends nothing.
                        if (GetIntValue > 0 && GetIntValue != 13 && GetIntValue != 14)
                        {
                            int GetMode = DataCenter.SM_CC_Engine_Set.CurMode[i];
                            switch (GetMode)
                            {
                                case 1:
                                    StrBuffer = "";
                                    // Each curve level adds a temperature;duty pair. Levels 40/30
                                    // and 60/50 for fan ID 3 give "SetSmartFAN;3;40;30;60;50;".
                                    for (int j = 0; j < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; j++)
                                    {
                                        StrBuffer += string.Format(DataCenter.TheCulture, "{0};{1};", DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T[j], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D[j]);
                                    }

                                    byte[] Data_Bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", GetIntValue, StrBuffer));
                                    Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes.Length);
                                    Array.Copy(Data_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                                    break;
                                case 2:
                                    // For example, fan ID 3 at a duty of 70 gives
                                    // "SetManualFAN;3;70;".
                                    byte[] Data_Bytes_1 = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", GetIntValue, DataCenter.SM_CC_Engine_Set.CurManualDuty[i]));
                                    Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Data_Bytes_1.Length);
                                    Array.Copy(Data_Bytes_1, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Data_Bytes_1.Length);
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

        /// <summary>
        /// Null or empty text writes nothing. Any file error is swallowed, so logging never throws
        /// to the caller.
        /// </summary>
        public void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // Creates the log folder when it is missing, so the first write on a new
                    // machine does not fail.
                    if (!Directory.Exists(string.Format(DataCenter.TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\User Scenario")))
                    {
                        Directory.CreateDirectory(string.Format(DataCenter.TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\User Scenario"));
                    }

                    FileInfo fi1 = new FileInfo(Log_FilePath);
                    if (fi1.Exists)
                    {
                        // A log larger than 5 MiB (5,242,880 bytes) is deleted before writing, so
                        // the file starts again with this line.
                        if (fi1.Length > 5242880L)
                        {
                            fi1.Delete();
                        }
                    }

                    // Opens the file in append mode with UTF-8, creating it if needed. Each line
                    // is the time to the millisecond, six spaces, then the text.
                    using (StreamWriter LogFile = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        LogFile.WriteLine(string.Format(DataCenter.TheCulture, "{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", DataCenter.TheCulture), In_LogContent));
                        LogFile.Flush();
                    }
                }
                catch
                {
                }
            }
        }
    }
}
