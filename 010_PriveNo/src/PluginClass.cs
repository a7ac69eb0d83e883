/*
 * Plugs the AI Engine page into a host UI through the IPlugin_UI interface. All state lives in the
 * static DataCenter, so the host's separate calls share one set of values. MainEntry starts a WMI
 * watcher on a registry value and forwards its changes to the main control. That control is
 * created once by MapToContent, so changes that arrive before then are ignored.
 * Transfer_StructData and the byte-array Transfer_Command take theme and language updates, while
 * Execute_Command and Transfer_ToUI keep host callbacks that the UI controls call later. Release
 * takes this component's merged resource dictionaries back out of the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PriveNo;
using System.Threading;
using System.Resources;
using System.IO.Compression;
using System.ServiceProcess;
using CS_CommonAPI;
using System.Windows.Threading;
using System.Management;
using System.Security.Principal;

namespace PriveNo
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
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
            string[] strDisplayName;
            // Looked up from the current UI language on every call, so calling again after the
            // language changes refreshes the stored DataCenter.DisplayName, as the byte-array
            // Transfer_Command does.
            strDisplayName = new string[] {
                C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), "T_AI Engine_Utility_Title")
            };
            DataCenter.DisplayName = strDisplayName;
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            // The key path uses doubled backslashes because WQL string literals treat a backslash
            // as an escape: each "\\\\" in the C# literal becomes "\\" in the query, which WQL
            // reads as one separator.
            try
            {
                // 创建一个WMI事件监视器  
                ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' " +
                "AND ValueName='Engine'"));

                // 订阅事件并指定事件处理程序  
                watcher.EventArrived += WatcherWolf_EventArrived;

                // 开始监视  
                watcher.Start();
            }
            catch { }
            // The same fixed value is returned whether or not the watcher started, since any
            // failure is swallowed by the empty catch.
            return 2;
        }

        /// <summary>
        /// ManagementEventWatcher raises this on a thread other than the UI thread. Changes that
        /// arrive before MapToContent has created the main control are skipped.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (DataCenter.MainEntry != null)
            {
                DataCenter.MainEntry.wmiScenario();
            }
        }

        /// <summary>
        /// Creates the main control on the first call only; later calls add the same
        /// DataCenter.MainEntry instance to the given grid.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter.MainEntry == null)
            {
                DataCenter.MainEntry = new RENNEZO_Main();
                // A condition that never turns true makes SpinUntil simply block this thread for
                // the full 600 ms timeout, right after construction and before the control is
                // added.
                System.Threading.SpinWait.SpinUntil(() => { return false; }, 600);
            }
            Grid_Content.Children.Add(DataCenter.MainEntry);
            return;
        }

        public void Release()
        {
            try
            {
                // Matches are collected first and removed afterwards, because removing from
                // MergedDictionaries inside the foreach would invalidate the enumerator and throw.
                List<ResourceDictionary> temlists = new List<ResourceDictionary>();
                foreach (ResourceDictionary rd1 in System.Windows.Application.Current.Resources.MergedDictionaries)
                {
                    // Only dictionaries whose pack URI points into this component's assembly are
                    // removed; all others stay in place.
                    if (rd1.Source.ToString().Contains(@"pack://application:,,,/UC_NB_AI Engine;Component/"))
                    {
                        temlists.Add(rd1);
                    }
                }
                for (int i = 0; i < temlists.Count; i++)
                {
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(temlists[i]);
                }
            }
            catch { }
            return;
        }

        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            // Keeps the whole struct, so the byte-array Transfer_Command can later change its
            // DisplayLCID in place.
            DataCenter.PlatformInfo = PlatformInfo;
            // Each listed platform either forces dark or light. The group of cases that only
            // break, and the default, leave IsDark as it was.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_PELRAVEL_BATMAN:
                    DataCenter.IsDark = true;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_PELRAVEL_PARENT:
                    DataCenter.IsDark = false;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_TORRITIX_PARENT:
                    DataCenter.IsDark = false;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_TORRITIX_BATMAN:
                    DataCenter.IsDark = true;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_HP_PARENT:
                    DataCenter.IsDark = false;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOS_PELRAVEL_PARENT:
                    DataCenter.IsDark = true;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOS_DARK_TORRITIX:
                    DataCenter.IsDark = false;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOS_DARK_PELRAVEL_BATMAN:
                    DataCenter.IsDark = true;
                    break;
                case (uint)CS_CommonAPI.E_Plateform.UI_Default1:
                case (uint)CS_CommonAPI.E_Plateform.UI_Default2:
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOS_PELRAVEL_GUNDAM:
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_PELRAVEL_GUNDAM:
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_HP_BATMAN:
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOSSTD_EVRITRA_PARENT:
                case (uint)CS_CommonAPI.E_Plateform.UI_COSMOS_DARK_HP:
                    break;
                case (uint)CS_CommonAPI.E_Plateform.ProjectDark:
                    DataCenter.IsDark = true;

                    // Only the ProjectDark and ProjectLight cases reload an already loaded main
                    // control so it redraws in the new theme, after first waiting while
                    // DataCenter.Loading is set.
                    if (DataCenter.MainEntry != null && DataCenter.MainEntry.IsLoaded)
                    {                        
                        int i = 0;
                        while (DataCenter.Loading)
                        {
                            // Each pass blocks this thread for 1 s. Since i must exceed 10 to
                            // break, at most 11 waits (about 11 s) pass before the reload runs,
                            // even if Loading is still true.
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                            i += 1;
                            if(i > 10) {
                                break;
                            }
                        }
                        // Calling the Loaded handler directly with null sender and args reruns its
                        // setup as a reload.
                        DataCenter.MainEntry.RENNEZO_Main_Loaded(null, null);
                    }
                    break;
                case (uint)CS_CommonAPI.E_Plateform.ProjectLight:
                    DataCenter.IsDark = false;

                    if (DataCenter.MainEntry != null && DataCenter.MainEntry.IsLoaded)
                    {
                        int i = 0;
                        while (DataCenter.Loading)
                        {
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                            i += 1;
                            if (i > 10)
                            {
                                break;
                            }
                        }
                        DataCenter.MainEntry.RENNEZO_Main_Loaded(null, null);
                    }
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// Returns a fixed code chosen by the argument's runtime type: 1111 for byte[], 2222 for
        /// int, 3333 for string, and null for null or any other type. A plain byte[] argument binds
        /// to the non-generic overload instead, because C# prefers the non-generic method when both
        /// match equally.
        /// </summary>
        public Object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                if (SourceData is byte[])
                {
                    return 1111;
                }
                if (SourceData is int)
                {
                    return 2222;
                }
                if (SourceData is string)
                {
                    return 3333;
                }
            }
            return null;
        }
        /// <summary>
        /// Keeps the host's callback in DataCenter; a second call replaces the first.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
            return;
        }

        /// <summary>
        /// Acts only when CompareBytes returns 0 for the first 8 bytes against
        /// CMD_Change_UIStyle_Language. The four bytes after that header become the new
        /// DisplayLCID, e.g. 01 02 00 00 reads as 0x0201 (513) on a little-endian machine.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (0 == CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8))
                {
                    try
                    {
                        // A payload with fewer than four bytes after the header makes ToUInt32
                        // throw, and a negative length makes the allocation throw. Both are
                        // swallowed and leave DisplayLCID unchanged.
                        byte[] data = new byte[SourceData.Length - 8]; ;
                        Array.Copy(SourceData, 8, data, 0, data.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(data, 0);
                        // Rebuilds the localized title under the new language.
                        DisplayName();
                    }
                    catch { }
                }
            }
            // An empty array is returned whether or not the command matched.
            return new byte[0];
        }
        /// <summary>
        /// The other controls call this stored delegate through DataCenter.Transfer_ToUI with a
        /// target such as "MainUI" and a command; invoking it before this is called throws.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
            return;
        }

        /// <summary>
        /// Looks up the string for the current UI language, makes a second identical attempt if the
        /// first throws, and returns an empty string if both fail.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string DisplayContent = "";
            try
            {
                DisplayContent = C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
            }
            catch
            {
                try
                {
                    DisplayContent = C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
                }
                catch
                {
                    DisplayContent = "";
                }
            }
            return DisplayContent;
        }
    }
}
