/*
 * Starts the CC_Engine helper process and polls the JSON state block it publishes in a named
 * shared-memory section, guarded by a global named mutex, until the MBSupport code says whether
 * the motherboard is supported. When it is supported, the snapshot in SM_Cur is deep-copied into
 * SM_Set. Values saved in the registry are then checked against the ranges the engine reports,
 * written into SM_Set, and turned into "Command;arg;..." strings queued in List_SendCommand.
 * Process_Main sets the order: Launch_CC_Engine, then the polling loop, then CreateData before
 * ParseRegData, because the flags CreateData sets decide which saved values are applied.
 * RefreshPtrData re-reads the snapshot only after a first successful read, and ReLoadFanData
 * copies fan settings from SM_Cur back into SM_Set and the registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;


namespace API_Dynamic
{
    internal class C_CC_Engine
    {
        /// <summary>
        /// Latest state read from the engine's shared memory; it is replaced whole on each read and
        /// reset to a default instance when the JSON cannot be parsed.
        /// </summary>
        internal  Struct_CC_Engine SM_Cur = new Struct_CC_Engine();
        /// <summary>
        /// Desired settings built from the registry; it starts as a deep copy of SM_Cur, so edits
        /// here never change the snapshot.
        /// </summary>
        internal  Struct_CC_Engine SM_Set = new Struct_CC_Engine();
        /// <summary>
        /// Commands for the engine as semicolon-separated strings; this class only adds and removes
        /// entries and never sends them itself.
        /// </summary>
        internal List<string> List_SendCommand = new List<string>();
        private string[] SubKeyNames = null;
        private Dictionary<string, object> RegData = null;
        /// <summary>
        /// Scratch values reused by the parsing loops in ParseRegData; each use overwrites them, so
        /// they carry nothing between calls.
        /// </summary>
        private int GetIntValue = 0;
        private float GetFloatValue = 0.0f;
        private int GetArrayIndex = 0;
        private string StrBuffer = "";
        /// <summary>
        /// CreateData sets these when the engine reports ratio or base-clock control, and nothing
        /// sets them back to false. ParseRegData applies saved ratio or base-clock values only when
        /// the matching flag is set.
        /// </summary>
        private bool CC_HasRatio = false;
        private bool CC_HasBaseClock = false;
        /// <summary>
        /// -1 means no SelectCore value was found in the registry. 99 means all cores share one
        /// ratio, which is forced when the engine reports SyncCore == 1. Any other value makes
        /// ParseRegData queue one ratio command per core.
        /// </summary>
        internal int SelectCore = -1;
        /// <summary>
        /// bOpen means the global mutex has been opened. bMap means the shared memory has been read
        /// at least once, even if its JSON failed to parse; RefreshPtrData requires it, and the
        /// timeout clears it.
        /// </summary>
        private bool bOpen_CC_Engine_Data = false;
        private bool bMap_CC_Engine_Data = false;

        /// <summary>Check UI Function</summary>
        private bool UI_Support(string UI_Ver)
        {
            try
            {
                // Version Compare
                if (!string.IsNullOrEmpty(UI_Ver))
                {
                    int[] CompareValue = { 2, 0, 27, 0 };

                    string[] VersionStr = UI_Ver.Split('.');

                    if (VersionStr.Length == CompareValue.Length)
                    {
                        int[] GetValue = new int[4];

                        for (int i = 0; i < VersionStr.Length; i++)
                        {
                            GetValue[i] = Convert.ToInt32(VersionStr[i]);
                            if (GetValue[i] > CompareValue[i])
                            {
                                return true;
                            }
                            if (GetValue[i] < CompareValue[i])
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Runs once and blocks. It checks the installed UI package version, launches the engine,
        /// polls shared memory about once a second for roughly 30 seconds, and finally saves the
        /// support code in the registry. It returns early, launching nothing, only when a matching
        /// UI package is found whose version is too old.
        /// </summary>
        internal void Process_Main()
        {
            C_Registry.SetKeyValue("MB", "CheckReset", 0, RegistryValueKind.DWord);

            // The scenario values are reset to "None" only when that key already exists, so no key
            // is created here.
            if (DataCenter.IsClearRegValue)
            {
                if (C_Registry.IsKeyExist("Component\\User Scenario\\User Scenario"))
                {
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "EngineerMode", "None", RegistryValueKind.String);
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", "None", RegistryValueKind.String);
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "RealMode", "None", RegistryValueKind.String);
                }
            }

            // bOK starts true, so finding no UI package at all still lets the engine start; only a
            // found package that fails UI_Support turns it false. If several folders match, the
            // last one checked decides.
            bool bOK = true;

            try
            {
                // Builds "<system drive>\Program Files\WindowsApps" from the root of the system
                // directory, so it follows the Windows install drive. If reading the folder
                // throws, the empty catch below leaves bOK true.
                string TargetPath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "Program Files", "WindowsApps");

                if (Directory.Exists(TargetPath))
                {
                    string[] FolderItems = Directory.GetDirectories(TargetPath);

                    foreach (string Item in FolderItems)
                    {
                        int FindValue = Item.IndexOf("9426MICRO");

                        if (FindValue > -1)
                        {
                            string CheckStutt = Item.Remove(0, FindValue);

                            FindValue = CheckStutt.IndexOf("_x64__kzh8wxbdkxb8p");

                            if (FindValue > -1)
                            {
                                CheckStutt = CheckStutt.Remove(FindValue);

                                // Support Check
                                switch (DataCenter.PlatformInfo.UI_Platform)
                                {
                                    // Each platform value accepts only its own package name.
                                    // Platform values other than 1 and 2 skip the version check
                                    // and keep bOK true.
                                    case 1:
                                        if (CheckStutt.Contains("DragonCenter"))
                                        {
                                            FindValue = CheckStutt.IndexOf("_");

                                            if (FindValue > -1)
                                            {
                                                CheckStutt = CheckStutt.Remove(0, FindValue + 1);

                                                bOK = UI_Support(CheckStutt);

                                                if (bOK)
                                                {
                                                    C_Log.Print(string.Format(DataCenter.TheCulture, "Found UI - Dragon Center Ver : {0}", CheckStutt));
                                                }
                                                else
                                                {
                                                    C_Log.Print(string.Format(DataCenter.TheCulture, "Found UI - Dragon Center Ver : {0} (need to update new version).", CheckStutt));
                                                }
                                            }
                                        }
                                        break;
                                    case 2:
                                        if (CheckStutt.Contains("CreatorCenter"))
                                        {
                                            FindValue = CheckStutt.IndexOf("_");

                                            if (FindValue > -1)
                                            {
                                                CheckStutt = CheckStutt.Remove(0, FindValue + 1);

                                                bOK = UI_Support(CheckStutt);

                                                if (bOK)
                                                {
                                                    C_Log.Print(string.Format(DataCenter.TheCulture, "Found UI - Creator Center Ver : {0}", CheckStutt));
                                                }
                                                else
                                                {
                                                    C_Log.Print(string.Format(DataCenter.TheCulture, "Found UI - Creator Center Ver : {0} (need to update new version).", CheckStutt));
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (!bOK)
            {
                return;
            }

            C_Log.Print("Launch CC_Engine");

            // Init
            Launch_CC_Engine();

            // Counts passes that reach no decision. On the 31st such pass the timeout branch runs,
            // so with the one-second wait the engine gets about 30 seconds.
            int Count = 0;

            // Check Support MB
            while (DataCenter.IsRunning)
            {
                // The mutex is opened lazily because the engine creates it after starting. Until
                // then OpenExisting throws, and the catch lets the next pass retry.
                if (!bOpen_CC_Engine_Data)
                {
                    try
                    {
                        DataCenter.Mutex_CC_Engine = Mutex.OpenExisting(@"Global\Access_CC_SharedMemory");

                        if (DataCenter.Mutex_CC_Engine != null)
                        {
                            bOpen_CC_Engine_Data = true;
                        }
                    }
                    catch { }
                }

                if (bOpen_CC_Engine_Data)
                {
                    // Every exception between WaitOne and ReleaseMutex is caught, so this thread
                    // always releases the mutex before it examines the support code.
                    DataCenter.Mutex_CC_Engine.WaitOne();

                    try
                    {
                        using (var mmf = MemoryMappedFile.OpenExisting("SharedMemory_CC_Engine"))
                        {
                            using (var stream = mmf.CreateViewStream())
                            {
                                using (var reader = new BinaryReader(stream))
                                {
                                    try
                                    {
                                        // The whole view is read, and any NUL padding after the
                                        // JSON is stripped, so only the JSON text reaches the
                                        // deserializer.
                                        int Len = (int)stream.Length;

                                        string Get_CC_Engine = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(Len), 0, Len).Replace("\0", string.Empty);

                                        try
                                        {
                                            SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Get_CC_Engine);
                                        }
                                        catch (Exception EX)
                                        {
                                            C_Log.Print(EX.Message);
                                            C_Log.Print(Get_CC_Engine);

                                            // The raw text is logged, and SM_Cur falls back to a
                                            // default instance, so the support code below is read
                                            // from that instead of the previous snapshot.
                                            SM_Cur = new Struct_CC_Engine();
                                        }

                                        // Set even when parsing failed: it marks that the mapped
                                        // section could be read, which lets RefreshPtrData read it
                                        // later.
                                        bMap_CC_Engine_Data = true;
                                    }
                                    catch (Exception EX)
                                    {
                                        C_Log.Print("MMF_Stream : " + EX.Message);
                                    }
                                }
                            }
                        }
                    }
                    catch { }

                    DataCenter.Mutex_CC_Engine.ReleaseMutex();

                    if (bMap_CC_Engine_Data)
                    {
                        // Support codes are handled as follows. Code 1 asks the engine to run its
                        // DLL check and keeps polling. Codes 3, 5 and 6 mean supported, and code 2
                        // means unsupported. Code 0 closes the mutex so it is reopened on the next
                        // pass, and any other value simply keeps polling.
                        if (SM_Cur.MBSupport == 1)
                        {
                            // Check Hit DLL
                            Define_Dll.SendCommand("DC_SCEWIN");
                        }
                        else if (SM_Cur.MBSupport == 3 || SM_Cur.MBSupport == 5 || SM_Cur.MBSupport == 6)  // Support
                        {
                            DataCenter.SupportMB = true;

                            // Round-tripping through JSON gives SM_Set its own copy of every
                            // array, so later edits to SM_Set do not show up in SM_Cur.
                            SM_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(EX_JSON.JSONSerializer<Struct_CC_Engine>(SM_Cur));

                            // CreateData must run before ParseRegData because it sets the
                            // capability flags that ParseRegData checks.
                            CreateData();

                            ParseRegData();

                            break;
                        }
                        else if (SM_Cur.MBSupport == 2) // No Support
                        {
                            DataCenter.SupportMB = false;

                            break;
                        }
                        else if (SM_Cur.MBSupport == 0) // Clear Mutex
                        {
                            DataCenter.Mutex_CC_Engine.Close();
                            bOpen_CC_Engine_Data = false;
                        }
                    }
                }

                if (Count < 30)
                {
                    Count++;
                }
                else // Timeout
                {
                    // After the timeout the board is treated as unsupported. MBSupport is forced
                    // to 2 so that is the value saved below, and clearing bMap stops
                    // RefreshPtrData from reading.
                    C_Log.Print("Launch CC_Engine : Timeout");

                    DataCenter.SupportMB = false;
                    SM_Cur.MBSupport = 2;
                    bMap_CC_Engine_Data = false;

                    // CC_Engine Release AC Driver
                    Define_Dll.SendCommand("ReleaseDriver");

                    break;
                }

                // SpinUntil with a condition that never becomes true just waits out the full 1000
                // ms timeout.
                SpinWait.SpinUntil(() => { return false; }, 1000);
            }

            // Stop
            Define_Dll.SendCommand("DC_Close");

            // DC_Close has already been sent on every way out of the loop. The code saved here is
            // the last value in SM_Cur; if the loop ended because DataCenter.IsRunning became
            // false, that may still be a polling value such as 0 or 1.
            C_Registry.SetKeyValue("MB", "IsSupport", SM_Cur.MBSupport, RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\SDK", "IsSupport_MB", SM_Cur.MBSupport, RegistryValueKind.DWord);
            C_Log.Print("Parse CC_Engine (Support) : " + SM_Cur.MBSupport);
        }

        /// <summary>
        /// Re-reads the engine snapshot into SM_Cur, using the same mutex and decoding steps as
        /// Process_Main. It does nothing when the section was never read or the polling timed out.
        /// A parse failure resets SM_Cur to a default instance, while other errors leave it
        /// unchanged.
        /// </summary>
        internal void RefreshPtrData()
        {
            if (bMap_CC_Engine_Data)
            {
                DataCenter.Mutex_CC_Engine.WaitOne();

                try
                {
                    using (var mmf = MemoryMappedFile.OpenExisting("SharedMemory_CC_Engine"))
                    {
                        using (var stream = mmf.CreateViewStream())
                        {
                            using (var reader = new BinaryReader(stream))
                            {
                                try
                                {
                                    int Len = (int)stream.Length;

                                    string Get_CC_Engine = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(Len), 0, Len).Replace("\0", string.Empty);

                                    try
                                    {
                                        SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Get_CC_Engine);
                                    }
                                    catch (Exception EX)
                                    {
                                        C_Log.Print(EX.Message);
                                        C_Log.Print(Get_CC_Engine);

                                        SM_Cur = new Struct_CC_Engine();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                catch { }

                DataCenter.Mutex_CC_Engine.ReleaseMutex();
            }
        }

        /// <summary>
        /// Scans the engine's list of supported frequency IDs and records whether CPU ratio and
        /// base-clock control are present; other IDs are ignored. The flags are never cleared, so
        /// calling it again can only add capabilities.
        /// </summary>
        internal void CreateData()
        {
            for (int Ptr = 0; Ptr < SM_Cur.FrequencyID.Length; Ptr++)
            {
                switch (SM_Cur.FrequencyID[Ptr])
                {
                    case (int)SupportOCT.CPU_Ratio:
                        CC_HasRatio = true;
                        break;
                    case (int)SupportOCT.CPU_BaseClock:
                        CC_HasBaseClock = true;
                        break;
                }
            }
        }

        /// <summary>Parse Registry Data</summary>
        private void ParseRegData()
        {
            // Reads every value under the engine data key and dispatches each one by the start of
            // its name (IndexOf == 0 means "starts with"). When DataCenter.IsClearRegValue is set,
            // the matching clock, ratio and voltage values are deleted instead of applied.
            RegData = C_Registry.GetSubKeyValues(@"Component\Engine\CC_Data");

            foreach (var Item in RegData)
            {
                if (Item.Key.IndexOf("SelectCore") == 0)
                {
                    // With SyncCore == 1 the stored core selection is ignored and 99 is used,
                    // meaning one ratio for all cores.
                    if (SM_Cur.SyncCore == 1)
                    {
                        SelectCore = 99;
                    }
                    else
                    {
                        SelectCore = Convert.ToInt32(Item.Value.ToString(), DataCenter.TheCulture);
                    }
                }
                else if (Item.Key.IndexOf("BaseClock") == 0)
                {
                    if (CC_HasBaseClock)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey(@"Component\Engine\CC_Data", Item.Key);
                        }
                        else
                        {
                            // Base clock is stored in tenths, so 1000 becomes 100.0. Values
                            // outside the engine's min/max range are skipped without notice, and
                            // an accepted value queues, for example, "SetClock;100.0" with one
                            // decimal.
                            GetFloatValue = (float)Convert.ToDouble(Item.Value.ToString(), DataCenter.TheCulture) / 10.0f;

                            if (GetFloatValue >= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_BaseClock].MinFreqValue &&
                                GetFloatValue <= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_BaseClock].MaxFreqValue)
                            {
                                SM_Set.FrequencyItem[(int)SupportOCT_Index.CPU_BaseClock].CurValue = GetFloatValue;

                                List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetClock;{0:0.0}", SM_Set.FrequencyItem[(int)SupportOCT_Index.CPU_BaseClock].CurValue));
                            }
                        }
                    }
                }
                else if (Item.Key.IndexOf("CurRatio") == 0)
                {
                    if (CC_HasRatio)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey(@"Component\Engine\CC_Data", Item.Key);
                        }
                        else
                        {
                            // Stored in hundredths, so 4500 becomes 45.0. Only SM_Set is updated
                            // here; the value is sent later by the single SetRatio;99 command when
                            // all cores are synchronized.
                            GetFloatValue = (float)Convert.ToDouble(Item.Value.ToString(), DataCenter.TheCulture) / 100.0f;

                            if (GetFloatValue >= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].MinFreqValue &&
                                GetFloatValue <= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].MaxFreqValue)
                            {
                                SM_Set.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].CurValue = GetFloatValue;
                            }
                        }
                    }
                }
                else if (Item.Key.IndexOf("Ratio") == 0)
                {
                    if (CC_HasRatio)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey(@"Component\Engine\CC_Data", Item.Key);
                        }
                        else
                        {
                            // The core index comes from the value name. "Ratio3" holding 4250
                            // gives 42.5, which Convert.ToInt32 rounds half-to-even to 42 and
                            // stores as core 3's limit byte. "Ratio99" is parsed but never stored.
                            GetArrayIndex = Convert.ToInt32(Item.Key.Replace("Ratio", ""), DataCenter.TheCulture);
                            GetFloatValue = (float)Convert.ToDouble(Item.Value.ToString(), DataCenter.TheCulture) / 100.0f;

                            if (GetArrayIndex != 99)
                            {
                                if (GetFloatValue >= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].MinFreqValue &&
                                    GetFloatValue <= SM_Cur.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].MaxFreqValue)
                                {
                                    SM_Set.CurCPURatioLimit[GetArrayIndex] = Convert.ToByte(Convert.ToInt32(GetFloatValue));
                                }
                            }
                        }
                    }
                }
                else if (Item.Key.IndexOf("Vol") == 0)
                {
                    if (DataCenter.IsClearRegValue)
                    {
                        C_Registry.DeleteKey(@"Component\Engine\CC_Data", Item.Key);
                    }
                    else
                    {
                        // "Vol2" selects voltage item 2, and the stored value is an index into
                        // that item's range. It is applied only when the item's control is above
                        // Null and the index lies within RangeMinIndex..RangeMaxIndex, queuing for
                        // example "SetVoltage;2;15".
                        GetArrayIndex = Convert.ToInt32(Item.Key.Replace("Vol", ""), DataCenter.TheCulture);

                        if (SM_Cur.VoltageItem[GetArrayIndex].Control > (int)VoltageControl.Null)
                        {
                            GetIntValue = Convert.ToInt32(Item.Value, DataCenter.TheCulture);

                            if (GetIntValue >= SM_Cur.VoltageItem[GetArrayIndex].RangeMinIndex &&
                                GetIntValue <= SM_Cur.VoltageItem[GetArrayIndex].RangeMaxIndex)
                            {
                                SM_Set.VoltageItem[GetArrayIndex].CurIndex = GetIntValue;

                                List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, SM_Set.VoltageItem[GetArrayIndex].CurIndex));
                            }
                        }
                    }
                }
            }

            // Ratio commands are queued after the loop, so every ratio value has been read
            // whatever order the registry lists them in. Nothing is queued while clearing.
            if (SelectCore > -1)
            {
                if (!DataCenter.IsClearRegValue)
                {
                    if (SelectCore == 99)
                    {
                        // With 99, one command carries the synchronized ratio with six decimals,
                        // e.g. "SetRatio;99;45.000000".
                        List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", SelectCore, SM_Set.FrequencyItem[(int)SupportOCT_Index.CPU_Ratio].CurValue));
                    }
                    else
                    {
                        // Queues one command per core, each with that core's own ratio limit.
                        for (int Core = 0; Core < SM_Cur.CoreNo; Core++)
                        {
                            List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", Core, SM_Set.CurCPURatioLimit[Core]));
                        }
                    }
                }
            }

            // Read Setting
            SubKeyNames = C_Registry.GetSubKeyNames("Setting");

            // Subkeys of Setting are handled by name prefix: "FAN<id>" and "Timings<channel>";
            // other subkeys are read but otherwise ignored.
            if (SubKeyNames != null)
            {
                for (int Ptr = 0; Ptr < SubKeyNames.Length; Ptr++)
                {
                    RegData = C_Registry.GetSubKeyValues(@"Setting\" + SubKeyNames[Ptr]);

                    if (SubKeyNames[Ptr].IndexOf("FAN") == 0)
                    {
                        GetIntValue = Convert.ToInt32(SubKeyNames[Ptr].Replace("FAN", ""), DataCenter.TheCulture);

                        // The number after "FAN" is a fan ID, not a slot. This loop finds the slot
                        // whose CurFanID equals it, never for the CPU or GPU fan IDs, and stops
                        // after the first match.
                        for (int Ptr_FAN = 0; Ptr_FAN < SM_Cur.FanCounts; Ptr_FAN++)
                        {
                            if (GetIntValue != (int)Define_FAN_Info.DF_CPU && GetIntValue != (int)Define_FAN_Info.DF_GPU && GetIntValue == SM_Cur.CurFanID[Ptr_FAN])
                            {
                                foreach (KeyValuePair<string, object> SubItem in RegData)
                                {
                                    if (SubItem.Key.Equals("Mode"))
                                    {
                                        SM_Set.CurMode[Ptr_FAN] = Convert.ToInt32(SubItem.Value, DataCenter.TheCulture);
                                    }
                                    else if (SubItem.Key.Equals("TempSource"))
                                    {
                                        SM_Set.DefFan_TempID[Ptr_FAN] = (Temperature_ID)Convert.ToInt32(SubItem.Value, DataCenter.TheCulture);

                                        // Skip 0x00 0x01 Default Value use SmartFAN Content
                                        if (GetIntValue != (int)Temperature_ID.Temp_0x00 && GetIntValue != (int)Temperature_ID.Temp_0x01)
                                            List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", GetIntValue, Convert.ToInt32(SubItem.Value, DataCenter.TheCulture)));
                                    }
                                    else if (SubItem.Key.IndexOf("Level_") == 0)
                                    {
                                        // Custom Case 70% (T)emp -> (D)uty
                                        StrBuffer = SubItem.Key.Replace("Level_", "");

                                        // Names look like "Level_2_T" or "Level_2_D". "Level_2_T"
                                        // reduces to "2", and level 2 is stored at array position
                                        // 1 because levels are numbered from 1.
                                        if (StrBuffer.Contains("_T"))
                                        {
                                            StrBuffer = StrBuffer.Replace("_T", "");
                                            if (int.TryParse(StrBuffer, out int Index))
                                            {
                                                SM_Set.SmartFAN_Info[Ptr_FAN].Level_T[Index - 1] = Convert.ToByte(SubItem.Value, DataCenter.TheCulture);
                                            }
                                        }
                                        else if (StrBuffer.Contains("_D"))
                                        {
                                            StrBuffer = StrBuffer.Replace("_D", "");
                                            if (int.TryParse(StrBuffer, out int Index))
                                            {
                                                SM_Set.SmartFAN_Info[Ptr_FAN].Level_D[Index - 1] = Convert.ToByte(SubItem.Value, DataCenter.TheCulture);
                                            }
                                        }
                                    }
                                    else if (SubItem.Key.IndexOf("Duty") == 0)
                                    {
                                        SM_Set.CurManualDuty[Ptr_FAN] = Convert.ToInt32(SubItem.Value, DataCenter.TheCulture);
                                    }
                                }

                                // Init Data
                                if (SM_Set.CurMode[Ptr_FAN] == (int)SmartFAN_Mode.SmartFAN)
                                {
                                    // One temperature/duty pair is appended per level. For
                                    // example, levels (40,30) and (70,60) on fan 3 give
                                    // "SetSmartFAN;3;40;30;70;60;".
                                    StrBuffer = "";
                                    for (int Ptr_Level = 0; Ptr_Level < SM_Cur.SmartFAN_Level_Count; Ptr_Level++)
                                    {
                                        StrBuffer += string.Format(DataCenter.TheCulture, "{0};{1};", SM_Set.SmartFAN_Info[Ptr_FAN].Level_T[Ptr_Level], SM_Set.SmartFAN_Info[Ptr_FAN].Level_D[Ptr_Level]);
                                    }

                                    List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", GetIntValue, StrBuffer));
                                }
                                else if (SM_Set.CurMode[Ptr_FAN] == (int)SmartFAN_Mode.ManualFAN)
                                {
                                    // Manual mode queues the duty with a trailing semicolon, e.g.
                                    // "SetManualFAN;3;60;". Other modes queue nothing for this
                                    // fan.
                                    List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", GetIntValue, SM_Set.CurManualDuty[Ptr_FAN]));
                                }
                                break;
                            }
                        }
                    }
                    else if (SubKeyNames[Ptr].IndexOf("Timings") == 0)
                    {
                        // "Timings1" selects channel 1, and each value name inside it is a numeric
                        // timing index: a value named "5" holding 20 sets
                        // ChannelItem[1].SetTimingValue[5] to 20. Timings only land in SM_Set; no
                        // command is queued for them.
                        GetIntValue = Convert.ToInt32(SubKeyNames[Ptr].Replace("Timings", ""), DataCenter.TheCulture);

                        foreach (KeyValuePair<string, object> SubItem in RegData)
                        {
                            GetArrayIndex = Convert.ToInt32(SubItem.Key, DataCenter.TheCulture);
                            SM_Set.ChannelItem[GetIntValue].SetTimingValue[GetArrayIndex] = Convert.ToInt32(SubItem.Value, DataCenter.TheCulture);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each fan's current mode, plus its curve or duty, from SM_Cur into SM_Set and
        /// saves them under Setting\FAN&lt;id&gt;. This covers every slot whose FanControl is
        /// Enable and whose ID is above DF_No and is neither the CPU nor the GPU fan. Values are as
        /// fresh as the last read into SM_Cur.
        /// </summary>
        internal void ReLoadFanData()
        {
            // Reload FAN Setting
            string FinalFANStr = "";

            for (int Idx = 0, FanID = 0; Idx < SM_Cur.CurFanID.Length; Idx++)
            {
                if (SM_Cur.FanControl[Idx] == (int)FAN_Control.Enable)
                {
                    FinalFANStr = "";

                    FanID = SM_Cur.CurFanID[Idx];

                    if (FanID > (int)Define_FAN_Info.DF_No && FanID != (int)Define_FAN_Info.DF_CPU && FanID != (int)Define_FAN_Info.DF_GPU)
                    {
                        SM_Set.CurMode[Idx] = SM_Cur.CurMode[Idx];

                        C_Registry.SetKeyValue(@"Setting\FAN" + FanID, "Mode", SM_Set.CurMode[Idx], RegistryValueKind.DWord);

                        switch (SM_Cur.CurMode[Idx])
                        {
                            case (int)SmartFAN_Mode.SmartFAN:
                                FinalFANStr = "SetSmartFAN;" + FanID + ";";
                                // Removing by prefix, including the trailing semicolon, drops only
                                // this fan's earlier curve command, since "SetSmartFAN;1;" does
                                // not match "SetSmartFAN;12;...". The new command uses the same
                                // format ParseRegData builds.
                                List_SendCommand.RemoveAll(x => x.IndexOf(FinalFANStr) == 0);

                                for (int Level = 0; Level < SM_Cur.SmartFAN_Level_Count; Level++)
                                {
                                    SM_Set.SmartFAN_Info[Idx].Level_T[Level] = SM_Cur.SmartFAN_Info[Idx].Level_T[Level];
                                    SM_Set.SmartFAN_Info[Idx].Level_D[Level] = SM_Cur.SmartFAN_Info[Idx].Level_D[Level];

                                    // Registry names use 1-based levels ("Level_1_T" for position
                                    // 0), matching what ParseRegData reads back.
                                    C_Registry.SetKeyValue(@"Setting\FAN" + FanID, "Level_" + (Level + 1) + "_T", SM_Set.SmartFAN_Info[Idx].Level_T[Level], RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Setting\FAN" + FanID, "Level_" + (Level + 1) + "_D", SM_Set.SmartFAN_Info[Idx].Level_D[Level], RegistryValueKind.DWord);

                                    FinalFANStr += SM_Set.SmartFAN_Info[Idx].Level_T[Level] + ";" + SM_Set.SmartFAN_Info[Idx].Level_D[Level] + ";";
                                }

                                List_SendCommand.Add(FinalFANStr);
                                break;
                            case (int)SmartFAN_Mode.ManualFAN:
                                // For manual mode only SM_Set and the saved duty are updated; no
                                // command is queued here.
                                SM_Set.CurManualDuty[Idx] = SM_Cur.CurManualDuty[Idx];

                                C_Registry.SetKeyValue(@"Setting\FAN" + FanID, "Duty", SM_Set.CurManualDuty[Idx], RegistryValueKind.DWord);
                                break;
                            default:

                                break;
                        }
                    }
                }
            }
        }

        internal void Launch_CC_Engine()
        {
            // Starts the engine executable from the Engine folder under Path_Root, with no window,
            // only when no process of that name is running. Any exception, including a failed
            // start, is swallowed, so Process_Main still begins polling and can reach its timeout.
            try
            {
                if (Process.GetProcessesByName(@"CC_Engine_x64").Length == 0)
                {
                    Process processCE = new Process();
                    processCE.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Engine\CC_Engine_x64.exe";
                    processCE.StartInfo.Arguments = "";
                    processCE.StartInfo.UseShellExecute = false;
                    processCE.StartInfo.CreateNoWindow = true;
                    processCE.Start();

                    // After a fixed 200 ms wait, every running instance is set to Normal priority.
                    SpinWait.SpinUntil(() => { return false; }, 200);

                    Process[] targetProcess = Process.GetProcessesByName(@"CC_Engine_x64");
                    foreach (var item in targetProcess)
                    {
                        item.PriorityClass = ProcessPriorityClass.Normal;
                    }
                }
            }
            catch (Exception) { }
        }

        internal void Release_CC_Engine()
        {
            // Starts a second run of the engine executable with the "Uninstall" argument while the
            // engine is running, and returns without waiting for it. Unlike Launch_CC_Engine there
            // is no try/catch, so a failed start reaches the caller.
            if (Process.GetProcessesByName(@"CC_Engine_x64").Length > 0)
            {
                Process processCE = new Process();
                processCE.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Engine\CC_Engine_x64.exe";
                processCE.StartInfo.Arguments = "Uninstall";
                processCE.StartInfo.UseShellExecute = false;
                processCE.StartInfo.CreateNoWindow = true;
                processCE.Start();
            }
        }
    }
}
