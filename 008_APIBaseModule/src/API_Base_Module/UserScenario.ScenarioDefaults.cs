/*
 * Chooses the active user scenario at startup and keeps per-scenario defaults under the
 * Component\Base Module registry keys. GetScenarioIndex does the main work. It uses the Windows
 * setup ImageState and a stored OOBE marker to detect the first run after setup. It then either
 * restores the saved Mode and records the current keyboard-light level and panel brightness into
 * that scenario's KB and PB values, or picks a default index from the CPU vendor, BIOS
 * SystemFamily and BaseBoardProduct and rewrites the Performance and Fan values for scenarios 0 to
 * 5. The keyboard-light level comes from a WMI method when WmiMajorVersion is 2 or higher, and
 * from an EC memory read otherwise. Shared static state such as Scenario_Info,
 * userCurrentSetBrightness and shiftTimer ties these methods to the rest of UserScenario.
 */
namespace API_Base_Module
{
    using CS_CommonAPI;
    using IXTERIO;
    using System;
    using System.Management;
    using System.Timers;




    internal static partial class UserScenario
    {
        /// <summary>
        /// Runs up to two WMI queries over signed PnP drivers and returns true as soon as one
        /// matches. A ManagementException from either query yields false, but other exceptions are
        /// not caught here.
        /// </summary>
        internal static bool Get_DPTF_Model()
        {
            bool flag = false;
            try
            {
                // The WQL LIKE pattern with % wildcards narrows the rows by DeviceName before the
                // hardware IDs are checked in code.
                ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver Where DeviceName Like \"%Tuning Processor %\"").Get();
                foreach (ManagementObject current in managementObjectCollection)
                {
                    // The ID is lowercased so that the Contains checks against lowercase literals
                    // ignore case.
                    string text = current.GetPropertyValue("HardWareID").ToString().ToLower();
                    // A row matches only if its ID has the vendor substring and one of the two
                    // device substrings; ven_8086 with only some other dev_ value does not match.
                    if (text.Length > 0 && text.Contains("ven_8086") && (text.Contains("dev_1903") || text.Contains("dev_9a03")))
                    {
                        flag = true;
                        return flag;
                    }
                }
                // This query is tried only when no row of the first query matched, and it filters
                // by hardware ID pattern alone.
                ManagementObjectCollection managementObjectCollection2 = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver WHERE HardWareId LIKE '%VID8086_DTT%'").Get();
                foreach (ManagementObject managementObject in managementObjectCollection2)
                {
                    // The loop returns on its first element, so it only checks whether the second
                    // query found any row.
                    flag = true;
                    return flag;
                }
            }
            catch (ManagementException)
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// Sets Scenario_Info.Index and seeds registry defaults. The saved Mode is kept unless this
        /// is the first run after setup or no Mode exists. Values of -1 from GetKeyIntValue are
        /// treated as missing throughout.
        /// </summary>
        internal static void GetScenarioIndex()
        {
            bool flag = false;
            // ImageState is read from outside the module's own key and is compared below as a
            // plain string.
            string externKeyValue = C_Registry.GetExternKeyValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Setup\\State", "ImageState");
            // OOBE works as a one-shot marker. While setup is incomplete it is set to 1. On the
            // first run with a complete image it reads 1, which sets flag and forces the default
            // branch, and it is then rewritten to 2. Later runs read 2 and keep the saved Mode.
            if (externKeyValue == "IMAGE_STATE_COMPLETE")
            {
                if (C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario", "OOBE") != -1 && C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario", "OOBE") == 1)
                {
                    flag = true;
                }
                C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "OOBE", 2, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else if (!string.IsNullOrWhiteSpace(externKeyValue))
            {
                // An empty or whitespace ImageState leaves OOBE unchanged.
                C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "OOBE", 1, Microsoft.Win32.RegistryValueKind.DWord);
            }
            // The keyboard-light value is seeded only when no KeyBoard value exists yet.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario", "KeyBoard") == -1)
            {
                UserScenario.Defatult_KeyboardLight();
            }
            // Scenarios 4 and 5 get defaults only when scenario 4 has no Performance value: 3 and
            // 1 for Performance, with Fan 0. Existing values are not overwritten.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "Performance") == -1)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Performance", 3, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "Performance", 1, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
            UserScenario.Scenario_Info.IsLoad = false;
            // The saved Mode is restored only if it exists and flag was not set by the OOBE check.
            // Otherwise the hardware-based default branch runs.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario", "Mode") != -1 && !flag)
            {
                UserScenario.Scenario_Info.Index = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario", "Mode");
                if (!UserScenario.Is_G_Mode)
                {
                    int num = 0;
                    // On WMI version 2 or higher the level is the low two bits of Data[3], so 0x86
                    // gives 2. If the call fails or Flag is 0, num stays 0.
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        WmiAcpiLib2.InvokeResults invokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Call_PELRAVEL_Utility_Function, 0, new byte[6]);
                        if (invokeResults.InvokeMethodResult && invokeResults.Flag > 0)
                        {
                            num = (int)invokeResults.Data[3] & 3;
                        }
                    }
                    else
                    {
                        bool flag2 = false;
                        // The EC read is masked the same way, keeping a value from 0 to 3.
                        uint num2 = WinAndFnChange.MSI_App_Service_ReadMemoryEC(4227860723u, out flag2);
                        num = ((int)num2 & 3);
                    }
                    // When curretnSetValue is set the method returns here, so the KB/PB snapshot
                    // and the Support_TDP override at the end are both skipped.
                    if (UserScenario.curretnSetValue)
                    {
                        return;
                    }
                    int keyIntValue;
                    try
                    {
                        // A failure while reading brightness is stored as 0 rather than aborting
                        // the snapshot.
                        keyIntValue = GameCenter.CDisplaySettings.GetBrightnessValue();
                    }
                    catch
                    {
                        keyIntValue = 0;
                    }
                    // Each index writes KB and PB under its own n_Scenario key. An index outside 0
                    // to 5 writes nothing.
                    switch (UserScenario.Scenario_Info.Index)
                    {
                        case 0:
                            C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case 1:
                            C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case 2:
                            C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case 3:
                            C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case 4:
                            C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case 5:
                            C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "KB", num, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "PB", keyIntValue, Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                    }
                }
                else
                {
                    // A ChangeMode of 1 switches to index 1 once. Mode is saved, and ChangeMode
                    // becomes 2 so later runs do not force it again.
                    if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "ChangeMode") == 1)
                    {
                        UserScenario.Scenario_Info.Index = 1;
                        C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "Mode", UserScenario.Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue("Component\\Base Module\\GeneralSetting", "ChangeMode", 2, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    // The keyboard-light value is checked again before the G mode branch ends.
                    if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario", "KeyBoard") == -1)
                    {
                        UserScenario.Defatult_KeyboardLight();
                    }
                }
            }
            else
            {
                // This default branch runs on the first run after setup or when no Mode is saved.
                // OSD is reset to 5 here.
                C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "OSD", 5, Microsoft.Win32.RegistryValueKind.DWord);
                Platform.CPUInfoStruct cPUInfo = DataCenter.PlatformInfo.CPUInfo;
                C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "Performance", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\", "Performance", 0, Microsoft.Win32.RegistryValueKind.DWord);
                // When CPUInfo.IsIntel is false, the default index depends on the SystemFamily and
                // BaseBoardProduct substrings. If both match, the result is index 1 with
                // Performance 0 and Intelligent set to 0. In every other case the result is index
                // 2 with Performance 2.
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    string externKeyValue2 = C_Registry.GetExternKeyValue("HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemFamily");
                    if (externKeyValue2.Contains("Raider"))
                    {
                        if (UserScenario.BaseBoardProduct.Contains("182L"))
                        {
                            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario\\", "Intelligent", 0, Microsoft.Win32.RegistryValueKind.DWord);
                            UserScenario.Scenario_Info.Index = 1;
                            UserScenario.Scenario_Info.Performance = 0;
                            UserScenario.Scenario_Info.Fan = 0;
                        }
                        else
                        {
                            UserScenario.Scenario_Info.Index = 2;
                            UserScenario.Scenario_Info.Performance = 2;
                            UserScenario.Scenario_Info.Fan = 0;
                        }
                    }
                    else
                    {
                        UserScenario.Scenario_Info.Index = 2;
                        UserScenario.Scenario_Info.Performance = 2;
                        UserScenario.Scenario_Info.Fan = 0;
                    }
                }
                else
                {
                    string externKeyValue3 = C_Registry.GetExternKeyValue("HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemFamily");
                    // When the CPU reports as Intel, a SystemFamily with either substring gives
                    // index 1 with Performance 0 and Intelligent 0. Any other value gives index 2
                    // with Performance 2.
                    if (externKeyValue3.Contains("GT") || externKeyValue3.Contains("Titan"))
                    {
                        C_Registry.SetKeyValue("Component\\Base Module\\User Scenario\\", "Intelligent", 0, Microsoft.Win32.RegistryValueKind.DWord);
                        UserScenario.Scenario_Info.Index = 1;
                        UserScenario.Scenario_Info.Performance = 0;
                        UserScenario.Scenario_Info.Fan = 0;
                    }
                    else
                    {
                        UserScenario.Scenario_Info.Index = 2;
                        UserScenario.Scenario_Info.Performance = 2;
                        UserScenario.Scenario_Info.Fan = 0;
                    }
                }
                // Any existing ChangeMode value, for example the 2 left by the G mode branch,
                // overrides the hardware choice and forces index 1.
                if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "ChangeMode") != -1)
                {
                    UserScenario.Scenario_Info.Index = 1;
                    UserScenario.Scenario_Info.Performance = 0;
                    UserScenario.Scenario_Info.Fan = 0;
                }
                // The full default table is rewritten: Performance is 0, 0, 2, 2, 3 and 1 for
                // scenarios 0 to 5, and every Fan is 0. Scenario_Info.Performance itself is not
                // written to the registry here.
                C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "Performance", 2, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\", "Performance", 2, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Performance", 3, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "Performance", 1, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\5_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                // Mode and OC both receive the chosen index, and SuperBattery follows it, being on
                // only for index 4.
                C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "Mode", UserScenario.Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", UserScenario.Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
                UserScenario.SetSuperBattery_SSE(UserScenario.Scenario_Info.Index);
            }
            // When TDP is supported, scenario 4 Performance ends up as 6 after either branch,
            // replacing the 3 written earlier.
            if (UserScenario.Support_TDP)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Performance", 6, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }
        /// <summary>
        /// Stores the current keyboard-light level as the KeyBoard value. userCurrentSetBrightness
        /// is true while the read runs and is reset to false on both exit paths.
        /// </summary>
        internal static void Defatult_KeyboardLight()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                UserScenario.userCurrentSetBrightness = true;
                WmiAcpiLib2.InvokeResults invokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Call_PELRAVEL_Utility_Function, 0, new byte[6]);
                byte b = 0;
                if (invokeResults.InvokeMethodResult && invokeResults.Flag > 0)
                {
                    // Unlike GetScenarioIndex, this path stores the whole Data[3] byte without
                    // masking it to the low two bits.
                    b = invokeResults.Data[3];
                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "KeyBoard", (int)b, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    // If the WMI call fails, KeyBoard is not written. Instead the stored EC_KB
                    // value is sent back through Scenario_Set when it is above 127, with bit 1
                    // cleared by & 253. For example, 131 becomes 129.
                    int keyIntValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                    if (keyIntValue > 127)
                    {
                        keyIntValue &= 253;
                        DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Scenario_Set, 211, new byte[]
                        {
                            (byte)keyIntValue
                        });
                    }
                }
                UserScenario.userCurrentSetBrightness = false;
                // Returning here keeps the EC memory path below for WMI versions under 2.
                return;
            }
            UserScenario.userCurrentSetBrightness = true;
            bool flag = false;
            uint num = WinAndFnChange.MSI_App_Service_ReadMemoryEC(4227860723u, out flag);
            // The level is stored only when the EC read reports success, and only its low two bits
            // are kept, so a read of 7 stores 3.
            if (flag)
            {
                int i = (int)(num & 3u);
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "KeyBoard", i, Microsoft.Win32.RegistryValueKind.DWord);
            }
            UserScenario.userCurrentSetBrightness = false;
        }
        /// <summary>
        /// Writes a smaller default table than GetScenarioIndex, with Performance 1 for scenarios 0
        /// and 1. It leaves scenario 1 Fan and all of scenarios 3 and 5 untouched.
        /// </summary>
        internal static void Default_P_Regedit_Userscenario()
        {
            C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "Performance", 1, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\0_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\", "Performance", 1, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "Performance", 2, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\2_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Performance", 3, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\4_Scenario\\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
        }
        /// <summary>
        /// Parses StrData as a JSON Scenario_Index and stores one less than its Index as OSD, so an
        /// Index of 3 is written as 2.
        /// </summary>
        internal static void SetOSD_Regedit(string StrData)
        {
            Scenario_Index scenario_Index = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData);
            C_Registry.SetKeyValue("Component\\Base Module\\User Scenario", "OSD", scenario_Index.Index - 1, Microsoft.Win32.RegistryValueKind.DWord);
        }
        /// <summary>
        /// Increments a per-key usage counter under the Record key. A missing value (-1) starts the
        /// count at 1, and a stored 4 becomes 5.
        /// </summary>
        private static void setRecord(string key)
        {
            int keyIntValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Record", key);
            if (keyIntValue.ToString() == "-1")
            {
                C_Registry.SetKeyValue("Component\\Base Module\\Record", key, (object)"1", Microsoft.Win32.RegistryValueKind.DWord);
                return;
            }
            keyIntValue++;
            C_Registry.SetKeyValue("Component\\Base Module\\Record", key, (object)keyIntValue.ToString(), Microsoft.Win32.RegistryValueKind.DWord);
        }
        /// <summary>
        /// Saves the requested index and restarts shiftTimer. Stop followed by Start resets the
        /// interval, so repeated calls keep pushing the next Elapsed back. The value left in
        /// DataCenter.scenarioIndex is the one from the last call.
        /// </summary>
        internal static void SetIntelligent(int scenarioIndex = 0)
        {
            DataCenter.scenarioIndex = scenarioIndex;
            shiftTimer.Stop();
            shiftTimer.Start();
        }

        /// <summary>
        /// Writes SuperBattery under sDir through Registry.SetValue, which needs a full key path
        /// that starts with a hive name. Index 4 writes 1, and every other index writes 0.
        /// </summary>
        internal static void SetSuperBattery_SSE(int scenarioIndex)
        {
            if (scenarioIndex == 4)
            {
                Microsoft.Win32.Registry.SetValue(sDir, "SuperBattery", "1", Microsoft.Win32.RegistryValueKind.DWord);
                return;
            }
            Microsoft.Win32.Registry.SetValue(sDir, "SuperBattery", "0", Microsoft.Win32.RegistryValueKind.DWord);
        }
    }
}
