/*
 * Implements the host's plugin interface for this component, with most state kept in DataCenter.
 * The host passes in the ID, platform info and callbacks, then calls MainEntry, which checks a
 * registry version and the CPU type to set DataCenter.IsADL. MapToContent places the matching
 * BasicClass view in the host's grid. If that view does not exist yet, it asks the host to build
 * it, polls for it, and starts a one-time background thread that runs the view's MainEntry. The
 * byte[] Transfer_Command handles language-change and version messages, and Release removes this
 * component's merged resource dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Created only the first time a view is loaded and never reset. Both branches of
        /// MapToContent share it, so InitLoading runs at most once per PluginClass instance.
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

        /// <summary>
        /// Looks up the localized title again on every call and overwrites DataCenter.DisplayName,
        /// so calling it after a language change refreshes the stored name.
        /// </summary>
        public string[] DisplayName()
        {
            string ResourceName = "T_User Scenario_Utility_Title";
            DataCenter.DisplayName = new string[] { C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName) };
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            // A missing or whitespace-only Version value returns -1 before any flag is set, so
            // IsADL keeps its default of true.
            if (string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\User Scenario\", "Version"))) return -1;
            // Short-circuit evaluation stops at the first matching CPU code name, so GetCpuType
            // runs one to three times. A match on any of the three sets IsADL.
            if (NB_Support.Features.GetCpuType(out string brandName, out string processorName) == NB_Support.Features.CPU_CodeName.AlderLake || NB_Support.Features.GetCpuType(out string _, out string _) == NB_Support.Features.CPU_CodeName.Mendocino || NB_Support.Features.GetCpuType(out string _, out string _) == NB_Support.Features.CPU_CodeName.AlderLakeN)
            {
                DataCenter.IsADL = true;
            }
            else
            {
                DataCenter.IsADL = false;
            }

            DataCenter.isGaming = true;

            return 2;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter.IsADL)
            {
                if (BasicClass.User_Scenario_Intelligent != null)
                {
                    // A WPF element can have only one parent, and adding it to Grid_Content while
                    // it is still a child of another panel would throw, so it is detached first.
                    Panel aOldParent = BasicClass.User_Scenario_Intelligent.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(BasicClass.User_Scenario_Intelligent);

                    Grid_Content.Children.Add(BasicClass.User_Scenario_Intelligent);
                }
                else
                {
                    // The view does not exist yet, so the host is asked to show the main UI and to
                    // initialise the base module. The view is expected to appear in BasicClass as
                    // a result.
                    DataCenter.Transfer_ToUI(@"MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    DataCenter.Transfer_ToUI(@"Base Module", DataCenter.CMD_Base_Init);

                    //Waiting for loading...
                    for (int i = 0; i < 10; i++)
                    {
                        // Each round waits 1000 ms, then checks for the view and sends the init
                        // command again if it is still missing. Example: if the view appears after
                        // 2.5 s, the check at 3 s breaks the loop, and init has been sent 3 times
                        // in all.
                        UC_Base_Module.DispatcherWait.Wait(1000);   //Wait for 1 seconds
                        if (BasicClass.User_Scenario_Intelligent != null) break;
                        DataCenter.Transfer_ToUI(@"Base Module", DataCenter.CMD_Base_Init);
                    }

                    // If the view is still missing after about 10 s, nothing is added to the grid.
                    // The next call to MapToContent starts the whole request again.
                    if (BasicClass.User_Scenario_Intelligent == null) return;

                    if (Thread_Init == null)
                    {
                        Thread_Init = new Thread(InitLoading);
                        Thread_Init.Start();
                    }

                    // Added only if it has no parent yet, because another call may already have
                    // placed it in a grid during the wait.
                    if (BasicClass.User_Scenario_Intelligent.Parent == null)
                        Grid_Content.Children.Add(BasicClass.User_Scenario_Intelligent);
                }
            }
            else
            {
                if (BasicClass.User_Scenario != null)
                {
                    Panel aOldParent = BasicClass.User_Scenario.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(BasicClass.User_Scenario);

                    Grid_Content.Children.Add(BasicClass.User_Scenario);
                }
                else
                {
                    DataCenter.Transfer_ToUI(@"MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    DataCenter.Transfer_ToUI(@"Base Module", DataCenter.CMD_Base_Init);

                    //Waiting for loading...
                    for (int i = 0; i < 10; i++)
                    {
                        UC_Base_Module.DispatcherWait.Wait(1000);   //Wait for 1 seconds
                        if (BasicClass.User_Scenario != null) break;
                        DataCenter.Transfer_ToUI(@"Base Module", DataCenter.CMD_Base_Init);
                    }

                    if (BasicClass.User_Scenario == null) return;

                    if (Thread_Init == null)
                    {
                        Thread_Init = new Thread(InitLoading);
                        Thread_Init.Start();
                    }

                    if (BasicClass.User_Scenario.Parent == null)
                        Grid_Content.Children.Add(BasicClass.User_Scenario);
                }
            }
        }

        /// <summary>
        /// Runs on Thread_Init. SpinUntil with a predicate that is never true simply blocks for the
        /// full 1000 ms timeout. It then dereferences the view chosen by IsADL, which MapToContent
        /// confirmed was non-null before starting the thread.
        /// </summary>
        public void InitLoading()
        {
            //Waiting for loading...
            SpinWait.SpinUntil(() => false, 1000);   //Wait for 1 seconds

            if (DataCenter.IsADL)
            {
                BasicClass.User_Scenario_Intelligent.MainEntry(true);
            }
            else
            {
                BasicClass.User_Scenario.MainEntry(true);
            }
        }

        /// <summary>
        /// Matches are collected into a separate list first, because removing items from
        /// MergedDictionaries while enumerating it would throw InvalidOperationException.
        /// </summary>
        public void Release()
        {
            List<ResourceDictionary> ResDicList = new List<ResourceDictionary>();

            foreach (ResourceDictionary rs in Application.Current.Resources.MergedDictionaries)
            {
                if (rs.Source.ToString().Contains("pack://application:,,,/UC_NB_User Scenario;Component/"))
                {
                    ResDicList.Add(rs);
                }
            }

            for (int i = 0; i < ResDicList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(ResDicList[i]);
            }
        }

        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Returns a fixed marker value that depends only on the runtime type of the argument:
        /// byte[], int or string. A null argument or any other type gives null. A call with a
        /// byte[] variable binds to the non-generic byte[] overload instead, because C# prefers the
        /// non-generic method when both match.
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

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Returns null on every path. It acts only on messages whose first 8 bytes equal one of
        /// two DataCenter commands, and CompareBytes returning 0 is treated as a match.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {

                if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload is everything after the 8-byte header. ToUInt32 reads its first
                    // 4 bytes in machine byte order, so the message must be at least 12 bytes
                    // long. Example: on little-endian Windows, a payload of 09 04 00 00 gives LCID
                    // 0x0409 = 1033.
                    byte[] CMD_Data = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, CMD_Data, 0, CMD_Data.Length);

                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(CMD_Data, 0);

                    DisplayName();

                    try
                    {
                        // Relocalizes whichever view exists, preferring the Intelligent one. Any
                        // exception is swallowed, so a failed language switch does not reach the
                        // caller.
                        if (BasicClass.User_Scenario_Intelligent != null)
                        {
                            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), BasicClass.User_Scenario_Intelligent);
                        }
                        else
                        {
                            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), BasicClass.User_Scenario);
                        }
                        BasicClass.ChagneUILanguage();
                    }
                    catch { }
                }
                else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // The whole message, header included, is forwarded to the client under this
                    // component's ID before it is parsed here.
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, SourceData);

                    byte[] PayLoad = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, PayLoad, 0, PayLoad.Length);

                    // The payload is decoded as UTF-8 and parsed as a Version. Malformed text
                    // makes Version.Parse throw, and nothing here catches it.
                    Version ver = Version.Parse(Encoding.UTF8.GetString(PayLoad));
                }
            }

                return null;
        }

        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Returns an empty string when the resource lookup throws.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string Result = "";

            try
            {
                Result = C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
            }
            catch { }

            return Result;
        }
    }
}
