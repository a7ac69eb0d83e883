/*
 * Decides whether a User Scenario control is offered to the host, then feeds that control hardware
 * and theme data. MainEntry runs the support checks and stores the outcome in DataCenter.ShowUC.
 * MapToContent then does a one-time preload guarded by DataCenter.bEnter and places the control in
 * the host grid. Transfer_StructData swaps image resource dictionaries by UI_Platform,
 * Transfer_Command dispatches host byte commands, and the cooling-wizard members run profile work
 * on background tasks before updating the UI through its dispatcher. All state lives in static
 * DataCenter members, so MainEntry must run first, and Release clears what the other members rely
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    /// <summary>
    /// The cooling-wizard members further down are explicit interface implementations, so they can
    /// be reached only through an IPlugin_UI_CoolingWizard reference, not through PluginClass
    /// itself.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_UI , CS_CommonAPI.IPlugin_UI_CoolingWizard
    {
        /// <summary>
        /// The host-assigned ID is kept in DataCenter and reused as the address in later
        /// C_Client.SendData calls, including the dedicated registry delete command in MainEntry.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// When the localized title resource exists, it is written into slot 0 of the existing
        /// array, so DataCenter.DisplayName must already hold at least one element. When the
        /// resource is missing, the whole array is replaced by a single English entry.
        /// Transfer_MultiLang reads slot 0 afterwards, so calling this first keeps the two in step.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_US_UserScenario") != null)
            {
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_US_UserScenario"));
            }
            else
            {
                DataCenter.DisplayName = new string[] { "User Scenario" };
            }

            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Any name containing the case-sensitive substring "Title" returns DisplayName[0] without
        /// a resource lookup; for example, "T_Title" yields the current display name. Other names
        /// return the resource text, or an empty string when no resource is found.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string sResult = "";
            if (ResourceName.Contains("Title"))
            {
                sResult = DataCenter.DisplayName[0];
            }
            else
                if (Application.Current.TryFindResource(ResourceName) != null)
            {
                sResult = Convert.ToString(Application.Current.TryFindResource(ResourceName));
            }
            return sResult;
        }
        /// <summary>
        /// Returns 1 when the feature should be shown and 0 when not, and copies that into
        /// DataCenter.ShowUC on the paths that reach the end. Early returns leave ShowUC at its
        /// previous value.
        /// </summary>
        public int MainEntry()
        {
            int Init_Result = 1;

            // Clearing bEnter makes MapToContent repeat its one-time preload after each new
            // MainEntry.
            DataCenter.bEnter = false;

            // This check runs before any registry access, so on ARM64 nothing else in the plugin
            // is initialised.
            if (Arm64Checker.IsNativeArm64System())
            {
                DataCenter.Print("Arm64 System Detected, Monitor will not run.");
                return 0;
            }

            Initialization.CreateMultiLang();

            try
            {
                Version engine_ver = new Version(C_Registry.GetKeyValue("Component\\Engine", "Version"));
                Version engine_support_ver = new Version("1.0.0.32");
                if (engine_ver < engine_support_ver)
                {
                    return 0;
                }
                // Any non-blank Cooling Wizard version counts as installed; the value itself is
                // not parsed.
                DataCenter.bCoolingWizard = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version"));
                // Only an integer value of exactly 1 enables ByModule here; the API-version check
                // further down may still force it on.
                DataCenter.bByModule = C_Registry.GetKeyIntValue("Component\\User Scenario", "ByModule") == 1;

            }
            catch
            {
                // Any failure while reading these registry values hides the feature without
                // updating ShowUC.
                return 0;
            }

            try 
            {
                // A failed read falls back to 1.
                DataCenter.SupportVer = C_Registry.GetKeyIntValue("Setting", "SupportVer");
            }
            catch 
            {
                DataCenter.SupportVer = 1;
            }

            try 
            {
                // An exception during the support parse counts as supported. Only an explicit
                // false result sends the method to the registry clean-up branch below.
                Init_Result = new CS_CommonAPI.EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName) ? 1 : 0;
            }
            catch 
            {
                Init_Result = 1;
            }

            if (Init_Result > 0)
            {
                bool bSupport = false;
                string sAPI_Version = string.Empty;
                // The first ModuleInfo entry whose Component equals ComponentName decides support
                // (ID above zero) and supplies the API version. With no match, both stay false and
                // empty, which ends in Init_Result 0.
                foreach (Struct_ModuleInfo element in DataCenter.PlatformInfo.ModuleInfo)
                {
                    if (element.Component.Equals(DataCenter.ComponentName))
                    {
                        bSupport = element.ID > 0;
                        sAPI_Version = element.Version;
                        break;
                    }
                }

                if (bSupport)
                {
                    // The SDK version is parsed only when present. A blank value leaves
                    // sSDK_Version as it was, and the clean-up branch below reads that value.
                    string sSDK_Version = C_Registry.GetKeyValue("Component\\SDK", "Version");
                    if (!string.IsNullOrWhiteSpace(sSDK_Version))
                    {
                        DataCenter.sSDK_Version = new Version(sSDK_Version);
                    }

                    // The control is created here and nowhere else in this class, so MapToContent,
                    // Transfer_StructData, Transfer_Command and RetCoolingPage all depend on this
                    // branch having run.
                    DataCenter.User_Scenario = new UC_User_Scenario_Main();

                    // Byte 0 of the reply is read as flags: any non-zero value means the newer
                    // command set, bit 0 means MB support, and any value above 1 means VGA
                    // support. For example, 0x01 gives MB only, 0x02 VGA only, and 0x03 both. A
                    // null reply leaves all three flags as they were.
                    byte[] bTemp = C_Client.SendData(9999, DataCenter.CMD_CheckMB_VGASupport);
                    if (bTemp != null)
                    {
                        DataCenter.IsSupportNewCMD = bTemp[0] > 0;
                        DataCenter.SupportMB = (bTemp[0] & 0x01) == 0x01;
                        DataCenter.SupportVGA = bTemp[0] > 0x01;
                        if (DataCenter.SupportMB)
                        {
                            DataCenter.Print("Support MB");
                        }

                        if (DataCenter.SupportVGA)
                        {
                            DataCenter.Print("Support VGA");
                        }
                    }

                    // With the newer command set, storyboard loading and the control's own
                    // MainEntry wait until MapToContent, and the feature is hidden only when
                    // neither MB nor VGA is supported. The older path loads everything now and
                    // adopts the control's MainEntry result.
                    if (DataCenter.IsSupportNewCMD)
                    {
                        if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
                        {
                            Init_Result = 0;
                        }
                    }
                    else  
                    {
                        // Platforms 9, 11, 13 and 14 get no Performance storyboard, and platform
                        // 11 gets none of the other three either. MapToContent and
                        // Transfer_StructData repeat this rule and should change with it.
                        if (DataCenter.PlatformInfo.UI_Platform != 9 && DataCenter.PlatformInfo.UI_Platform != 11 && DataCenter.PlatformInfo.UI_Platform != 13 && DataCenter.PlatformInfo.UI_Platform != 14)
                        {
                            DataCenter.User_Scenario.LoadStoryboard_Performance();
                        }
                        if (DataCenter.PlatformInfo.UI_Platform != 11)
                        {
                            DataCenter.User_Scenario.LoadStoryboard_Balanced();
                            DataCenter.User_Scenario.LoadStoryboard_Silent();
                            DataCenter.User_Scenario.LoadStoryboard_User();
                        }
                        // The older path takes the control's MainEntry result as the answer,
                        // unless the API-version check below sets 0.
                        Init_Result = DataCenter.User_Scenario.MainEntry();
                        DataCenter.Print("User_Scenario.MainEntry end >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                        DataCenter.Print("=================================================================================");
                    }

                    // VGA collection has its own try, so a failure here only logs and leaves
                    // Init_Result untouched.
                    try
                    {
                        DataCenter.Print("User Scenario Data Collection 1 VGA >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

                        bTemp = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                        // A reply of one byte or less is treated as a failed query and turns VGA
                        // support off.
                        if (bTemp != null && bTemp.Length > 1)
                        {
                            // Server_Ready is set only by a successful VGA reply; a failed reply
                            // leaves its earlier value.
                            DataCenter.Server_Ready = true;

                            // The reply is UTF-8 JSON holding a list of VGA engine entries.
                            DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(bTemp));

                            // With between 1 and 99 card entries, VGA support is recomputed: it is
                            // true only if at least one card has a manufacturer other than
                            // Not_Supported, so two cards both marked Not_Supported give false. A
                            // count of 0, or of 100 or more, keeps the value taken from the
                            // support reply.
                            if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                            {
                                DataCenter.SupportVGA = false;
                                for (int Index = 0; Index < DataCenter.PlatformInfo.Graphics_CardSettings.Count; Index++)
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[Index].Manufacturer != Enum_Manufacturer.Not_Supported)
                                    {
                                        DataCenter.SupportVGA = true;
                                        break;
                                    }
                                }
                            }
                            
                            // For example, three card entries with VGA support give a total of 3;
                            // without VGA support the total is 0.
                            DataCenter.GPU_TotalCounts = (DataCenter.SupportVGA) ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                        }
                        else
                        {
                            DataCenter.Print("VGA Engine Get Data Fail.");
                            DataCenter.SupportVGA = false;
                        }

                        if (DataCenter.SupportVGA)
                        {
                            DataCenter.Print("User Scenario Data Collection 1 Navi >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                            bTemp = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetNavi_Switch);
                            // Only a reply of exactly one byte is used, and only the value 1 turns
                            // Navi control on. Any other length leaves IsNaviControl unchanged.
                            if (bTemp != null && bTemp.Length == 1)
                            { 
                                DataCenter.IsNaviControl = bTemp[0] == 1;
                            }
                            DataCenter.Print("IsNaviControl : " + DataCenter.IsNaviControl.ToString(DataCenter.TheCulture));
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("PreLoading VGA fail : " + ex.Message);
                    }

                    // Version strings compare field by field. "3.2024.0401.00" (build 401 against
                    // 319) is at or above the threshold, so it then needs the ByModule registry
                    // flag or the feature is hidden. An older API such as "3.2023.1201.00" instead
                    // forces ByModule on.
                    if (!string.IsNullOrEmpty(sAPI_Version))
                    {
                        Version sCurrent_Version = new Version(sAPI_Version);
                        Version sSupport_Version = new Version("3.2024.0319.01");
                        if (sCurrent_Version.CompareTo(sSupport_Version) >= 0)
                        {
                            if (!DataCenter.bByModule)
                            {
                                Init_Result = 0;
                            }
                        }
                        else
                        {
                            DataCenter.bByModule = true;
                        }
                    }
                    else
                    {
                        DataCenter.Print("Not find API version.");
                        // Without an API version the feature is hidden.
                        Init_Result = 0;
                    }
                }
                else
                {
                    Init_Result = 0;
                }
            }
            else
            {
                // This branch runs when the support parse returned false, and it removes the
                // feature's registry key through the service. An SDK with minor 2023 and build 414
                // or later, or any later minor, uses the dedicated delete command. Anything older,
                // or no SDK version, uses the generic subkey-tree delete. For example, 1.2023.0414
                // takes the dedicated command and 1.2023.0301 the generic one. sSDK_Version is set
                // only in the supported branch above, so here it holds whatever an earlier call
                // stored.
                try
                {
                    if (C_Registry.IsKeyExist("Component\\User Scenario"))
                    {
                        if (DataCenter.sSDK_Version != null)
                        {
                            if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                            {
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Delete_UserScenario_Reg);
                            }
                            else
                            {
                                // The key path, led by a comma, is copied after the 8-byte command
                                // header. Array.Resize trims or grows the shared array to exactly
                                // header plus payload, so each call rewrites the same buffer.
                                byte[] TempByte = Encoding.UTF8.GetBytes(",Component\\User Scenario");
                                Array.Resize(ref DataCenter.CMD_REG_DeleteSubKeyTree, 8 + TempByte.Length);
                                Array.Copy(TempByte, 0, DataCenter.CMD_REG_DeleteSubKeyTree, 8, TempByte.Length);
                                C_Client.SendData(9999, DataCenter.CMD_REG_DeleteSubKeyTree);
                            }
                        }
                        else
                        {
                            byte[] TempByte = Encoding.UTF8.GetBytes(",Component\\User Scenario");
                            Array.Resize(ref DataCenter.CMD_REG_DeleteSubKeyTree, 8 + TempByte.Length);
                            Array.Copy(TempByte, 0, DataCenter.CMD_REG_DeleteSubKeyTree, 8, TempByte.Length);
                            C_Client.SendData(9999, DataCenter.CMD_REG_DeleteSubKeyTree);
                        }
                    }
                }
                catch
                { }
            }
            // Any positive result shows the control; MapToContent and Transfer_StructData both
            // test this flag.
            DataCenter.ShowUC = Init_Result > 0 ? true : false;

            return Init_Result;
        }
        /// <summary>
        /// Does its heavy work only once per MainEntry. The first call with ShowUC true preloads
        /// engine, fan, GPU-sync and game-boost data and starts the pipe server. Later calls may
        /// reload CC data once, after the DRAM-init status flag appears. Whichever branch runs, the
        /// control is then placed into Grid_Content when FeatureName is "User Scenario".
        /// </summary>
        public void MapToContent(string FeatureName, System.Windows.Controls.Grid Grid_Content)
        {
            try
            {
                if (!DataCenter.bEnter && DataCenter.ShowUC)
                {
                    #region --- Enter, Only once time ---
                    // bEnter is raised before any work, so an exception partway through still
                    // keeps this block from running again until the next MainEntry.
                    DataCenter.bEnter = true;

                    // This is where the newer command path loads the storyboards that MainEntry
                    // skipped; the control's MainEntry return value is not used here.
                    if (DataCenter.IsSupportNewCMD)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform != 9 && DataCenter.PlatformInfo.UI_Platform != 11 && DataCenter.PlatformInfo.UI_Platform != 13 && DataCenter.PlatformInfo.UI_Platform != 14)
                        {
                            DataCenter.User_Scenario.LoadStoryboard_Performance();
                        }
                        if (DataCenter.PlatformInfo.UI_Platform != 11)
                        {
                            DataCenter.User_Scenario.LoadStoryboard_Balanced();
                            DataCenter.User_Scenario.LoadStoryboard_Silent();
                            DataCenter.User_Scenario.LoadStoryboard_User();
                        }
                        DataCenter.User_Scenario.MainEntry();
                        DataCenter.Print("User_Scenario.MainEntry end >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                        DataCenter.Print("=================================================================================");
                    }

                    // RetCoolingPage sets bFanEnter after it has already sent DC_Launch and built
                    // CC data, so this block and the CreateData call below are skipped instead of
                    // repeated.
                    if (!DataCenter.bFanEnter)
                    {
                        try
                        {
                            // "DC_Launch" is copied after the 8-byte header of the shared transfer
                            // command. The thread then sleeps 100 ms before SM_CC_Engine is read
                            // below.
                            byte[] TempByte = Encoding.UTF8.GetBytes("DC_Launch");
                            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + TempByte.Length);
                            Array.Copy(TempByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, TempByte.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            System.Threading.Thread.Sleep(100);
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("PreLoading fail : " + ex.Message);
                        }

                        // The set data is fetched only when the engine reports MB support, and it
                        // is kept only for replies longer than one byte.
                        if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            byte[] bTemp = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Set);
                            if (bTemp != null && bTemp.Length > 1)
                            {
                                // The reply is UTF-8 JSON for a single Struct_CC_Engine.
                                DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(bTemp));
                            }
                        }
                    }

                    // Scans IsSupportSyncFAN_0 up to IsSupportSyncFAN_{Counts-1} and stops at the
                    // first value of 1. A hit must then be confirmed by the MB IsSupportGPUSync
                    // value, falling back to the engine's IsSupportAICooling only when the MB
                    // value is zero or below. A final value other than 1 turns sync off; for
                    // example, an MB value of 2 does not fall back and ends false. Without the VGA
                    // key, or with Counts at 0, the flag keeps its previous value.
                    if (DataCenter.SupportVGA && C_Registry.IsKeyExist("HWInfo\\VGA"))
                    {
                        int iCounts = C_Registry.GetKeyIntValue("HWInfo\\VGA", "Counts");
                        if (iCounts > 0)
                        {
                            for (int Index = 0; Index < iCounts; Index++)
                            {
                                DataCenter.SupportGPUSyncFan = C_Registry.GetKeyIntValue("HWInfo\\VGA", string.Format(DataCenter.TheCulture, "IsSupportSyncFAN_{0}", Index)) == 1;
                                if (DataCenter.SupportGPUSyncFan)
                                {
                                    break;
                                }
                            }

                            if (DataCenter.SupportGPUSyncFan)
                            {
                                int iSupport = C_Registry.GetKeyIntValue("MB\\", "IsSupportGPUSync");
                                if (iSupport <= 0)
                                {
                                    iSupport = C_Registry.GetKeyIntValue("Component\\Engine\\", "IsSupportAICooling");
                                }
                                DataCenter.SupportGPUSyncFan = iSupport == 1;
                            }
                        }
                    }

                    try
                    {
                        if (DataCenter.SupportMB || DataCenter.SupportVGA)
                        {
                            // _CC_Data may be null. In that case the three CC steps are skipped,
                            // but game-boost parsing still runs.
                            if (DataCenter._CC_Data != null)
                            {
                                if (!DataCenter.bFanEnter)
                                {
                                    DataCenter._CC_Data.CreateData();
                                }

                                DataCenter._CC_Data.ParseRegData();

                                DataCenter._CC_Data.CreateBinding();
                            }

                            DataCenter.Print("User Scenario Data Collection 1 Game Boost >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

                            // Item 0 decides OCStatus. Status 0 means software mode. For Section 1
                            // or 8, any SW_Position above 0 counts; for Sections 2 to 7, only
                            // positions 1, 4 and 5 count; for other sections the lowest bit of the
                            // position decides, so Section 9 with position 3 sets it and position
                            // 6 does not. OCStatus is only ever set to true here, and
                            // RetCoolingPage holds a copy of this logic.
                            if (DataCenter.SM_CC_Engine.GAME_BOOST_Item != null)
                            {
                                DataCenter.SW_Mode = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Status == 0;

                                if (DataCenter.SW_Mode)
                                {
                                    DataCenter.OCSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                                    DataCenter.FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;

                                    switch (DataCenter.OCSection)
                                    {
                                        case 1:
                                        case 8:
                                            if (DataCenter.FirstSelectSection > 0)
                                            {
                                                DataCenter.OCStatus = true;
                                            }
                                            break;
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                        case 6:
                                        case 7:
                                            switch (DataCenter.FirstSelectSection)
                                            {
                                                case 1:
                                                case 4:
                                                case 5:
                                                    DataCenter.OCStatus = true;
                                                    break;
                                            }
                                            break;
                                        default:
                                            if ((DataCenter.FirstSelectSection & 1) > 0)
                                            {
                                                DataCenter.OCStatus = true;
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // In hardware mode only HW_Position is consulted, and any
                                    // value above 0 counts.
                                    DataCenter.FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position;
                                    if (DataCenter.FirstSelectSection > 0)
                                    {
                                        DataCenter.OCStatus = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("PreLoading Last fail : " + ex.Message);
                    }

                    #endregion

                    // The pipe server starts last, once per entry, and hands each message on
                    // "UC_pipe" to the control's PipesMessageHandler.
                    DataCenter.User_Scenario._pipeServer = new UC_User_Scenario_Main.PipeServer();
                    DataCenter.User_Scenario._pipeServer.PipeMessage += new UC_User_Scenario_Main.DelegateMessage(DataCenter.User_Scenario.PipesMessageHandler);
                    DataCenter.User_Scenario._pipeServer.Listen("UC_pipe");
                }

                else if (!DataCenter.bDRAMInitEnd && DataCenter.SM_CC_Engine.OtherStatus != null && DataCenter.SM_CC_Engine.OtherStatus[21] == 1)
                {
                    // Reached whenever the one-time block is skipped, including when ShowUC is
                    // false. A value of 1 at status index 21 triggers one full CC rebuild, and
                    // bDRAMInitEnd then blocks any further rebuild.
                    DataCenter.Print("DRAMInitEnd Reload CC_Data.");
                    DataCenter._CC_Data.CreateData();
                    DataCenter._CC_Data.ParseRegData();
                    DataCenter._CC_Data.CreateBinding();
                    DataCenter.bDRAMInitEnd = true;
                }

                // The feature name must match exactly. A WPF element can have only one parent, so
                // the control is removed from its previous Panel before being added to this grid.
                // The add happens only when MB or VGA is supported.
                if (FeatureName == "User Scenario")
                {
                    if (DataCenter.SupportMB || DataCenter.SupportVGA)
                    {
                        Panel aOldParent = DataCenter.User_Scenario.Parent as Panel;
                        if (aOldParent != null)
                            aOldParent.Children.Remove(DataCenter.User_Scenario);

                        Grid_Content.Children.Add(DataCenter.User_Scenario);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the host sees a normal return.
                DataCenter.Print("MapToContent : " + ex.Message);
            }
        }
        /// <summary>
        /// Stops watchers and the timer thread, removes this assembly's merged resource
        /// dictionaries and drops the shared control references. A new MainEntry is needed before
        /// the control can be used again.
        /// </summary>
        public void Release()
        {
            // IsRunning is cleared before anything is torn down.
            DataCenter.IsRunning = false;

            // Both release log lines are written only while _CC_Data exists, and it is cleared at
            // the end.
            if (DataCenter._CC_Data != null)
            {
                DataCenter.Print("UC_User Scenario Release");
            }

            // Each watcher is stopped by name, according to the flags MainEntry derived from the
            // registry.
            if (DataCenter.bByModule)
            {
                C_WatcherHandler.StopWatcher("UserModeEventWatcher");
            }
            if (DataCenter.bCoolingWizard)
            {
                C_WatcherHandler.StopWatcher_CoolingWizard("CoolingWizardEventWatcher");
                C_WatcherHandler.StopWatcher_NV("NV_EventWatcher");
            }

            // The reference is cleared so that a later Show command, which starts a timer only
            // when Thread_Timer is null, can create a new one.
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }

            // Matching dictionaries are collected first and removed afterwards, because removing
            // from MergedDictionaries while enumerating it would throw.
            List<ResourceDictionary> _delete = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/"))
                {
                    _delete.Add(dictionary);
                }
            }
            for (int i = 0; i < _delete.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(_delete[i]);
            }

            if (DataCenter._CC_Data != null)
            {
                DataCenter.Print("UC_User Scenario Release end");
            }

            // MainEntry recreates User_Scenario. Until then, the other entry points either skip it
            // through null checks or fail into their catch blocks.
            DataCenter._CC_Data = null;
            DataCenter._CoolingWizard_CC_FanControl = null;
            DataCenter.User_Scenario = null;
        }
        /// <summary>
        /// Always stores the new platform info. The theme work runs only while the control is shown
        /// or a cooling-wizard page exists. Each UI_Platform group replaces the merged image
        /// dictionary with its own XAML, then queues a fan-colour update and a storyboard reload on
        /// the control's dispatcher. Values outside the listed groups swap no dictionary.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter.ShowUC || DataCenter._CoolingWizard_CC_FanControl != null)
            {
                try
                {
                    // Logs and records the temperature unit only when it differs from the last
                    // value seen.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        DataCenter.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature.ToString(DataCenter.TheCulture));
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }

                    // Platforms 1, 6, 14 and 21 share Gaming.xaml.
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 21)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            // First throws when no image dictionary is merged yet. That exception
                            // reaches the catch below, which appends a dictionary instead of
                            // replacing one.
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                // Replacing at the same index keeps the dictionary's place in the
                                // merge order, so its lookup precedence relative to the other
                                // merged dictionaries does not change.
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute) };
                                // Queued on the control's dispatcher, so it runs after this method
                                // returns and after the new dictionary is in place. The fan view
                                // is skipped when no fan control exists.
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            // Within this group only platform 14 skips the Performance storyboard.
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (DataCenter.PlatformInfo.UI_Platform != 14)
                                {
                                    DataCenter.User_Scenario.LoadStoryboard_Performance();
                                }
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }

                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 22)
                    {
                        // Platforms 2, 5, 9, 13 and 22 share CreateCenter.xaml. The queued
                        // storyboard rule is the one MainEntry uses, so 9 and 13 load no
                        // Performance storyboard.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (DataCenter.PlatformInfo.UI_Platform != 9 && DataCenter.PlatformInfo.UI_Platform != 11 && DataCenter.PlatformInfo.UI_Platform != 13 && DataCenter.PlatformInfo.UI_Platform != 14)
                                {
                                    DataCenter.User_Scenario.LoadStoryboard_Performance();
                                }
                                if (DataCenter.PlatformInfo.UI_Platform != 11)
                                {
                                    DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                    DataCenter.User_Scenario.LoadStoryboard_Silent();
                                    DataCenter.User_Scenario.LoadStoryboard_User();
                                }
                            }), null);
                        }

                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        // Platform 3 uses EVA_Gaming.xaml and reloads all four storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        // Platform 4 uses EVA_CreateCenter.xaml and reloads all four storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        // Platform 7 uses HighContrast.xaml and reloads all four storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        // Platform 10 uses MonsterHunter.xaml and reloads all four storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        // Platform 11 uses STALKER2.xaml and, matching MainEntry, reloads no
                        // storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        // Platform 12 uses Disney.xaml and reloads all four storyboards.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));

                        if (DataCenter.User_Scenario != null)
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")));
                            if (insert_position != -1)
                            {
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute) };
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }), null);
                            }
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }), null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The fallback appends a new dictionary instead of replacing one, using the
                    // same platform-to-file mapping as the branches above; any unlisted platform
                    // gets CreateCenter.xaml. Because it is added last, it takes precedence over
                    // earlier merged dictionaries with the same keys. Storyboards are not reloaded
                    // on this path.
                    DataCenter.Print("Transfer_StructData : " + ex.Message);

                    ResourceDictionary AddResource = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                        case 6:
                        case 14: // Gaming
                        case 21:
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 2:
                        case 5:
                        case 9: // Creator
                        case 13:
                        case 22:
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 3: //EVA Gaming
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 4: // EVA Creator
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 7:
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 10: // Monster Hunter Wilds
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 11: // STALKER 2
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 12: // Disney
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        default:
                            AddResource.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }

                    Application.Current.Resources.MergedDictionaries.Add(AddResource);
                }
            }
        }
        /// <summary>
        /// Dispatches one host command by comparing SourceData with known constants in order, and
        /// the first match wins. The trailing numbers passed to CompareBytes select the compared
        /// range: 8 bytes for most commands, 2 or 1 for the mode and scenario commands. Because
        /// some tests use only 1 or 2 leading bytes, the order of the chain decides which handler a
        /// command reaches. Every path returns an empty array except the unsupported Get_Scenario
        /// case, which returns null.
        /// </summary>
        public Byte[] Transfer_Command(byte[] SourceData)
        {
            // Result is scratch space for payloads and is never returned.
            byte[] Result = new byte[0];
            try
            {
                if (SourceData != null)
                {
                    // Release is matched on the whole array rather than on a leading range.
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                    {
                        DataCenter.Print("API Release");
                        Release();
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0) //DataCenter.CMD_DCv2_Show
                    {
                        DataCenter.Print("UC Get Command : Show");

                        // A timer thread starts only after MapToContent's one-time entry and only
                        // when none exists, so repeated Show commands do not start a second one.
                        if (DataCenter.bEnter && DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                        DataCenter.DCv2_WindowStatus = true;
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0) //DataCenter.CMD_DCv2_Hide
                    {
                        DataCenter.Print("UC Get Command : Hide");

                        if (DataCenter.bEnter && DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = null;
                        }
                        DataCenter.DCv2_WindowStatus = false;
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        DataCenter.Print("UC Get Command : S3S4");

                        // S3S4 restarts the timer: the running thread is aborted, the current
                        // thread waits, and a new timer thread starts if entry has happened.
                        if (DataCenter.bEnter && DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = null;
                        }
                        // A thread joining itself can never complete, so this call simply blocks
                        // for the full 1000 ms.
                        System.Threading.Thread.CurrentThread.Join(1000);

                        if (DataCenter.bEnter && DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Control_AI_Cooling_On, 0, 8) == 0)
                    {
                        // ControlGPUSyncFan becomes true only when the "Control" value exists
                        // under the GPU Sync Fan settings, and bAICooling copies it only in that
                        // case. Without the value, bAICooling keeps its previous state.
                        if (C_Registry.IsKeyNameExist("Setting\\GPU Sync Fan", "Control"))
                        {
                            DataCenter.ControlGPUSyncFan = true;
                            DataCenter.bAICooling = DataCenter.ControlGPUSyncFan;
                        }
                        else
                        {
                            DataCenter.ControlGPUSyncFan = false;
                        }

                        // The wizard page is refreshed only when the wizard is installed and its
                        // page has been built.
                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        { DataCenter._CoolingWizard_CC_FanControl.UpdateUI(); }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Control_AI_Cooling_Off, 0, 8) == 0)
                    {
                        // Either way ControlGPUSyncFan ends false; bAICooling is cleared only when
                        // the registry value exists.
                        if (C_Registry.IsKeyNameExist("Setting\\GPU Sync Fan", "Control"))
                        {
                            DataCenter.ControlGPUSyncFan = false;
                            DataCenter.bAICooling = DataCenter.ControlGPUSyncFan;
                        }
                        else
                        {
                            DataCenter.ControlGPUSyncFan = false;
                        }

                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        { DataCenter._CoolingWizard_CC_FanControl.UpdateUI(); }
                    }

                    #region Update Button Position
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetExtremeMode, 0, 2) == 0) //DataCenter.CMD_SetExtremeMode
                    {
                        // The mode commands are matched on two bytes and forwarded as the stored
                        // constant, not as SourceData. The chosen checkbox is checked and every
                        // other entry in List_UserScenario_Mode is unchecked, with bMode_IsCheck
                        // raised while those changes are made.
                        DataCenter.Print("UC Get Command : SetExtremeMode");
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetExtremeMode);

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Performance_Mode.IsChecked = true;

                            foreach (CheckBox checkboxes in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (checkboxes.Name != DataCenter.User_Scenario.Performance_Mode.Name)
                                {
                                    checkboxes.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBalancedMode, 0, 2) == 0) //DataCenter.CMD_SetBalancedMode
                    {
                        // Same sequence as the Extreme mode command, targeting Balanced_Mode.
                        DataCenter.Print("UC Get Command : SetBalancedMode");
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetBalancedMode);

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Balanced_Mode.IsChecked = true;

                            foreach (CheckBox checkboxes in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (checkboxes.Name != DataCenter.User_Scenario.Balanced_Mode.Name)
                                {
                                    checkboxes.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetSlientMode, 0, 2) == 0) //DataCenter.CMD_SetSlientMode
                    {
                        // Same sequence as the Extreme mode command, targeting Silent_Mode.
                        DataCenter.Print("UC Get Command : SetSlientMode");
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetSlientMode);

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Silent_Mode.IsChecked = true;

                            foreach (CheckBox checkboxes in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (checkboxes.Name != DataCenter.User_Scenario.Silent_Mode.Name)
                                {
                                    checkboxes.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetUserMode, 0, 2) == 0) //DataCenter.CMD_SetUserMode
                    {
                        // Same sequence as the Extreme mode command, targeting User_Mode.
                        DataCenter.Print("UC Get Command : SetUserMode");
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.User_Mode.IsChecked = true;

                            foreach (CheckBox checkboxes in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (checkboxes.Name != DataCenter.User_Scenario.User_Mode.Name)
                                {
                                    checkboxes.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetCancelMode, 0, 2) == 0) //DataCenter.CMD_SetCancelMode
                    {
                        // Cancel is only logged here and is not forwarded.
                        DataCenter.Print("UC Get Command : SetCancelMode");
                    }
                    #endregion

                    #region Call UI Event
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Get_Scenario, 0, 8) == 0) //CMD_Get_Scenario
                    {
                        DataCenter.Print("UC Get Command : Get_Scenario");

                        // Without MB or VGA support, the bare command is echoed to the main UI and
                        // the method returns null before touching the control.
                        if(!DataCenter.SupportMB && !DataCenter.SupportVGA)
                        {
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Get_Scenario);
                            return null;
                        }

                        if (DataCenter.User_Scenario != null)
                        {

                            // Builds one "content;" entry per mode checkbox, so modes A, B and C
                            // give "A;B;C;" with a trailing separator.
                            string sResult_Profile = "";
                            foreach (CheckBox Element in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                sResult_Profile += Element.Content.ToString() + ";";
                            }

                            Result = Encoding.UTF8.GetBytes(sResult_Profile);

                            // The shared command array is resized to its 8-byte header plus this
                            // payload, so each request overwrites the previous list.
                            Array.Resize(ref DataCenter.CMD_Get_Scenario, 8 + Result.Length);
                            Array.Copy(Result, 0, DataCenter.CMD_Get_Scenario, 8, Result.Length);

                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Get_Scenario);
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Scenario, 0, 1) == 0) //DataCenter.CMD_Set_Scenario
                    {
                        DataCenter.Print("UC Get Command : Set_Scenario");

                        // Set_Scenario is identified by its first byte. The rest is UTF-8 text:
                        // either "-1" for cancel or a decimal index into List_UserScenario_Mode,
                        // so a payload of "2" selects the third checkbox. A non-numeric or
                        // out-of-range payload throws into the outer catch.
                        byte[] Target = new byte[SourceData.Length - 1];
                        Array.Copy(SourceData, 1, Target, 0, Target.Length);
                        string Temp = Encoding.UTF8.GetString(Target);

                        if (Temp == "-1") //Cancel
                        {
                            // Cancel forwards the cancel command, shows the reminder and
                            // BIOS-restart texts, and hands them to TaskDelayTest. That method
                            // clears them after about five seconds unless LoopCheck is dropped
                            // first.
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                            DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                            DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                            try
                            {
                                // LoopCheck must be true before TaskDelayTest starts; otherwise it
                                // stops at its first check and clears nothing.
                                DataCenter.LoopCheck = true;

                                try
                                {
                                    DataCenter.cts = new CancellationTokenSource();
                                    // TaskDelayTest is async void and returns here at its first
                                    // await. The finally below therefore runs at once while the
                                    // remaining delays continue on their own, and exceptions
                                    // raised after that point do not reach these catch blocks.
                                    TaskDelayTest(DataCenter.cts.Token);
                                }
                                catch (TaskCanceledException ex)
                                {
                                    Console.WriteLine(ex.Message);
                                }
                                finally
                                {
                                    DataCenter.cts.Dispose();
                                    DataCenter.cts = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message.ToString(DataCenter.TheCulture));
                            }
                        }
                        else
                        {
                            // Clearing LoopCheck stops a pending TaskDelayTest before it blanks
                            // the texts.
                            DataCenter.LoopCheck = false;
                            if (DataCenter.User_Scenario != null)
                            {
                                string subkeyName_Option = DataCenter.User_Scenario.List_UserScenario_Mode[Convert.ToInt32(Temp)].Content.ToString();
                                DataCenter.User_Scenario.Chk_UserSelect_Mode = DataCenter.User_Scenario.List_UserScenario_Mode[Convert.ToInt32(Temp)];

                                // When OCStatus is set and the chosen mode's name contains neither
                                // "User" nor "Creator", the selection is not applied directly.
                                // Instead, the main UI's combo is disabled and the restart pop-up
                                // with its mask is shown. Other selections just check the chosen
                                // box.
                                if (DataCenter.OCStatus && !DataCenter.User_Scenario.Chk_UserSelect_Mode.Name.Contains("User") && !DataCenter.User_Scenario.Chk_UserSelect_Mode.Name.Contains("Creator"))
                                {
                                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Disabled_combo_Scenario);

                                    DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.button_OK.Visibility = Visibility.Collapsed;
                                    DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;
                                    DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_restart");
                                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }
                                else
                                {
                                    DataCenter.User_Scenario.Chk_UserSelect_Mode.IsChecked = true;
                                }
                            }
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Performance_On, 0, 8) == 0) //Init Performance_On_Event
                    {
                        DataCenter.Print("UC Get Command : Performance_On");
                        // Acts only when the current selection is not already Performance_Mode.
                        // FindIndex returns -1 when no checkbox has that name, and the indexer
                        // then throws into the outer catch.
                        if (DataCenter.User_Scenario != null && DataCenter.User_Scenario.Chk_UserSelect_Mode.Name != "Performance_Mode")
                        {
                            int performance_mode_index = DataCenter.User_Scenario.List_UserScenario_Mode.FindIndex(x => x.Name == "Performance_Mode");
                            CheckBox chk_selected_mode = DataCenter.User_Scenario.List_UserScenario_Mode[performance_mode_index];
                            chk_selected_mode.IsChecked = true;
                            DataCenter.User_Scenario.Chk_UserSelect_Mode = chk_selected_mode;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Silent_On, 0, 8) == 0) //Init Silent_On_Event
                    {
                        DataCenter.Print("UC Get Command : Silent_On");
                        // Same as Performance_On, but for Silent_Mode.
                        if (DataCenter.User_Scenario != null && DataCenter.User_Scenario.Chk_UserSelect_Mode.Name != "Silent_Mode")
                        {
                            int silent_mode_index = DataCenter.User_Scenario.List_UserScenario_Mode.FindIndex(x => x.Name == "Silent_Mode");
                            CheckBox chk_selected_mode = DataCenter.User_Scenario.List_UserScenario_Mode[silent_mode_index];
                            chk_selected_mode.IsChecked = true;
                            DataCenter.User_Scenario.Chk_UserSelect_Mode = chk_selected_mode;
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Checked, 0, 8) == 0) //Init CheckBox_ExpandSwitch_Checked
                    {
                        DataCenter.Print("UC Get Command : Checked");
                        DataCenter.DCv2_CheckBox_ExpandSwitch_CheckStatus = true;

                        if (DataCenter.User_Scenario != null)
                        {
                            // The expanded layout shifts both grids to a left margin of -206. The
                            // collapsed layout below uses -606, a 400-unit difference.
                            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Margin = new Thickness(-206.0, -250.0, 0.0, 0.0);
                            DataCenter.User_Scenario.Grid_Wait.Margin = new Thickness(-206.0, -250.0, 0.0, 0.0);
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Unchecked, 0, 8) == 0) //Init CheckBox_ExpandSwitch_Unchecked
                    {
                        DataCenter.Print("UC Get Command : Unchecked");
                        DataCenter.DCv2_CheckBox_ExpandSwitch_CheckStatus = false;

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Margin = new Thickness(-606.0, -250.0, 0.0, 0.0);
                            DataCenter.User_Scenario.Grid_Wait.Margin = new Thickness(-606.0, -250.0, 0.0, 0.0);
                        }
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_UserScenario, 0, 8) == 0) //Init Show_UserScenario
                    {
                        DataCenter.Print("UC Get Command : Show_UserScenario");

                        // The reply goes to the "Gaming Mode" target with a fixed header. Its last
                        // byte is 1 when the feature is shown and 2 when it is not.
                        DataCenter.Transfer_ToUI.Invoke("Gaming Mode", new byte[] { 0x07, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x06, 0x00, Convert.ToByte(DataCenter.ShowUC ? 1 : 2) }); //InitOorLoadDLLSuccess
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("UC Get Command : Language");

                        // The bytes after the 8-byte header hold the display LCID. BitConverter
                        // reads the first four in the machine's byte order, so on little-endian
                        // Windows the bytes 09 04 00 00 become 1033. Fewer than four payload bytes
                        // throw into the outer catch.
                        byte[] LanguageByte = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, LanguageByte, 0, LanguageByte.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(LanguageByte, 0);

                        try
                        {
                            int insert_position = -1;
                            insert_position = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First
                            (X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/MultiLang/")));
                            if (insert_position != -1)
                            {
                                // The language dictionary is replaced in place by
                                // "MultiLang/<LCID>.xaml", for example MultiLang/1033.xaml, so it
                                // keeps its merge position.
                                Application.Current.Resources.MergedDictionaries[insert_position] = new ResourceDictionary() { Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute) };

                                try
                                {
                                    string sExtreme;
                                    // Platforms 9, 13 and 14 label the top mode with T_US_MLG
                                    // instead of T_BM_ExtremePerformance.
                                    if (DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 14)
                                    {
                                        sExtreme = Convert.ToString(Application.Current.TryFindResource("T_US_MLG"));
                                    }
                                    else
                                    {
                                        sExtreme = Convert.ToString(Application.Current.TryFindResource("T_BM_ExtremePerformance"));
                                    }
                                    string sBalanced = Convert.ToString(Application.Current.TryFindResource("T_BM_Balanced"));
                                    string sSilent = Convert.ToString(Application.Current.TryFindResource("T_BM_Silent"));
                                    string sFreeUpMemory = Convert.ToString(Application.Current.TryFindResource("T_BM_FreeUpMemory"));
                                    // With labels X, S, B and M, this yields "Gaming:X &
                                    // M;Work:X;Meeting:S;Entertainment:S;Default:B".
                                    string sProfile = "Gaming:" + sExtreme + " & " + sFreeUpMemory + ";Work:" + sExtreme + ";Meeting:" + sSilent + ";Entertainment:" + sSilent + ";Default:" + sBalanced;

                                    Result = Encoding.UTF8.GetBytes(sProfile);
                                    // These two commands carry a 6-byte header, unlike the 8-byte
                                    // ones elsewhere. They are sent with the component ID as both
                                    // leading arguments.
                                    Array.Resize(ref DataCenter.CMD_Set_UserScenario_StrProfile, 6 + Result.Length);
                                    Array.Copy(Result, 0, DataCenter.CMD_Set_UserScenario_StrProfile, 6, Result.Length);
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.ComponentID, DataCenter.CMD_Set_UserScenario_StrProfile);

                                    Result = Encoding.UTF8.GetBytes(Convert.ToString(Application.Current.TryFindResource("T_US_UserScenario")));
                                    Array.Resize(ref DataCenter.CMD_Set_UserScenario_DisplayString, 6 + Result.Length);
                                    Array.Copy(Result, 0, DataCenter.CMD_Set_UserScenario_DisplayString, 6, Result.Length);
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.ComponentID, DataCenter.CMD_Set_UserScenario_DisplayString);

                                    // With MB support, the CC data, the bindings and the chipset
                                    // fan data are rebuilt. Sync-fan profiles are parsed only if
                                    // the wizard is installed and none are loaded yet, and
                                    // _ChipsetFAN is replaced by a new instance each time.
                                    if (DataCenter.SupportMB)
                                    {
                                        DataCenter._CC_Data.CreateData();
                                        DataCenter._CC_Data.CreateBinding();

                                        if (DataCenter.bCoolingWizard && C_Json.List_Profile_SycFAN == null)
                                        {
                                            C_Json.Parse_SycFANData();
                                        }
                                        DataCenter._ChipsetFAN = new C_ChipsetFAN();
                                        DataCenter._ChipsetFAN.Parse_ChipserFANData();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.Print("Reload fail : " + ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message.ToString(DataCenter.TheCulture));
                        }
                        // Runs even when the dictionary swap failed, so DataCenter.DisplayName
                        // follows whatever language resources are now merged.
                        DisplayName();
                    }

                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The full command is forwarded before parsing. A malformed version string
                        // therefore still reaches the component, even though Version.Parse then
                        // throws into the outer catch.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);
                        byte[] TempByte = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, TempByte, 0, TempByte.Length);
                        DataCenter.sUWP_Version = Version.Parse(Encoding.UTF8.GetString(TempByte));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only while _CC_Data exists, so after Release they pass without
                // a log entry.
                if (DataCenter._CC_Data != null)
                    DataCenter.Print(ex.Message);
            }
            return new byte[0];
        }

        /// <summary>
        /// Starts the same slide on both elements: each TranslateTransform moves X from minus the
        /// pop-up canvas width to 0. With a 400-unit canvas, both move from -400 to 0 over half a
        /// second.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform ttfInbound = new TranslateTransform();

            TranslateTransform ttfOutbound = new TranslateTransform();

            _uc_profile_setting.RenderTransform = ttfOutbound; //From View

            _pop_content.RenderTransform = ttfInbound; //To View

            ttfOutbound.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));

            ttfInbound.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }
        /// <summary>
        /// BackEase with EaseOut and amplitude 0.1 overshoots the target slightly before settling.
        /// The optional Completed handler is attached before Freeze, because a frozen animation can
        /// no longer be changed.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };

            var duration = new Duration(TimeSpan.FromSeconds(0.5));

            var result = new DoubleAnimation(from, to, duration) { EasingFunction = easingFunction, };

            if (whenDone != null)
            {
                result.Completed += whenDone;
            }

            result.Freeze();

            return result;
        }

        /// <summary>
        /// Every Transfer_ToUI.Invoke in this class goes through the handler stored here, so the
        /// host must supply it before sending commands that reply to the UI.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Waits up to five one-second steps, checking LoopCheck before each. If it is still set
        /// after the fifth, the mode title and description are cleared. The outer while runs at
        /// most once because of the final break, and LoopCheck ends false either way. For example,
        /// if LoopCheck drops at 2.5 s, the check after the third delay sees it and the texts stay.
        /// Continuations resume on the caller's synchronization context when there is one.
        /// </summary>
        public async void TaskDelayTest(CancellationToken token)
        {
            while (DataCenter.LoopCheck)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (DataCenter.LoopCheck)
                    {
                        await Task.Delay(1000, token);
                        Console.WriteLine("AA");
                    }
                    else
                    {
                        Console.WriteLine("BB");
                        break;
                    }
                }
                if (DataCenter.LoopCheck)
                {
                    DataCenter.User_Scenario.text_ModeTitle.Text = "";
                    DataCenter.User_Scenario.text_ModeDescription.Text = "";
                }
                Console.WriteLine("CC");
                DataCenter.LoopCheck = false;
                break;
            }
        }

        /// <summary>
        /// Stores the cooling-wizard callback used by every Transfer_ToModule.Invoke below and
        /// hands the same delegate back.
        /// </summary>
        Object CS_CommonAPI.IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;
            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Handles cooling-wizard requests by name and returns "OK" unless a case returns data.
        /// bLockEven rejects a request that arrives while another is inside its synchronous part;
        /// the lock is released as soon as the background task is queued, so it does not cover the
        /// task itself. Each task pads its run to at least 500 ms: work taking 120 ms waits another
        /// 380 ms, and work over 500 ms does not wait. The task then updates the UI on the fan
        /// control's dispatcher and dismisses the loading mask.
        /// </summary>
        object CS_CommonAPI.IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData) //Integrated Module (CC) Command
        {
            try
            {
                switch (HandlerName)
                {
                    case "ChangeProfile":
                        if (DataCenter.bLockEven)
                        {
                            break;
                        }
                        else
                        {
                            DataCenter.bLockEven = true;
                        }

                        // HandlerData is converted to an int profile index before the wizard
                        // check, so it is stored even when no page exists.
                        DataCenter.iCurIndex = Convert.ToInt32(HandlerData);

                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        {
                            DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);

                            Task.Run(async () =>
                            {
                                Stopwatch TimeWatcher = System.Diagnostics.Stopwatch.StartNew();
                                // Parsing and the update command run on the pool thread; only the
                                // UI refresh is marshalled back to the dispatcher.
                                C_Json.Parse_SycFANData();
                                C_Client.SendData(9999, DataCenter.CMD_CoolingWizardUpdate);
                                TimeWatcher.Stop();
                                long elapsedMilliseconds = 500 - TimeWatcher.ElapsedMilliseconds;
                                if (elapsedMilliseconds > 0)
                                {
                                    await Task.Delay((int)elapsedMilliseconds);
                                }
                                await DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter.bChange_ImportProfile = true;
                                    DataCenter._CoolingWizard_CC_FanControl.UpdateUI();

                                    // Fan mode 3 applies the refreshed settings immediately; other
                                    // modes only update the display.
                                    if (DataCenter.iCW_FanMode == 3)
                                    {
                                        DataCenter._CoolingWizard_CC_FanControl.Apply();
                                    }
                                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                                }), null);
                            });
                        }

                        DataCenter.bLockEven = false;
                        break;

                    case "ImportProfile":
                        if (DataCenter.bLockEven)
                        {
                            break;
                        }
                        else
                        {
                            DataCenter.bLockEven = true;
                        }

                        string ImportData = Convert.ToString(HandlerData);

                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        {
                            // An empty import string skips all the work, including the loading
                            // mask.
                            if (!string.IsNullOrEmpty(ImportData))
                            {
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);

                                Task.Run(async () =>
                                {
                                    Stopwatch TimeWatcher = System.Diagnostics.Stopwatch.StartNew();
                                    C_Json.InPut_Profile(ImportData);                                    
                                    TimeWatcher.Stop();
                                    long elapsedMilliseconds = 500 - TimeWatcher.ElapsedMilliseconds;
                                    if (elapsedMilliseconds > 0)
                                    {
                                        await Task.Delay((int)elapsedMilliseconds);
                                    }
                                    await DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        DataCenter.bChange_ImportProfile = true;
                                        DataCenter._CoolingWizard_CC_FanControl.UpdateUI();

                                        bool bSaveStatus = false;
                                        bool bSaveStatus_Second = false;

                                        bSaveStatus = C_Json.CheckProfile(true);

                                        bSaveStatus_Second = C_Json.CheckProfile(false);

                                        // The alert payload is the component name plus ";1" when
                                        // either CheckProfile call reports true, otherwise ";0".
                                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";" + ((bSaveStatus || bSaveStatus_Second) ? 1 : 0));

                                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                                    }), null);
                                });
                            }
                        }

                        DataCenter.bLockEven = false;
                        break;

                    case "ExportProfile":
                        // Export bypasses bLockEven and returns the profile data directly instead
                        // of "OK".
                        return C_Json.Onput_Profile();

                    case "DefaultProfile":
                        if (DataCenter.bLockEven)
                        {
                            break;
                        }
                        else
                        {
                            DataCenter.bLockEven = true;
                        }

                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        {
                            DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);

                            Task.Run(async () =>
                            {
                                Stopwatch TimeWatcher = System.Diagnostics.Stopwatch.StartNew();
                                // The stopwatch stops right after starting, so nearly the whole
                                // 500 ms is waited before Default runs.
                                TimeWatcher.Stop();
                                long elapsedMilliseconds = 500 - TimeWatcher.ElapsedMilliseconds;
                                if (elapsedMilliseconds > 0)
                                {
                                    await Task.Delay((int)elapsedMilliseconds);
                                }
                                await DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._CoolingWizard_CC_FanControl.Default();

                                // Only CheckProfile(true) feeds this alert, unlike the import
                                // case, which checks both.
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";" + ((C_Json.CheckProfile(true) ? 1 : 0)));

                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                                
                            }), null);
                            });


                        }

                        DataCenter.bLockEven = false;
                        break;

                    case "ApplyProfile":
                        if (DataCenter.bLockEven)
                        {
                            break;
                        }
                        else
                        {
                            DataCenter.bLockEven = true;
                        }

                        if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                        {
                            DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);

                            Task.Run(async () =>
                            {
                                Stopwatch TimeWatcher = System.Diagnostics.Stopwatch.StartNew();
                                // Saving and the update command run on the pool thread; the
                                // dispatcher part only logs the fan mode and dismisses the mask.
                                DataCenter._CoolingWizard_CC_FanControl.Save(false);
                                C_Client.SendData(9999, DataCenter.CMD_CoolingWizardUpdate);
                                TimeWatcher.Stop();
                                long elapsedMilliseconds = 500 - TimeWatcher.ElapsedMilliseconds;
                                if (elapsedMilliseconds > 0)
                                {
                                    await Task.Delay((int)elapsedMilliseconds);
                                }
                                await DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Print("CoolingWizardUpdate : Current Mode = " + DataCenter.iCW_FanMode);
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }), null);
                            });


                        }
                        
                        DataCenter.bLockEven = false;
                        break;

                    case "SupportStatus":
                        // With no fan control this throws into the catch, and the method returns
                        // "OK" instead.
                        return DataCenter._CoolingWizard_CC_FanControl._PanelInfo;

                    case "ActiveModule":
                        break;


                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Transfer_ModuleData : " + ex.Message);
            }

            return "OK";
        }

        /// <summary>
        /// With MB support, builds a fresh fan-control page on each call and returns it. Without MB
        /// support, it returns whatever page is already stored, which may be null. When the wizard
        /// is installed and MapToContent has not yet done its one-time entry, this also performs
        /// that preload and sets bFanEnter, so MapToContent skips the parts already done here.
        /// </summary>
        UserControl CS_CommonAPI.IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            if (DataCenter.SupportMB)
            {
                DataCenter.Print("CoolingWizard : support MB ");
                if (DataCenter._CoolingWizard_CC_FanControl != null)
                {
                    DataCenter._CoolingWizard_CC_FanControl = null;
                }
                // Any earlier page reference is dropped and replaced by this new instance.
                DataCenter._CoolingWizard_CC_FanControl = new UC_CoolingWizard_CC_FanControl();

                if (DataCenter.bCoolingWizard && !DataCenter.bEnter)
                {
                    DataCenter.Print("CoolingWizard : MainEntry ");
                    DataCenter.bFanEnter = true;
                    // Needs the User_Scenario control created in MainEntry; its return value is
                    // not used.
                    DataCenter.User_Scenario.MainEntry();

                    #region UC_2.0 PreLoading---

                    try
                    {
                        byte[] TempByte = Encoding.UTF8.GetBytes("DC_Launch");
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + TempByte.Length);
                        Array.Copy(TempByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, TempByte.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("PreLoading fail : " + ex.Message);
                    }

                    if (DataCenter.SM_CC_Engine.MBSupport > 0)
                    {
                        byte[] bTemp = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Set);
                        if (bTemp != null && bTemp.Length > 1)
                        {
                            DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(bTemp));
                        }
                    }

                    // Sync-fan profiles are parsed unconditionally here, so the later null check
                    // reparses only if this parse leaves the list null.
                    C_Json.Parse_SycFANData();

                    // Unlike MapToContent, _CC_Data is not null-checked here. A null instance
                    // throws into the catch below, which skips the chipset fan and game-boost
                    // steps.
                    try
                    {
                        DataCenter._CC_Data.CreateData();

                        DataCenter._CC_Data.ParseRegData();

                        DataCenter._CC_Data.CreateBinding();

                        if (DataCenter.bCoolingWizard && C_Json.List_Profile_SycFAN == null)
                        {
                            C_Json.Parse_SycFANData();
                        }
                        DataCenter._ChipsetFAN = new C_ChipsetFAN();
                        DataCenter._ChipsetFAN.Parse_ChipserFANData();


                        DataCenter.Print("User Scenario Data Collection 1 Game Boost >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

                        // Same OCStatus rules as in MapToContent; a change to one should be
                        // mirrored in the other.
                        if (DataCenter.SM_CC_Engine.GAME_BOOST_Item != null)
                        {

                            DataCenter.SW_Mode = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Status == 0;

                            if (DataCenter.SW_Mode)
                            {
                                DataCenter.OCSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                                DataCenter.FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;

                                switch (DataCenter.OCSection)
                                {
                                    case 1:
                                    case 8:
                                        if (DataCenter.FirstSelectSection > 0)
                                        {
                                            DataCenter.OCStatus = true;
                                        }
                                        break;
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                    case 7:
                                        switch (DataCenter.FirstSelectSection)
                                        {
                                            case 1:
                                            case 4:
                                            case 5:
                                                DataCenter.OCStatus = true;
                                                break;
                                        }
                                        break;
                                    default:
                                        if ((DataCenter.FirstSelectSection & 1) > 0)
                                        {
                                            DataCenter.OCStatus = true;
                                        }
                                        break;

                                }

                            }

                            else
                            {
                                DataCenter.FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position;
                                if (DataCenter.FirstSelectSection > 0)
                                {
                                    DataCenter.OCStatus = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("PreLoading Last fail : " + ex.Message);
                    }

                    #endregion
                }
            }
            return DataCenter._CoolingWizard_CC_FanControl;
        }

        void CS_CommonAPI.IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {
        }
    }
}
