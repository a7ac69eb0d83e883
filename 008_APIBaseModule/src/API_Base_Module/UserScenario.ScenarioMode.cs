/*
 * Switches the user scenario, an index whose per-scenario registry keys run 0 to 5, and keeps
 * registry values, EC bytes and power settings in step with it. SetScenarioMode does the full
 * switch and refuses to run twice at once: while its flag seting_UserScenarioMode is up, new
 * requests are parked and replayed at its end. Around the switch it saves the old scenario's
 * keyboard and panel brightness, moves keyboard backlight in and out of scenario 4 in G mode and
 * toggles a turbo bit in and out of scenario 3, then calls getScenarioDetail and setScenario.
 * SetScenarioIndex applies a scenario with stored values from the payload and raises
 * curretnSetValue, so the brightness recording here and in Brightness is skipped meanwhile.
 * SetAdvanced_Data stores fan data and runs Set_TDP, which sets power limits, PRC values and the
 * power mode.
 */
using CS_CommonAPI;
using IXTERIO;
using NamedPipeClientLib;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace API_Base_Module
{
    /// <summary>UserScenario 使用者自訂情境設置模式</summary>
    static partial class UserScenario
    {
        /// <summary>
        /// StrData is a JSON Scenario_Index or null; with null only the index in
        /// scandCode_ScenarioIndex is taken, and the rest of Scenario_Info is kept from the last
        /// switch.
        /// </summary>
        internal static void SetScenarioMode(string StrData, int scandCode_ScenarioIndex = 0)
        {
            // A call that arrives while a switch is running is parked, not run. Only the newest
            // parked request survives, because each one overwrites userSetStorage. A null request
            // also sets userSetStorage to null, which drops a parked JSON request and leaves only
            // the parked index.
            if (seting_UserScenarioMode)
            {
                userSetStorage = StrData;
                if (StrData == null) { seting_UserScenarioForNull_index = scandCode_ScenarioIndex; }
                return;
            }
            // userCurrentSetBrightness is raised for the whole switch so that Brightness does not
            // record values while backlight bytes are being changed here.
            seting_UserScenarioMode = true;
            userCurrentSetBrightness = true;
            // The old index decides which scenario's brightness is saved and which turbo or
            // backlight transition applies below.
            int scenarioIndex_old = Scenario_Info.Index;
            if (StrData == null) { Scenario_Info.Index = scandCode_ScenarioIndex; }  //使用鍵盤觸發 下一支DB

            else { Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData); }

            C_Registry.SetKeyValue("Component\\Base Module\\GeneralSetting", "ONEMSI", Scenario_Info.Index.ToString(), Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "OSD", 5, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "Mode", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario\\", "ModeCH", 1, Microsoft.Win32.RegistryValueKind.DWord);
            // The registry writes and SetSuperBattery_SSE run on every call, even when the index
            // is unchanged. Only the block below depends on a change.
            SetSuperBattery_SSE(Scenario_Info.Index);
            //背光設置
            if (scenarioIndex_old != Scenario_Info.Index)
            {
                // Entering scenario 4 in G mode: the current keyboard byte is saved to KeyBoard
                // and part of it is written back to EC offset 0xD3.
                if (Scenario_Info.Index == 4 && Is_G_Mode)
                {
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        userCurrentSetBrightness = true;
                        // Get_Data with selector 0x00 returns a buffer whose byte 3 is used here
                        // and elsewhere in this file as the keyboard byte.
                        IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x00, new byte[6]);
                        byte rp = 0;
                        if (results.InvokeMethodResult && results.Flag > 0)
                        {
                            rp = results.Data[3];

                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "KeyBoard", (int)rp, Microsoft.Win32.RegistryValueKind.DWord);

                            // value is rp minus its copy with bit 7 set to false, so it holds only
                            // what that call removes from rp.
                            int value = rp - rp.SetBit(7, false);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "EC_KB", value, Microsoft.Win32.RegistryValueKind.DWord);

                            results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD3, new byte[1] { (byte)value });
                        }
                        else
                        {
                            // Used only when the Get_Data read fails: the last saved EC_KB value
                            // is used instead. Only values above 127 are written, after bit 1 is
                            // cleared. For example 131 (0x83) becomes 129 (0x81).
                            int value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                            if (value > 127)
                            {
                                //如果在G模式下通過FN+快捷键打不開鍵盤背光主動關閉
                                value &= ~(1 << 1);
                                results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD3, new byte[1] { (byte)value });
                            }
                        }
                        userCurrentSetBrightness = false;
                    }
                    else
                    {
                        // Path for WMI major version below 2: the keyboard byte is read straight
                        // from EC memory at 0xFC0008F3.
                        userCurrentSetBrightness = true;
                        bool status = false;
                        uint value = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out status);
                        if (status)
                        {
                            // Only the low two bits are saved as KeyBoard. For example 0x83 saves
                            // 3.
                            int rp = (int)value & 0x03;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "KeyBoard", rp, Microsoft.Win32.RegistryValueKind.DWord);
                            // value - (value & 0x7F) clears the low seven bits and keeps bit 7 and
                            // above. For example 0x83 becomes 0x80.
                            uint data2 = (value & 0x7F);
                            bool rs = WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, value - data2);
                        }
                        userCurrentSetBrightness = false;
                    }
                }



                #region Turbo/啟動渦輪模式
                // Leaving scenario 3 clears the turbo bit. This branch and the else branch below
                // are exclusive, so the turbo bit is set only when the old index was not 3.
                if (scenarioIndex_old == 3)
                {
                    // With TDP support the turbo bit is not touched here; Set_TDP handles power
                    // limits for that case.
                    if (!Support_TDP)
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            // Selector 0x01 returns the byte whose bit 4 is toggled at EC offset
                            // 0xD4. If the read fails, data stays 0, bit 4 reads as clear, and
                            // nothing is written.
                            IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x01, new byte[3]);
                            byte data = 0x00;
                            if (results.InvokeMethodResult && results.Flag > 0) { data = results.Data[0]; }
                            if (data.GetBit(4))
                            {
                                data = data.SetBit(4, false);
                                IXTERIO.WmiAcpiLib2.InvokeResults result;
                                result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD4, new byte[1] { data });
                                if (!result.InvokeMethodResult || result.Flag <= 0)
                                {
                                    // A failed write is only logged; the switch carries on.
                                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", data) + result.Message);
                                }
                            }
                        }
                        else
                        {
                            //先關渦輪模式
                            bool status = false;
                            uint rp = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out status);
                            // When the EC read fails, the whole method returns here after the
                            // reentrancy flag is released. The scenario-data steps below are not
                            // reached on this path.
                            if (!status) { seting_UserScenarioMode = false; return; }
                            // Bit 0x10 is known to be set here, so subtracting 0x10 clears only
                            // that bit. For example 0x15 becomes 0x05.
                            if ((rp & 0x10) == 0x10)
                            {
                                uint value2 = rp - 0x10;
                                bool rs = WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, value2);
                            }
                        }
                    }
                }
                else
                {
                    //>>>>獲取目前設置的背光值
                    if (scenarioIndex_old == 4 && Is_G_Mode)
                    {
                        // Leaving scenario 4 in G mode puts back the keyboard byte saved in
                        // KeyBoard when scenario 4 was entered, and also copies it into EC_KB.
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            userCurrentSetBrightness = true;
                            IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x00, new byte[6]);
                            if (results.InvokeMethodResult && results.Flag > 0)
                            {
                                // The read only confirms that WMI works; the value written comes
                                // from the registry, not from rp.
                                byte rp = results.Data[3];
                                int rp2 = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "KeyBoard");
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "EC_KB", rp2, Microsoft.Win32.RegistryValueKind.DWord);

                                results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD3, new byte[1] { (byte)rp2 });
                            }
                            else
                            {
                                // Same fallback as on entry: a saved EC_KB above 127 is written
                                // with bit 1 cleared.
                                int value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                                if (value > 127)
                                {
                                    //如果在G模式下通過FN+快捷键打不開鍵盤背光主動關閉
                                    int kbValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "KeyBoard");
                                    value &= ~(1 << 1);
                                    results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD3, new byte[1] { (byte)value });
                                }
                            }
                            userCurrentSetBrightness = false;
                        }
                        else
                        {
                            userCurrentSetBrightness = true;
                            bool status = false;
                            uint value = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out status);
                            if (status)
                            {
                                uint data2 = (value & 0x7F);
                                int kbValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "KeyBoard");
                                // The low seven bits are cleared and the result gets 3 added,
                                // which sets the low two bits. For example 0x80 becomes 0x83.
                                bool rs = WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, value - data2 + 3);
                            }
                            userCurrentSetBrightness = false;
                        }
                    }
                    // Entering scenario 3 without TDP support sets the turbo bit. Leaving 4 and
                    // entering 3 are checked in turn, so a switch from 4 to 3 does both.
                    if (Scenario_Info.Index == 3 && !Support_TDP)
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x01, new byte[3]);
                            byte data = 0x00;
                            if (results.InvokeMethodResult && results.Flag > 0) { data = results.Data[0]; }
                            // Unlike the clearing path, a failed read is checked here as well, so
                            // nothing is written when Get_Data fails.
                            if (results.InvokeMethodResult && results.Flag > 0 && data.GetBit(4) == false)
                            {
                                data = data.SetBit(4, true);
                                IXTERIO.WmiAcpiLib2.InvokeResults result;
                                result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.RuyiCore_WriteEC, 0xD4, new byte[1] { data });
                                if (!result.InvokeMethodResult || result.Flag <= 0)
                                {
                                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", data) + result.Message);
                                }
                            }
                        }
                        else
                        {
                            //先開啓渦輪模式
                            bool status = false;
                            uint rp = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out status);
                            // A failed EC read ends the whole call after the reentrancy flag is
                            // released. The scenario-data steps and the replay of parked requests
                            // are not reached on this path.
                            if (!status) { seting_UserScenarioMode = false; return; }
                            if ((rp & 0x10) != 0x10)
                            {
                                // Bit 0x10 is known to be clear here, so adding 0x10 sets only
                                // that bit. For example 0x05 becomes 0x15.
                                uint value2 = rp + 0x10;
                                bool rs = WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, value2);
                            }
                        }
                    }
                }
                #endregion Turbo

                #region 情境數據設置
                // Outside G mode, the brightness in effect under the old scenario is saved into
                // that scenario's key. This is skipped while SetScenarioIndex is running, since it
                // writes its own KB and PB values.
                if (!Is_G_Mode)
                {
                    if (!curretnSetValue)
                    {
                        //記錄當前情境數據
                        int kbValue = 0;
                        // If the WMI read fails, kbValue stays 0 and 0 is saved. The old EC path
                        // ignores the status flag and saves whatever the read returns.
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x00, new byte[6]);
                            if (results.InvokeMethodResult && results.Flag > 0) { kbValue = results.Data[3] & 0x03; }
                        }
                        else { bool status = false; kbValue = (int)( WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out status) & 0x03); }

                        int pbValue = 0;
                        // Any exception while reading panel brightness saves PB as 0.
                        try { pbValue = GameCenter.CDisplaySettings.GetBrightnessValue(); }
                        catch { pbValue = 0; }
                        // An old index outside 0 to 5 saves nothing.
                        switch (scenarioIndex_old)
                        {
                            case 0:
                                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            case 1:
                                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            case 2:
                                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            case 3:
                                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            case 4:
                                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            case 5:
                                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            default: break;
                        }
                    }
                }
                else
                {
                    C_Registry.SetKeyValue("Component\\Base Module\\GeneralSetting", "ONEMSI", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            // In G mode, scenario 5 keeps Performance and Fan from the payload. This runs even
            // when the index did not change, and on a null request it uses the values left in
            // Scenario_Info.
            if (Is_G_Mode && Scenario_Info.Index == 5)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", Scenario_Info.Performance, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord);
            }
            // getScenarioDetail and setScenario run on every call that gets this far, whether or
            // not the index changed.
            getScenarioDetail(Scenario_Info.Index);
            setScenario();
            #endregion

            // The flag is released before the replay so that the recursive call is not parked
            // again. The parked index is reset to -1 before the call, so each parked index is
            // replayed once.
            if (String.IsNullOrEmpty(userSetStorage)) { seting_UserScenarioMode = false; if (seting_UserScenarioForNull_index != -1) { int tepy = seting_UserScenarioForNull_index; seting_UserScenarioForNull_index = -1; SetScenarioMode(null, tepy); } return; }
            else
            {
                // A parked JSON request is replayed only if it asks for a different index. After
                // the replay, userSetStorage still holds the same string, its index now matches,
                // and it is cleared here.
                int ScenarioIndex = EX_JSON.JSONDeSerializer<Scenario_Index>(userSetStorage).Index;
                if (ScenarioIndex != Scenario_Info.Index) { seting_UserScenarioMode = false; SetScenarioMode(userSetStorage); return; }
                else { userSetStorage = string.Empty; seting_UserScenarioMode = false; }
            }
        }

        /// <summary>取得目前設置的背光值</summary>
        public static void GetCruurnetBrightness()
        {
            // Runs on the caller's thread and blocks it for about 1.5 seconds because of the sleep
            // in Brightness.
            Brightness();
        }
        /// <summary>取得目前設置的背光值</summary>
        private static void Brightness()
        {
            //>>>>獲取目前設置的背光值
            if (!userCurrentSetBrightness)
            {
                //記錄當前情境數據
                int kbValue = 0;
                // Same keyboard read as in SetScenarioMode: the low two bits of byte 3 from
                // Get_Data, or of EC memory 0xFC0008F3 on older WMI.
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    IXTERIO.WmiAcpiLib2.InvokeResults results = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_Data, (byte)0x00, new byte[6]);
                    if (results.InvokeMethodResult && results.Flag > 0) { kbValue = results.Data[3] & 0x03; }
                }
                else { bool status = false; kbValue = (int)(WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out status) & 0x03); }

                // The keyboard read above has already run, but nothing is stored while
                // SetScenarioIndex is applying values. This return also skips the sleep.
                if (curretnSetValue){ return;/**如果數據正在迭入**/ }
                int pbValue = 0;
                try { pbValue = GameCenter.CDisplaySettings.GetBrightnessValue(); }
                catch { pbValue = 0; }
                // Values go to the current scenario's key; an index outside 0 to 5 stores nothing.
                switch (Scenario_Info.Index)
                {
                    case 0:
                        C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    case 1:
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    case 2:
                        C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    case 3:
                        C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    case 4:
                        C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    case 5:
                        C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", kbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", pbValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    default: break;
                }
            }
            // Every exception from the sleep is swallowed, and the finally block always logs the
            // thread name, which may be null.
            try { Thread.Sleep(1500); }
            catch (ThreadInterruptedException) { }
            catch (ThreadAbortException) { }
            catch { }
            finally { Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name); }
        }

        /// <summary>設置修改立即情境模式，無修改背光等數據</summary>
        internal static void SetScenarioIndex(string StrData)
        {
            curretnSetValue = true;
            int scenarioIndex_old = Scenario_Info.Index;
            Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData);

            // Unlike SetScenarioMode, this path is not guarded by seting_UserScenarioMode and does
            // not write ONEMSI, OSD, ModeCH or any EC backlight or turbo bytes.
            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "Mode", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            SetSuperBattery_SSE(Scenario_Info.Index);
            // For indexes 0 to 4, Fan is stored only when DataCenter.isGaming is set. For index 5,
            // Fan is always stored and Performance only when gaming. Indexes outside 0 to 5 store
            // nothing.
            switch (Scenario_Info.Index)
            {
                case 0:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case 1:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case 2:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case 3:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case 4:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case 5:
                    if (DataCenter.isGaming) { C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", Scenario_Info.Performance, Microsoft.Win32.RegistryValueKind.DWord); }
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", Scenario_Info.Fan, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", Scenario_Info.KB, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", Scenario_Info.PB, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                default: break;
            }
            getScenarioDetail(Scenario_Info.Index);
            setScenario();
            curretnSetValue = false;
        }

        /// <summary>設置Advanced風扇數據避免切換Scenario時產生不確定數據</summary>
        internal static void SetAdvanced_Data(string StrData)
        {
            // The fan data goes into one of three registry strings: Menu_Fan when gaming with TDP
            // support in Turbo_Mode, User_Fan for any other gaming case, and High_Fan when not
            // gaming.
            Scenario_FanAdvanced ScenarioData = EX_JSON.JSONDeSerializer<Scenario_FanAdvanced>(StrData);
            if (DataCenter.isGaming)
            {
                if (Support_TDP)
                {
                    if (Scenario_Info.Index == (int)Scenario.Turbo_Mode) { C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan", ScenarioData.Advanced, Microsoft.Win32.RegistryValueKind.String); }
                    else { C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_Fan", ScenarioData.Advanced, Microsoft.Win32.RegistryValueKind.String); }
                }
                else { C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_Fan", ScenarioData.Advanced, Microsoft.Win32.RegistryValueKind.String); }
            }
            else { C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_Fan", ScenarioData.Advanced, Microsoft.Win32.RegistryValueKind.String); }
            // The fan and TDP settings are applied right after storing, using the current
            // Scenario_Info.Fan.
            setFan(Scenario_Info.Fan, false);
            Set_TDP();
        }

        /// <summary>
        /// TDP設置
        /// </summary>
        private static void Set_TDP()
        {
            // Manual is 1 in Turbo_Mode with TDP support, 2 in other scenarios with TDP support,
            // and 0 without TDP support.
            if (Support_TDP)
            {
                int PL1 = 75, PL2 = 75;
                if (Scenario_Info.Index == (int)Scenario.Turbo_Mode)
                {
                    // int.TryParse sets its out argument to 0 when parsing fails, so the 75
                    // defaults are always replaced: a missing or unreadable registry value gives
                    // 0.
                    int.TryParse(getReg("PL1"), out PL1);
                    int.TryParse(getReg("PL2"), out PL2);
                    // In Turbo_Mode the limits are written before Manual is set to 1. In other
                    // modes Manual is set to 2 first, then both limits are written as 0.
                    setPowerLimit(PL1, PL2);
                    Microsoft.Win32.Registry.SetValue(sDir, "Manual", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue(sDir, "Manual", 2, Microsoft.Win32.RegistryValueKind.DWord);
                    setPowerLimit(0, 0);
                }
                Set_PRC();
            }
            else
            {
                Microsoft.Win32.Registry.SetValue(sDir, "Manual", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
            // An Intelligent flag of 1 forces power mode 5 no matter which scenario is active.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent") == 1)
            {
                setPowerMode(5);
            }
            else
            {
                setPowerMode(Scenario_Info.Index);
            }
        }
        public static void setPowerMode(int ModeIndex)
        {
            // index_powerMode caches the last requested mode, so repeating a mode does nothing.
            // The cache is updated even for modes that change nothing below, such as 0 and 3.
            if (index_powerMode == ModeIndex) { return; }
            else { index_powerMode = ModeIndex; }
            // The power-mode calls run on a thread pool task, so this method returns before they
            // finish. The lambda uses the parameter, so a later change to index_powerMode does not
            // affect it.
            System.Threading.Tasks.Task.Run(() =>
            {
                switch (ModeIndex)
                {
                    case 1:
                        PowerSetUserConfiguredACPowerMode(ref Performance_GUID);
                        PowerSetUserConfiguredDCPowerMode(ref Performance_GUID);
                        break;
                    case 2:
                        PowerSetUserConfiguredACPowerMode(ref Balanced_GUID);
                        PowerSetUserConfiguredDCPowerMode(ref Balanced_GUID);
                        break;
                    case 4:
                        PowerSetUserConfiguredACPowerMode(ref Effective_GUID);
                        PowerSetUserConfiguredDCPowerMode(ref Effective_GUID);
                        break;
                    // Mode 5 is the only mode that uses different plans: Balanced for AC power and
                    // Effective for DC power.
                    case 5:
                        PowerSetUserConfiguredACPowerMode(ref Balanced_GUID);
                        PowerSetUserConfiguredDCPowerMode(ref Effective_GUID);
                        break;
                    default:
                        break;
                }
            });
        }
        public static void Set_PRC()
        {
            if (Support_PRC)
            {
                // Outside Turbo_Mode, 25 and 87 are sent. In Turbo_Mode both come from the
                // registry, and a missing or unparsable value becomes 0 through TryParse.
                int Dynamic = 25, Thermal = 87;
                if (Scenario_Info.Index == (int)Scenario.Turbo_Mode)
                {
                    int.TryParse(getReg("Dynamic"), out Dynamic);
                    int.TryParse(getReg("Thermal"), out Thermal);
                }
                setDynamicBoost(Dynamic);
                setThermalTarget(Thermal);
            }
        }
        private static string getReg(string Key)
        {
            string Value = "";
            // Registry.GetValue returns null when the key is missing, and ToString then throws;
            // the catch turns that, and any other failure, into an empty string.
            try { Value = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", Key, "").ToString(); } catch { }
            return Value;
        }
        private static void setDynamicBoost(int Dynamic)
        {
            if (NativeNamedPipeClient.WMI2.WmiMajorVersion > 1)
            {
                // The cast to byte keeps only the low eight bits, for example 300 becomes 44. Bit
                // 7 is then set to true before the byte is sent as item 96.
                byte data = (byte)Dynamic;
                data = data.SetBit(7, true);
                NativeNamedPipeClient.WMI2.Set_Data(96, new byte[] { data });
            }
        }
        private static void setThermalTarget(int Thermal)
        {
            // Sent only when the pipe client's WMI major version is above 1; on older versions the
            // call does nothing.
            if (NativeNamedPipeClient.WMI2.WmiMajorVersion > 1)
            {
                byte data = (byte)Thermal;
                NativeNamedPipeClient.WMI2.Set_Data(97, new byte[] { data });
            }
        }
        private static void setPowerLimit(int PL1, int PL2)
        {
            // PL1 is written twice: first as 55, then after PL2 as the requested value, so
            // PL_1_Current ends at PL1. For example setPowerLimit(0, 0) sends 55, 0, 0.
            setPowerLimit_PL1(55);
            setPowerLimit_PL2(PL2);
            setPowerLimit_PL1(PL1);
        }
        private static void setPowerLimit_PL1(int PLValue)
        {
            // On WMI major version 1 or below nothing is sent and PL_1_Current keeps its old
            // value, so the tracked value matches only what was sent.
            if (NativeNamedPipeClient.WMI2.WmiMajorVersion > 1)
            {
                byte data = (byte)PLValue;
                NativeNamedPipeClient.WMI2.Set_Data(80, new byte[] { data });
                PL_1_Current = PLValue;
            }
        }
        private static void setPowerLimit_PL2(int PLValue)
        {
            if (NativeNamedPipeClient.WMI2.WmiMajorVersion > 1)
            {
                // Like PL1, the value is cut to its low eight bits and tracked in PL_2_Current
                // only when sent, as item 81.
                byte data = (byte)PLValue;
                NativeNamedPipeClient.WMI2.Set_Data(81, new byte[] { data });
                PL_2_Current = PLValue;
            }
        }

        /// <summary>設置OC/REG數據避免切換Scenario時產生不確定數據</summary>
        internal static void SetOC_FanReg(string StrData)
        {
            // The parsed payload replaces the shared User_Data before anything else runs, so it is
            // updated even when neither OC flag is 1.
            User_Data = EX_JSON.JSONDeSerializer<User_DefalutData>(StrData);
            // With CPU OC support set to 1 and a CPU preset present, Fan is stored only while the
            // scenario is Intelligent_Mode, always under the 1_Scenario key.
            switch (DefalutInfo.SupportOC_CPU)
            {
                case 0: break;
                case 1:
                    if (User_Data.CPU_Preset != null)
                    {
                        string[] CPU_Preset = User_Data.CPU_Preset.Split(';');
                        switch (Scenario_Info.Index)
                        {
                            case (int)Scenario.Intelligent_Mode:
                                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, Microsoft.Win32.RegistryValueKind.DWord);
                                break;
                            default: break;
                        }
                    }
                    break;
                default: break;
            }
            // With GPU OC support set to 1, the same Fan write happens again, so with both flags
            // set the value is written twice.
            if (DefalutInfo.SupportOC_GPU == 1)
            {
                switch (Scenario_Info.Index)
                {
                    case (int)Scenario.Intelligent_Mode:
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                    default: break;
                }
            }
        }
    }
}
