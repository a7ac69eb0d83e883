/*
 * Implements IPlugin_UI, the host's entry point into the component. The host supplies platform
 * data and a callback through Transfer_StructData and Transfer_ToUI. MainEntry then reads
 * versions, parses package and category data on a worker task and waits for it, and builds MainUI
 * with its resources. MapToContent places MainUI into a host grid. Transfer_Command decodes 8-byte
 * command headers and returns a reply byte array, and Release strips the resources again. All
 * state goes through DataCenter.
 */
using CS_CommonAPI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO.Ports;
using System.Windows;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32.SafeHandles;
using System.Net.NetworkInformation;
using System.Windows.Threading;

namespace UC_Utility
{
    /// <summary>
    /// This is the main entrance of this class library
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Holds the untranslated DisplayName entries captured in MainEntry. Once the first
        /// localization pass has overwritten DataCenter.DisplayName, the language-change command
        /// rebuilds its keys from this array.
        /// </summary>
        private static string[] DisplayName_Keys;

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
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Main process entrance + queue data processing
        /// </summary>
        public int MainEntry()
        {
            //Initialization
            C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"PELRAVEL Center\Utility", "Utility");

            // Reads PlatformInfo, which only Transfer_StructData assigns, so that call has to come
            // first for the LCID and the paths to be meaningful.
            DataCenter.CenterDisplay_LCID = DataCenter.PlatformInfo.DisplayLCID;

