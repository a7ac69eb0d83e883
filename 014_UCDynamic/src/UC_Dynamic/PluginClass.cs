/*
 * Implements the host's plugin interface. The host assigns an ID, reads the names, calls MainEntry
 * to set the component up, places its control with MapToContent, and then pushes platform data and
 * commands through Transfer_StructData and Transfer_Command. All state lives in DataCenter, so
 * MainEntry has to run before any command that uses _Main, _MainEntry or DisplayName_Keys.
 * Transfer_Command matches the data against DataCenter's command headers, treats bytes after the
 * eighth as payload, and answers with a byte array that is empty when there is nothing to return.
 * Unload runs its shutdown requests on a separate thread that retries until it gets answers.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Holds the untranslated DisplayName entries, copied before MainEntry overwrites
        /// DisplayName with translated text, so a language change can look each one up again.
        /// </summary>
        private static string[] DisplayName_Keys;

        public void ComponentID(int ID)
        {
            // 指派本項UC的ID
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
        /// Steps run in order: logging, versions, helpers, resources, translated names, the
        /// settings gate and the category thread. The display-name loop uses _Main created just
        /// above, and the gate uses SDKVer_Arr parsed above. Returns 1 whenever nothing throws.
        /// </summary>
        public int MainEntry()
        {
            C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"PELRAVEL Center\Utility", "Utility");
            C_Log.Print("===============================================================");
            var str = C_File.GetFileContent(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "version.dat")).Trim();
            if (!string.IsNullOrWhiteSpace(str))
            {
                DataCenter.UIVer = str;
                DataCenter.UIVer_Arr = DataCenter.UIVer.ToIntVer();
            }
            C_Log.Print("UI Ver : " + DataCenter.UIVer);

            // Without the registry value, SDKVer_Arr stays all zeros, which fails the gate below.
            if (C_Registry.IsKeyNameExist(@"Component\SDK", "Version"))
            {
                DataCenter.SDKVer = C_Registry.GetKeyValue(@"Component\SDK", "Version");
                DataCenter.SDKVer_Arr = DataCenter.SDKVer.ToIntVer();
            }

            DataCenter._Support = new CS_CommonAPI.EX_Support(DataCenter.PlatformInfo, DataCenter.ComponentName);

            DataCenter._Main = new EX_Main();
            DataCenter._Main.ParsePlatformPackageData(DataCenter.UIVer);

            DataCenter._MainEntry = new MainEntry();
            DataCenter._MainEntry.InitResources();

            // Without this copy, a second translation pass would look up already-translated text
            // instead of the key. With DisplayName "Feature Sets" the key is "T_Utility_Feature
            // Sets".
            DisplayName_Keys = (string[])DataCenter.DisplayName.Clone();
            for (int i = 0; i < DataCenter.DisplayName.Length; i++)
            {
                DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_Utility_" + DisplayName_Keys[i]);
            }

            // The gate passes when the first part is above 2 and the second part is above 2022, or
            // equals 2022 with a third part of at least 713. So "3.2022.713.0" and "3.2023.0.0"
            // pass, while "3.2022.712.0" and "2.2030.0.0" fail.
            if (DataCenter.SDKVer_Arr[0] > 2)
            {
                if ((DataCenter.SDKVer_Arr[1] > 2022) || ((DataCenter.SDKVer_Arr[1] >= 2022) && (DataCenter.SDKVer_Arr[2] >= 713)))
                {
                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Visible;

                    // Cleared first so that an empty file or a null deserialization ends in a
                    // fresh default. The path below is built by plain concatenation, so it relies
                    // on Path_ProgramData ending with a separator.
                    DataCenter.HistorySettings = null;
                    str = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\FeatureSetsSettings.dat");
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        DataCenter.HistorySettings = EX_JSON.JSONDeSerializer<Struct_HistorySettings>(str);
                    }
                    if (DataCenter.HistorySettings == null)
                    {
                        DataCenter.HistorySettings = new Struct_HistorySettings();
                    }
                }
            }
            // StartupInstallableModules
            DataCenter._Category = new EX_Category();
            // Category setup runs on its own thread, so MainEntry returns without waiting for it.
            DataCenter.Thread_PackageData = new Thread(DataCenter._Category.Init);
            DataCenter.Thread_PackageData.Start();

            return 1;
        }

        /// <summary>
        /// The DisplayName argument is not used. A WPF element can have only one parent, so the
        /// control is taken off its earlier grid before it is mapped into another one.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // 將本項功能元件加入傳入的Grid內
            Panel aOldParent = DataCenter._MainUI?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainUI);

            Grid_Content.Children.Add(DataCenter._MainUI);
        }

        /// <summary>
        /// Only detaches the merged dictionaries; the null checks cover a Release before
        /// InitResources ran.
        /// </summary>
        public void Release()
        {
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
        }

        /// <summary>
        /// Stores the new data first, so both the support refresh and the reload check below read
        /// it.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter._Support != null)
            {
                DataCenter._Support.RefreshData(DataCenter.PlatformInfo, DataCenter.ComponentName);
            }
            if (DataCenter._MainEntry != null)
            {
                // Invoke runs the check on the control's UI thread and blocks until it finishes.
                // The dictionaries belong to that thread, while this call may come from another.
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter.PlatformInfo.UI_Platform != DataCenter.CurPlatform)
                    {
                        DataCenter._MainEntry.ReLoadResources();
                    }
                }));
            }
        }

        /// <summary>
        /// Null data, an unmatched header and commands that only change state all fall through to
        /// the empty array at the end.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // This is a separate if, not part of the chain below. After this match the chain
                // is still checked, and the method ends with the empty reply.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // Bytes from offset 8 to the end are the UTF-8 version text.
                    DataCenter.UIVer = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter.UIVer_Arr = DataCenter.UIVer.ToIntVer();
                    C_Log.Print("Transfer UI Ver : " + DataCenter.UIVer);
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendSDK_Version, 0, 8) == 0)
                {
                    string tmpStr = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    C_Log.Print("Transfer Update SDK Ver : " + tmpStr);
                    // Each entry is stamped with the current time; the whole collection is then
                    // serialized and written to FeatureSets_History.dat.
                    DataCenter.ArrHistoryData.Add(new HistoryData()
                    {
                        _ticks = DateTime.Now.Ticks,
                        Date = DateTime.Now.ToString("yyyy/MM/dd"),
                        Component = "SDK",
                        Version = tmpStr
                    });
                    string strData = EX_JSON.JSONSerializer(DataCenter.ArrHistoryData);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSets_History.dat", strData);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload must hold at least four bytes. ToUInt32 reads them in machine
                    // byte order, so on little-endian Windows the bytes 09 04 00 00 give 0x0409.
                    byte[] bTmp = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, bTmp, 0, bTmp.Length);
                    DataCenter.CenterDisplay_LCID = BitConverter.ToUInt32(bTmp, 0);

                    DataCenter._MainEntry.ReLoadResources();
                    // Retranslates from the keys saved in DisplayName_Keys, not from earlier
                    // translations.
                    for (int i = 0; i < DataCenter.DisplayName.Length; i++)
                    {
                        DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_Utility_" + DisplayName_Keys[i]);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_UnLoadUI, 0, 8) == 0)
                {
                    // Runs only while Thread_MonitorStatus exists; otherwise unload does nothing
                    // and replies empty.
                    if (DataCenter.Thread_MonitorStatus != null)
                    {
                        if (DataCenter.Storyboard_LoadingTransform != null)
                        {
                            DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Visible;
                            DataCenter.Storyboard_LoadingTransform.Begin();
                        }
                        // Start is called without an argument, so the lambda's parameter is null
                        // and unused. The thread keeps the reply from waiting on the retry loops.
                        Thread thd_WFU = new Thread(new ParameterizedThreadStart((Object Action) =>
                        {
                            RequestData_Terminal Req = null;
                            string strRet = "";

                            Req = new RequestData_Terminal();
                            Req.Type = "ClearCache";
                            Req.Content = "";
                            strRet = EX_TerminalClient.SendContent(Req);

                            // SpinUntil with a condition that never becomes true just waits out
                            // its timeout, here 500 ms, between ClearCache and FinishProcessAPI.
                            SpinWait.SpinUntil(() => { return false; }, 500);
                            Req = new RequestData_Terminal();
                            Req.Type = "FinishProcessAPI";
                            Req.Content = "";

                            // Retries every second, with no limit, until the reply is exactly
                            // "OK".
                            while (true)
                            {
                                strRet = EX_TerminalClient.SendContent(Req);
                                C_Log.Print("FinishProcessAPI : " + strRet);
                                if (strRet.Equals("OK"))
                                {
                                    DataCenter._Main.SDKReleasStatus = 0x00;

                                    if (DataCenter.Thread_MonitorStatus != null)
                                    {
                                        // Abort ends the monitor thread. Clearing the field means
                                        // a later unload command does nothing.
                                        DataCenter.Thread_MonitorStatus.Abort();
                                        DataCenter.Thread_MonitorStatus = null;
                                    }
                                    break;
                                }
                                else
                                {
                                    SpinWait.SpinUntil(() => { return false; }, 1000);
                                }
                            }


                            byte[] btmp = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
                            // Polls once a second, with no limit, until a reply longer than one
                            // byte arrives, then sends each List_ActionCMD entry and stops.
                            while (true)
                            {
                                byte[] bData = C_Client.SendData(9999, btmp);
                                if (bData?.Length > 1)
                                {
                                    btmp = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
                                    foreach (string item in DataCenter.List_ActionCMD)
                                    {
                                        byte[] bitem = System.Text.Encoding.UTF8.GetBytes(item);
                                        // Resizing keeps the 8-byte header and sizes the buffer to
                                        // exactly this entry, so a shorter item never carries
                                        // bytes left over from a longer one.
                                        Array.Resize(ref btmp, 8 + bitem.Length);
                                        Array.Copy(bitem, 0, btmp, 8, bitem.Length);
                                        bData = C_Client.SendData(9999, btmp);
                                    }
                                    break;
                                }
                                else
                                {
                                    SpinWait.SpinUntil(() => { return false; }, 1000);
                                }
                            }
                        }));
                        thd_WFU.Start();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_QueryPackage, 0, 8) == 0)
                {
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter.PackageData));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Utility_QueryAutoUpdate, 0, 8) == 0)
                {
                    C_Log.Print("Feature sets query auto update module :");
                    // 0x99 means there is no package list to check.
                    if ((DataCenter.PlatformInfo.PackageData == null) || (DataCenter.PlatformInfo.PackageData.DefinePackage == null))
                    {
                        C_Log.Print("  no packagedata.");
                        return new byte[] { 0x99 };
                    }

                    // Both On and Default count as enabled; any other setting skips the search and
                    // answers 0x02.
                    if ((DataCenter.HistorySettings.FeatureSets_Update == (int)Enum_SwitchStatus.On) ||
                        (DataCenter.HistorySettings.FeatureSets_Update == (int)Enum_SwitchStatus.Default))
                    {
                        // Answers 0x01 when at least one package still has InstallStatus Default.
                        if (DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => (x.InstallStatus == Enum_InstallStatus.Default)) > -1)
                        {
                            C_Log.Print("  have available update module.");
                            return new byte[] { 0x01 };
                        }
                    }
                    C_Log.Print("  no available update module.");
                    return new byte[] { 0x02 };
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SDK_AutoUpdate) == 0)
                {
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = true;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SDK_Remind) == 0)
                {
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = false;
                }
                // 元件顯示控制
                else if(C_API.CompareBytes(SourceData, DataCenter.CMD_SupportCategoryStatus) == 0)
                {
                    return DataCenter.SupportCategoryStatus;
                }
                else if(C_API.CompareBytes(SourceData, DataCenter.CMD_ShowCategoryPage) == 0)
                {
                    // The category and recommended controls are created on first use and reused
                    // afterwards.
                    if (DataCenter._UC_Category == null)
                    {
                        DataCenter._UC_Category = new UC_Category();
                        DataCenter._UC_Recommended = new UC_Recommended();
                    }
                    // Hides the normal buttons and scroll content, then makes the category control
                    // the canvas's only child.
                    DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
                    DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);
                    DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = Visibility.Visible;

                    return new byte[] { 0x01 };
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_GetSupportFeatures) == 0)
                {
                    // 取得可安裝的模組列表
                    List<string> tmpFeatureList = new List<string>();
                    // The list is built from DataCenter.PackageData after this parse. A null list
                    // or no supported entries gives an empty string, which is sent as zero bytes.
                    DataCenter._Main.ParsePackageData(DataCenter.UIVer, false);
                    if ((DataCenter.PackageData != null) && (DataCenter.PackageData.DefinePackage != null))
                    {
                        foreach (PackageDetailV1 detail in DataCenter.PackageData.DefinePackage)
                        {
                            if (detail.IsSupport)
                            {
                                tmpFeatureList.Add(detail.Component);
                            }
                                
                        }
                    }
                    return Encoding.UTF8.GetBytes(string.Join(",",tmpFeatureList));
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Keeps the host's callback in DataCenter for code that reports back to the UI.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Needs MainEntry to have created _Main.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return DataCenter._Main.ToMultiStr(ResourceName);
        }
    }
}
