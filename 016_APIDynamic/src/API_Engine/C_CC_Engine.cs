/*
 * Starts an external engine process and watches the hardware state it publishes as JSON in a named
 * shared-memory block, guarded by a global mutex; it then turns saved registry settings into
 * command strings for that engine. Process_Main is the entry point: it clears stale values, checks
 * the version of an installed UI package, launches the engine and polls the shared memory once a
 * second until the board reports a support state or a timeout hits. When the board is supported,
 * it copies the snapshot SM_Cur into the editable SM_Set and runs CreateData, ParseRegData,
 * CoolingWizard_Update and SetCoolingWizard in that order, because each step relies on flags or
 * registry values an earlier step sets. RefreshPtrData rereads the snapshot later, and
 * ReLaunchAndSetCC_Engine restarts the engine and applies the fan profile again. Commands are
 * either sent at once through Define_Dll.SendCommand or queued as strings in List_SendCommand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.IO.MemoryMappedFiles;
using System.IO;
using System.Linq;

using Microsoft.Win32;
using CS_CommonAPI;
using UC_User_Scenario;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace API_Engine
{
    /// <summary>
    /// Holds the state of one engine connection; CoolingWizard_Update and ReLaunchAndSetCC_Engine
    /// reach the shared instance through DataCenter.CC_Engine rather than only through this
    /// object's own fields.
    /// </summary>
    class C_CC_Engine
    {

        #region // Variable definition

        /// <summary>
        /// Latest snapshot decoded from shared memory; each read replaces it whole, and a JSON
        /// parse error replaces it with a new default struct.
        /// </summary>
        internal Struct_CC_Engine SM_Cur = new Struct_CC_Engine();

        /// <summary>
        /// Target values to apply; filled as a separate copy of SM_Cur through a JSON round trip,
        /// so ParseRegData and ReLoadFanData can change it without touching the snapshot.
        /// </summary>
        internal Struct_CC_Engine SM_Set = new Struct_CC_Engine();

        /// <summary>
        /// Command strings in "Name;arg;arg" form built by ParseRegData and ReLoadFanData; in this
        /// class the list is only added to and pruned.
        /// </summary>
        internal List<string> List_SendCommand = new List<string>();

        /// <summary>
        /// Scratch results of the registry enumeration in ParseRegData; RegData is overwritten for
        /// each Setting subkey it reads.
        /// </summary>
        private string[] SubKeyNames = null;

        private Dictionary<string, object> RegData = null;

        // Buffer
        private int GetIntValue = 0;
        /// <summary>
        /// Scratch values shared by the branches of ParseRegData; each branch sets them before it
        /// reads them.
        /// </summary>
        private float GetFloatValue = 0;
        private int GetArrayIndex = 0;
        private string StrBuffer = "";

        /// <summary>
        /// Set by CreateData when the snapshot lists a ratio or base-clock frequency; while false,
        /// ParseRegData ignores the matching registry entries. Nothing in this class sets them back
        /// to false.
        /// </summary>
        private bool CC_HasRatio = false;
        private bool CC_HasBaseClock = false;

        /// <summary>
        /// -1 means no SelectCore entry has been read; 99 and 104 select one ratio for all cores,
        /// and any other value selects the per-core ratio list built after the ParseRegData loop.
        /// </summary>
        internal int SelectCore = -1;

        // MMF Shared Memory
        private bool bOpen_CC_Engine_Data = false;
        /// <summary>
        /// bOpen_CC_Engine_Data marks that the mutex was opened; bMap_CC_Engine_Data marks that a
        /// shared-memory read finished, which is what allows RefreshPtrData to read again. The
        /// timeout path clears it.
        /// </summary>
        private bool bMap_CC_Engine_Data = false;

        /// <summary>
        /// Set at the end of Process_Main when a module whose component name contains "AI Engine"
        /// has a positive ID; ChangeNVSetting sends to that component only then.
        /// </summary>
        private bool bInstallAIEngine = false;
        /// <summary>
        /// One-shot flag, so RefreshPtrData reseeds SM_Set from the snapshot only the first time
        /// the DRAM-init status reads 1.
        /// </summary>
        private bool bDRAMInitEnd = false;

        /// <summary>
        /// Fixed payloads for DataCenter.Transfer_ToAPI; ChangeNVSetting is the method that sends
        /// CMD_Master_Disabled.
        /// </summary>
        private static byte[] CMD_Master_Enabled = { 0x01, 0x01, 0x01, 0x01 };
        private static byte[] CMD_Master_Disabled = { 0x01, 0x01, 0x01, 0x02 };
        #endregion


        #region // Function Region

        private bool UI_Support(string UI_Ver)
        {
            if (string.IsNullOrEmpty(UI_Ver) == false)
            {
                try
                {
                    int[] CheckVer = { 2, 0, 27, 0 };
                    string[] GetArrayData = UI_Ver.Split('.');
                    // The length test makes inputs such as "2.0.27" or "2.0.27.0.1" fail outright
                    // instead of being compared.
                    if (GetArrayData.Length == CheckVer.Length)
                    {
                        int[] GetArrayValue = new int[4];
                        for (int i = 0; i < GetArrayData.Length; ++i)
                        {
                            GetArrayValue[i] = Convert.ToInt32(GetArrayData[i]);
                            // A lower part rejects at once and a higher part accepts at once;
                            // only an equal part moves on to compare the later parts.
                            if (GetArrayValue[i] < CheckVer[i]) return false;
                            if (GetArrayValue[i] > CheckVer[i]) return true;
                        }
                        return true;
                    }
                }
                catch { }
            }
            return false;
        }

        /// <summary>
        /// Runs the startup sequence and blocks the calling thread for up to about a minute of
        /// one-second polls, longer if the SCEWIN status restarts the window. When the UI check
        /// passes, it launches the engine, waits for a support state, then closes the engine
        /// channel, writes the final support value to two registry locations and looks for the AI
        /// Engine module.
        /// </summary>
        internal void Process_Main()
        {
            // Stops any running process named CC_Engine before a fresh start. Reading the first
            // process's module path and the kill loop share one try, so if that read throws, for
            // example on access denied, nothing is killed and the error is swallowed.
            try
            {
                Process[] p_Buffer = Process.GetProcessesByName("CC_Engine");

                if (p_Buffer.Length != 0)
                {
                    // First.
                    string p_Path_Root = p_Buffer[0].MainModule.FileName;

                    //Second.
                    for (int i = 0; i < p_Buffer.Length; ++i) p_Buffer[i].Kill();
                }
            }
            catch
            {
                
            }

            // Clear present data 
            C_Registry.SetKeyValue("MB", "CheckReset", 0, RegistryValueKind.DWord);

            // With the clear flag set, the three scenario values are reset to "None" only when
            // their key already exists, so no key is created here.
            if (DataCenter.IsClearRegValue)
            {
                if (C_Registry.IsKeyExist(@"Component\User Scenario\User Scenario"))
                {
                    C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "EngineerMode", "None", RegistryValueKind.String);
                    C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "Mode", "None", RegistryValueKind.String);
                    C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "RealMode", "None", RegistryValueKind.String);
                }
            }

            // Defaults to true, so a missing folder, a failed directory read or no matching
            // package still leads to launching the engine; only a matching package whose version
            // fails UI_Support sets it to false.
            bool bInstallUI = true;
            try
            {
                // Builds <system drive>\Program Files\WindowsApps from the root of the system
                // directory, so the path follows whichever drive holds the system.
                string sPath = System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), "Program Files", "WindowsApps");
                if (System.IO.Directory.Exists(sPath))
                {
                    foreach (string strSub in System.IO.Directory.GetDirectories(sPath))
                    {
                        // Folder names are trimmed to the text from the fixed prefix up to, but
                        // not including, the fixed suffix, which leaves a name and a version
                        // joined by underscores.
                        int index = strSub.IndexOf("9426MICRO");
                        if (index > -1)
                        {
                            string sName = strSub.Remove(0, index);
                            index = sName.IndexOf("_x64__kzh8wxbdkxb8p");
                            if (index > -1)
                            {
                                sName = sName.Remove(index);
                                // UI_Platform values 1 and 2 each look for their own package name;
                                // any other value checks nothing and leaves bInstallUI true.
                                switch (DataCenter.PlatformInfo.UI_Platform)
                                {
                                    case 1:
                                        if (sName.Contains("DragonCenter"))
                                        {
                                            index = sName.IndexOf("_");
                                            if (index > -1)
                                            {
                                                sName = sName.Remove(0, index + 1);
                                                bInstallUI = UI_Support(sName);
                                                if (bInstallUI)
                                                {
                                                    C_Log.Print($"  Found UI - Dragon Center Ver : {sName}");
                                                    // This break leaves only the switch; the folder scan
                                                    // goes on, so when several packages match,
                                                    // bInstallUI holds the result for the last one
                                                    // checked.
                                                    break;
                                                }
                                                else
                                                {
                                                    C_Log.Print($"  Found UI - Dragon Center Ver : {sName} (need to update new version).");
                                                }
                                            }
                                        }
                                        break;
                                    case 2:
                                        if (sName.Contains("CreatorCenter"))
                                        {
                                            index = sName.IndexOf("_");
                                            if (index > -1)
                                            {
                                                sName = sName.Remove(0, index + 1);
                                                bInstallUI = UI_Support(sName);
                                                if (bInstallUI)
                                                {
                                                    C_Log.Print($"  Found UI - Creator Center Ver : {sName}");
                                                    break;
                                                }
                                                else
                                                {
                                                    C_Log.Print($"  Found UI - Creator Center Ver : {sName} (need to update new version).");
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

            // When the UI is too old, the engine is never launched, SupportMB keeps its earlier
            // value and no support value is written to the registry.
            if (bInstallUI == false)
            {
            }
            else
            {
                C_Log.Print("  Launch CC_Engine");
                Launch_CC_Engine();

                // Each pass of the loop ends with a one-second wait, so the limit of 60 passes is
                // about one minute; the counter can be reset once, when the engine reports the
                // SCEWIN status.
                int iTimeoutCounts = 0, iTimeoutLimit = 60;
                bool bCheckSCEWIN = false;
                while (DataCenter.IsRunning)
                {
                    // Check master exist
                    if (bOpen_CC_Engine_Data == false)
                    {
                        try
                        {
                            // Until the mutex exists, OpenExisting throws and the pass only counts
                            // toward the timeout.
                            DataCenter.Mutex_CC_Engine = Mutex.OpenExisting("Global\\Access_CC_SharedMemory");
                            if (DataCenter.Mutex_CC_Engine != null)
                            {
                                bOpen_CC_Engine_Data = true;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Check RAM Exist
                    if (bOpen_CC_Engine_Data)
                    {
                        // The mutex is held across open, read and parse so the block is read as
                        // one piece; the release after the outer try/catch runs even when an
                        // exception inside was swallowed.
                        DataCenter.Mutex_CC_Engine.WaitOne();
                        try
                        {
                            using (var mmf = MemoryMappedFile.OpenExisting("SharedMemory_CC_Engine"))
                            {
                                using (var mmfStream = mmf.CreateViewStream())
                                {
                                    using (var reader = new BinaryReader(mmfStream))
                                    {
                                        // Check RAM Exist
                                        try
                                        {
                                            long lenBuffer = mmfStream.Length;
                                            // The whole view is read and decoded as UTF-8, and any
                                            // NUL padding after the JSON is removed before
                                            // parsing.
                                            string s_DeData = Encoding.UTF8.GetString(reader.ReadBytes((int)lenBuffer), 0, (int)lenBuffer).Replace("\0", string.Empty);
                                            try
                                            {
                                                // According to the sent shared memory content analysis
                                                SM_Cur = s_DeData.JSONDeSerializer<Struct_CC_Engine>();
                                            }
                                            catch (Exception e)
                                            {
                                                C_Log.Print("  " + e.Message);
                                                C_Log.Print("  " + s_DeData);
                                                // After a parse error the snapshot becomes a default
                                                // struct, yet the read still counts as complete just
                                                // below, so the support checks then run on default
                                                // values.
                                                SM_Cur = new Struct_CC_Engine();
                                            }

                                            // Memory parsing complete
                                            bMap_CC_Engine_Data = true;

                                        }
                                        catch (System.Exception except)
                                        {
                                            C_Log.Print("  MMF_Stream : " + except.Message);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        DataCenter.Mutex_CC_Engine.ReleaseMutex();

                        // bMap_CC_Engine_Data stays true after the first finished read, so later
                        // passes test the latest snapshot even when a later open or read fails.
                        if (bMap_CC_Engine_Data)
                        {
                            // DC_SCEWIN is answered with a command on each pass while the loop
                            // keeps polling for a final state.
                            if (SM_Cur.MBSupport == (int)MB_Support.DC_SCEWIN)
                            {
                                Define_Dll.SendCommand("DC_SCEWIN");
                            }
                            else if (SM_Cur.MBSupport == (int)MB_Support.ED             // Engineer-notebook version mode.
                                  || SM_Cur.MBSupport == (int)MB_Support.Enabled        // Normal Mode
                                  || SM_Cur.MBSupport == (int)MB_Support.SCEWIN_Enabled // Debug Mode
                                )
                            {
                                // SupportMB is set first because CoolingWizard_Update reads it to
                                // decide whether to write per-fan settings; CreateData must run
                                // before ParseRegData because ParseRegData checks the flags that
                                // CreateData sets.
                                DataCenter.SupportMB = true;

                                // The JSON round trip gives SM_Set its own arrays, so edits to
                                // SM_Set do not show up in SM_Cur.
                                SM_Set = SM_Cur.JSONSerializer().JSONDeSerializer<Struct_CC_Engine>();

                                CreateData(); //find out hasRatio & hasBaseClock.

                                ParseRegData();

                                CoolingWizard_Update();

                                // SetCoolingWizard acts on the mode that CoolingWizard_Update just
                                // stored in DataCenter.
                                SetCoolingWizard();

                                break;
                            }
                            else if (SM_Cur.MBSupport == (int)MB_Support.Disabled)
                            {
                                DataCenter.SupportMB = false;
                                break;
                            }
                            else
                            {
                                // The first time status byte 16 reads 1, the window restarts with
                                // 60 fresh passes; bCheckSCEWIN stops this from happening twice,
                                // and the length test guards the index.
                                if (!bCheckSCEWIN && ((SM_Cur.OtherStatus != null) && (SM_Cur.OtherStatus.Length > 16) && (SM_Cur.OtherStatus[16] == 1)))
                                {
                                    C_Log.Print($"  Launch CC_Engine : reset check SCEWIN timeout.");
                                    bCheckSCEWIN = true;
                                    iTimeoutCounts = 0;
                                    iTimeoutLimit = 60; //60*2000(ms)
                                }
                                else
                                {
                                    // On SMBus_Fail the mutex handle is closed and
                                    // bOpen_CC_Engine_Data is cleared, so the next pass opens the
                                    // mutex again and rereads.
                                    if (SM_Cur.MBSupport == (int)MB_Support.SMBus_Fail)
                                    {
                                        DataCenter.Mutex_CC_Engine.Close();
                                        bOpen_CC_Engine_Data = false;
                                    }
                                }
                            }
                        }
                    }

                    // On timeout, support is forced off, bMap_CC_Engine_Data is cleared so that
                    // RefreshPtrData stops reading, and the driver is released.
                    if (iTimeoutCounts < iTimeoutLimit)
                    {
                        ++iTimeoutCounts;
                        // The pass count is logged only while the SDK IsDebug value is 1.
                        if (C_Registry.GetKeyIntValue(@"Component\SDK", "IsDebug") == 1) C_Log.Print($"  bCheckSCEWIN : {bCheckSCEWIN}, iTimeoutCounts : {iTimeoutCounts}, iTimeoutLimit : {iTimeoutLimit}");
                    }
                    else
                    {
                        C_Log.Print($"  Launch CC_Engine : Timeout");
                        DataCenter.SupportMB = false;
                        SM_Cur.MBSupport = (int)MB_Support.Disabled;
                        bMap_CC_Engine_Data = false;
                        Define_Dll.SendCommand("ReleaseDriver");
                        break;
                    }
                    // SpinUntil with a condition that is never true simply waits out its
                    // one-second timeout.
                    SpinWait.SpinUntil(() => false, 1000);

                }

                // Force Close CC_Engine
                Define_Dll.SendCommand("DC_Close");

                // This code runs after the loop however it ended, including when
                // DataCenter.IsRunning turned false. The extra tool starts only when the board is
                // supported and the SuperIO registry value names one of the two listed chips.
                if (DataCenter.SupportMB)
                {
                    string sSuperIO = C_Registry.GetKeyValue("CC_Engine", "SuperIO");
                    if(!string.IsNullOrEmpty(sSuperIO) && (sSuperIO.Contains("NCT6687D") || sSuperIO.Contains("NCT5887D"))) Launch_SIO_FW_Tool();
                }
                // Both registry values receive the final MBSupport, which is Disabled after a
                // timeout.
                C_Registry.SetKeyValue("MB", "IsSupport", SM_Cur.MBSupport, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_MB", SM_Cur.MBSupport, RegistryValueKind.DWord);

                C_Log.Print("  Parse CC_Engine (Support) : " + SM_Cur.MBSupport.ToString());

                // The first module whose component name contains "AI Engine" supplies the ID; an
                // ID of 0 or no match leaves bInstallAIEngine false.
                int id = 0;
                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                {
                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                    {
                        id = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        break;
                    }
                }
                if (id > 0) bInstallAIEngine = true;
            }

        }

        /// <summary>
        /// Rereads the shared memory into SM_Cur, with the same locking and NUL stripping as
        /// Process_Main. It reads only after Process_Main has finished a read without a timeout;
        /// otherwise it does nothing and SM_Cur keeps its old value. ReLaunchAndSetCC_Engine calls
        /// it while it polls.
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
                        using (var mmfStream = mmf.CreateViewStream())
                        {
                            using (var reader = new BinaryReader(mmfStream))
                            {
                                // Check RAM Exist
                                try
                                {
                                    long len = mmfStream.Length;
                                    string s_DeData = Encoding.UTF8.GetString(reader.ReadBytes((int)len), 0, (int)len).Replace("\0", string.Empty);
                                    try
                                    {
                                        SM_Cur = s_DeData.JSONDeSerializer<Struct_CC_Engine>();

                                        // The first snapshot that reports DRAM init as done
                                        // reseeds SM_Set once, from a separate parse so the two
                                        // objects do not share arrays. If OtherStatus is null,
                                        // this line throws and the catch below resets SM_Cur.
                                        if (bDRAMInitEnd == false)
                                        {
                                            if (SM_Cur.OtherStatus[(int)eOtherStatus.DRAMInitEnd] == 1)
                                            {
                                                SM_Set = s_DeData.JSONDeSerializer<Struct_CC_Engine>(); //initial only once.
                                                bDRAMInitEnd = true;
                                            }
                                        }

                                    }
                                    catch (Exception e)
                                    {
                                        C_Log.Print("  " + e.Message);
                                        C_Log.Print("  " + s_DeData);
                                        SM_Cur = new Struct_CC_Engine();
                                    }
                                }
                                catch (Exception) { }

                            }

                        }

                    }
                }
                catch
                {
                }

                // Reached on every path, because every exception inside is caught.
                DataCenter.Mutex_CC_Engine.ReleaseMutex();


            }
        }

        /// <summary>
        /// Scans the frequency IDs the engine reports and raises CC_HasRatio or CC_HasBaseClock;
        /// other IDs are ignored.
        /// </summary>
        internal void CreateData()
        {
            for (int i = 0; i < SM_Cur.FrequencyID.Length; i++)
            {
                switch(SM_Cur.FrequencyID[i])
                {
                    case (int)eFrequency.Ratio: CC_HasRatio = true; break;
                    case (int)eFrequency.BaseClock: CC_HasBaseClock = true; break;
                }
            }
        }

        /// <summary>
        /// Turns saved registry settings into SM_Set values and queued commands. The first pass
        /// matches values under Component\Engine\CC_Data by key prefix; while
        /// DataCenter.IsClearRegValue is set, most of these entries are deleted instead of applied.
        /// After that loop, one SetRatio command is queued if a SelectCore entry was read. The
        /// second pass reads each subkey of Setting named FAN&lt;n&gt; or Timings&lt;c&gt;. Values
        /// outside the engine's reported ranges are dropped without a message.
        /// </summary>
        private void ParseRegData()
        {
            RegData = C_Registry.GetSubKeyValues("Component\\Engine\\CC_Data");
            foreach (var item in RegData)
            {
                // The prefix tests use IndexOf(...) == 0, and a key such as "CurRatio" does not
                // start with "Ratio", so each key reaches its own branch whatever the order of the
                // tests.
                if (item.Key.IndexOf("SelectCore") == 0)
                {
                    if (SM_Cur.SyncCore == 1)
                    {
                        // With sync-core on, 99 is used whatever value is stored.
                        SelectCore = 99;
                    }
                    else
                    {
                        SelectCore = Convert.ToInt32(item.Value.ToString(), DataCenter.TheCulture); //see Enum Define in Define of API Engine
                        // For a per-core selection, each core's ratio is read from Ratio<j>,
                        // divided by 1,000,000 and rounded into a byte; a later Ratio<j> entry in
                        // this same loop may overwrite it using the /100 scaling.
                        if ((SelectCore != 99) && !(SelectCore == 104))
                        {
                            for (int j = 0; j < SM_Cur.CoreNo; ++j)
                            {
                                SM_Set.CurCPURatioLimit[j] =
                                    Convert.ToByte(
                                        Math.Round(Convert.ToDouble(
                                            C_Registry.GetKeyIntValue("Component\\Engine\\CC_Data", "Ratio" + j.ToString())/1000000  
                                            )
                                        )
                                      );
                            }
                        }
                    }
                }
                else if (item.Key.IndexOf("BaseClock") == 0)
                {
                    if (CC_HasBaseClock)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey("Component\\Engine\\CC_Data", item.Key);
                        }
                        else
                        {
                            GetFloatValue = (float)Convert.ToDouble(item.Value.ToString(), DataCenter.TheCulture) / 10; //CC UI Issue - Translate 1005 to 100.5.                   
                            // Example: a stored 1005 becomes 100.5; if that lies in the reported
                            // range it is stored and queued as "SetClock;100.5", otherwise nothing
                            // happens.
                            if (GetFloatValue >= SM_Cur.FrequencyItem[(int)eFrequency.BaseClock].MinFreqValue && GetFloatValue <= SM_Cur.FrequencyItem[(int)eFrequency.BaseClock].MaxFreqValue)
                            {
                                SM_Set.FrequencyItem[(int)eFrequency.BaseClock].CurValue = GetFloatValue;

                                List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetClock;{0:0.0}", SM_Set.FrequencyItem[(int)eFrequency.BaseClock].CurValue));
                            }
                        }
                    }
                }
                else if (item.Key.IndexOf("CurRatio") == 0)
                {
                    if (CC_HasRatio)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey("Component\\Engine\\CC_Data", item.Key);
                        }
                        else
                        {
                            //CC UI Issue - Translate 3300 to 33.
                            GetFloatValue = (float)Convert.ToDouble(item.Value.ToString(), DataCenter.TheCulture) / 100;

                            // CurRatio only updates SM_Set and queues nothing here; the value is
                            // sent by the SetRatio command built after the loop when SelectCore is
                            // 99 or 104.
                            if (GetFloatValue >= SM_Cur.FrequencyItem[(int)eFrequency.Ratio].MinFreqValue && GetFloatValue <= SM_Cur.FrequencyItem[(int)eFrequency.Ratio].MaxFreqValue)
                            {
                                SM_Set.FrequencyItem[(int)eFrequency.Ratio].CurValue = GetFloatValue;
                            }
                        }
                    }
                }
                else if (item.Key.IndexOf("Ratio") == 0)
                {
                    if (CC_HasRatio)
                    {
                        if (DataCenter.IsClearRegValue)
                        {
                            C_Registry.DeleteKey("Component\\Engine\\CC_Data", item.Key);
                        }
                        else
                        {
                            // The index is the key's suffix: "Ratio3" with the value 4500 gives
                            // index 3 and ratio 45, stored as byte 45 in CurCPURatioLimit[3] when
                            // it is in range.
                            GetArrayIndex = Convert.ToInt32(item.Key.Replace("Ratio", ""), DataCenter.TheCulture);

                            //CC UI Issue - Translate 3300 to 33.
                            GetFloatValue = (float)Convert.ToDouble(item.Value.ToString(), DataCenter.TheCulture) / 100;

                            if (GetArrayIndex != 99) // Bypass Sync All
                            {
                                if (GetFloatValue >= SM_Cur.FrequencyItem[(int)eFrequency.Ratio].MinFreqValue && GetFloatValue <= SM_Cur.FrequencyItem[(int)eFrequency.Ratio].MaxFreqValue)
                                {
                                    SM_Set.CurCPURatioLimit[GetArrayIndex] = Convert.ToByte(Convert.ToInt32(GetFloatValue));
                                }
                            }

                        }
                    }
                }
                else if (item.Key.IndexOf("Vol") == 0)
                {
                    if (DataCenter.IsClearRegValue)
                    {
                        C_Registry.DeleteKey("Component\\Engine\\CC_Data", item.Key);
                    }
                    else
                    {
                        // "Vol2" targets VoltageItem[2]. The stored value is a step index checked
                        // against RangeMinIndex..RangeMaxIndex, and only items with Control > 0
                        // are applied, which queues "SetVoltage;2;<index>".
                        GetArrayIndex = Convert.ToInt32(item.Key.Replace("Vol", ""), DataCenter.TheCulture);

                        if (SM_Cur.VoltageItem[GetArrayIndex].Control > 0)
                        {
                            GetIntValue = Convert.ToInt32(item.Value, DataCenter.TheCulture);
                            if (GetIntValue >= SM_Cur.VoltageItem[GetArrayIndex].RangeMinIndex && GetIntValue <= SM_Cur.VoltageItem[GetArrayIndex].RangeMaxIndex)
                            {
                                SM_Set.VoltageItem[GetArrayIndex].CurIndex = GetIntValue;
                                List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, SM_Set.VoltageItem[GetArrayIndex].CurIndex));
                            }
                        }

                    }
                }
            }


            // SelectCore stays -1 when no SelectCore entry exists, so no ratio command is queued
            // then; none is queued while clearing either.
            if (SelectCore > -1)
            {
                if (DataCenter.IsClearRegValue == false)
                {
                    if (SelectCore == 99 || SelectCore == 104)
                    {
                        // One ratio for all cores, for example "SetRatio;99;45.000000".
                        List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", SelectCore, SM_Set.FrequencyItem[(int)eFrequency.Ratio].CurValue));

                    }
                    else
                    {
                        // Per-core list: with CoreNo 2 and limits 45 and 44 this builds
                        // "SetRatio;399;45.000000;44.000000", with the final semicolon removed;
                        // with CoreNo 0 only the semicolon after 399 is removed.
                        string str = "SetRatio;399;";
                        for (int i = 0; i < SM_Cur.CoreNo; ++i)
                        {
                            str += string.Format(DataCenter.TheCulture, "{0:0.000000};", SM_Set.CurCPURatioLimit[i]);
                        }
                        if (SM_Cur.CoreNo >= 0) str = str.Remove(str.Length - 1);

                        List_SendCommand.Add(str);
                    }

                }
            }

            // Second pass over the Setting subkeys; each subkey's values are read before its name
            // is checked, so subkeys with other names are read and then ignored.
            SubKeyNames = C_Registry.GetSubKeyNames(@"Setting");
            if (SubKeyNames != null)
            {
                for (int i = 0; i < SubKeyNames.Length; ++i)
                {
                    RegData = C_Registry.GetSubKeyValues(@"Setting\" + SubKeyNames[i]);
                    if (SubKeyNames[i].IndexOf("FAN") == 0)
                    {
                        // "FAN5" gives fan ID 5; the loop finds the slot j whose CurFanID equals
                        // 5, and the settings go into that slot of SM_Set. IDs 13 and 14 never
                        // match, because of the test inside the loop.
                        GetIntValue = Convert.ToInt32(SubKeyNames[i].Replace("FAN", ""), DataCenter.TheCulture);

                        for (int j = 0; j < SM_Cur.FanCounts; ++j)
                        {
                            if (GetIntValue != 13 && GetIntValue != 14) // Bypass 13: cpu_vrm_temp, 14: sa_vrm_temp
                            {
                                if (GetIntValue == SM_Cur.CurFanID[j]) // Find the supported fan.
                                {
                                    foreach (var sub_Item in RegData)
                                    {
                                        if (sub_Item.Key.Equals("Mode"))
                                        {
                                            SM_Set.CurMode[j] = Convert.ToInt32(sub_Item.Value, DataCenter.TheCulture);
                                        }
                                        else if (sub_Item.Key.Equals("TempSource"))
                                        {
                                            SM_Set.DefFan_TempID[j] = (Temperature_ID)Convert.ToInt32(sub_Item.Value, DataCenter.TheCulture);

                                            // Fan IDs 1 to 3 store the temperature source but get
                                            // no SetSmartFANTemperatureSource command.
                                            if (GetIntValue != 1 && GetIntValue != 2 && GetIntValue != 3) List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", GetIntValue, Convert.ToInt32(sub_Item.Value, DataCenter.TheCulture)));
                                        }
                                        else if (sub_Item.Key.IndexOf("Level_") == 0)
                                        {
                                            // "Level_2_T" becomes "2_T" and then "2", which fills
                                            // Level_T[1]; level numbers start at 1 in the registry
                                            // and at 0 in the arrays.
                                            StrBuffer = sub_Item.Key.Replace("Level_", "");

                                            if (StrBuffer.Contains("_T"))
                                            {
                                                StrBuffer = StrBuffer.Replace("_T", "");
                                                int i_Buffer;
                                                if (int.TryParse(StrBuffer, out i_Buffer))
                                                {
                                                    SM_Set.SmartFAN_Info[j].Level_T[i_Buffer - 1] = Convert.ToByte(sub_Item.Value, DataCenter.TheCulture);
                                                }

                                            }
                                            else if (StrBuffer.Contains("_D"))
                                            {
                                                StrBuffer = StrBuffer.Replace("_D", "");
                                                int i_Buffer;
                                                if (int.TryParse(StrBuffer, out i_Buffer))
                                                {
                                                    SM_Set.SmartFAN_Info[j].Level_D[i_Buffer - 1] = Convert.ToByte(sub_Item.Value, DataCenter.TheCulture);
                                                }
                                            }
                                        }
                                        else if (sub_Item.Key.IndexOf("Duty") == 0)
                                        {
                                            SM_Set.CurManualDuty[j] = Convert.ToInt32(sub_Item.Value, DataCenter.TheCulture);
                                        }
                                    }

                                    // After all values of the subkey are read, mode 1 queues
                                    // "SetSmartFAN;<id>;T1;D1;T2;D2;..." for SmartFAN_Level_Count
                                    // levels, mode 2 queues "SetManualFAN;<id>;<duty>;", and other
                                    // modes queue nothing. The break then stops at the first
                                    // matching slot.
                                    if (SM_Set.CurMode[j] == 1) { //SmartFAN
                                        StrBuffer = "";
                                        for (int k = 0; k < SM_Cur.SmartFAN_Level_Count; k++)
                                        {
                                            StrBuffer += string.Format(DataCenter.TheCulture, "{0};{1};", SM_Set.SmartFAN_Info[j].Level_T[k], SM_Set.SmartFAN_Info[j].Level_D[k]);
                                        }
                                        List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", GetIntValue, StrBuffer));
                                    } else if (SM_Set.CurMode[j] == 2) {//Manual FAN
                                        List_SendCommand.Add(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", GetIntValue, SM_Set.CurManualDuty[j]));
                                    }

                                    break;
                                }
                            }
                        }
                    }
                    else if (SubKeyNames[i].IndexOf("Timings") == 0)
                    {
                        // "Timings1" selects ChannelItem[1], and each value name is an index into
                        // SetTimingValue; timings are only stored in SM_Set, and no command is
                        // queued.
                        GetIntValue = Convert.ToInt32(SubKeyNames[i].Replace("Timings", ""), DataCenter.TheCulture);

                        foreach (var sub_Item in RegData)
                        {
                            GetArrayIndex = Convert.ToInt32(sub_Item.Key, DataCenter.TheCulture);
                            SM_Set.ChannelItem[GetIntValue].SetTimingValue[GetArrayIndex] = Convert.ToInt32(sub_Item.Value, DataCenter.TheCulture);
                        }
                    }


                }


            }

        }

        /// <summary>
        /// Reads the saved per-user fan profile, the CW_Data value named after the current user,
        /// but only when the Cooling Wizard Version registry value is non-empty. It stores the
        /// chosen mode in DataCenter and in the CoolingWizardMode registry value. On supported
        /// gaming or workstation boards it also writes each fan's Mode, Duty and Level values into
        /// Setting\FAN&lt;id&gt;, the keys ParseRegData reads. Any exception is logged and ends the
        /// update.
        /// </summary>
        public void CoolingWizard_Update()
        {
            try
            {
                string CoolingWizard_Version = C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version");
                if (!string.IsNullOrEmpty(CoolingWizard_Version))
                {
                    // Cooling Wizard execute 
                    DataCenter.bCoolingWizard = true;

                    DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;
                    C_Log.Print("CurrentUserSID : " + DataCenter.currentusersid);

                    // Read Cooling Wizard current value
                    string CoolingWizard_CurrentValue = C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                    if (string.IsNullOrWhiteSpace(CoolingWizard_CurrentValue) == false)
                    {
                        // The value is first parsed as a list of per-model entries; when that
                        // gives null, it is parsed as a single entry.
                        List<StructData_SyncFan> buffData = CoolingWizard_CurrentValue.JSONDeSerializer<List<StructData_SyncFan>>();
                        if (buffData == null)
                        {
                            StructData_SyncFan Data_Item = CoolingWizard_CurrentValue.JSONDeSerializer<StructData_SyncFan>();
                            if (Data_Item != null)
                            {                               
                                if (Data_Item.Content != null)
                                {
                                    if (Data_Item.Content.Count > 0)
                                    {
                                        // _Profile picks the active entry of Content, and the mode
                                        // stored is that entry's _US_Mode.
                                        int p_Index = Data_Item._Profile;
                                        List<StructData_SyncFan.StructData_Content> p_Content = Data_Item.Content;

                                        DataCenter.iCoolingWizard_CurrentMode = p_Content[p_Index]._US_Mode;
                                        C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "CoolingWizardMode", DataCenter.iCoolingWizard_CurrentMode, RegistryValueKind.DWord);

                                        // Besides Cooling Wizard to Do
                                        if (DataCenter.SupportMB && (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Gaming || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Workstation))
                                        {
                                            // Up to 15 fan slots are checked, and a slot with fan
                                            // ID 0 is skipped. Mode and Duty are written only when
                                            // both arrays exist, and each only when its array
                                            // reaches that slot.
                                            for (int i = 0; i < 15; i++)
                                            {
                                                if (DataCenter.CC_Engine.SM_Cur.CurFanID[i] > 0)
                                                {
                                                    if (p_Content[p_Index].CurMode != null && p_Content[p_Index].CurManualDuty != null)
                                                    {
                                                        if (p_Content[p_Index].CurMode.Length > i) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[i]), "Mode", p_Content[p_Index].CurMode[i], RegistryValueKind.DWord);
                                                        if (p_Content[p_Index].CurManualDuty.Length > i) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[i]), "Duty", p_Content[p_Index].CurManualDuty[i], RegistryValueKind.DWord);
                                                    }
                                                    // Levels 1 to 4 are written when the slot's mode is
                                                    // 1 or a key named Level_1_T exists, and only for as
                                                    // many levels as each array holds.
                                                    if (p_Content[p_Index].CurMode[i] == 1 || C_Registry.IsKeyExist("Level_1_T"))
                                                    {
                                                        if (p_Content[p_Index].SmartFAN_Info != null && p_Content[p_Index].SmartFAN_Info.Length > i)
                                                        {
                                                            if (p_Content[p_Index].SmartFAN_Info[i].Level_T != null && p_Content[p_Index].SmartFAN_Info[i].Level_D != null)
                                                            {
                                                                for (int j = 0; j < 4; j++)
                                                                {
                                                                    string temp_T = string.Format("Level_{0}_T", j + 1);
                                                                    string temp_D = string.Format("Level_{0}_D", j + 1);
                                                                    if (p_Content[p_Index].SmartFAN_Info[i].Level_T.Length > j) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[i]), temp_T, p_Content[p_Index].SmartFAN_Info[i].Level_T[j], RegistryValueKind.DWord);
                                                                    if (p_Content[p_Index].SmartFAN_Info[i].Level_D.Length > j) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[i]), temp_D, p_Content[p_Index].SmartFAN_Info[i].Level_D[j], RegistryValueKind.DWord);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else //New Structure.
                        {
                            for (int i = 0; i < buffData.Count; i++)
                            {
                                // Only entries whose _Model equals PlatformInfo.MKT apply; when
                                // several match, each is applied in turn and the mode of the last
                                // one remains.
                                if (buffData[i]._Model.Equals(DataCenter.PlatformInfo.MKT))
                                {
                                    if (buffData[i].Content != null)
                                    {
                                        if (buffData[i].Content.Count > 0)
                                        {
                                            int p_Index = buffData[i]._Profile;
                                            List<StructData_SyncFan.StructData_Content> p_Content = buffData[i].Content;

                                            DataCenter.iCoolingWizard_CurrentMode = p_Content[p_Index]._US_Mode;
                                            C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "CoolingWizardMode", DataCenter.iCoolingWizard_CurrentMode, RegistryValueKind.DWord);

                                            // Besides Cooling Wizard to Do
                                            if (DataCenter.SupportMB && (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Gaming || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Workstation))
                                            {
                                                // Same per-fan registry writes as in the
                                                // single-entry layout above, with j as the slot
                                                // index.
                                                for (int j = 0; j < 15; j++)
                                                {
                                                    if (DataCenter.CC_Engine.SM_Cur.CurFanID[j] > 0)
                                                    {
                                                        if (p_Content[p_Index].CurMode != null && p_Content[p_Index].CurManualDuty != null)
                                                        {
                                                            if (p_Content[p_Index].CurMode.Length > j) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[j]), "Mode", p_Content[p_Index].CurMode[j], RegistryValueKind.DWord);
                                                            if (p_Content[p_Index].CurManualDuty.Length > j) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[j]), "Duty", p_Content[p_Index].CurManualDuty[j], RegistryValueKind.DWord);
                                                        }
                                                        if (p_Content[p_Index].CurMode[j] == 1 || C_Registry.IsKeyExist("Level_1_T"))
                                                        {
                                                            if (p_Content[p_Index].SmartFAN_Info != null && p_Content[p_Index].SmartFAN_Info.Length > j)
                                                            {
                                                                if (p_Content[p_Index].SmartFAN_Info[j].Level_T != null && p_Content[p_Index].SmartFAN_Info[j].Level_D != null)
                                                                {
                                                                    for (int k = 0; k < 4; k++)
                                                                    {
                                                                        string temp_T = string.Format("Level_{0}_T", k + 1);
                                                                        string temp_D = string.Format("Level_{0}_D", k + 1);
                                                                        if (p_Content[p_Index].SmartFAN_Info[j].Level_T.Length > k) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[j]), temp_T, p_Content[p_Index].SmartFAN_Info[j].Level_T[k], RegistryValueKind.DWord);
                                                                        if (p_Content[p_Index].SmartFAN_Info[j].Level_D.Length > k) C_Registry.SetKeyValue(string.Format("Setting\\FAN{0}", DataCenter.CC_Engine.SM_Cur.CurFanID[j]), temp_D, p_Content[p_Index].SmartFAN_Info[j].Level_D[k], RegistryValueKind.DWord);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        //Launch CW First time
                        DataCenter.iCoolingWizard_CurrentMode = DataCenter.PlatformInfo.PlatformType == Enum_Platform.Creator ? (int)eCoolingWizard_CurrentMode.Ultra_Quiet : (int)eCoolingWizard_CurrentMode.Full_Speed; //CoolingWizard default
                        // lock key to initial ultral quiet/ full speed.
                        C_Registry.SetKeyValue(@"Component\Engine\Lock", "Fan", DataCenter.iCoolingWizard_CurrentMode == (int)eCoolingWizard_CurrentMode.Full_Speed ? (int)eFAN_Mode.Smart : (int)eFAN_Mode.Manual, RegistryValueKind.DWord);
                        // With no saved profile, the default chosen just above is also recorded as
                        // CoolingWizardMode: Creator platforms start at Ultra_Quiet and others at
                        // Full_Speed, and the fan lock is Smart for Full_Speed and Manual
                        // otherwise.
                        C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "CoolingWizardMode", DataCenter.iCoolingWizard_CurrentMode, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception coolingwizardex)
            {
                C_Log.Print("CoolingWizard_Update : " + coolingwizardex.Message); 
            }
        }

        /// <summary>
        /// Sends SetFanModebyCoolingWizard with the current mode, for example
        /// "SetFanModebyCoolingWizard;0;". Mode 2 sends nothing, mode 1 sends only while the
        /// scenario Mode registry value is not "None", and every other mode sends.
        /// </summary>
        public void SetCoolingWizard()
        {
            C_Log.Print($"CoolingWizard CurrentMode : {DataCenter.iCoolingWizard_CurrentMode}");
            if (DataCenter.iCoolingWizard_CurrentMode == 2)
            {
            }
            else if (DataCenter.iCoolingWizard_CurrentMode == 1)
            {
                string us_mode = C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "Mode");
                if (us_mode != "None")
                {
                    Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetFanModebyCoolingWizard;{0};", DataCenter.iCoolingWizard_CurrentMode));
                }                
            }
            else
            {
                Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetFanModebyCoolingWizard;{0};", DataCenter.iCoolingWizard_CurrentMode));
            }
        }

        /// <summary>
        /// For each fan slot under manual fan control with a usable ID (not 0, 13 or 14), copies
        /// the mode and settings from the snapshot into SM_Set and into the Setting\FAN&lt;id&gt;
        /// registry key; a slot in smart mode also queues a fresh SetSmartFAN command.
        /// </summary>
        internal void ReLoadFanData()
        {
            string FinalFANStr = "";

            for (int i = 0, j = 0; j < SM_Cur.CurFanID.Length; j++) 
            {
                if (SM_Cur.FanControl[j] == (int)eFanControl.Manual)
                {
                    FinalFANStr = "";
                    i = SM_Cur.CurFanID[j];

                    if (i > 0 && i != 13 && i != 14) // Bypass 13: cpu_vrm_temp, 14: sa_vrm_temp
                    {
                        SM_Set.CurMode[j] = SM_Cur.CurMode[j];
                        C_Registry.SetKeyValue(@"Setting\FAN" + i, "Mode", SM_Set.CurMode[j], RegistryValueKind.DWord);

                        switch (SM_Cur.CurMode[j])
                        {
                            case (int)eFAN_Mode.Smart:

                                FinalFANStr = "SetSmartFAN;" + i.ToString() + ";";
                                // The prefix includes the trailing semicolon, so "SetSmartFAN;1;"
                                // removes queued commands for fan 1 but not for fan 13; only the
                                // newest curve for each fan stays queued.
                                List_SendCommand.RemoveAll(x => x.IndexOf(FinalFANStr) == 0);//Remove the same cmd to avoid drop FPS when cmd is too much.
                                for (int k = 0; k < SM_Cur.SmartFAN_Level_Count; k++)
                                {
                                    SM_Set.SmartFAN_Info[j].Level_T[k] = SM_Cur.SmartFAN_Info[j].Level_T[k];
                                    SM_Set.SmartFAN_Info[j].Level_D[k] = SM_Cur.SmartFAN_Info[j].Level_D[k];

                                    C_Registry.SetKeyValue(@"Setting\FAN" + i, "Level_" + (k + 1).ToString() + "_T", SM_Set.SmartFAN_Info[j].Level_T[k], RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Setting\FAN" + i, "Level_" + (k + 1).ToString() + "_D", SM_Set.SmartFAN_Info[j].Level_D[k], RegistryValueKind.DWord);

                                    // With two levels at 40/30 and 60/50, fan 5 gives
                                    // "SetSmartFAN;5;40;30;60;50;".
                                    FinalFANStr = FinalFANStr + SM_Set.SmartFAN_Info[j].Level_T[k].ToString() + ";" + SM_Set.SmartFAN_Info[j].Level_D[k].ToString() + ";";
                                }
                                List_SendCommand.Add(FinalFANStr);

                                break;

                            // A manual duty is saved to SM_Set and to the registry only; no
                            // command is queued.
                            case (int)eFAN_Mode.Manual:

                                SM_Set.CurManualDuty[j] = SM_Cur.CurManualDuty[j];
                                C_Registry.SetKeyValue(@"Setting\FAN" + i, "Duty", SM_Set.CurManualDuty[j], RegistryValueKind.DWord);

                                break;

                            default:

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the engine executable from Path_Root\Engine only when no CC_Engine_x64 process
        /// exists, passing the argument through ("memory" when ReLaunchAndSetCC_Engine calls it).
        /// After 200 ms it sets every CC_Engine_x64 process to Normal priority. Failures are
        /// swallowed, so the caller sees no error.
        /// </summary>
        internal void Launch_CC_Engine(string sArguments = "")
        {
            try
            {
                if (Process.GetProcessesByName("CC_Engine_x64").Length == 0)
                {
                    Process p_Buffer = new Process();                     
                    p_Buffer.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Engine\CC_Engine_x64.exe";
                    p_Buffer.StartInfo.Arguments = sArguments; //no argument = without log.
                    p_Buffer.StartInfo.UseShellExecute = false;
                    p_Buffer.StartInfo.CreateNoWindow = true;
                    p_Buffer.Start();

                    SpinWait.SpinUntil(() => false, 200);

                    Process[] aryProcess = Process.GetProcessesByName("CC_Engine_x64");
                    foreach (var _item in aryProcess)
                    {
                        _item.PriorityClass = ProcessPriorityClass.Normal;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the engine executable again with "Uninstall" while an engine process exists; it
        /// does not wait, so callers poll for the process to exit.
        /// </summary>
        internal void Release_CC_Engine()
        {
            if (Process.GetProcessesByName("CC_Engine_x64").Length != 0)
            {
                Process p_Buffer = new Process();
                p_Buffer.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Engine\CC_Engine_x64.exe";
                p_Buffer.StartInfo.Arguments = "Uninstall";
                p_Buffer.StartInfo.UseShellExecute = false;
                p_Buffer.StartInfo.CreateNoWindow = true;
                p_Buffer.Start();
            }
        }

        /// <summary>
        /// Starts the tool from the Lib folder unless a process with that name is already running;
        /// errors are swallowed.
        /// </summary>
        internal void Launch_SIO_FW_Tool()
        {
            try
            {
                if (Process.GetProcessesByName("SIO EC FW Tool").Length == 0)
                {
                    Process p_Buffer = new Process();
                    p_Buffer.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Lib\SIO EC FW Tool\SIO EC FW Tool.exe";
                    p_Buffer.StartInfo.Arguments = "";
                    p_Buffer.StartInfo.UseShellExecute = false;
                    p_Buffer.StartInfo.CreateNoWindow = true;
                    p_Buffer.Start();
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Records the flag in DataCenter; when it is turned on and the AI Engine module was found,
        /// it sends the disabled payload to that component. Turning it off sends nothing.
        /// </summary>
        internal void ChangeNVSetting(bool bSetting)
        {
            DataCenter.bNV_Setting = bSetting;
            C_Log.Print($"NV_Setting : {bSetting}");

            if (bInstallAIEngine && bSetting) DataCenter.Transfer_ToAPI("AI Engine", CMD_Master_Disabled);
        }

        /// <summary>
        /// Restarts the engine in up to three attempts. Each attempt records the current tick, asks
        /// the engine to release, waits up to 30 s for it to exit, relaunches it with "memory" and
        /// polls up to 120 s for the tick to change. It then refreshes the fan profile and, when a
        /// user SID is known, waits up to 120 s for MBSupport above 1 before calling
        /// SetCoolingWizard. It stops on a confirmed relaunch, or when a release wait times out
        /// before any exit was seen.
        /// </summary>
        internal void ReLaunchAndSetCC_Engine()
        {
            bool bCheckCC = false;
            bool bRelease = false;
            ulong tickcount = 0;
            if (DataCenter.CC_Engine != null && DataCenter.CC_Engine.SM_Cur != null)
            {
                for (int i = 0; i < 3; ++i)
                {
                    // A CurrentTick that has changed after the relaunch is taken as the sign that
                    // the new engine is writing shared memory.
                    tickcount = DataCenter.CC_Engine.SM_Cur.CurrentTick;

                    C_Log.Print("  CC_Engine ReLaunch Start.");
                    Release_CC_Engine();

                    //check for release CC_Engine
                    for (int j = 0; j < 30; ++j)
                    {
                        if (Process.GetProcessesByName("CC_Engine_x64").Length == 0)
                        {
                            bRelease = true;
                            C_Log.Print("  CC_Engine Release...");
                            break;
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                    
                    // bRelease is never reset, so once one attempt has seen the process exit,
                    // later attempts go on to launch even if their own wait times out.
                    if(bRelease)
                    {
                        Launch_CC_Engine("memory");
                        C_Log.Print("  CC_Engine Launch...");

                        //check for launch CC_Engine
                        for (int j = 0; j < 120; ++j)
                        {
                            // RefreshPtrData reads only while bMap_CC_Engine_Data is set; after a
                            // timeout in Process_Main the tick never changes, and this wait runs
                            // its full 120 seconds.
                            DataCenter.CC_Engine.RefreshPtrData();
                            if (tickcount != DataCenter.CC_Engine.SM_Cur.CurrentTick)
                            {
                                if (Process.GetProcessesByName("CC_Engine_x64").Length != 0)
                                {
                                    C_Log.Print("  CC_Engine ReLaunch End.");
                                    bCheckCC = true;
                                }
                                else
                                {
                                    // The tick changed but no process is found, so the engine is
                                    // launched again and bCheckCC stays false, letting the outer
                                    // loop try another round.
                                    Launch_CC_Engine("memory");
                                    C_Log.Print($"  CC_Engine retry ReLaunch {i+1} ...");
                                    bCheckCC = false;
                                }
                                
                                break;
                            }
                            SpinWait.SpinUntil(() => false, 1000);
                        }

                        // Runs whatever the outcome of the wait, so the registry fan settings are
                        // refreshed on every attempt.
                        DataCenter.CC_Engine.CoolingWizard_Update(); //update data current_value to user_scenario.
                        
                        //wait for MB support check, then set profile
                        if (!string.IsNullOrEmpty(DataCenter.currentusersid))
                        {
                            for (int j = 0; j < 120; ++j)
                            {
                                DataCenter.CC_Engine.RefreshPtrData();

                                // Waits until MBSupport is above 1 or 120 s pass; SetCoolingWizard
                                // runs in either case.
                                if (SM_Cur.MBSupport > 1)
                                {
                                    break;
                                }

                                SpinWait.SpinUntil(() => false, 1000);
                            }
                            DataCenter.CC_Engine.SetCoolingWizard();
                        }

                        C_Log.Print("  CoolingWizard Update & Set Profile...");

                        // Only a confirmed relaunch stops the retries; otherwise the next of the
                        // three attempts begins.
                        if (bCheckCC)
                        {
                            break;
                        }

                    }
                    else
                    {
                        C_Log.Print("  CC_Engine Release Time Out...");
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
