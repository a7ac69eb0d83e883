/*
 * Implements the host's IPlugin_UI contract for the User Scenario component, keeping host-supplied
 * IDs, callbacks and platform info in DataCenter. MainEntry must run first: it rejects the
 * component when its registry version is blank and sets DataCenter.IsADL from the CPU type. That
 * flag decides whether every later call uses the base module's User_Scenario_Intelligent panel or
 * its User_Scenario panel. MapToContent puts the chosen panel into the host grid, asks the base
 * module to build it when absent, and starts InitLoading once on a background thread. Theme and
 * language changes arrive through Transfer_StructData and Transfer_Command(byte[]), which reload
 * or relocalize the panel.
 */
using System;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using CS_CommonAPI;
using NB_Support;

namespace UC_User_Scenario
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Created by MapToContent only while null and never reset. As a result, InitLoading runs
        /// at most once per PluginClass instance, even if the panel is mapped repeatedly.
        /// </summary>
        internal Thread Thread_Init;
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
        public string[] DisplayName()
        {
            // Each call looks up the localized title for the current UI language and overwrites
            // DataCenter.DisplayName, so calling it again after a language change refreshes the
            // stored name.
            string ResourceName = "T_User Scenario_Utility_Title";
            DataCenter.DisplayName = new string[] { UC_Base_Module.C_Localization.GetResoureValue(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), ResourceName) };
            return DataCenter.DisplayName;
        }
        public int MainEntry()
        {
            // A blank or missing Version value returns -1 before any CPU check, leaving IsADL at
            // its initial true and isGaming at false.
            if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\User Scenario\", "Version")))
            {
                return -1;
            }
            // GetCpuType is re-evaluated for each comparison. Any of these listed code names
            // selects the Intelligent panel.
            if (Features.GetCpuType("", "") == Features.CPU_CodeName.Comet_Lake ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.Ice_Lake ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.Cezanne ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.Renoir ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.EMERALDRIDGEAPU ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.Yellow_Carp ||
                Features.GetCpuType("", "") == Features.CPU_CodeName.Mendocino)
            {
                DataCenter.IsADL = true;
            }
            else
            {
                // For other CPUs the numeric code decides. Above 15, only MERO23x8, MERO24x8 and
                // STX40 choose the plain panel. For example, a code of 20 that is none of those
                // three sets IsADL true.
                int cpuType = (int)Features.GetCpuType("", "");
                if (cpuType > 15)
                {
                    if (cpuType == (int)Features.CPU_CodeName.MERO23x8 || cpuType == (int)Features.CPU_CodeName.MERO24x8 || cpuType == (int)Features.CPU_CodeName.STX40)
                    {
                        DataCenter.IsADL = false;
                    }
                    else
                    {
                        DataCenter.IsADL = true;
                    }
                }
                else if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", "").ToString().Contains("AMD"))
                {
                    DataCenter.IsADL = true;
                }
                else
                {
                    DataCenter.IsADL = false;
                }
            }

            // Reached on every path that passes the version check, and always followed by a return
            // of 2.
            DataCenter.isGaming = true;

            return 2;
        }
        /// <summary>
        /// Waits for up to about 10 seconds (10 waits of 1000 ms, the dispatcher running meanwhile)
        /// while the base module builds the panel, re-sending CMD_Base_Init after each empty wait.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // Both branches run the same sequence against different panels: move an existing
            // panel, or request it, wait for it, start loading, then attach it.
            if (DataCenter.IsADL)
            {
                // An existing panel is detached from whatever Panel holds it before being added
                // here, since a WPF element can have only one parent. This path returns without
                // starting a loading thread.
                if (UC_Base_Module.BasicClass.User_Scenario_Intelligent != null)
                {
                    Panel aOldParent = UC_Base_Module.BasicClass.User_Scenario_Intelligent.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(UC_Base_Module.BasicClass.User_Scenario_Intelligent);

                    Grid_Content.Children.Add(UC_Base_Module.BasicClass.User_Scenario_Intelligent);
                    return;
                }

                // Asks MainUI to show and the base module to initialize, then polls. Because
                // CMD_Base_Init is re-sent after every empty wait, including the tenth, up to 11
                // init commands go out in total.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                for (int i = 0; i < 10; i++)
                {
                    UC_Base_Module.DispatcherWait.Wait(1000);
                    if (UC_Base_Module.BasicClass.User_Scenario_Intelligent != null)
                    {
                        break;
                    }
                    DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                }

                // If the panel still does not exist after the waits, nothing is attached and no
                // thread starts. A later MapToContent call begins the whole sequence again.
                if (UC_Base_Module.BasicClass.User_Scenario_Intelligent == null)
                {
                    return;
                }

                if (this.Thread_Init == null)
                {
                    this.Thread_Init = new Thread(new ThreadStart(this.InitLoading));
                    this.Thread_Init.Start();
                }
                // Added only when unparented, because WPF throws when an element that already has
                // a parent is added to another panel.
                if (UC_Base_Module.BasicClass.User_Scenario_Intelligent.Parent == null)
                    Grid_Content.Children.Add(UC_Base_Module.BasicClass.User_Scenario_Intelligent);
            }
            else
            {
                // Repeats the sequence above against the plain User_Scenario panel, which is used
                // when IsADL is false.
                if (UC_Base_Module.BasicClass.User_Scenario != null)
                {
                    Panel aOldParent = UC_Base_Module.BasicClass.User_Scenario.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(UC_Base_Module.BasicClass.User_Scenario);

                    Grid_Content.Children.Add(UC_Base_Module.BasicClass.User_Scenario);
                    return;
                }

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                for (int i = 0; i < 10; i++)
                {
                    UC_Base_Module.DispatcherWait.Wait(1000);
                    if (UC_Base_Module.BasicClass.User_Scenario != null)
                    {
                        break;
                    }
                    DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                }

                if (UC_Base_Module.BasicClass.User_Scenario == null)
                {
                    return;
                }

                if (this.Thread_Init == null)
                {
                    this.Thread_Init = new Thread(new ThreadStart(this.InitLoading));
                    this.Thread_Init.Start();
                }
                if (UC_Base_Module.BasicClass.User_Scenario.Parent == null)
                    Grid_Content.Children.Add(UC_Base_Module.BasicClass.User_Scenario);
            }
        }

        public void InitLoading()
        {
            // SpinUntil with a condition that is never true simply blocks this background thread
            // for about 1000 ms. The selected panel's MainEntry(true) is called afterwards, and
            // IsADL is read again at that point.
            SpinWait.SpinUntil(() => false, 1000);
            if (DataCenter.IsADL)
            {
                UC_Base_Module.BasicClass.User_Scenario_Intelligent.MainEntry(true);
            }
            else
            {
                UC_Base_Module.BasicClass.User_Scenario.MainEntry(true);
            }
        }

        public void Release()
        {
            // Matching dictionaries are collected first and removed in a second loop, because
            // removing items from MergedDictionaries while the foreach enumerates it would
            // invalidate the enumerator.
            System.Collections.Generic.List<ResourceDictionary> List_Remove = new System.Collections.Generic.List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                // Only dictionaries whose Source contains the UC_NB_User Scenario pack URI prefix
                // are removed. Dictionaries without a Source are always kept.
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_NB_User Scenario;Component/"))
                {
                    List_Remove.Add(dictionary);
                    continue;
                }
            }
            for (int i = 0; i < List_Remove.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(List_Remove[i]);
            }
        }
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored for every UI_Platform value. Only 21 and 22 change the
            // theme flag and reload the panel.
            DataCenter.PlatformInfo = PlatformInfo;
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 21:
                    {
                        DataCenter.IsDark = true;
                        if (DataCenter.IsADL)
                        {
                            // A panel that exists and has loaded is reloaded by calling its Loaded
                            // handler directly with null arguments. While it reports Loading, this
                            // waits in 1000 ms steps. The count reaches 11 on the eleventh wait,
                            // about 11 seconds, and the loop then breaks and reloads anyway.
                            if (UC_Base_Module.BasicClass.User_Scenario_Intelligent != null && UC_Base_Module.BasicClass.User_Scenario_Intelligent.IsLoaded)
                            {
                                int count = 0;
                                while (UC_Base_Module.BasicClass.User_Scenario_Intelligent.Loading)
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    count++;
                                    if (count > 10)
                                    {
                                        break;
                                    }
                                }

                                UC_Base_Module.BasicClass.User_Scenario_Intelligent.UC_User_P_Scenario_Loaded(null, null);
                            }
                        }
                        else
                        {
                            if (UC_Base_Module.BasicClass.User_Scenario != null && UC_Base_Module.BasicClass.User_Scenario.IsLoaded)
                            {
                                int count = 0;
                                while (UC_Base_Module.BasicClass.User_Scenario.Loading)
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    count++;
                                    if (count > 10)
                                    {
                                        break;
                                    }
                                }

                                UC_Base_Module.BasicClass.User_Scenario.UC_User_Scenario_Loaded(null, null);
                            }
                        }
                    }
                    break;
                // Mirrors case 21, except that IsDark becomes false before the reload.
                case 22:
                    {
                        DataCenter.IsDark = false;
                        if (DataCenter.IsADL)
                        {
                            if (UC_Base_Module.BasicClass.User_Scenario_Intelligent != null && UC_Base_Module.BasicClass.User_Scenario_Intelligent.IsLoaded)
                            {
                                int count = 0;
                                while (UC_Base_Module.BasicClass.User_Scenario_Intelligent.Loading)
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    count++;
                                    if (count > 10)
                                    {
                                        break;
                                    }
                                }

                                UC_Base_Module.BasicClass.User_Scenario_Intelligent.UC_User_P_Scenario_Loaded(null, null);
                            }
                        }
                        else
                        {
                            if (UC_Base_Module.BasicClass.User_Scenario != null && UC_Base_Module.BasicClass.User_Scenario.IsLoaded)
                            {
                                int count = 0;
                                while (UC_Base_Module.BasicClass.User_Scenario.Loading)
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    count++;
                                    if (count > 10)
                                    {
                                        break;
                                    }
                                }

                                UC_Base_Module.BasicClass.User_Scenario.UC_User_Scenario_Loaded(null, null);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Answers with a fixed marker chosen by payload type without reading the data: 1111 for a
        /// byte array, 2222 for an int, 3333 for a string. Null input or any other type returns
        /// null.
        /// </summary>
        public object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                if (SourceData is byte[])
                {
                    return 1111;
                }
                else if (SourceData is int)
                {
                    return 2222;
                }
                else if (SourceData is string)
                {
                    return 3333;
                }
            }
            return null;
        }

        /// <summary>
        /// Only stores the handler in DataCenter; nothing is executed here.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // CompareBytes returning 0 over the first 8 bytes means a match. The language
                // command expects at least 4 more bytes holding the LCID, read in machine byte
                // order. For example, on a little-endian machine, trailing bytes 09 04 00 00 give
                // 0x409.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    byte[] buffer = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, buffer, 0, buffer.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(buffer, 0);
                    // Called for its side effect of rebuilding DataCenter.DisplayName; the
                    // returned array is discarded.
                    DisplayName();
                    try
                    {
                        // The Intelligent panel is relocalized when it exists; otherwise the plain
                        // panel is passed, even if it is null. Any exception in this block is
                        // swallowed, so the command still ends with the empty-array reply.
                        if (UC_Base_Module.BasicClass.User_Scenario_Intelligent != null)
                        {
                            UC_Base_Module.C_Localization.ChangeToSelectedLanguage(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), UC_Base_Module.BasicClass.User_Scenario_Intelligent);
                        }
                        else
                        {
                            UC_Base_Module.C_Localization.ChangeToSelectedLanguage(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), UC_Base_Module.BasicClass.User_Scenario);
                        }
                        UC_Base_Module.BasicClass.ChagneUILanguage();
                    }
                    catch
                    {

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // The raw command is forwarded to the client; the version text after the 8 command
                    // bytes is not used, and the answer is the usual empty array.
                    C_Client.SendData(DataCenter.ComponentID, SourceData);
                }
            }
            // Every input gets an empty array back, whether it matched a command or not, including
            // null input.
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host callback that MapToContent later uses to send commands to MainUI and
            // the base module.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            string Value = "";
            try
            {
                // A failed lookup leaves Value as an empty string instead of letting the exception
                // reach the host.
                Value = UC_Base_Module.C_Localization.GetResoureValue(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
            }
            catch
            {

            }
            return Value;
        }
    }

}
