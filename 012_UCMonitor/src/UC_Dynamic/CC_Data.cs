/*
 * Builds the data that the dynamic monitor views bind to, from state in DataCenter and the
 * motherboard and graphics engines it exposes. The constructor allocates placeholder GPU clock
 * slots. CreateData then copies frequency limits, voltage items and per-adapter clock settings
 * into DataCenter; it must run before the two binding builders, which read the voltage lists and
 * the integrated-graphics voltage position it records. CreateBinding fills
 * DataCenter.List_CC_BindingData with setting entries and groups fan slots by kind, while
 * CreateMonitorBinding fills DataCenter.List_Monitor_BindingData with read-only monitor rows. Both
 * builders share the BindingData and GetID fields as working state, and Print appends timestamped
 * lines to a daily log file under a shared lock.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    internal class CC_Data
    {
        /// <summary>
        /// Working entry for CreateBinding and CreateMonitorBinding. Each section assigns a fresh
        /// instance before filling it, so an entry already added to a list is never changed through
        /// this field afterwards.
        /// </summary>
        private BindingStruct_Commands BindingData;

        private Dictionary<int, float> Dictionary_Ratio = new Dictionary<int, float>();

        /// <summary>
        /// Holds the engine ID being examined in the current loop (a voltage, fan or temperature
        /// ID). Because it is instance state, the last ID examined stays here after each method
        /// returns.
        /// </summary>
        private int GetID;

        /// <summary>
        /// Computed once, when the object is created: the common application data folder, a fixed
        /// subfolder, then "Monitor_" plus the creation date as yyyy_MM_dd and ".txt". A run that
        /// passes midnight keeps writing to the start day's file. Print deletes and restarts this
        /// same file when it grows too large.
        /// </summary>
        private string Log_FilePath = string.Format(DataCenter.TheCulture, @"{0}{1}\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Monitor", "Monitor", DateTime.Now.ToString("yyyy_MM_dd", DataCenter.TheCulture));

        /// <summary>
        /// True from construction until CreateMonitorBinding starts. It is cleared at the start of
        /// that build, so it reads false even if the first build then failed.
        /// </summary>
        public bool bfirst;

        /// <summary>
        /// Prepares CC_ArrayCounts rows of four default clock entries, so code can index
        /// DArray_CC_BD_GPU_Clock[i][j] before CreateData has run. CreateData later replaces slots
        /// 0 and 1 of each adapter's row with real values.
        /// </summary>
        internal CC_Data()
        {
            DataCenter.DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];

            for (int i = 0; i < DataCenter.CC_ArrayCounts; i++)
            {
                // Each row holds four entries, but CreateData only writes j = 0 and j = 1, so
                // entries 2 and 3 keep these empty defaults.
                DataCenter.DArray_CC_BD_GPU_Clock[i] = new BindingStruct_GPU_Clock[4];
                for (int j = 0; j < 4; j++)
                {
                    DataCenter.DArray_CC_BD_GPU_Clock[i][j] = new BindingStruct_GPU_Clock();
                }
            }

            bfirst = true;
        }

        /// <summary>
        /// Index is set to the list count before the add, so each entry's Index equals its position
        /// in List_CC_BindingData. For example, the fourth entry added after a Clear gets Index 3.
        /// This stays true only as long as entries are only appended.
        /// </summary>
        private void AddBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_CC_BindingData.Count;
            DataCenter.List_CC_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Same numbering rule as AddBindingData, but for List_Monitor_BindingData. Index values
        /// restart at zero after CreateMonitorBinding clears that list.
        /// </summary>
        private void AddMonitorBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_Monitor_BindingData.Count;
            DataCenter.List_Monitor_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Reads motherboard limits and voltages when SupportMB is set, and graphics clocks when
        /// SupportVGA is set. The voltage array and the two position lists are recreated on every
        /// call, before either check, so nothing from an earlier call survives. Without SupportMB,
        /// all three voltage slots stay null and the position lists stay empty.
        /// </summary>
        internal void CreateData()
        {
            DataCenter.AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];

            DataCenter.List_CC_VolID_MB = new List<int>();
            DataCenter.List_CC_VolID_DRAM = new List<int>();

            // The whole motherboard section sits in one try block. An exception is logged through
            // Print and skips the rest of this section, so voltage lists not yet reached remain
            // null slots in AList_CC_BD_Voltage.
            if (DataCenter.SupportMB)
            {
                try
                {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        // Each FrequencyID entry says which frequency item exists. A value of 1
                        // fills the CC_Ratio fields, 2 fills the CC_BaseClock fields and 3 fills
                        // the CC_IGP_Ratio fields, each read from FrequencyItem at that same
                        // index. A value of 0, or any other value, changes nothing.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.FrequencyID.Length; i++)
                        {
                            switch (DataCenter.SM_CC_Engine.FrequencyID[i])
                            {
                                case 0:
                                    break;

                                case 1:
                                    // Sets the Has flag, then copies min, max and the step offset
                                    // of the first option. The source is FrequencyItem[1] wherever
                                    // 1 appears in FrequencyID, so a repeated ID just writes the
                                    // same values again.
                                    DataCenter.CC_HasRatio = true;
                                    DataCenter.CC_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[1].MinFreqValue;
                                    DataCenter.CC_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[1].MaxFreqValue;
                                    DataCenter.CC_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[0].ValueOffset;
                                    break;

                                case 2:
                                    DataCenter.CC_HasBaseClock = true;
                                    DataCenter.CC_BaseClock_Min = DataCenter.SM_CC_Engine.FrequencyItem[2].MinFreqValue;
                                    DataCenter.CC_BaseClock_Max = DataCenter.SM_CC_Engine.FrequencyItem[2].MaxFreqValue;
                                    DataCenter.CC_BaseClock_Offset = DataCenter.SM_CC_Engine.FrequencyItem[2].FrequencyOption[0].ValueOffset;
                                    break;

                                case 3:
                                    DataCenter.CC_HasIGPClock = true;
                                    DataCenter.CC_IGP_Ratio_Min = DataCenter.SM_CC_Engine.FrequencyItem[3].MinFreqValue;
                                    DataCenter.CC_IGP_Ratio_Max = DataCenter.SM_CC_Engine.FrequencyItem[3].MaxFreqValue;
                                    DataCenter.CC_IGP_Ratio_Offset = DataCenter.SM_CC_Engine.FrequencyItem[3].FrequencyOption[0].ValueOffset;
                                    break;
                            }
                        }
                        DataCenter.CC_MaxTruboRatio = DataCenter.SM_CC_Engine.MaxTruboRatio;

                        // Holds the voltage entry being built. It is only added to a list when the
                        // ID has a Voltage_ID name.
                        BindingStruct_Voltage a = null;
                        // Builds CC_ArrayCounts separate lists from the same engine data, one per
                        // set. The entries in different sets are distinct objects with identical
                        // starting content and identical order.
                        for (int i = 0; i < DataCenter.CC_ArrayCounts; i++)
                        {
                            DataCenter.AList_CC_BD_Voltage[i] = new List<BindingStruct_Voltage>();
                            // VoltageItemCounts bounds this loop, but VoltageID may be shorter.
                            // The check below skips positions past the end of VoltageID instead of
                            // reading out of range.
                            for (int j = 0; j < DataCenter.SM_CC_Engine.VoltageItemCounts; j++)
                            {
                                if (j < DataCenter.SM_CC_Engine.VoltageID.Count())
                                {
                                    GetID = DataCenter.SM_CC_Engine.VoltageID[j];
                                    // An ID of zero is skipped as an empty slot. For an ID with no
                                    // Voltage_ID member, Enum.GetName returns null and the pattern
                                    // match fails, so unknown IDs get neither an entry nor a
                                    // position record.
                                    if (GetID > 0)
                                    {
                                        if (Enum.GetName(typeof(Voltage_ID), GetID) is string _VN)
                                        {
                                            // The display name is the application resource keyed
                                            // by the enum member name. When no such resource
                                            // exists, TryFindResource returns null and
                                            // Convert.ToString turns that into an empty string.
                                            // TargetArrayIndex stores the engine ID, not the list
                                            // position; the halving step below matches entries by
                                            // this ID.
                                            a = new BindingStruct_Voltage
                                            {
                                                CurVoltageName = System.Convert.ToString(Application.Current.TryFindResource(_VN)),
                                                TargetArrayIndex = GetID
                                            };

                                            // Only controllable items (Control > 0) receive
                                            // warning, range and step data. For other items these
                                            // fields keep their defaults, and only the current
                                            // reading and the default index are filled.
                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                                            {
                                                a.WarningMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMaxIndex;
                                                a.WarningMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].WarningMinIndex;
                                                a.RangeMaxIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMaxIndex;
                                                a.RangeMinIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].RangeMinIndex;
                                                a.StartVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].StartVol;
                                                a.EndVol = DataCenter.SM_CC_Engine.VoltageItem[GetID].EndVol;
                                                a.VolOffset = DataCenter.SM_CC_Engine.VoltageItem[GetID].VolOffset;
                                                // A voltage is StartVol + index × VolOffset. For
                                                // example, StartVol 0.5, VolOffset 0.005,
                                                // RangeMinIndex 10 and RangeMaxIndex 200 give
                                                // "0.5500 - 1.5000 V". This text is replaced further
                                                // down by the auto or manual range format, which
                                                // uses the same rule.
                                                a.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", a.StartVol + a.RangeMinIndex * a.VolOffset, a.StartVol + a.RangeMaxIndex * a.VolOffset);
                                            }

                                            // A reading of zero or less leaves CurVoltage and
                                            // MonitorUint unset, so the entry gets no live value
                                            // text.
                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol > 0)
                                            {
                                                a.CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[GetID].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                                a.MonitorUint = "  V";
                                            }

                                            // DefIndex is copied for every item, controllable or
                                            // not. It is an index on the same StartVol + index ×
                                            // VolOffset scale, not a voltage.
                                            a.DefIndex = DataCenter.SM_CC_Engine.VoltageItem[GetID].DefIndex;
                                            if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Control > 0)
                                            {
                                                // Items with an automatic mode (Auto > 0) show the
                                                // auto text as the lower end of the range. Their
                                                // tooltip shows a DefIndex of 0 as auto rather than
                                                // as StartVol.
                                                if (DataCenter.SM_CC_Engine.VoltageItem[GetID].Auto > 0)
                                                {
                                                    a.VoltageRange = string.Format(DataCenter.TheCulture, "{0} - {1:0.0000} V", Application.Current.TryFindResource("T_Auto") as string, a.StartVol + a.RangeMaxIndex * a.VolOffset);
                                                    // When WarningMaxIndex equals 999999, the tooltip
                                                    // prints N/A instead of a warning span. Otherwise
                                                    // the span runs from StartVol + WarningMaxIndex ×
                                                    // VolOffset up to EndVol; for example, StartVol 0.5,
                                                    // WarningMaxIndex 140 and VolOffset 0.005 start it
                                                    // at 1.2000.
                                                    if (a.WarningMaxIndex == 999999)
                                                    {
                                                        a.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}", Application.Current.TryFindResource("T_Range") as string, Application.Current.TryFindResource("T_Auto") as string, a.EndVol, Application.Current.TryFindResource("T_Warning_Level") as string, Application.Current.TryFindResource("T_Default") as string, a.DefIndex == 0 ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", a.StartVol + a.DefIndex * a.VolOffset));
                                                    }
                                                    else
                                                    {
                                                        a.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}", Application.Current.TryFindResource("T_Range") as string, Application.Current.TryFindResource("T_Auto") as string, a.EndVol, Application.Current.TryFindResource("T_Warning_Level") as string, (a.StartVol + a.WarningMaxIndex * a.VolOffset), a.EndVol, Application.Current.TryFindResource("T_BM_Default") as string, a.DefIndex == 0 ? Application.Current.TryFindResource("T_Auto") as string : string.Format(DataCenter.TheCulture, "{0:0.0000}", a.StartVol + a.DefIndex * a.VolOffset));
                                                    }
                                                }
                                                else
                                                {
                                                    // Manual-only items show both numeric ends of the
                                                    // range, computed with the same rule as the example
                                                    // above.
                                                    a.VoltageRange = string.Format(DataCenter.TheCulture, "{0:0.0000} - {1:0.0000} V", a.StartVol + a.RangeMinIndex * a.VolOffset, a.StartVol + a.RangeMaxIndex * a.VolOffset);
                                                    if (a.WarningMaxIndex == 999999)
                                                    {
                                                        // The range line here uses StartVol and EndVol
                                                        // directly rather than the range indices. The
                                                        // default is always shown as a number, because these
                                                        // items have no auto mode.
                                                        a.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : N/A\r\n{4} : {5}", Application.Current.TryFindResource("T_Range") as string, a.StartVol, a.EndVol, Application.Current.TryFindResource("T_Warning_Level") as string, Application.Current.TryFindResource("T_Default") as string, string.Format(DataCenter.TheCulture, "{0:0.0000}", a.StartVol + a.DefIndex * a.VolOffset));
                                                    }
                                                    else
                                                    {
                                                        // The default shown in the tooltip, normally this
                                                        // item's own StartVol + DefIndex × VolOffset.
                                                        double DefV = a.StartVol + a.DefIndex * a.VolOffset;
                                                        // For the listed IDs, the default is taken instead
                                                        // from the first entry already in this set's list
                                                        // whose engine ID is 8, 29 or 30, and then halved.
                                                        // For example, StartVol 0.8, DefIndex 40 and
                                                        // VolOffset 0.01 on that entry give (0.8 + 0.4) / 2
                                                        // = 0.6000. Only entries added earlier in this loop
                                                        // are searched, so if none precedes this item, its
                                                        // own default is kept.
                                                        if (GetID == 37 || GetID == 38 || GetID == 33 || GetID == 34 || GetID == 35 || GetID == 36 || GetID == 51 || GetID == 52 || GetID == 53 || GetID == 54 || GetID == 58)
                                                        {
                                                            foreach (var item in DataCenter.AList_CC_BD_Voltage[i])
                                                            {
                                                                if (item.TargetArrayIndex == 8 || item.TargetArrayIndex == 29 || item.TargetArrayIndex == 30)
                                                                {
                                                                    DefV = (item.StartVol + item.DefIndex * item.VolOffset) / 2;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        a.ToolTip = string.Format(DataCenter.TheCulture, "{0} : {1:0.0000} ~ {2:0.0000}\r\n{3} : {4:0.0000} ~ {5:0.0000}\r\n{6} : {7}", Application.Current.TryFindResource("T_Range") as string, a.StartVol, a.EndVol, Application.Current.TryFindResource("T_Warning_Level") as string, (a.StartVol + a.WarningMaxIndex * a.VolOffset), a.EndVol, Application.Current.TryFindResource("T_BM_Default") as string, string.Format(DataCenter.TheCulture, "{0:0.0000}", DefV));
                                                    }
                                                }
                                            }
                                            // Every named ID is added, controllable or not. List
                                            // positions therefore follow the order of VoltageID,
                                            // minus the skipped IDs.
                                            DataCenter.AList_CC_BD_Voltage[i].Add(a);
                                        }

                                        // Positions are recorded only while building set 0 and
                                        // refer to AList_CC_BD_Voltage[0]. They match positions in
                                        // the other sets because every set is built from the same
                                        // IDs in the same order.
                                        if (i == 0)
                                        {
                                            if (Enum.GetName(typeof(Voltage_ID), GetID) is string _IDName)
                                            {
                                                // Checked in this order: a name containing DRAM goes
                                                // to the DRAM list even if it also contains GT; a GT
                                                // name sets the single integrated-graphics position,
                                                // and a later GT name overwrites an earlier one;
                                                // every other name goes to the motherboard list.
                                                // Count - 1 is the entry just added above, since the
                                                // same name lookup succeeded there.
                                                if (_IDName.Contains("DRAM"))
                                                {
                                                    DataCenter.List_CC_VolID_DRAM.Add(DataCenter.AList_CC_BD_Voltage[0].Count - 1);
                                                }
                                                else if (_IDName.Contains("GT"))
                                                {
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
                }
                catch (Exception ex)
                {
                    Print(ex.Message);
                }
            }

            // For each adapter, two clock entries are built: j = 0 is the core clock and j = 1 the
            // memory clock, read from Clock_Info[0] and Clock_Info[1]. Each replaces the
            // placeholder at DArray_CC_BD_GPU_Clock[i][j].
            if (DataCenter.SupportVGA)
            {
                for (int i = 0; i < DataCenter.VGA_Engine.AdapterCounts; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        BindingStruct_GPU_Clock a = new BindingStruct_GPU_Clock();

                        a.TargetArrayIndex = i;
                        // Only the two listed vendor values set Chipset. Any other vendor leaves
                        // the value a new entry starts with.
                        switch (DataCenter.VGA_Engine.VGA_Info[i].Vender)
                        {
                            case VGA_Vender.Nvidia:
                                a.Chipset = GPU_Chipset.NVIDIA;
                                break;

                            case VGA_Vender.AMD:
                                a.Chipset = GPU_Chipset.AMD;
                                break;
                        }

                        if (j == 0)
                        {
                            a.CurClockName = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                        }
                        else
                        {
                            a.CurClockName = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                        }

                        a.Default = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Default;
                        a.Range_Min = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Min;
                        a.Offset = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Offset;
                        // Set is added to Default, so SetValue holds the absolute clock rather
                        // than the offset. For example, a Default of 1500 with Set 100 gives 1600.
                        a.SetValue = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Default + DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Set;

                        // If nothing has filled the text yet, it shows the default clock,
                        // formatted with DataCenter.TheCulture.
                        if (string.IsNullOrEmpty(a.SetStrValue))
                        {
                            a.SetStrValue = a.Default.ToString(DataCenter.TheCulture);
                        }

                        DataCenter.DArray_CC_BD_GPU_Clock[i][j] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the settings list from scratch. The list is cleared and the six fan groups get
        /// new empty lists before anything is added, so repeated calls do not duplicate entries.
        /// The motherboard, DRAM, integrated-graphics and fan sections need both SupportMB and
        /// SM_CC_Engine_Ready, while the graphics section depends only on GPU_TotalCounts.
        /// </summary>
        internal void CreateBinding()
        {
            DataCenter.List_CC_BindingData.Clear();

            // The fan group lists hold the engine slot and fan ID for each fan. They are replaced,
            // not cleared, so a caller still holding an old list keeps the previous contents.
            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

            // This block needs the engine to be marked ready, in addition to motherboard support.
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

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                BindingData.Title = Application.Current.TryFindResource("T_CPU_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = Application.Current.TryFindResource("T_Voltage") as string;
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.MB_Warring;
                BindingData.Title = Application.Current.TryFindResource("T_Warning") as string;
                BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Warning") as ImageSource;
            }

            // GPU_TotalCounts can exceed VGA_Info.Length. The bounds check keeps the vendor lookup
            // in range; an adapter past the end of VGA_Info is labelled with the second vendor
            // string, as is any adapter whose vendor is not the first one.
            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = Application.Current.TryFindResource("T_VGA_Information") as string;
                BindingData.CurValue = i < DataCenter.VGA_Engine.VGA_Info.Length && DataCenter.VGA_Engine.VGA_Info[i].Vender == VGA_Vender.Nvidia ? "NVIDIA" : "AMD";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                // The core and memory clock entries both carry adapter number i. This is the same
                // index CreateData used for row i of DArray_CC_BD_GPU_Clock.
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
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                BindingData.Title = Application.Current.TryFindResource("T_DRAM_Information") as string;
                BindingData.CurValue = "DDR4";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.OnlyString;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                BindingData.Title = Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                BindingData.CurUnit = "  MHz";

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = Application.Current.TryFindResource("T_Voltage") as string;
                BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Voltage") as ImageSource;
                AddBindingData(BindingData);

                // Integrated-graphics entries are built only when the engine reports IGPSupport.
                // The voltage entry also needs CC_VolID_IGP above zero.
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {
                    if (DataCenter.CC_VolID_IGP > 0)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.IGP;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP;
                        // CC_VolID_IGP is a position in AList_CC_BD_Voltage[0] and is only set by
                        // CreateData, so CreateData must run first. The title is that voltage's
                        // display name in set 0.
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName;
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
                    // TargetArrayIndex comes from the list count just before the add. That equals
                    // the Index AddBindingData gives this entry, so CC_IGP_Ratio_Index holds the
                    // ratio entry's position in List_CC_BindingData.
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = Application.Current.TryFindResource("T_IGP_Ratio") as string;
                    BindingData.CurUnit = "";
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                    AddBindingData(BindingData);
                }

                // MaxIndex holds the list position of the most recently created SYS or EXT entry.
                // The grouping code below uses it to reach that entry again when more fans of the
                // same kind appear.
                int MaxIndex = -1; //EXT 和 SYS 必須同一個按鈕顯示，所以變成指定
                // Only slots with FanControl equal to zero produce entries here. Fan IDs outside 1
                // to 99, and IDs without a Fan_ID name, are skipped. Each entry's TargetArrayIndex
                // is the engine slot i, not the list position.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.FanControl[i] == 0)
                    {
                        GetID = (int)DataCenter.SM_CC_Engine.CurFanID[i];
                        if (GetID > 0 && GetID < 100)
                        {
                            if (Enum.GetName(typeof(Fan_ID), GetID) is string _IDwithName)
                            {
                                BindingData = new BindingStruct_Commands();
                                BindingData.CType = EnumCType.Fan;
                                BindingData.UIType = EnumUIType.Setting_String;
                                BindingData.TargetArrayIndex = i;
                                BindingData.CurUnit = "  RPM";
                                // Groups are chosen by substring of the enum name in this order:
                                // CPU, PUMP, SYS, EXT, Chipset, MOS. A name matching none of them
                                // creates no entry, and a name matching several goes to the first.
                                // CPU, PUMP, Chipset and MOS fans each get their own entry plus a
                                // record of ID and slot.
                                if (_IDwithName.Contains("CPU"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                    BindingData.Title = Application.Current.TryFindResource("T_CPU_Fan") as string;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                }
                                else if (_IDwithName.Contains("PUMP"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                    BindingData.Title = Application.Current.TryFindResource("T_PUMP_Fan") as string;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                }
                                else if (_IDwithName.Contains("SYS"))
                                {
                                    // Only the first SYS fan gets a list entry. Every SYS fan,
                                    // including later ones, is recorded in List_CC_FanIDIndex_SYS
                                    // with its ID and engine slot, so one entry stands for the
                                    // whole group.
                                    if (DataCenter.List_CC_FanIDIndex_SYS.Count == 0)
                                    {
                                        // Read before AddBindingData runs, so it equals the
                                        // position the new entry is about to take.
                                        MaxIndex = DataCenter.List_CC_BindingData.Count;
                                        BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                        BindingData.Title = Application.Current.TryFindResource("T_SYS_Fan") as string;
                                        AddBindingData(BindingData);

                                    }
                                    DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                    // When a second SYS fan appears, the shared entry is switched
                                    // to an icon button with the fan icon; the type check avoids
                                    // reassigning it for later fans. Example: SYS fans in slots 3
                                    // and 5 produce one entry at list position 7 and two records
                                    // with Index 3 and 5, and entry 7 becomes an icon button.
                                    if (DataCenter.List_CC_FanIDIndex_SYS.Count > 1)
                                    {
                                        if (DataCenter.List_CC_BindingData[MaxIndex].UIType != EnumUIType.Setting_Icon)
                                        {
                                            DataCenter.List_CC_BindingData[MaxIndex].UIType = EnumUIType.Setting_Icon;
                                            DataCenter.List_CC_BindingData[MaxIndex].TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                        }
                                    }
                                }
                                else if (_IDwithName.Contains("EXT"))
                                {
                                    // EXT fans follow the same pattern as SYS: one entry for the
                                    // first fan, a record for every fan, and a switch to an icon
                                    // button once a second one is found.
                                    if (DataCenter.List_CC_FanIDIndex_EXT.Count == 0)
                                    {
                                        MaxIndex = DataCenter.List_CC_BindingData.Count;
                                        BindingData.TargetFeatures = EnumFeatures.FAN_EXT;
                                        BindingData.Title = Application.Current.TryFindResource("T_EXT_Fan") as string;
                                        AddBindingData(BindingData);

                                    }
                                    DataCenter.List_CC_FanIDIndex_EXT.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                    if (DataCenter.List_CC_FanIDIndex_EXT.Count > 1)
                                    {
                                        if (DataCenter.List_CC_BindingData[MaxIndex].UIType != EnumUIType.Setting_Icon)
                                        {
                                            DataCenter.List_CC_BindingData[MaxIndex].UIType = EnumUIType.Setting_Icon;
                                            DataCenter.List_CC_BindingData[MaxIndex].TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                        }
                                    }
                                }
                                else if (_IDwithName.Contains("Chipset"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                    BindingData.Title = Application.Current.TryFindResource("T_Chipset_Fan") as string;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_Chipset.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                }
                                else if (_IDwithName.Contains("MOS"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                    BindingData.Title = Application.Current.TryFindResource("T_MOS_Fan") as string;
                                    AddBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_MOS.Add(new Fan_IDIndex
                                    {
                                        ID = GetID,
                                        Index = BindingData.TargetArrayIndex
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the read-only monitor list. It clears List_Monitor_BindingData, adds fan,
        /// graphics, temperature, motherboard, DRAM and integrated-graphics rows when SupportMB and
        /// SM_CC_Engine_Ready are both set, and finally adds the resizable BAR row. A progress
        /// marker is logged after each section, so the log shows how far a failed build got.
        /// </summary>
        internal void CreateMonitorBinding()
        {
            try
            {
                // Cleared before the build starts, so it becomes false even when the build then
                // throws.
                bfirst = false;
                Print("CC_Data CreateMonitorBinding >> 1");
                DataCenter.List_Monitor_BindingData.Clear();
                if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
                {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        // Unlike CreateBinding, every fan slot is considered regardless of
                        // FanControl, and each fan gets its own row, but only fans reading a speed
                        // above zero are listed. TargetData holds the fan name decoded from the
                        // first FanNameLenth bytes of byFan_Name with Encoding.Default.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                        {
                            GetID = (int)DataCenter.SM_CC_Engine.CurFanID[i];
                            if (GetID > 0 && GetID < 100)
                            {
                                if (Enum.GetName(typeof(Fan_ID), GetID) is string _IDwithName)
                                {
                                    BindingData = new BindingStruct_Commands();
                                    BindingData.CType = EnumCType.Fan;
                                    BindingData.UIType = EnumUIType.OnlyString;
                                    BindingData.TargetArrayIndex = i;
                                    BindingData.TargetData = Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    BindingData.CurUnit = "  RPM";
                                    // Names are checked in this order: CPU, PUMP, SYS or EXT,
                                    // Chipset, MOS, W_FLOW. The first match decides the row, and a
                                    // name matching none creates no row.
                                    if (_IDwithName.Contains("CPU"))
                                    {
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                            BindingData.Title = Application.Current.TryFindResource("T_CPU_Fan") as string;
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                    else if (_IDwithName.Contains("PUMP"))
                                    {
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            // Pump rows keep the engine's own name with its "PUMP
                                            // Fan" part replaced by the localized text, so a name
                                            // such as "PUMP Fan 2" keeps its number.
                                            string s1 = Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                            BindingData.Title = s1.Replace("PUMP Fan", Application.Current.TryFindResource("T_PUMP_Fan") as string);
                                            BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                    else if (_IDwithName.Contains("SYS") || _IDwithName.Contains("EXT"))
                                    {
                                        // SYS and EXT fans share the FAN_SYS feature here. The
                                        // title replacement is chosen by the decoded fan name
                                        // rather than the enum name: a name containing "SYS" has
                                        // "SYS Fan" replaced, and any other name has "EXT Fan"
                                        // replaced.
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            string s2 = Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                            if (s2.Contains("SYS"))
                                            {
                                                BindingData.Title = s2.Replace("SYS Fan", Application.Current.TryFindResource("T_SYS_Fan") as string);
                                            }
                                            else
                                            {
                                                BindingData.Title = s2.Replace("EXT Fan", Application.Current.TryFindResource("T_EXT_Fan") as string);
                                            }
                                            BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                    else if (_IDwithName.Contains("Chipset"))
                                    {
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                            BindingData.Title = Application.Current.TryFindResource("T_Chipset_Fan") as string;
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                    else if (_IDwithName.Contains("MOS"))
                                    {
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                            BindingData.Title = Application.Current.TryFindResource("T_MOS_Fan") as string;
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                    else if (_IDwithName.Contains("W_FLOW"))
                                    {
                                        if (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0)
                                        {
                                            // Flow readings use L/M as the unit and show the
                                            // engine name unchanged as the title.
                                            BindingData.TargetFeatures = EnumFeatures.FAN_W_FLOW;
                                            BindingData.CurUnit = "  L/M";
                                            BindingData.Title = Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                            AddMonitorBindingData(BindingData);
                                        }
                                    }
                                }
                            }
                        }
                        Print("CC_Data CreateMonitorBinding >> Fan OK");
                    }

                    // Graphics rows are built for GPU_TotalCounts adapters, the same count
                    // CreateBinding uses.
                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                    {

                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.VGA;
                        BindingData.UIType = EnumUIType.Setting_String;
                        BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                        BindingData.TargetArrayIndex = i;
                        BindingData.Title = Application.Current.TryFindResource("T_VGA_Information") as string;
                        BindingData.CurValue = i < DataCenter.VGA_Engine.VGA_Info.Length && DataCenter.VGA_Engine.VGA_Info[i].Vender == VGA_Vender.Nvidia ? "NVIDIA" : "AMD";

                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.VGA;
                        BindingData.UIType = EnumUIType.OnlyString;
                        BindingData.TargetUserControl = null;
                        BindingData.TargetFeatures = EnumFeatures.VGA_Clock;
                        BindingData.TargetArrayIndex = (i * 2);
                        BindingData.Title = Application.Current.TryFindResource("T_VGA_Frequency") as string;
                        BindingData.CurUnit = "  MHz";
                        BindingData.CurUnit2 = "  MHz";

                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.VGA;
                        BindingData.UIType = EnumUIType.IDButton;
                        BindingData.TargetUserControl = null;
                        BindingData.TargetFeatures = EnumFeatures.VGA_MemoryClock;
                        // Core and memory clock indices are interleaved per adapter: adapter i
                        // uses 2i for the core clock and 2i + 1 for the memory clock. For example,
                        // adapter 1's memory clock gets 3.
                        BindingData.TargetArrayIndex = (i * 2) + 1;
                        BindingData.Title = Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                        BindingData.CurUnit = "  MHz";
                        BindingData.CurUnit2 = "  MHz";
                        AddMonitorBindingData(BindingData);

                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.VGA;
                        BindingData.UIType = EnumUIType.Setting_StringT;
                        BindingData.TargetUserControl = null;
                        BindingData.TargetFeatures = EnumFeatures.VGA_Temperature;
                        BindingData.TargetArrayIndex = i;
                        BindingData.Title = Application.Current.TryFindResource("T_GPU_Temperature") as string;
                        BindingData.CurUnit = " °C";
                        BindingData.CurUnit2 = " °F";

                        // Fan rows read VGA_Info directly, so an adapter counted in
                        // GPU_TotalCounts but missing from VGA_Info gets none.
                        if (i < DataCenter.VGA_Engine.VGA_Info.Length)
                        {
                            for (int j = 0; j < DataCenter.VGA_Engine.VGA_Info[i].FAN_Counts; j++)
                            {
                                BindingData = new BindingStruct_Commands();
                                BindingData.CType = EnumCType.VGA;
                                BindingData.UIType = EnumUIType.OnlyString;
                                BindingData.TargetUserControl = null;
                                BindingData.TargetFeatures = EnumFeatures.VGA_FAN_RPM;
                                // Packs adapter and fan into one number as adapter × 100 + fan;
                                // for example, adapter 1 fan 2 gives 102. Values stay distinct
                                // while an adapter has fewer than 100 fans.
                                BindingData.TargetArrayIndex = (i * 100) + j;
                                BindingData.Title = Application.Current.TryFindResource("T_GPU_FanRPM") as string;
                                BindingData.CurUnit = "  RPM";
                                BindingData.CurUnit2 = "  RPM";
                                // The RPM shown is the value read at build time, formatted with
                                // DataCenter.TheCulture.
                                BindingData.CurValue = DataCenter.VGA_Engine.VGA_Info[i].FAN_RPM[j].ToString(DataCenter.TheCulture);
                                // The title template carries %1 for the adapter and %2 for the
                                // fan. With a single adapter, " %1 " collapses to one space, and
                                // with a single fan, " %2" is dropped; otherwise both become
                                // 1-based numbers. For a template such as "GPU %1 Fan %2", adapter
                                // index 1 of two with three fans and j = 2 gives "GPU 2 Fan 3",
                                // while a lone adapter with one fan gives "GPU Fan".
                                if (DataCenter.GPU_TotalCounts < 2)
                                {
                                    BindingData.Title = BindingData.Title.Replace(" %1 ", " ");
                                }
                                else
                                {
                                    BindingData.Title = BindingData.Title.Replace("%1", (i + 1).ToString(DataCenter.TheCulture));
                                }
                                if (DataCenter.VGA_Engine.VGA_Info[i].FAN_Counts < 2)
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
                    Print("CC_Data CreateMonitorBinding >> VGA OK");

                    if (DataCenter.SM_CC_Engine != null)
                    {
                        // Temperature slots are scanned up to TemperatureCounts but never past the
                        // end of CurTempID.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                        {
                            if (i < DataCenter.SM_CC_Engine.CurTempID.Length)
                            {
                                GetID = (int)DataCenter.SM_CC_Engine.CurTempID[i];
                                if (GetID == 0)
                                {
                                    // The first zero ID ends the scan, so later slots are ignored
                                    // even if they hold IDs.
                                    break;
                                }
                                else if (GetID >= 21 && GetID <= 28)
                                {
                                    // TargetData is the enum name with its first two and last two
                                    // characters removed, underscores turned into spaces, and "
                                    // Temperature" appended. For example, a name shaped like
                                    // "xxFOO_BARxx" becomes "FOO BAR Temperature".
                                    string S_Name = Enum.GetName(typeof(Temperature_ID), GetID);
                                    S_Name = S_Name.Substring(2, S_Name.Length - 4);
                                    S_Name = S_Name.Replace("_", " ");
                                    S_Name = S_Name + " Temperature";
                                    BindingData = new BindingStruct_Commands();
                                    BindingData.CType = EnumCType.Temerature;
                                    BindingData.UIType = EnumUIType.OnlyString;
                                    // TargetArrayIndex is the engine's temperature slot, not the
                                    // row's position in the monitor list.
                                    BindingData.TargetArrayIndex = i;
                                    BindingData.TargetData = S_Name;
                                    // A CurrentDegree_Temp of 1 selects the Fahrenheit unit; any
                                    // other value selects Celsius.
                                    BindingData.CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C";
                                    // Only sensors reading above zero get a row. A reading of zero
                                    // or less creates no row, matching the speed rule used for
                                    // fans.
                                    if (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.DRAM_Temperature;

                                        switch (GetID)
                                        {
                                            case 21:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_A1_T") as string;
                                                break;
                                            case 22:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_A2_T") as string;
                                                break;
                                            case 23:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_B1_T") as string;
                                                break;
                                            case 24:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_B2_T") as string;
                                                break;
                                            case 25:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_C1_T") as string;
                                                break;
                                            case 26:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_C2_T") as string;
                                                break;
                                            case 27:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_D1_T") as string;
                                                break;
                                            case 28:
                                                BindingData.Title = Application.Current.TryFindResource("HM_m_DRAM_D2_T") as string;
                                                break;
                                        }
                                        AddMonitorBindingData(BindingData);
                                    }
                                }
                                else
                                {
                                    // Other IDs use the enum name unchanged as TargetData, and the
                                    // title resource "HM_" + name. If an ID has no Temperature_ID
                                    // member, the name is null and the key becomes just "HM_".
                                    string S_Name = Enum.GetName(typeof(Temperature_ID), GetID);
                                    BindingData = new BindingStruct_Commands();
                                    BindingData.CType = EnumCType.Temerature;
                                    BindingData.UIType = EnumUIType.OnlyString;
                                    BindingData.TargetArrayIndex = i;
                                    BindingData.TargetData = S_Name;
                                    BindingData.CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C";
                                    if (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.MB_Temperature;
                                        BindingData.Title = Application.Current.TryFindResource("HM_" + S_Name) as string;
                                        AddMonitorBindingData(BindingData);
                                    }
                                }

                            }
                        }
                        Print("CC_Data CreateMonitorBinding >> Temperature OK");
                    }


                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Setting_String;
                    BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                    BindingData.Title = Application.Current.TryFindResource("T_CPU_Frequency") as string;
                    BindingData.CurUnit = "  MHz";

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.Motherboard;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                    AddMonitorBindingData(BindingData);
                    Print("CC_Data CreateMonitorBinding >> Motherboard OK");

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_String;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Information") as string;
                    BindingData.CurValue = "DDR4";

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_String;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                    BindingData.Title = Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                    BindingData.CurUnit = "  MHz";
                    AddMonitorBindingData(BindingData);

                    if (DataCenter.SM_CC_Engine.ChannelItemCounts > 0)
                    {
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.DRAM;
                        BindingData.UIType = EnumUIType.Setting_Icon;
                        BindingData.TargetFeatures = EnumFeatures.DRAM_Timings;
                        BindingData.Title = Application.Current.TryFindResource("T_DRAM_Timings") as string;
                        BindingData.TargetIcon = Application.Current.TryFindResource("PNG_CommandsIcon_Timings") as ImageSource;
                    }

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                    Print("CC_Data CreateMonitorBinding >> DRAM OK");

                    if (DataCenter.SM_CC_Engine != null)
                    {
                        if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                        {
                            if (DataCenter.CC_VolID_IGP > 0)
                            {
                                // The integrated-graphics voltage row is listed only when
                                // CC_VolID_IGP is above zero and that voltage's CurVoltage text in
                                // set 0 is not empty.
                                if (DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltage != "")
                                {
                                    BindingData = new BindingStruct_Commands();
                                    BindingData.CType = EnumCType.IGP;
                                    BindingData.UIType = EnumUIType.OnlyString;
                                    BindingData.TargetFeatures = EnumFeatures.Voltage;
                                    BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP;
                                    BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName;
                                    AddMonitorBindingData(BindingData);
                                }
                            }

                            BindingData = new BindingStruct_Commands();
                            BindingData.CType = EnumCType.IGP;
                            BindingData.UIType = EnumUIType.OnlyString;
                            BindingData.TargetFeatures = EnumFeatures.IGP_Frequency;
                            // TargetArrayIndex is the monitor list count before the add, which
                            // equals the Index this row receives.
                            BindingData.TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count;
                            BindingData.Title = Application.Current.TryFindResource("T_IGP_Frequency") as string;
                            BindingData.CurUnit = "  MHz";
                            AddMonitorBindingData(BindingData);

                            BindingData = new BindingStruct_Commands();
                            BindingData.CType = EnumCType.IGP;
                            BindingData.UIType = EnumUIType.IDButton;
                            BindingData.TargetFeatures = EnumFeatures.IGP_Ratio;
                            BindingData.TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count;
                            BindingData.Title = Application.Current.TryFindResource("T_IGP_Ratio") as string;
                            BindingData.CurUnit = "";
                            // Overwrites CC_IGP_Ratio_Index with a count from the monitor list,
                            // replacing the position CreateBinding stored for the settings list.
                            DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                        }
                        Print("CC_Data CreateMonitorBinding >> IGP OK");
                    }
                }
                // Built outside the motherboard check, so even without motherboard support the
                // monitor list ends up holding this entry. Its value is the Enabled or Disabled
                // resource text, chosen by DataCenter.ResizableBarEnabled.
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.None;
                BindingData.UIType = EnumUIType.OnlyString;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                BindingData.Title = Application.Current.TryFindResource("T_HM_ResizableBar") as string;
                BindingData.CurValue = DataCenter.ResizableBarEnabled ? Application.Current.TryFindResource("T_HM_Enabled") as string : Application.Current.TryFindResource("T_HM_Disabled") as string;
                AddMonitorBindingData(BindingData);

                Print("CC_Data CreateMonitorBinding >> 2");
            }
            catch (Exception ex)
            {
                DataCenter._CC_Data.Print("CreateBinding Error >> " + ex.Message);
            }
        }

        /// <summary>
        /// Appends one line, a millisecond timestamp followed by the message, to the log file; null
        /// or empty messages are dropped. The lock on DataCenter.LogLock keeps callers in this
        /// process from interleaving lines, and makes each size check and append happen together.
        /// Every exception, including I/O failures, is swallowed, so a failed write never reaches
        /// the caller.
        /// </summary>
        public void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    lock (DataCenter.LogLock)
                    {
                        // The directory is checked and created before each write, so logging
                        // continues even if the folder is removed while the program runs.
                        if (!Directory.Exists(string.Format(DataCenter.TheCulture, @"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Monitor")))
                        {
                            Directory.CreateDirectory(string.Format(DataCenter.TheCulture, @"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Monitor"));
                        }

                        FileInfo logFile = new FileInfo(Log_FilePath);
                        // Once the file exceeds 5 × 1024 × 1024 = 5,242,880 bytes, it is deleted.
                        // The append below then starts a new file with the same name, so the
                        // earlier lines for that day are gone.
                        if (logFile.Exists && logFile.Length > 5 * 1024 * 1024)
                        {
                            logFile.Delete();
                        }

                        // Opens in append mode with UTF-8 and closes the file at the end of the
                        // using block, so no handle stays open between calls.
                        using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                        {
                            writer.WriteLine(string.Format(DataCenter.TheCulture, @"{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", DataCenter.TheCulture), In_LogContent));
                            writer.Flush();
                        }
                    }
                }
                catch { }
            }
        }
    }
}