            string UIVer = C_File.GetFileContent(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "version.dat")).Trim();
            if (!string.IsNullOrWhiteSpace(UIVer))
            {
                DataCenter.UIVer = UIVer;
                DataCenter.UIVer_Arr = DataCenter.UIVer.ToIntVer();
            }

            if (C_Registry.IsKeyNameExist(@"Component\SDK", "Version"))
            {
                DataCenter.SDKVer = C_Registry.GetKeyValue(@"Component\SDK", "Version");
                DataCenter.SDKVer_Arr = DataCenter.SDKVer.ToIntVer();
            }

            // True when the version is above 3.2023.411. Parts are compared in order, so for example
            // 3.2022.500 does not qualify.
            DataCenter.IsNewAccountVerifyFlow = (DataCenter.SDKVer_Arr[0] > 3 || (DataCenter.SDKVer_Arr[0] == 3 && (DataCenter.SDKVer_Arr[1] > 2023 || (DataCenter.SDKVer_Arr[1] == 2023 && DataCenter.SDKVer_Arr[2] > 411))));
            C_Log.Print("Is newaccount verify flow : " + DataCenter.IsNewAccountVerifyFlow.ToString());


            bool bParsePackageData = true;
            // These objects are created on the calling thread. MainUI is a WPF element, so this
            // thread becomes its dispatcher thread, and later Dispatcher calls marshal back to it.
            DataCenter._Main = new EX_Main();
            DataCenter._Category = new EX_Category();
            DataCenter._MainUI = new MainUI();

            // Wait blocks the caller until parsing finishes, and bParsePackageData is written
            // through the closure. An exception thrown inside the task reaches the caller as an
            // AggregateException from Wait.
            Task.Run(() =>
            {
                DataCenter._Support = new EX_Support(DataCenter.PlatformInfo, DataCenter.ComponentName);
                bParsePackageData = DataCenter._Main.ParsePackageData(DataCenter.UIVer);

                if (bParsePackageData)
                {
                    DataCenter.CheckUserOpened = DataCenter._Category.CheckUserOpened();
                    if (DataCenter.CheckUserOpened)
                    {
                        C_Log.Print("Usage Scenarios has been turned on.");
                    }
                    else
                    {
                        DataCenter.iSupportCategoryStatus = DataCenter._Category.ParseCategoryData();
                    }
                }
            }).Wait();
            // On a failed parse the method returns before MainEntry and any resources are created.
            // _Main, _Category and _MainUI still exist, though.
            if (!bParsePackageData)
            {
                return -1001;
            }

            DataCenter._MainEntry = new MainEntry();
            DataCenter._MainEntry.InitResources();
            DataCenter._MainEntry.Resources_MultiLang();
            DataCenter._MainEntry.Resources_Theme();

            // The clone keeps the original keys, for example "Utility", which becomes
            // "T_Utility_Utility" for ToMultiStr, after the shared array is overwritten with
            // translated text below.
            DisplayName_Keys = (string[])DataCenter.DisplayName.Clone();
            for (int i = 0; i < DataCenter.DisplayName.Length; i++)
            {
                DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_Utility_" + DisplayName_Keys[i].ToString());
            }

            // Traced case by case: 3.2022.713 passes through the second clause, 3.2022.712 fails
            // it, and 3.2023.0 passes through the first clause. A major part of 2 or less always
            // fails.
            if (DataCenter.SDKVer_Arr[0] > 2 && (DataCenter.SDKVer_Arr[1] > 2022 || (DataCenter.SDKVer_Arr[1] >= 2022 && DataCenter.SDKVer_Arr[2] >= 713)))
            {
                DataCenter.bSupportHistorySettings = true;

                // The path is joined by plain concatenation, so Path_ProgramData has to end with a
                // separator. An empty or missing file leaves the default settings in place.
                string HistorySettings = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\FeatureSetsSettings.dat");

                if (!string.IsNullOrWhiteSpace(HistorySettings))
                {
                    DataCenter.HistorySettings = EX_JSON.JSONDeSerializer<Struct_HistorySettings>(HistorySettings);
                }
                if (DataCenter.HistorySettings == null)
                {
                    DataCenter.HistorySettings = new Struct_HistorySettings();
                }
            }


            // Returns 1 on success; the only failure code is -1001 for a failed package parse.
            return 1;
        }

        /// <summary>
        /// Command processing after parsing is complete
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // A WPF element can have only one parent, so MainUI is detached from its previous
            // Panel before being added. Only a Panel parent is detached, and a null MainUI skips
            // this step but then fails at the Add.
            Panel aOldParent = DataCenter._MainUI?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainUI);

            Grid_Content.Children.Add(DataCenter._MainUI);
        }

        /// <summary>
        /// Release Component.
        /// </summary>
        public void Release()
        {
            // BeginInvoke queues the work on MainUI's thread and returns at once, so the
            // dictionaries are removed after Release returns. The fields are not cleared, so the
            // same instances can be merged again later.
            DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);


                if (DataCenter.ResDict_MultiLang != null)
                {
                    DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_MultiLang);
                }

                if (DataCenter.ResDict_Font != null)
                {
                    DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Font);
                }

                if (DataCenter.ResDict_Template != null)
                {
                    DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Template);
                }

                if (DataCenter.ResDict_Common != null)
                {
                    DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Common);
                }
            }));
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Before MainEntry has run, _Support and _MainEntry are null and the data is only
            // stored.
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter._Support != null)
            {
                DataCenter._Support.RefreshData(DataCenter.PlatformInfo, DataCenter.ComponentName);
            }

            if (DataCenter._MainEntry != null)
            {
                // Invoke runs synchronously on MainUI's thread, because the template dictionary
                // belongs to that thread. The theme reloads only when UI_Platform differs from
                // DataCenter.CurPlatform.
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter.PlatformInfo.UI_Platform != DataCenter.CurPlatform)
                    {
                        DataCenter._MainEntry.Resources_Theme();
                    }
                }));
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    DataCenter.UIVer = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter.UIVer_Arr = DataCenter.UIVer.ToIntVer();

                    C_Log.Print("Transfer UI Ver : " + DataCenter.UIVer);
                }

                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendSDK_Version, 0, 8) == 0)
                {
                    string SDKVer = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    if (!string.IsNullOrWhiteSpace(SDKVer))
                    {
                        C_Log.Print("Transfer Update SDK Ver : " + SDKVer);

                        // Each SDK version command appends an entry with today's date. The whole
                        // history is then serialized again and the file is overwritten.
                        DataCenter.ArrHistoryData.Add(new HistoryData
                        {
                            _ticks = DateTime.Now.Ticks,
                            Date = DateTime.Now.ToString("yyyy/MM/dd"),
                            Component = "SDK",
                            Version = SDKVer
                        });

                        string HistoryString = EX_JSON.JSONSerializer<ObservableCollection<HistoryData>>(DataCenter.ArrHistoryData);
                        C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSets_History.dat", HistoryString);

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)//Change ui style, change language.
                {
                    // The payload must hold at least 4 bytes for ToUInt32. With little-endian byte
                    // order, the bytes 09 04 00 00 give 1033. Only the language is applied here;
                    // the theme changes through Transfer_StructData.
                    byte[] Arr_Info = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Arr_Info, 0, Arr_Info.Length);
                    DataCenter.CenterDisplay_LCID = BitConverter.ToUInt32(Arr_Info, 0);

                    DataCenter._MainEntry.Resources_MultiLang();

                    for (int i = 0; i < DataCenter.DisplayName.Length; i++)
                    {
                        DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_Utility_" + DisplayName_Keys[i].ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_UnLoadUI, 0, 8) == 0)
                {
                    C_Log.Print("Leave page from feature sets.");
                    // While an earlier unload task is still running, the current status is
                    // returned and no second task starts.
                    if (DataCenter.Task_UnLoadUI != null && DataCenter.Task_UnLoadUI.IsCompleted == false)
                    {
                        return DataCenter.ArrUnLoadUI_Status;
                    }

                    // Status 1 means an unload has started. It becomes 2 immediately when
                    // Task_MonitorStatus is null, and in that case no unload task is launched.
                    DataCenter.ArrUnLoadUI_Status[0] = 1;

                    bool closing = SourceData.Length > 8 && SourceData[8] == 1;

                    if (DataCenter.Task_MonitorStatus == null)
                    {
                        DataCenter.ArrUnLoadUI_Status[0] = 2;
                    }
                    else
                    {
                        if (!closing)
                        {
                            // The loading overlay is shown only when the UI is not closing. This
                            // call runs on the caller's thread.
                            DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);
                        }

                        // T_UnLoadUI runs on the thread pool. Apart from the early return while
                        // busy, this branch then falls through to the empty reply at the end.
                        DataCenter.Task_UnLoadUI = Task.Run(() =>
                        {
                            DataCenter._Main.T_UnLoadUI(closing);
                        });
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_QueryUnLoadUI, 0, 8) == 0)
                {
                    return DataCenter.ArrUnLoadUI_Status;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_QueryPackage, 0, 8) == 0)
                {
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter.PackageData));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_QueryAutoUpdate, 0, 8) == 0)
                {
                    C_Log.Print("Feature sets query auto update module :");
                    if (DataCenter.PackageData == null || DataCenter.PackageData.DefinePackage == null)
                    {
                        C_Log.Print("  no packagedata.");
                        return new byte[] { 153 };
                    }

                    // An update is reported only when FeatureSets_Update is 1 or 2 and at least
                    // one package has InstallStatus value 3.
                    if (DataCenter.HistorySettings.FeatureSets_Update == 1 || DataCenter.HistorySettings.FeatureSets_Update == 2)
                    {
                        if (DataCenter.PackageData.DefinePackage.FindIndex(P => P.InstallStatus == (Enum_InstallStatus)(3)) > -1)
                        {
                            C_Log.Print("  have available update module.");
                            return new byte[] { 1 };
                        }
                    }
                    C_Log.Print("  no available update module.");
                    return new byte[] { 2 };
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SDK_AutoUpdate) == 0)
                {
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = true;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SDK_Remind) == 0)
                {
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = false;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_GetSupportFeatures) == 0)
                {
                    List<string> List_Supported = new List<string>();

                    // Package data is parsed again, with false as the second argument, before
                    // support flags are collected, so the reply reflects the data as freshly
                    // parsed.
                    DataCenter._Main.ParsePackageData(DataCenter.UIVer, false);

                    if (DataCenter.PackageData != null && DataCenter.PackageData.DefinePackage != null)
                    {
                        foreach (var P in DataCenter.PackageData.DefinePackage)
                        {
                            if (P.IsSupport == true)
                            {
                                List_Supported.Add(P.Component);
                            }
                        }
                    }

                    return Encoding.UTF8.GetBytes(string.Join(@",", List_Supported));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange) == 0)
                {

                }
            }

            // Null input and unmatched commands get an empty array, as do the command branches
            // that return nothing themselves.
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            return DataCenter._Main.ToMultiStr(ResourceName);
        }

    }
}
