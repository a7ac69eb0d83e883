/*
 * Builds the row descriptors the cooling UI binds to and stores them in shared DataCenter lists.
 * The constructor preallocates GPU clock records. CreateBinding rebuilds
 * DataCenter.List_CC_BindingData and CreateMonitorBinding rebuilds
 * DataCenter.List_Monitor_BindingData, each in the same order: motherboard rows, then rows for
 * each GPU, then DRAM, IGP and fan rows. Motherboard, DRAM, IGP and fan rows need both SupportMB
 * and SM_CC_Engine_Ready, while GPU rows depend only on GPU_TotalCounts. Both builders reset and
 * refill the same six per-category fan index lists and CC_IGP_Ratio_Index, so whichever builder
 * ran last decides their contents.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Built rows go into DataCenter, not into this object; the instance keeps scratch values for
    /// the row and fan currently being built, plus the bfirst flag.
    /// </summary>
    class CC_Data
    {
        Dictionary<int, float> Dictionary_Ratio = new Dictionary<int, float>();

        /// <summary>
        /// Scratch row reused by every block. Each block assigns a fresh object before setting its
        /// fields, so a row already placed in a list is not changed through this field afterwards.
        /// </summary>
        BindingStruct_Commands BindingData;
        /// <summary>
        /// Fan ID of the slot the current fan loop is examining, read from SM_CC_Engine.CurFanID.
        /// </summary>
        int GetID;
        /// <summary>
        /// True from construction until the first CreateMonitorBinding call clears it; nothing in
        /// this class sets it back to true.
        /// </summary>
        public bool bfirst;
        /// <summary>
        /// Fills each outer slot below CC_ArrayCounts with four new GPU clock records, so every
        /// [i][0] to [i][3] entry exists before any reader touches it. It also sets bfirst.
        /// </summary>
        internal CC_Data()
        {
            DataCenter.DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];
            for (int i = 0; i < DataCenter.CC_ArrayCounts; i++)
            {
                DataCenter.DArray_CC_BD_GPU_Clock[i] = new BindingStruct_GPU_Clock[4]{
                    new BindingStruct_GPU_Clock(),
                    new BindingStruct_GPU_Clock(),
                    new BindingStruct_GPU_Clock(),
                    new BindingStruct_GPU_Clock()
                };
            }
            bfirst = true;
        }

        /// <summary>
        /// Stamps the row with the position it is about to take, which is the count before Add, so
        /// Index equals the row's list position as long as the list is only appended to or cleared.
        /// Example: with 5 rows present, the new row gets Index 5. The caller's object itself is
        /// modified.
        /// </summary>
        private void AddBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_CC_BindingData.Count;
            DataCenter.List_CC_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Uses the same position stamping as AddBindingData, but for the monitor list, whose
        /// indexes start again from 0 after each Clear.
        /// </summary>
        private void AddMonitorBindingData(BindingStruct_Commands BindingData)
        {
            BindingData.Index = DataCenter.List_Monitor_BindingData.Count;
            DataCenter.List_Monitor_BindingData.Add(BindingData);
        }

        /// <summary>
        /// Rebuilds the settings list from scratch. The row list is cleared in place, so every
        /// holder of that list sees it empty. The six fan index lists are replaced by new
        /// instances, so references taken earlier keep the old entries.
        /// </summary>
        internal void CreateBinding()
        {
            DataCenter.List_CC_BindingData.Clear();
            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

            // Without a supported board and a received engine snapshot, this block and the DRAM,
            // IGP and fan block below are skipped, leaving only the per-GPU rows.
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                //[NB Chip] * [IGP Memory]
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.MB_Information;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_MB_Information") as string;
                BindingData.CurValue = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.NBChip, 0, DataCenter.SM_CC_Engine.NBChipLenth);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Information;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_CPU_Information") as string;
                BindingData.CurValue = DataCenter.PlatformInfo.CPUInfo.Processor;

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_CPU_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                // The CPU frequency row carries only a title and a unit when it is built; no value
                // is set here.
                AddBindingData(BindingData);

                //[Voltage]
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_Voltage") as string;
                // Unlike the DRAM voltage group further down, this motherboard voltage group gets
                // no TargetIcon.
                AddBindingData(BindingData);

                //[Warning]
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.MB_Warring;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_Warning") as string;
                BindingData.TargetIcon = System.Windows.Application.Current.TryFindResource("PNG_CommandsIcon_Warning") as ImageSource;
            }

            //[VGA]
            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
            {
                // Each row for GPU i is tagged with TargetArrayIndex i, which points back to
                // PlatformInfo.Graphics_CardSettings[i].
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_Information") as string;
                // Any manufacturer other than NVIDIA, including one reported as none, is labelled
                // AMD.
                BindingData.CurValue = (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.NVIDIA) ? "NVIDIA" : "AMD";
                AddBindingData(BindingData);

                // Here the core clock and memory clock rows both use the GPU's index i, unlike the
                // monitor builder, which spreads them over 2i and 2i+1. Both rows carry two units,
                // CurUnit and CurUnit2.
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Clock;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_MemoryClock;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_StringT;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Temperature;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_GPU_Temperature") as string;
                BindingData.CurUnit = " °C";
                BindingData.CurUnit2 = " °F";
            }

            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                //[DRAM]
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_DRAM_Information") as string;
                // The DRAM type is a fixed string and is not read from the engine snapshot.
                BindingData.CurValue = "DDR4";
                AddBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.OnlyString;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                BindingData.CurUnit = "  MHz";

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_Voltage") as string;
                // This voltage group row shows the voltage icon taken from application resources.
                BindingData.TargetIcon = System.Windows.Application.Current.TryFindResource("PNG_CommandsIcon_Voltage") as ImageSource;
                AddBindingData(BindingData);

                // IGP rows are built only when the engine reports IGP support as a value above
                // zero.
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {
                    //[IGP] * [Voltage]
                    if (DataCenter.CC_VolID_IGP > 0)
                    {
                        // An IGP voltage ID of 0 means no IGP voltage row. A positive ID indexes
                        // the first voltage array, and that entry's name becomes the row title.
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
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_IGP_Frequency") as string;
                    BindingData.CurUnit = "  MHz";


                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.IDButton;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Ratio;
                    // The count before adding is the position this row will take, so
                    // TargetArrayIndex equals the Index that AddBindingData assigns. Example: with
                    // 9 rows present, both are 9.
                    BindingData.TargetArrayIndex = DataCenter.List_CC_BindingData.Count;
                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_IGP_Ratio") as string;
                    BindingData.CurUnit = "";
                    // Publishes the ratio row's list position in DataCenter; CreateMonitorBinding
                    // overwrites the same field with its own position.
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                    AddBindingData(BindingData);
                }

                //[Fan]
                int Index = -1;
                // Index and IndexEXT hold the list positions of the shared SYS and EXT rows and
                // stay -1 until the first fan of that kind is met. They are read only once a
                // second fan of that kind appears, and by then the first fan has set them in this
                // same call.
                int IndexEXT = -1;
                // Walks every fan slot. The slot number i, not the list position, becomes the
                // row's TargetArrayIndex and the Index stored in each Fan_IDIndex.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    // Only slots whose FanControl value is 0 are listed; any other value skips the
                    // slot.
                    if (DataCenter.SM_CC_Engine.FanControl[i] == 0)
                    {
                        {
                            GetID = DataCenter.SM_CC_Engine.CurFanID[i];
                            // Fan IDs outside 1 to 99 are ignored.
                            if ((GetID > 0) && (GetID < 100))
                            {
                                // Enum.GetName returns null for an ID that Fan_ID does not define,
                                // so such slots get no row.
                                string Rod = Enum.GetName(typeof(CS_CommonAPI.Fan_ID), GetID);
                                if (Rod != null)
                                {
                                    BindingData = new BindingStruct_Commands();
                                    BindingData.CType = EnumCType.Fan;
                                    BindingData.UIType = EnumUIType.Setting_String;
                                    BindingData.TargetArrayIndex = i;
                                    BindingData.CurUnit = "  RPM";
                                    // The category comes from a substring of the enum name, tested
                                    // in this order: CPU, PUMP, SYS, EXT, Chipset, MOS. A name
                                    // holding two keywords goes to the first one that matches, and
                                    // a name matching none gets no row.
                                    if (Rod.Contains("CPU"))
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                        // The board-supplied fan name is decoded with the system
                                        // default code page over FanNameLenth bytes. The text "CPU
                                        // Fan" inside it is then swapped for the localized text,
                                        // which keeps any prefix or number around it.
                                        string Position = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                        // If the resource is missing, TryFindResource returns
                                        // null, and String.Replace then removes the phrase instead
                                        // of replacing it.
                                        BindingData.Title = Position.Replace("CPU Fan", System.Windows.Application.Current.TryFindResource("T_CPU_Fan") as string);
                                        AddBindingData(BindingData);
                                        // Each CPU fan gets its own row and its own index entry.
                                        DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                    }
                                    else if (Rod.Contains("PUMP"))
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                        BindingData.Title = System.Windows.Application.Current.TryFindResource("T_PUMP_Fan") as string;
                                        AddBindingData(BindingData);
                                        DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                    }
                                    else if (Rod.Contains("SYS"))
                                    {
                                        // SYS fans share one row: only the first SYS fan creates
                                        // it, and Index records that row's list position.
                                        if (DataCenter.List_CC_FanIDIndex_SYS.Count == 0)
                                        {
                                            Index = DataCenter.List_CC_BindingData.Count;

                                            BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                            BindingData.Title = System.Windows.Application.Current.TryFindResource("T_AC_SYS_Fan") as string;
                                            AddBindingData(BindingData);
                                        }
                                        // Every SYS fan, first or not, is recorded with its slot
                                        // number. Example: with 7 rows already present, SYS fans
                                        // in slots 2, 4 and 5 give one row at position 7 and index
                                        // entries for slots 2, 4 and 5.
                                        DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });


                                        // From the second SYS fan on, the shared row becomes an
                                        // icon row with the fan icon; the UIType check makes this
                                        // change happen once.
                                        if (DataCenter.List_CC_FanIDIndex_SYS.Count > 1)
                                        {
                                            if (DataCenter.List_CC_BindingData[Index].UIType != EnumUIType.Setting_Icon)
                                            {
                                                DataCenter.List_CC_BindingData[Index].UIType = EnumUIType.Setting_Icon;
                                                DataCenter.List_CC_BindingData[Index].TargetIcon = System.Windows.Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                            }
                                        }
                                    }
                                    else if (Rod.Contains("EXT"))
                                    {
                                        // EXT fans follow the same rule as SYS fans: one shared
                                        // row, which turns into an icon row when a second EXT fan
                                        // is found. IndexEXT keeps the position of the EXT row.
                                        if (DataCenter.List_CC_FanIDIndex_EXT.Count == 0)
                                        {
                                            IndexEXT = DataCenter.List_CC_BindingData.Count;

                                            BindingData.TargetFeatures = EnumFeatures.FAN_EXT;
                                            BindingData.Title = System.Windows.Application.Current.TryFindResource("T_EXT_AC_Fan") as string;
                                            AddBindingData(BindingData);
                                        }
                                        DataCenter.List_CC_FanIDIndex_EXT.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });

                                        if (DataCenter.List_CC_FanIDIndex_EXT.Count > 1)
                                        {
                                            if (DataCenter.List_CC_BindingData[IndexEXT].UIType != EnumUIType.Setting_Icon)
                                            {
                                                DataCenter.List_CC_BindingData[IndexEXT].UIType = EnumUIType.Setting_Icon;
                                                DataCenter.List_CC_BindingData[IndexEXT].TargetIcon = System.Windows.Application.Current.TryFindResource("PNG_CommandsIcon_FAN") as ImageSource;
                                            }
                                        }
                                    }
                                    else if (Rod.Contains("Chipset"))
                                    {
                                        // Chipset fans, like CPU, PUMP and MOS fans, get one row
                                        // and one index entry per fan.
                                        BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                        BindingData.Title = System.Windows.Application.Current.TryFindResource("T_ChipseT_AC_Fan") as string;
                                        AddBindingData(BindingData);
                                        DataCenter.List_CC_FanIDIndex_Chipset.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                    }
                                    else if (Rod.Contains("MOS"))
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                        BindingData.Title = System.Windows.Application.Current.TryFindResource("T_MOS_Fan") as string;
                                        AddBindingData(BindingData);
                                        DataCenter.List_CC_FanIDIndex_MOS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the monitor list in the same category order as CreateBinding, but mostly with
        /// display-only UI types and without the SYS or EXT icon upgrade. It also replaces the
        /// shared fan index lists, discarding the entries CreateBinding stored.
        /// </summary>
        internal void CreateMonitorBinding()
        {
            bfirst = false;
            // This print and the one at the end bracket the build, so a log that shows the first
            // marker without the second means the build stopped partway.
            DataCenter.Print("CC_Data CreateMonitorBinding >> 1");
            DataCenter.List_Monitor_BindingData.Clear();
            DataCenter.List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
            DataCenter.List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.CPU_Frequency;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_CPU_Frequency") as string;
                BindingData.CurUnit = "  MHz";

                //[Voltage]
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.Motherboard;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_Voltage") as string;
                // The motherboard voltage group is added to the monitor list here.
                AddMonitorBindingData(BindingData);
            }

            //[VGA]
            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.VGA_Information;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_Information") as string;
                BindingData.CurValue = (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.NVIDIA) ? "NVIDIA" : "AMD";

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.OnlyString;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Clock;
                // Monitor clock rows interleave per GPU: the core clock uses 2i and the memory
                // clock uses 2i+1. For example, GPU 1 uses 2 and 3.
                BindingData.TargetArrayIndex = i * 2;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.IDButton;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_MemoryClock;
                BindingData.TargetArrayIndex = i * 2 + 1;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_VGA_MemoryFrequency") as string;
                BindingData.CurUnit = "  MHz";
                BindingData.CurUnit2 = "  MHz";
                AddMonitorBindingData(BindingData);

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.VGA;
                BindingData.UIType = EnumUIType.Setting_StringT;
                BindingData.TargetUserControl = null;
                BindingData.TargetFeatures = EnumFeatures.VGA_Temperature;
                BindingData.TargetArrayIndex = i;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_GPU_Temperature") as string;
                BindingData.CurUnit = " °C";
                BindingData.CurUnit2 = " °F";
            }

            //[DRAM]
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Information;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_DRAM_Information") as string;
                BindingData.CurValue = "DDR4";

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_String;
                BindingData.TargetFeatures = EnumFeatures.DRAM_Frequency;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_DRAM_Frequency") as string;
                BindingData.CurUnit = "  MHz";
                // In the monitor list, DRAM frequency uses Setting_String, whereas the settings
                // builder uses OnlyString.
                AddMonitorBindingData(BindingData);


                if (DataCenter.SM_CC_Engine.ChannelItemCounts > 0)
                {
                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.DRAM;
                    BindingData.UIType = EnumUIType.Setting_Icon;
                    BindingData.TargetFeatures = EnumFeatures.DRAM_Timings;
                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_DRAM_Timings") as string;
                    BindingData.TargetIcon = System.Windows.Application.Current.TryFindResource("PNG_CommandsIcon_Timings") as ImageSource;
                }

                BindingData = new BindingStruct_Commands();
                BindingData.CType = EnumCType.DRAM;
                BindingData.UIType = EnumUIType.Setting_Icon;
                BindingData.TargetFeatures = EnumFeatures.GroupVoltage;
                BindingData.Title = System.Windows.Application.Current.TryFindResource("T_Voltage") as string;

                //[IGP]
                if (DataCenter.SM_CC_Engine.IGPSupport > 0)
                {
                    //[IGP] * [Voltage]
                    if ((DataCenter.CC_VolID_IGP > 0) && (DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltage != ""))
                    {
                        // The monitor list adds the IGP voltage row only when that voltage's
                        // reading string is non-empty, a check CreateBinding does not make; the
                        // row here is display-only.
                        BindingData = new BindingStruct_Commands();
                        BindingData.CType = EnumCType.IGP;
                        BindingData.UIType = EnumUIType.OnlyString;
                        BindingData.TargetFeatures = EnumFeatures.Voltage;
                        BindingData.TargetArrayIndex = DataCenter.CC_VolID_IGP;
                        BindingData.Title = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurVoltageName;
                        AddMonitorBindingData(BindingData);
                    }

                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.OnlyString;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Frequency;
                    // As in CreateBinding, TargetArrayIndex is taken from the count before adding,
                    // so it equals the row's Index in the monitor list.
                    BindingData.TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count;
                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_IGP_Frequency") as string;
                    BindingData.CurUnit = "  MHz";
                    AddMonitorBindingData(BindingData);


                    BindingData = new BindingStruct_Commands();
                    BindingData.CType = EnumCType.IGP;
                    BindingData.UIType = EnumUIType.IDButton;
                    BindingData.TargetFeatures = EnumFeatures.IGP_Ratio;
                    BindingData.TargetArrayIndex = DataCenter.List_Monitor_BindingData.Count;
                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_IGP_Ratio") as string;
                    BindingData.CurUnit = "";
                    // CC_IGP_Ratio_Index is shared with CreateBinding, so it holds the ratio row's
                    // position from whichever builder ran last, and the two lists can place that
                    // row differently.
                    DataCenter.CC_IGP_Ratio_Index = BindingData.TargetArrayIndex;
                    AddMonitorBindingData(BindingData);
                }



                //[Fan]
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurFanID.Length; i++)
                {
                    // Uses the same slot filters as CreateBinding: FanControl must be 0, the ID
                    // must be 1 to 99, and the ID must be defined in Fan_ID.
                    if (DataCenter.SM_CC_Engine.FanControl[i] == 0)
                    {
                        GetID = DataCenter.SM_CC_Engine.CurFanID[i];
                        if ((GetID > 0) && (GetID < 100))
                        {
                            string Rod = Enum.GetName(typeof(CS_CommonAPI.Fan_ID), GetID);
                            if (Rod != null)
                            {
                                BindingData = new BindingStruct_Commands();
                                BindingData.CType = EnumCType.Fan;
                                BindingData.UIType = EnumUIType.OnlyString;
                                BindingData.TargetArrayIndex = i;
                                // TargetData keeps the raw board fan name on every monitor fan
                                // row, whatever its category.
                                BindingData.TargetData = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                BindingData.CurUnit = "  RPM";
                                if (Rod.Contains("CPU"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_CPU;
                                    string Position = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                                    BindingData.Title = Position.Replace("CPU Fan", System.Windows.Application.Current.TryFindResource("T_CPU_Fan") as string);
                                    AddMonitorBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_CPU.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (Rod.Contains("PUMP"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_PUMP;
                                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_PUMP_Fan") as string;
                                    AddMonitorBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_PUMP.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (Rod.Contains("SYS"))
                                {
                                    if (DataCenter.List_CC_FanIDIndex_SYS.Count == 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_SYS;
                                        // The single SYS row gets " 1" appended to its title.
                                        // Later SYS fans only add index entries, and the row stays
                                        // a text row.
                                        BindingData.Title = (System.Windows.Application.Current.TryFindResource("T_AC_SYS_Fan") as string) + " 1";
                                        AddMonitorBindingData(BindingData);
                                    }
                                    DataCenter.List_CC_FanIDIndex_SYS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (Rod.Contains("EXT"))
                                {
                                    // EXT fans share one row, as SYS fans do, and that row is
                                    // never turned into an icon row here.
                                    if (DataCenter.List_CC_FanIDIndex_EXT.Count == 0)
                                    {
                                        BindingData.TargetFeatures = EnumFeatures.FAN_EXT;
                                        BindingData.Title = System.Windows.Application.Current.TryFindResource("T_EXT_AC_Fan") as string;
                                        AddMonitorBindingData(BindingData);
                                    }
                                    DataCenter.List_CC_FanIDIndex_EXT.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (Rod.Contains("Chipset"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_Chipset;
                                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_ChipseT_AC_Fan") as string;
                                    AddMonitorBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_Chipset.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                                else if (Rod.Contains("MOS"))
                                {
                                    BindingData.TargetFeatures = EnumFeatures.FAN_MOS;
                                    BindingData.Title = System.Windows.Application.Current.TryFindResource("T_MOS_Fan") as string;
                                    AddMonitorBindingData(BindingData);
                                    DataCenter.List_CC_FanIDIndex_MOS.Add(new Fan_IDIndex() { ID = GetID, Index = BindingData.TargetArrayIndex });
                                }
                            }
                        }
                    }
                }
            }
            DataCenter.Print("CC_Data CreateMonitorBinding >> 2");
        }
    }
}
