/*
 * Builds the list of optional feature modules and drives their installation. ParsePackageData
 * loads a package catalog and settles, for each entry, whether it is supported, which dependent
 * build fits and what its install status is. GenerateBinding turns entries into rows in
 * DataCenter._BS_Package that point back through _Index, and it must rerun after entries change.
 * ParseMainPageData chains these through the dispatcher and queues chosen or updatable entries by
 * setting ProgressStatus to _ReadyToDownload. T_MonitorStatus drains that queue through a terminal
 * server and logs actions in DataCenter.List_ActionCMD, which WaitForSdkRecovery replays during
 * T_UnLoadUI.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Controls.Ribbon;
using System.Diagnostics.Contracts;
using System.Globalization;
using UC_Utility;
using CS_CommonAPI;

namespace UC_Utility
{
    /// <summary>
    /// Its methods are reached both directly and through DataCenter._Main, and most of them read
    /// and write the shared DataCenter statics, so the catalog, the rows and the action log are
    /// effectively global. Only the four fields at the end belong to the instance.
    /// </summary>
    public class EX_Main
    {
        /// <summary>
        /// Returns the localized text stored under MultiName in the multilingual resource
        /// dictionary. Convert.ToString turns a null lookup result into an empty string.
        /// </summary>
        internal String ToMultiStr(String MultiName)
        {
            return Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);
        }

        /// <summary>
        /// Searches three resource dictionaries in a fixed order, Font, then Common, then Template,
        /// and stops at the first non-null hit. The type test comes only after the search. A key
        /// found in Font or Common that holds something other than a Style therefore yields null,
        /// and Template is not consulted.
        /// </summary>
        internal Style ToStyle(String ResourceName)
        {
            object Rescource;

            Rescource = DataCenter.ResDict_Font[ResourceName];
            if (Rescource == null)
            {
                Rescource = DataCenter.ResDict_Common[ResourceName];
            }

            if (Rescource == null)
            {
                Rescource = DataCenter.ResDict_Template[ResourceName];
            }

            if (Rescource != null && Rescource is Style)
            {
                return Rescource as Style;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same lookup pattern as ToStyle, but over Common and Template only. The result
        /// is null when neither holds the key or when the first hit is not an ImageSource.
        /// GenerateBinding uses it for every row's icon.
        /// </summary>
        internal ImageSource ToImageSource(String ResourceName)
        {
            object Rescource;

            Rescource = DataCenter.ResDict_Common[ResourceName];
            if (Rescource == null)
            {
                Rescource = DataCenter.ResDict_Template[ResourceName];
            }

            if (Rescource != null && Rescource is ImageSource)
            {
                return Rescource as ImageSource;
            }
            else
            {
                return null;
            }
        }

        internal Boolean IsChinaDisplay()
        {
            // 2052 is the Windows locale ID for Chinese (PRC). A match in any one of the operating
            // system, display or center display LCIDs is enough.
            if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || DataCenter.CenterDisplay_LCID == 2052)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reloads the module catalog and the main page from scratch, then optionally starts
        /// installs. It touches WPF objects only inside Dispatcher.Invoke blocks, so it can run on
        /// a worker thread. Because those Invoke calls are synchronous, the steps stay in order:
        /// rows exist before the selection and auto-update steps look them up. The component names
        /// used for selection come from DataCenter._UC_Recommended.List_SelectComponents.
        /// Category_SelectComponents only decides whether that step runs.
        /// </summary>
        internal void ParseMainPageData(List<string> Category_SelectComponents)
        {
            // Any exception in the sequence lands in the catch below, which still hides the
            // loading overlay.
            try
            {
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    // The menu switches to the Main page first. The ClearCache request to the
                    // terminal server follows, before the catalog is read again.
                    DataCenter._MainUI.UpdateMainMenu("Main");
                }));

                //==========================================================================

                EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "ClearCache", Content = "" });

                // Cleared before reparsing. ParsePackageData assigns a fresh, empty catalog as its
                // first step, so PackageData is not null once it returns, even on failure.
                DataCenter.PackageData = null;

                // Passing true makes ParsePackageData try to download a fresh catalog first. It
                // returns false only when PlatformInfo is missing or the catalog text does not
                // deserialize. An empty catalog file still returns true, with no entries.
                if (DataCenter._Main.ParsePackageData(DataCenter.UIVer, true))
                {
                    // This work runs on the UI thread because GenerateBinding rewrites
                    // DataCenter._BS_Package and the branches below change button visibility.
                    DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                    {
                        if (DataCenter.PackageData != null)
                        {
                            // Offline, the feature video button is always hidden. Online, it shows
                            // only when the instruction URL for the current language set is
                            // non-blank: InstructionURL_2 when IsChinaDisplay holds,
                            // InstructionURL otherwise.
                            if (DataCenter.NetworkConnected == false)
                            {
                                DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                            }
                            else if (DataCenter._Main.IsChinaDisplay())
                            {
                                DataCenter._MainUI.Btn_FeatureVideo.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                            }
                            else
                            {
                                DataCenter._MainUI.Btn_FeatureVideo.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                            }

                            // Two account flows decide the usage scenarios button. The newer flow
                            // needs an administrator user; the older one needs the
                            // Admin_UnVerified account type. Both also require a network
                            // connection.
                            if (DataCenter.IsNewAccountVerifyFlow)
                            {
                                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurUserIsAdmin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                            } 
                            else
                            {
                                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurAccountType == Enum_AccountType.Admin_UnVerified && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                            }
                        }

                        try
                        {
                            // Wrapped separately so that an exception while building rows is
                            // logged without skipping the GenerateUI call that follows.
                            GenerateBinding();
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print(ex.Message);
                        }
                    }));
                }
                else
                {
                    // When parsing fails, the old rows are dropped, so the page built next shows
                    // no modules rather than stale ones.
                    DataCenter._BS_Package.Clear();
                }

                //==========================================================================

                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    // Logs the negated administrator flag under the RunAdminAccount label, then
                    // rebuilds the page from the current rows.
                    C_Log.Print(string.Format("Is Show RunAdminAccount : {0}", !DataCenter.PlatformInfo.CurUserIsAdmin));
                    DataCenter._MainUI.GenerateUI();
                }));

                //==========================================================================

                if (Category_SelectComponents != null && DataCenter.PackageData.DefinePackage != null)
                {
                    // Category install step. Only entries whose component is in the recommended
                    // selection list are touched. An entry at WaitInstall or Open is queued by
                    // setting _ReadyToDownload with zero progress. Any other status, for example
                    // Install when already current, removes the component from the selection list.
                    for (int T1_J = 0; T1_J < DataCenter.PackageData.DefinePackage.Count; T1_J++)
                    {
                        if (DataCenter._UC_Recommended.List_SelectComponents.Contains(DataCenter.PackageData.DefinePackage[T1_J].Component))
                        {
                            if (DataCenter.PackageData.DefinePackage[T1_J].InstallStatus == Enum_InstallStatus.WaitInstall || DataCenter.PackageData.DefinePackage[T1_J].InstallStatus == Enum_InstallStatus.Open)
                            {
                                DataCenter.PackageData.DefinePackage[T1_J].ProgressStatus = Enum_ProgressStatus._ReadyToDownload;
                                DataCenter.PackageData.DefinePackage[T1_J].ProgressRate = 0;
                            }
                            else
                            {
                                DataCenter._UC_Recommended.List_SelectComponents.Remove(DataCenter.PackageData.DefinePackage[T1_J].Component);
                            }
                        }
                    }

                    // A second pass over the rows shows the queued state. For every selected row
                    // at WaitInstall or Open, it hides the action button and menu and shows the
                    // wait-for-download text, an empty bar and the cancel control. This is the
                    // layout UpdateItem gives _ReadyToDownload; only the status text differs.
                    for (int T1_J = 0; T1_J < DataCenter._BS_Package.Count; T1_J++)
                    {
                        if (DataCenter._BS_Package[T1_J]._InstallStatus == Enum_InstallStatus.WaitInstall || DataCenter._BS_Package[T1_J]._InstallStatus == Enum_InstallStatus.Open)
                        {
                            if (DataCenter._UC_Recommended.List_SelectComponents.Contains(DataCenter._BS_Package[T1_J]._Component))
                            {
                                DataCenter._BS_Package[T1_J].BtnUpdateVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[T1_J].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                                DataCenter._BS_Package[T1_J].StatusStrVisibility = Visibility.Visible;
                                DataCenter._BS_Package[T1_J].BarStatus = 0;
                                DataCenter._BS_Package[T1_J].ProgressBarVisibility = Visibility.Visible;
                                DataCenter._BS_Package[T1_J].MenuVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[T1_J].CancelVisibility = Visibility.Visible;
                            }
                        }
                    }

                    C_Log.Print("Start installing category selection module.");
                    DataCenter._MainUI.ProcessAPIData("Category select install");
                }

                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    // On this path the loading overlay is hidden here; the catch path hides it
                    // with BeginInvoke instead.
                    DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);

                    // Auto update runs only when the history setting FeatureSets_Update equals 1.
                    // Every row whose catalog entry is Open is queued for download and shown as
                    // waiting, and the Update All button is hidden. The row's _Index gives the
                    // catalog position, because rows are not one-to-one with entries.
                    if (DataCenter.HistorySettings.FeatureSets_Update == 1)
                    {
                        bool T1_NeedUpdate = false;
                        bool HasDisable = false;

                        for (int T1_J = 0; T1_J < DataCenter._BS_Package.Count; T1_J++)
                        {
                            if (DataCenter.PackageData.DefinePackage[DataCenter._BS_Package[T1_J]._Index].InstallStatus == Enum_InstallStatus.Open)
                            {
                                DataCenter._MainUI.Btn_UpdateAll.Visibility = Visibility.Hidden;
                                DataCenter._BS_Package[T1_J].BtnUpdateVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[T1_J].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                                DataCenter._BS_Package[T1_J].StatusStrVisibility = Visibility.Visible;
                                DataCenter._BS_Package[T1_J].BarStatus = 0;
                                DataCenter._BS_Package[T1_J].ProgressBarVisibility = Visibility.Visible;
                                DataCenter._BS_Package[T1_J].MenuVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[T1_J].CancelVisibility = Visibility.Visible;
                                DataCenter.PackageData.DefinePackage[DataCenter._BS_Package[T1_J]._Index].ProgressStatus = Enum_ProgressStatus._ReadyToDownload;
                                T1_NeedUpdate = true;
                                // The two navigation buttons are disabled once, on the first
                                // queued update. The monitor loop enables them again when it
                                // finishes or recovers.
                                if (HasDisable == false)
                                {
                                    HasDisable = true;
                                    DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = false;
                                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = false;
                                }
                            }
                        }

                        // Processing is requested only if at least one entry was queued, so a
                        // catalog with no Open entries starts no work.
                        if (T1_NeedUpdate == true)
                        {
                            C_Log.Print("Start feature sets auto update module.");
                            DataCenter._MainUI.ProcessAPIData("Auto update");
                        }
                    }
                }));

                //==========================================================================
             
            }
            catch (Exception ex)
            {
                C_Log.Print(ex.Message);
                // BeginInvoke returns without waiting, so the final log line still runs while the
                // overlay is hidden asynchronously.
                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                }));
            }

            C_Log.Print("End parse feature sets package data.");
        }

        /// <summary>
        /// Refreshes an entry's LocalVer from the Version value under Component\&lt;name&gt; in the
        /// registry. When that value is absent, LocalVer keeps its current value. After an
        /// uninstall, the empty string the caller wrote just before therefore stands. After an
        /// install, the registry version replaces the online version the caller wrote.
        /// </summary>
        internal void UpdatePackageVer(Int32 ProcessIndex, string Component)
        {
            String T1_SubKeyName = "Component\\" + Component;
            if (C_Registry.IsKeyNameExist(T1_SubKeyName, "Version"))
            {
                DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer = C_Registry.GetKeyValue(T1_SubKeyName, "Version");
            }
        }

        /// <summary>
        /// Rebuilds every row from the catalog. Both lists are cleared first, so the rows and the
        /// component-to-name map always match the current entries. A row is added only for
        /// NotSupport, Install, WaitInstall with a chosen dependent, and Open with a chosen
        /// dependent. Entries left at UnInstall, such as hidden ones or those with no fitting
        /// dependent, get no row. Both callers run it on the UI thread.
        /// </summary>
        internal void GenerateBinding()
        {
            DataCenter._BS_Package.Clear();
            // Rebuilt together with the rows; it holds the first display title found for each
            // component.
            DataCenter.Dict_Component2DisplayName.Clear();

            for (Int32 T1_I = 0; T1_I < DataCenter.PackageData.DefinePackage.Count; T1_I++)
            {
                string T1_ComponentName = DataCenter.PackageData.DefinePackage[T1_I].Component;
                BS_PackageItem T1_BS_Item = new BS_PackageItem();

                T1_BS_Item._Component = T1_ComponentName;
                // _Index is the catalog position. UpdateItem and ParseMainPageData use it to reach
                // the entry behind a row.
                T1_BS_Item._Index = T1_I;
                T1_BS_Item.TypeIcon = ToImageSource("PNG_ic_utility item_app");

                // Builds a lookup request in the shared DataCenter.CMD_MultiLang buffer.
                // Array.Resize keeps the existing first 8 bytes, and the UTF-8 key is copied from
                // offset 8. For a component named ABC, the key T_ABC_Utility_Title is 19 bytes, so
                // the buffer becomes 27 bytes. Transfer_ToUI sends it to the component, and the
                // reply is decoded as UTF-8 with NUL characters stripped.
                Byte[] T1_Arr = UTF8Encoding.UTF8.GetBytes("T_" + T1_ComponentName + "_Utility_Title");
                Array.Resize(ref DataCenter.CMD_MultiLang, 8 + T1_Arr.Length);
                Array.Copy(T1_Arr, 0, DataCenter.CMD_MultiLang, 8, T1_Arr.Length);
                T1_BS_Item.DisplayStr = UTF8Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(T1_ComponentName, DataCenter.CMD_MultiLang)).Replace("\0", "");
                // A blank reply falls back to the catalog's DisplayStr; Convert.ToString turns a
                // null there into an empty string.
                if (String.IsNullOrWhiteSpace(T1_BS_Item.DisplayStr))
                {
                    T1_BS_Item.DisplayStr = Convert.ToString(DataCenter.PackageData.DefinePackage[T1_I].DisplayStr);
                }
                // Only the first display name per component is kept, so a duplicate component name
                // in the catalog cannot make Add throw.
                if (DataCenter.Dict_Component2DisplayName.ContainsKey(T1_ComponentName) == false)
                {
                    DataCenter.Dict_Component2DisplayName.Add(T1_ComponentName, T1_BS_Item.DisplayStr);
                }

                // Same request pattern as the title, using the description key and reusing the
                // same buffer. A blank reply falls back to the catalog Description.
                T1_Arr = UTF8Encoding.UTF8.GetBytes("T_" + T1_ComponentName + "_Utility_Desc");
                Array.Resize(ref DataCenter.CMD_MultiLang, 8 + T1_Arr.Length);
                Array.Copy(T1_Arr, 0, DataCenter.CMD_MultiLang, 8, T1_Arr.Length);
                T1_BS_Item.DescStr = UTF8Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(T1_ComponentName, DataCenter.CMD_MultiLang)).Replace("\0", "");
                if (String.IsNullOrWhiteSpace(T1_BS_Item.DescStr))
                {
                    T1_BS_Item.DescStr = Convert.ToString(DataCenter.PackageData.DefinePackage[T1_I].Description);
                }

                T1_BS_Item._InstallStatus = DataCenter.PackageData.DefinePackage[T1_I].InstallStatus;
                // _PackageIndex is the row's position if this item is added; it is taken before
                // Add. It can differ from _Index: if catalog entry 0 gets no row, entry 1 has
                // _Index 1 and _PackageIndex 0.
                T1_BS_Item._PackageIndex = DataCenter._BS_Package.Count;

                //====================================

                if (DataCenter.NetworkConnected == false && DataCenter.PackageData.DefinePackage[T1_I].InstallStatus == Enum_InstallStatus.Open)
                {
                    // Without a network an available update cannot be fetched, so an Open entry is
                    // set to Install in the catalog itself. The switch below then shows it as an
                    // ordinary installed module.
                    DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Install;
                }

                // Each status decides the version shown and the button text. A status with no
                // case, including UnInstall, ends the iteration without adding the row.
                switch (DataCenter.PackageData.DefinePackage[T1_I].InstallStatus)
                {
                    case Enum_InstallStatus.NotSupport:
                        {
                            // Unsupported modules still get a row. It shows the local version, an
                            // empty button text and a collapsed action button.
                            T1_BS_Item._DependentFile = "";

                            //===========================================

                            T1_BS_Item.VerStr = DataCenter.PackageData.DefinePackage[T1_I].LocalVer;
                            T1_BS_Item.Btn_DisplayStr = "";
                            T1_BS_Item.BtnUpdateVisibility = Visibility.Collapsed;

                            //===========================================

                            DataCenter._BS_Package.Add(T1_BS_Item);
                        }
                        break;

                    case Enum_InstallStatus.Install:
                        {
                            // Installed modules show the local version and an Open button. The
                            // dependent file name is filled only when a dependent was chosen;
                            // otherwise it is empty.
                            if (DataCenter.PackageData.DefinePackage[T1_I].Dependent != null && DataCenter.PackageData.DefinePackage[T1_I].DependentIndex > -1)
                            {
                                T1_BS_Item._DependentFile = DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].File;
                            }
                            else
                            {
                                T1_BS_Item._DependentFile = "";
                            }

                            //===========================================

                            T1_BS_Item.VerStr = DataCenter.PackageData.DefinePackage[T1_I].LocalVer;
                            T1_BS_Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Open");
                            T1_BS_Item.BtnUpdateVisibility = Visibility.Visible;

                            //===========================================

                            DataCenter._BS_Package.Add(T1_BS_Item);
                        }
                        break;

                    case Enum_InstallStatus.WaitInstall:
                        {
                            // A missing module is offered only with a chosen dependent. Its row
                            // shows that dependent's online version and an Install button. Without
                            // a dependent, nothing is added.
                            if (DataCenter.PackageData.DefinePackage[T1_I].DependentIndex > -1 && DataCenter.PackageData.DefinePackage[T1_I].Dependent != null)
                            {
                                T1_BS_Item._DependentFile = DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].File;

                                //===========================================

                                T1_BS_Item.VerStr = DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].OnlineVer;
                                T1_BS_Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Install");
                                T1_BS_Item.BtnUpdateVisibility = Visibility.Visible;

                                //===========================================

                                DataCenter._BS_Package.Add(T1_BS_Item);
                            }
                        }
                        break;

                    case Enum_InstallStatus.Open:
                        {
                            // An updatable module is listed only with a chosen dependent.
                            // Administrators get an Update button. For other users the entry is
                            // set back to Install in the catalog and shown with an Open button.
                            if (DataCenter.PackageData.DefinePackage[T1_I].DependentIndex > -1)
                            {
                                T1_BS_Item._DependentFile = DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].File;

                                //===========================================

                                T1_BS_Item.VerStr = DataCenter.PackageData.DefinePackage[T1_I].LocalVer;
                                
                                if (DataCenter.PlatformInfo.CurUserIsAdmin)
                                {
                                    T1_BS_Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Update");
                                }
                                else
                                {
                                    DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Install;
                                    T1_BS_Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Open");
                                }

                                T1_BS_Item.BtnUpdateVisibility = Visibility.Visible;

                                //===========================================

                                DataCenter._BS_Package.Add(T1_BS_Item);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the catalog and settles IsSupport, DependentIndex, LocalVer and InstallStatus for
        /// every entry. Order matters. Entries are filtered out first and special components are
        /// resolved. Then every dependent list is sorted newest UI version first, and one pass
        /// evaluates support rules, picks a dependent and compares versions. Returns true on
        /// success or an empty file. Returns false when PlatformInfo is null or when the text does
        /// not deserialize into a catalog with a DefinePackage list.
        /// </summary>
        internal bool ParsePackageData(string UIVer, bool IsDownloadData)
        {
            C_Log.Print("Parse package data, UI ver : " + DataCenter.UIVer);

            // An empty catalog is in place before the first early return, so callers never see a
            // null PackageData or DefinePackage afterwards.
            DataCenter.PackageData = new PackageDataV1();
            DataCenter.PackageData.DefinePackage = new List<PackageDetailV1>();

            if(DataCenter.PlatformInfo == null)
            {
                return false;
            }

            //===========================================

            if (IsDownloadData == true)
            {
                // An empty base URL from EX_ModeTool.RefreshWebUrl means offline. The URL is kept
                // in WebSiteTargetUrl, which T_MonitorStatus later prefixes to every download
                // path.
                DataCenter.NetworkConnected = (String.IsNullOrWhiteSpace(WebSiteTargetUrl = EX_ModeTool.RefreshWebUrl())) ? false : true;
                if (DataCenter.NetworkConnected)
                {
                    // Platforms of type NB fetch their own catalog file. Both variants are saved
                    // under the same local name in the Utility folder below Path_ProgramData. A
                    // failed download only marks the session offline; the file left from an
                    // earlier run is still read below.
                    DataCenter.NetworkConnected = C_Web.Download(DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB ? WebSiteTargetUrl + "/PackageDataV2_NB.dat" : WebSiteTargetUrl + "/PackageDataV2.dat", DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "PackageData.dat");
                    if (DataCenter.NetworkConnected == false)
                    {
                        C_Log.Print("Can not download PackageData.");
                    }
                }

            }

            // Read whether or not a download happened, so without a network the last saved catalog
            // is used. An empty or whitespace file leaves the empty catalog in place and still
            // returns true.
            string T1_FileContent_PackageData = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\" + @"PackageData.dat");
            if (string.IsNullOrWhiteSpace(T1_FileContent_PackageData))
            {
                C_Log.Print("PackageData is empty.");
            }
            else
            {
                if (T1_FileContent_PackageData.Length > 7 && T1_FileContent_PackageData.Substring(0, 7).Equals("!!PELRAVEL!!"))
                {
                    T1_FileContent_PackageData = C_Encrypt.DecryptBase64(T1_FileContent_PackageData.Remove(0, 7), DataCenter.CryptoKey);
                }

                DataCenter.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(T1_FileContent_PackageData);
                // A catalog that fails to deserialize, or that lacks a DefinePackage list, is
                // replaced by an empty one. NetworkConnected is forced false before returning
                // false.
                if (DataCenter.PackageData == null || DataCenter.PackageData.DefinePackage == null)
                {
                    DataCenter.NetworkConnected = false;
                    DataCenter.PackageData = new PackageDataV1();
                    DataCenter.PackageData.DefinePackage = new List<PackageDetailV1>();

                    C_Log.Print("Can not parse PackageData.");
                    return false;
                }

                if (DataCenter.PackageData.DefinePackage.Count > 0)
                {

                    C_Log.Print("Parsing system display language.");
                    // On a Chinese display one named component is removed outright, compared
                    // case-insensitively, so it gets neither a row nor processing.
                    if (DataCenter._Main.IsChinaDisplay())
                    {
                        C_Log.Print("  Display language is 2052.");
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Game Highlights", StringComparison.OrdinalIgnoreCase));
                    }

                    C_Log.Print("Parsing system recovery ISO folder.");
                    // That component is kept only when the registry value IsSupportRecovery under
                    // Component\SDK is 1. Any other value removes it from the catalog.
                    if (C_Registry.GetKeyIntValue("Component\\SDK", "IsSupportRecovery") != 1)
                    {
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Burn Recovery", StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        C_Log.Print("  Find recovery ISO folder.");
                    }

                    C_Log.Print(@"Parsing module exists : True Color.");
                    // On NB platforms only, the entry at T1_TrueColorIndex is checked against
                    // installed programs. Each uninstall subkey's DisplayName is compared
                    // case-insensitively with two spellings. If none matches, the DeviceID list
                    // paired by position with the device type NBPanel is replaced by an empty
                    // array. ParseIsSupport later sees no device IDs for that type.
                    Int32 T1_TrueColorIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("True Color", StringComparison.OrdinalIgnoreCase));
                    if (T1_TrueColorIndex > -1 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                    {
                        String[] T1_SubKeys = C_Registry.GetExternKeyNames(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                        bool T1_Find = false;
                        String T1_Value = "";
                        for (Int32 T1_J = 0; T1_J < T1_SubKeys.Length; T1_J++)
                        {
                            T1_Value = C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall" + @"\" + T1_SubKeys[T1_J], "DisplayName");
                            if (T1_Value.Equals("PELRAVEL True Color", StringComparison.OrdinalIgnoreCase) || T1_Value.Equals("PELRAVEL TrueColor", StringComparison.OrdinalIgnoreCase))
                            {
                                T1_Find = true;
                                C_Log.Print("  Find NB - 3rd true color app.");
                                break;
                            }
                        }

                        if (!T1_Find && DataCenter.PackageData.DefinePackage[T1_TrueColorIndex].Support.DeviceType != null)
                        {
                            for (int T2_I = 0; T2_I < DataCenter.PackageData.DefinePackage[T1_TrueColorIndex].Support.DeviceType.Length; T2_I++)
                            {
                                if (DataCenter.PackageData.DefinePackage[T1_TrueColorIndex].Support.DeviceType[T2_I].Equals("NBPanel"))
                                {
                                    DataCenter.PackageData.DefinePackage[T1_TrueColorIndex].Support.DeviceID[T2_I] = new string[0];
                                    break;
                                }
                            }
                        }
                    }

                    //============================================================

                    //----- GameBar -----
                    C_Log.Print(@"Parsing module exists : Game Bar.");
                    // One component reports its own state. A fixed request goes through
                    // Transfer_ToUI, and the first byte of the reply picks the status. 0x02 marks
                    // it WaitInstall. 0x03 means the remaining bytes are a UTF-8 version string.
                    // Any other first byte removes the entry. A null or empty reply resets
                    // T1_GameBarIndex to -1, so the general pass below evaluates the entry like
                    // any other.
                    Int32 T1_GameBarIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                    if (T1_GameBarIndex > -1)
                    {
                        Byte[] T2_Value = DataCenter.Transfer_ToUI("GameBar", new Byte[] { 0x01, 0x00, 0x00, 0x03 });
                        if (T2_Value != null && T2_Value.Length > 0)
                        {
                            switch (T2_Value[0])
                            {
                                case 0x02:
                                    {
                                        DataCenter.PackageData.DefinePackage[T1_GameBarIndex].InstallStatus = Enum_InstallStatus.WaitInstall;
                                        C_Log.Print("  Find module.");
                                    }
                                    break;

                                case 0x03:
                                    {
                                        DataCenter.PackageData.DefinePackage[T1_GameBarIndex].LocalVer = Encoding.UTF8.GetString(T2_Value, 1, T2_Value.Length - 1);
                                        // A blank version after 0x03 is treated as current and
                                        // marked Install.
                                        if (String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_GameBarIndex].LocalVer))
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_GameBarIndex].InstallStatus = Enum_InstallStatus.Install;
                                            C_Log.Print("  Find latest version.");
                                        }
                                        else
                                        {
                                            // Dependents are sorted newest UI version first, and
                                            // only the first one is compared. The comparison runs
                                            // only when both versions have the same number of
                                            // parts. With local 1.2.3 against online 1.2.4, the
                                            // entry becomes Open if
                                            // OnlineVer.CompareVersion(LocalVer) returns 1. With
                                            // local 1.2 against 1.2.4, nothing is set and the
                                            // status stays as loaded from the file.
                                            DataCenter.PackageData.DefinePackage[T1_GameBarIndex].Dependent.Sort(this.SortVersion);
                                            if (DataCenter.PackageData.DefinePackage[T1_GameBarIndex]._LocalVer_Arr.Length == DataCenter.PackageData.DefinePackage[T1_GameBarIndex].Dependent[0]._OnlineVer_Arr.Length)
                                            {
                                                DataCenter.PackageData.DefinePackage[T1_GameBarIndex].DependentIndex = 0;
                                                if (DataCenter.PackageData.DefinePackage[T1_GameBarIndex].Dependent[0].OnlineVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_GameBarIndex].LocalVer) == 1)
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_GameBarIndex].InstallStatus = Enum_InstallStatus.Open;
                                                    C_Log.Print("  Find " + DataCenter.PackageData.DefinePackage[T1_GameBarIndex].Dependent[0].OnlineVer + " version.");
                                                }
                                                else
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_GameBarIndex].InstallStatus = Enum_InstallStatus.Install;
                                                    C_Log.Print("  Find latest version.");
                                                }
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    // The index is not reset after removal. No entry carries this
                                    // component name any more, so the skip check in the main loop
                                    // matches nothing.
                                    DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                                    C_Log.Print("  Not support.");
                                    break;
                            }
                        }
                        else
                        {
                            // -1 sends the entry through the general evaluation below instead of
                            // skipping it.
                            T1_GameBarIndex = -1;
                        }
                    }
                    //-------------------
                    //----- CoolingWizard -----
                    DataCenter._Support.PrintCurPlatformInfo(true);
                    // Whether that component has a registry version is read once for the whole
                    // pass; it feeds HiddenSet rules 3 and 6 and the ShowMode 101 branch.
                    bool T1_IsExistCoolingWizard = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version"));
                    // These positions are used only to test whether the entries exist in the
                    // catalog, for HiddenSet rules 6 and 4; -1 means absent.
                    Int32 T1_CoolingWizardIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("Cooling Wizard", StringComparison.OrdinalIgnoreCase));
                    Int32 T1_AIEngineIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("AI Engine", StringComparison.OrdinalIgnoreCase));
                    //-------------------------
                    //----- Mystic Light offline mode -----
                    bool T1_MysticLightStatus = C_Registry.IsKeyExist(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64), "SOFTWARE\\WOW6432Node\\PELRAVEL\\Mystic Light Offline");
                    //------------------------------------------------------------------
                    for (int T1_I = 0; T1_I < DataCenter.PackageData.DefinePackage.Count; T1_I++)
                    {
                        // Every non-empty dependent list is sorted first, newest UI version first,
                        // by SortVersion. The later picks take the first fitting dependent, so
                        // they get the highest build the running UI accepts. SortVersion parses
                        // with System.Version, so a malformed UIVer throws out of this method.
                        if (DataCenter.PackageData.DefinePackage[T1_I].Dependent != null && DataCenter.PackageData.DefinePackage[T1_I].Dependent.Count > 0)
                        {
                            DataCenter.PackageData.DefinePackage[T1_I].Dependent.Sort(this.SortVersion);
                        }
                    }
                    for (int T1_I = 0; T1_I < DataCenter.PackageData.DefinePackage.Count; T1_I++)
                    {
                        string T1_Component = DataCenter.PackageData.DefinePackage[T1_I].Component;
                        // An entry already resolved from its own reply above keeps that status and
                        // is not reset.
                        if(T1_GameBarIndex > -1 && T1_Component.Equals("GameBar"))
                        {
                            //----- GameBar -----
                            continue;
                        }
                        //-------------------

                        //----- Mystic Light offline mode -----
                        if (T1_MysticLightStatus && DataCenter.PackageData.DefinePackage[T1_I].Component.Equals("Mystic Light"))
                        {
                            // When the offline-mode registry key exists under the 64-bit HKLM
                            // view, this component is marked unsupported and skipped. Its
                            // InstallStatus stays as loaded from the catalog.
                            DataCenter.PackageData.DefinePackage[T1_I].IsSupport = false;
                            continue;
                        }
                        //------------------------------------------------------------------

                        DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.UnInstall;
                        // Each entry is reset to UnInstall with no dependent before evaluation;
                        // the code below only moves it away from that. LocalVer then comes from
                        // the registry Version under Component\<name> and is blank when nothing is
                        // installed.
                        DataCenter.PackageData.DefinePackage[T1_I].DependentIndex = -1;

                        string T1_InstalledRegPath = "Component\\" + DataCenter.PackageData.DefinePackage[T1_I].Component;
                        DataCenter.PackageData.DefinePackage[T1_I].LocalVer = C_Registry.GetKeyValue(T1_InstalledRegPath, "Version");

                        #region ---- Parse Feature Support Rule ----

                        C_Log.Print(String.Format("Parse {0} module :", T1_Component));

                        // Entries without dependents skip evaluation entirely and stay UnInstall,
                        // so GenerateBinding gives them no row.
                        if (DataCenter.PackageData.DefinePackage[T1_I].Dependent != null && DataCenter.PackageData.DefinePackage[T1_I].Dependent.Count > 0)
                        {
                            // AppType picks the support rule; the default branch covers every type
                            // without its own case.
                            switch (DataCenter.PackageData.DefinePackage[T1_I].AppType)
                            {
                                default:
                                    {
                                        if (DataCenter.PackageData.DefinePackage[T1_I].Component == "Graphics Fan Tool")
                                        {
                                            // One named component is checked with the second
                                            // ParseIsSupport argument set to true. All other
                                            // default-type entries use false.
                                            DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].Support, true);
                                        }
                                        else if (DataCenter.PackageData.DefinePackage[T1_I].Component == "LAN Manager")
                                        {
                                            #region ---- LAN Manager Special Mode ----

                                            // This component's rule can be replaced by data stored
                                            // in the registry. A value longer than 7 characters
                                            // loses its first 7, and the rest is Base64-decrypted
                                            // with DataCenter.CryptoKey and deserialized as a
                                            // package entry. If that entry's Support passes, its
                                            // Support and sorted Dependent list replace the
                                            // catalog's. Otherwise the catalog's own Support rule
                                            // is tried.
                                            string T1_Value = C_Registry.GetExternKeyValue(
                                                "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\pelravel\\000003ef",
                                                "key");

                                            if (!string.IsNullOrWhiteSpace(T1_Value))
                                            {
                                                if (T1_Value.Length > 7)
                                                {
                                                    T1_Value = C_Encrypt.DecryptBase64(T1_Value.Remove(0, 7), DataCenter.CryptoKey);
                                                    PackageDetailV1 ga_dep = EX_JSON.JSONDeSerializer<PackageDetailV1>(T1_Value);
                                                    if (ga_dep != null)
                                                    {
                                                        ga_dep.Dependent.Sort(this.SortVersion);
                                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(ga_dep.Support, false);
                                                        if (DataCenter.PackageData.DefinePackage[T1_I].IsSupport)
                                                        {
                                                            DataCenter.PackageData.DefinePackage[T1_I].Support = ga_dep.Support;
                                                            DataCenter.PackageData.DefinePackage[T1_I].Dependent = ga_dep.Dependent;
                                                        }
                                                    }
                                                }
                                            }

                                            if (DataCenter.PackageData.DefinePackage[T1_I].IsSupport == false)
                                            {
                                                DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].Support, false);
                                            }

                                            #endregion
                                        }
                                        else
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].Support, false); 
                                        }
                                    }
                                    break;

                                case Enum_AppType.Install_Dependent:
                                    {
                                        // Install_Dependent entries refer to other catalog modules
                                        // through ArrDependentModule. If PlatformInfo.MKT appears
                                        // in the Deny list (case-insensitive), the entry is marked
                                        // unsupported and the loop moves straight to the next
                                        // entry. That skips the NotSupport marking below, so the
                                        // entry stays UnInstall and gets no row.
                                        if (DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule != null)
                                        {
                                            if(DataCenter.PackageData.DefinePackage[T1_I].Support != null 
                                                && DataCenter.PackageData.DefinePackage[T1_I].Support.Deny != null)
                                            {
                                                if (DataCenter.PackageData.DefinePackage[T1_I].Support.Deny.Any(x => x.Equals(DataCenter.PlatformInfo.MKT, StringComparison.OrdinalIgnoreCase)))
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_I].IsSupport = false;
                                                    continue;
                                                }
                                            }

                                            // For each listed module, the catalog entry with that
                                            // component name (case-insensitive) is found, and its
                                            // dependents are walked newest first. A dependent fits
                                            // when its UI and SDK minimums are met and its
                                            // OnlineVer is at least the module's MinVer. The first
                                            // fit becomes that module's DependentIndex.
                                            for (int T2_J = 0; T2_J < DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule.Count; T2_J++)
                                            {
                                                Int32 T2_Index = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule[T2_J].Component, StringComparison.OrdinalIgnoreCase));
                                                if (T2_Index > -1 && DataCenter.PackageData.DefinePackage[T2_Index].Dependent != null)
                                                {
                                                    for (int T3_K = 0; T3_K < DataCenter.PackageData.DefinePackage[T2_Index].Dependent.Count; T3_K++)
                                                    {
                                                        Boolean T3_Support = true;
                                                        // The minimum checks apply only when the version
                                                        // strings have the same number of parts. With UIVer
                                                        // 2.0.1 and a dependent needing 2.1.0,
                                                        // CompareVersion returns -1 and the dependent is
                                                        // skipped. If the dependent's UIVer had four parts,
                                                        // no check would run and it would count as fitting.
                                                        if (DataCenter.UIVer_Arr.Length == DataCenter.PackageData.DefinePackage[T2_Index].Dependent[T3_K]._UIVer_Arr.Length)
                                                        {
                                                            if (DataCenter.UIVer.CompareVersion(DataCenter.PackageData.DefinePackage[T2_Index].Dependent[T3_K].UIVer) == -1)
                                                            {
                                                                T3_Support = false;
                                                            }

                                                            if (DataCenter.PackageData.DefinePackage[T2_Index].Dependent[T3_K]._SDKVer_Arr != null &&
                                                               DataCenter.SDKVer.CompareVersion(DataCenter.PackageData.DefinePackage[T2_Index].Dependent[T3_K].SDKVer) == -1)
                                                            {
                                                                T3_Support = false;
                                                            }
                                                        }

                                                        if (T3_Support && DataCenter.PackageData.DefinePackage[T2_Index].Dependent[T3_K].OnlineVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule[T2_J].MinVer) >= 0)
                                                        {
                                                            // Support is decided by the first module with a
                                                            // fitting dependent and is not reconsidered once
                                                            // true; later modules still get their DependentIndex
                                                            // set. One named module is judged by its catalog
                                                            // Support rule with the true flag. The others are
                                                            // judged by ParseIsSupport on the component name.
                                                            if (DataCenter.PackageData.DefinePackage[T1_I].IsSupport == false)
                                                            {
                                                                if (DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule[T2_J].Component == "Graphics Fan Tool")
                                                                {
                                                                    if (DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T2_Index].Support, true) == true)
                                                                    {
                                                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = true;
                                                                    }
                                                                    else
                                                                    {
                                                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].ArrDependentModule[T2_J].Component))
                                                                    {
                                                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = true;
                                                                    }
                                                                    else
                                                                    {
                                                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = false;
                                                                    }
                                                                }
                                                            }

                                                            DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex = T3_K;
                                                            break;
                                                        }
                                                    }

                                                    // The module records each entry that refers to it in
                                                    // ArrMainModule. This happens even when no dependent
                                                    // fitted.
                                                    if (DataCenter.PackageData.DefinePackage[T2_Index].ArrMainModule == null)
                                                    {
                                                        DataCenter.PackageData.DefinePackage[T2_Index].ArrMainModule = new List<string>();
                                                    }
                                                    DataCenter.PackageData.DefinePackage[T2_Index].ArrMainModule.Add(DataCenter.PackageData.DefinePackage[T1_I].Component);
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case Enum_AppType.OnlyDependentModule:
                                    {
                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].Support, false);
                                    }
                                    break;

                                case Enum_AppType.FixPackage:
                                    {
                                        DataCenter.PackageData.DefinePackage[T1_I].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[T1_I].Support, false);
                                        // A FixPackage entry that passes its rule is still dropped
                                        // when the FixPackage registry key holds a non-blank value
                                        // named after the component.
                                        if (DataCenter.PackageData.DefinePackage[T1_I].IsSupport && !String.IsNullOrWhiteSpace(C_Registry.GetKeyValue("FixPackage", DataCenter.PackageData.DefinePackage[T1_I].Component)))
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_I].IsSupport = false;
                                        }
                                    }
                                    break;
                            }

                            // Unsupported entries get NotSupport in both status fields and skip
                            // the version work. GenerateBinding then shows them without a button.
                            if (DataCenter.PackageData.DefinePackage[T1_I].IsSupport == false)
                            {
                                DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.NotSupport;
                                DataCenter.PackageData.DefinePackage[T1_I].ProgressStatus = Enum_ProgressStatus._NotSupport;
                                continue;
                            }

                            #endregion

                            //===========================================

                            if (DataCenter.PackageData.DefinePackage[T1_I].DependentIndex == -1)
                            {
                                // Picks the first dependent, in newest-first order, whose UI and
                                // SDK minimums are met, using the same part-count rule as above.
                                // If none qualifies, DependentIndex stays -1 and the entry remains
                                // UnInstall with no row.
                                for (int T2_J = 0; T2_J < DataCenter.PackageData.DefinePackage[T1_I].Dependent.Count; T2_J++)
                                {
                                    Boolean T2_Support = true;
                                    if (DataCenter.UIVer_Arr.Length == DataCenter.PackageData.DefinePackage[T1_I].Dependent[T2_J]._UIVer_Arr.Length)
                                    {
                                        if (DataCenter.UIVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].Dependent[T2_J].UIVer) == -1)
                                        {
                                            T2_Support = false;
                                        }

                                        if (DataCenter.PackageData.DefinePackage[T1_I].Dependent[T2_J]._SDKVer_Arr != null &&
                                           DataCenter.SDKVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].Dependent[T2_J].SDKVer) == -1)
                                        {
                                            T2_Support = false;
                                        }
                                    }

                                    if (T2_Support)
                                    {
                                        DataCenter.PackageData.DefinePackage[T1_I].DependentIndex = T2_J;
                                        break;
                                    }
                                }
                            }

                            // Only entries with a chosen dependent get a status beyond UnInstall.
                            // HiddenSet removes an entry from the list by continuing while it is
                            // still UnInstall. Rule 1 always hides it. Rule 3 hides it when
                            // T1_IsExistCoolingWizard holds. Rule 4 hides it when T1_AIEngineIndex
                            // exists and this entry has no local version. Rule 5 hides it when
                            // IsNB_SupportAIEngine is set. Rule 6 hides it when
                            // T1_IsExistCoolingWizard holds, or when T1_CoolingWizardIndex exists
                            // and this entry has no local version.
                            if (DataCenter.PackageData.DefinePackage[T1_I].DependentIndex != -1)
                            {
                                //----- 硬性控制某些模块的显示 -----
                                if (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 1 ||
                                    (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 2 && DataCenter.PackageData.DefinePackage[T1_I].IsSupport == false) ||
                                    (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 3 && T1_IsExistCoolingWizard == true) ||
                                    (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 4 && T1_AIEngineIndex > -1 && string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_I].LocalVer)) ||
                                    (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 5 && DataCenter.PlatformInfo.IsNB_SupportAIEngine == true) ||
                                    (DataCenter.PackageData.DefinePackage[T1_I].HiddenSet == 6 && (T1_IsExistCoolingWizard == true || ((T1_CoolingWizardIndex > -1) && String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_I].LocalVer)))))
                                {
                                    C_Log.Print(String.Format("Parse {0} module : Hidden [{1}]", DataCenter.PackageData.DefinePackage[T1_I].Component, DataCenter.PackageData.DefinePackage[T1_I].HiddenSet));
                                    continue;
                                }

                                // No registry version means the module is not installed, so it is
                                // offered for install.
                                if (String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_I].LocalVer))
                                {
                                    DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.WaitInstall;
                                }
                                else
                                {
                                    // Versions are compared only when the local and online strings
                                    // have the same number of parts; otherwise the entry stays
                                    // UnInstall and gets no row. For example, local 1.4.0 against
                                    // online 1.5.0 gives Open when CompareVersion returns 1. Local
                                    // 1.5.0 gives Install. Local 1.5 against 1.5.0 leaves
                                    // UnInstall.
                                    if (DataCenter.PackageData.DefinePackage[T1_I]._LocalVer_Arr.Length == DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex]._OnlineVer_Arr.Length)
                                    {
                                        // ShowMode 101 is handled separately only when the
                                        // component behind T1_IsExistCoolingWizard has a registry
                                        // version. In that case, this entry counts as installed
                                        // only if its own ByModule registry value is 1; otherwise
                                        // it is offered as WaitInstall. Without that registry
                                        // version it falls to the ordinary comparison.
                                        if (DataCenter.PackageData.DefinePackage[T1_I].ShowMode != 101)
                                        {
                                            if (DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].OnlineVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].LocalVer) == 1)
                                            {
                                                DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Open;
                                            }
                                            else
                                            {
                                                DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Install;
                                            }
                                        }
                                        else if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version")))
                                        {
                                            if (C_Registry.GetKeyIntValue(T1_InstalledRegPath, "ByModule") == 1)
                                            {
                                                if (DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].OnlineVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].LocalVer) == 1)
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Open;
                                                }
                                                else
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Install;
                                                }
                                            }
                                            else
                                            {
                                                DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.WaitInstall;
                                            }
                                        }
                                        else if (DataCenter.PackageData.DefinePackage[T1_I].Dependent[DataCenter.PackageData.DefinePackage[T1_I].DependentIndex].OnlineVer.CompareVersion(DataCenter.PackageData.DefinePackage[T1_I].LocalVer) == 1)
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Open;
                                        }
                                        else
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_I].InstallStatus = Enum_InstallStatus.Install;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs on its own thread during a setup and produces steady progress, because the setup
        /// query only copies the status and leaves ProgressRate to this thread. It ticks every 250
        /// ms, up to InstallTime or UninstallTime times 4 ticks. With InstallTime 10 the limit is
        /// 40, and the last tick writes 39/40 of 95, truncated to 92, after about 10 s. An
        /// Interrupt from T_MonitorStatus raises inside Thread.Sleep, and the empty catch ends the
        /// thread quietly.
        /// </summary>
        internal void T_Timeout(Object obj)
        {
            try
            {
                PackageDetailV1 T1_Data = obj as PackageDetailV1;
                double T1_Sec = 1;
                double T1_Time = 1;

                if (T1_Data.ProgressStatus == Enum_ProgressStatus._Installing)
                {
                    T1_Time = T1_Data.InstallTime * 4;
                }
                else if (T1_Data.ProgressStatus == Enum_ProgressStatus._Uninstalling)
                {
                    T1_Time = T1_Data.UninstallTime * 4;
                }

                // A time below one tick, or a status that is neither installing nor uninstalling,
                // leaves the limit at 1. The loop then does not run and the rate is untouched.
                if (T1_Time < 1)
                {
                    T1_Time = 1;
                }

                while (T1_Sec < T1_Time)
                {
                    Thread.Sleep(250);
                    T1_Data.ProgressRate = (Int32)((T1_Sec / T1_Time) * 95);
                    T1_Sec = T1_Sec + 1;
                }
            }
            catch
            {
            }
        }

        bool IsTerminalServerReadyResponse(byte[] response)
        {
            // A ready answer is exactly one byte equal to 0x01. Null, empty, longer or other
            // replies all count as not ready.
            return response != null && response.Length == 1 && response[0] == 0x01;
        }

        /// <summary>
        /// Rolls back queued work when the terminal server cannot be used. Entries still waiting
        /// (_Cancel, _ReadyToDownload, _WaitInstall, _WaitUninstall) return to Normal with zero
        /// progress, and UpdateItem resets their rows; entries in any other state are left as they
        /// are. Installed rows get their button back and StartMonitor is cleared. The navigation
        /// buttons are re-enabled and the page rebuilt asynchronously, and the reload command goes
        /// to the main UI.
        /// </summary>
        void RecoverPendingOperations(string reason)
        {
            C_Log.Print("  Monitor status >> terminal server unavailable, recover queued operations [" + reason + "].");

            foreach (var Item in DataCenter.PackageData.DefinePackage)
            {
                Enum_ProgressStatus T2_ProgressStatus = Item.ProgressStatus;
                if (T2_ProgressStatus != Enum_ProgressStatus._Cancel &&
                    T2_ProgressStatus != Enum_ProgressStatus._ReadyToDownload &&
                    T2_ProgressStatus != Enum_ProgressStatus._WaitInstall &&
                    T2_ProgressStatus != Enum_ProgressStatus._WaitUninstall)
                {
                    continue;
                }

                Item.ProgressStatus = Enum_ProgressStatus.Normal;
                Item.ProgressRate = 0;
                UpdateItem(Item);
            }

            foreach (var Child in DataCenter._BS_Package)
            {
                if (Child._InstallStatus == Enum_InstallStatus.Install)
                {
                    Child.BtnUpdateEnabled = true;
                }
            }

            StartMonitor = false;
            DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = true;
                DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = true;
                DataCenter._MainUI.GenerateUI();
            }));
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_Reload);
        }

        /// <summary>
        /// Background worker that owns all download and setup traffic. It first makes sure the
        /// terminal server is running and has released the SDK; only then is StartMonitor set and
        /// the loop entered. Each pass advances at most one download and one setup, each tracked by
        /// a catalog index. It polls the server and copies its status into the entry. The loop
        /// exits after two consecutive passes with nothing to do. Any failure before the loop calls
        /// RecoverPendingOperations and returns.
        /// </summary>
        internal void T_MonitorStatus()
        {
            bool T1_TerminalServerOnline = false;
            String T1_Result = "";
            int T1_TimeOut_Count = 0;
            int T1_DownloadIndex = -1;
            int T1_ProcessIndex = -1;
            int T1_GetIndex = -1;
            // Marks that the previous pass found nothing to do; a second idle pass in a row ends
            // the loop.
            bool IsProcess = false;
            // Starts true so the very first pass cannot count as idle before the queues have been
            // searched.
            bool IsProcessing = true;

            //========================================

            C_Log.Print("Begin monitor status.");
            // Stays false unless the SDK release below completes, which keeps the loop from
            // starting on any failure path.
            StartMonitor = false;

            // Reachability probe: the status query answers 0, 1 or -1 when the server is up.
            // Otherwise the check command is tried through C_Client, and only a single 0x01 byte
            // counts as ready.
            T1_Result = EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QueryReleaseStatus", Content = "" });
            if (T1_Result == "0" || T1_Result == "1" || T1_Result == "-1")
            {
                C_Log.Print("  Terminal server: started.");
                T1_TerminalServerOnline = true;
            }
            else
            {
                var response = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                if (IsTerminalServerReadyResponse(response))
                {
                    T1_TerminalServerOnline = true;
                }
            }

            // Launches the server, then polls once a second, at most 30 times (about 30 s). The
            // count reaches 30 only when every check failed, which is when the timeout message is
            // logged.
            if (!T1_TerminalServerOnline)
            {
                C_Log.Print("  Terminal server: startup.");
                var launchResponse = C_Client.SendData(9999, DataCenter.CMD_LaunchTerminalServer);
                if (IsTerminalServerReadyResponse(launchResponse))
                {
                    T1_TimeOut_Count = 0;
                    while (T1_TimeOut_Count < 30)
                    {
                        var response = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                        if (IsTerminalServerReadyResponse(response))
                        {
                            C_Log.Print("  Terminal server: started.");
                            T1_TerminalServerOnline = true;
                            break;
                        }

                        T1_TimeOut_Count = T1_TimeOut_Count + 1;
                        Thread.Sleep(1000);
                    }

                    if (T1_TimeOut_Count == 30)
                    {
                        C_Log.Print("  Terminal server: startup timeout.");
                    }
                }
                else
                {
                    C_Log.Print("  Terminal server: startup error.");
                }
            }

            if (T1_TerminalServerOnline)
            {
                // Asks the server to release the SDK. A reply starting with SocketException rolls
                // queued work back at once and ends the method.
                RequestData_Terminal T1_RequestData = new RequestData_Terminal();
                T1_RequestData.Type = "ReleaseServer";
                T1_RequestData.Content = "";

                C_Log.Print("  Terminal server: release SDK.");
                T1_Result = EX_TerminalClient.SendContent(T1_RequestData);
                if (T1_Result.StartsWith("SocketException"))
                {
                    C_Log.Print("  Terminal server: " + T1_Result + ".");
                    RecoverPendingOperations(T1_Result);
                    return;
                }

                // Waits up to 60 polls, one second apart, for QueryReleaseStatus to return 1.
                // Success clears sdkRecoveryPending and sets StartMonitor. After 60 failed polls,
                // queued work is rolled back and the method ends without entering the loop.
                T1_TimeOut_Count = 0;
                while (T1_TimeOut_Count < 60)
                {
                    T1_Result = EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QueryReleaseStatus", Content = "" });
                    // The reply is parsed as an integer; only 1 ends the wait, while 0, -1 or
                    // non-numeric text keep polling.
                    if (Int32.TryParse(Convert.ToString(T1_Result), out Int32 T1_ReleaseStatus) && T1_ReleaseStatus == 1)
                    {
                        sdkRecoveryPending = false;
                        StartMonitor = true;
                        C_Log.Print("  Terminal server: release SDK completed.");
                        break;
                    }

                    T1_TimeOut_Count = T1_TimeOut_Count + 1;
                    Thread.Sleep(1000);
                }

                if (T1_TimeOut_Count == 60)
                {
                    C_Log.Print("  Terminal server: release SDK failed.");
                    RecoverPendingOperations("release SDK timeout");
                    return;
                }
            }
            else
            {
                RecoverPendingOperations("terminal server not ready");
                return;
            }
            //------------------------

            //----- UI Module resource -----

            C_Log.Print("  UI module resource: release start.");

            // With the SDK released, the main UI is told to release all module resources before
            // any download or setup runs.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ReleaseAllModule);

            C_Log.Print("  UI module resource: release end.");

            //------------------------------

            bool IsNeedUpdateUI = false;
            bool IsUpdatingUI = false;
            // The action log is cleared for each monitor run, so WaitForSdkRecovery replays only
            // what this run records.
            DataCenter.List_ActionCMD.Clear();

            try
            {
                while (StartMonitor)
                {
                    try
                    {
                        // Idle means the last searches found nothing (IsProcessing false) and
                        // neither slot is busy. The first idle pass only sets IsProcess; a second
                        // one in a row finishes the loop. On finishing, installed rows' buttons
                        // are enabled, PlatformInfo.PackageData is pointed at the current catalog,
                        // navigation is re-enabled and a reload is sent. Each pass sleeps 250 ms
                        // plus 500 ms, so this takes at least about 0.75 s of idleness.
                        if (IsProcessing == false && T1_DownloadIndex == -1 && T1_ProcessIndex == -1)
                        {
                            if (IsProcess == false)
                            {
                                IsProcess = true;
                            }
                            else
                            {
                                //==============

                                IsNeedUpdateUI = true;
                                foreach (var Child in DataCenter._BS_Package)
                                {
                                    if (Child._InstallStatus == Enum_InstallStatus.Install)
                                    {
                                        Child.BtnUpdateEnabled = true;
                                    }
                                }

                                DataCenter.PlatformInfo.PackageData = DataCenter.PackageData;

                                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = true;
                                    DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = true;
                                }));

                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_Reload);

                                C_Log.Print("  Monitor status >> all modules processed.");
                                break;
                            }
                        }
                        else
                        {
                            // Any busy pass resets the idle streak. It also disables the button on
                            // installed rows whose button reads Open, until the loop finishes or
                            // recovery re-enables them.
                            IsProcess = false;

                            foreach (var Child in DataCenter._BS_Package)
                            {
                                if (Child._InstallStatus == Enum_InstallStatus.Install && Child.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open")))
                                {
                                    Child.BtnUpdateEnabled = false;
                                }
                            }
                        }

                        #region ---- Download item process ----

                        if (T1_DownloadIndex == -1)
                        {
                            // Download slot free: take the first entry, in catalog order, queued
                            // as _ReadyToDownload.
                            T1_GetIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.ProgressStatus == Enum_ProgressStatus._ReadyToDownload);
                            if (T1_GetIndex > -1)
                            {
                                string T2_Component = DataCenter.PackageData.DefinePackage[T1_GetIndex].Component;
                                C_Log.Print("  Monitor status >> download started [" + T2_Component + "].");

                                // IsProcessing is set whenever a slot finds or holds work, which
                                // blocks the idle exit on the next pass.
                                IsProcessing = true;
                                DataCenter.PackageData.DefinePackage[T1_GetIndex].ProgressRate = 0;

                                #region ---- 获取线上路径 ----
                                //获取线上路径
                                switch (DataCenter.PackageData.DefinePackage[T1_GetIndex].AppType)
                                {
                                    default:
                                        // ProcessURL is the base URL from ParsePackageData, plus
                                        // the entry's WebPath, plus its chosen dependent's file
                                        // name, so DependentIndex must point at a dependent here.
                                        DataCenter.PackageData.DefinePackage[T1_GetIndex].ProcessURL = DataCenter._Main.WebSiteTargetUrl + DataCenter.PackageData.DefinePackage[T1_GetIndex].WebPath + DataCenter.PackageData.DefinePackage[T1_GetIndex].Dependent[DataCenter.PackageData.DefinePackage[T1_GetIndex].DependentIndex].File;
                                        break;

                                    // For Install_Dependent entries, the URL, file and CRC are
                                    // filled per listed module instead, from that module's chosen
                                    // dependent. This happens only when the module's online
                                    // version is at least MinVer under System.Version ordering.
                                    // InstallTime becomes the sum of those modules' InstallTime
                                    // values, which sizes the T_Timeout progress.
                                    case Enum_AppType.Install_Dependent:
                                        DataCenter.PackageData.DefinePackage[T1_GetIndex].InstallTime = 0;

                                        if (DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule != null)
                                        {
                                            for (int T2_J = 0; T2_J < DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule.Count; T2_J++)
                                            {
                                                Int32 T2_Index = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule[T2_J].Component));
                                                if (T2_Index > -1 && DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex > -1 && DataCenter._Main.CompareVersions(DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].OnlineVer, DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule[T2_J].MinVer) >= 0)
                                                {
                                                    DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule[T2_J].TargetURL = DataCenter._Main.WebSiteTargetUrl + DataCenter.PackageData.DefinePackage[T2_Index].WebPath + DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].File;
                                                    DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule[T2_J].TargetFile = (DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].File == null) ? "" : DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].File;
                                                    DataCenter.PackageData.DefinePackage[T1_GetIndex].ArrDependentModule[T2_J].TargetCRC = (DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].CRC == null) ? "" : DataCenter.PackageData.DefinePackage[T2_Index].Dependent[DataCenter.PackageData.DefinePackage[T2_Index].DependentIndex].CRC;
                                                    DataCenter.PackageData.DefinePackage[T1_GetIndex].InstallTime += DataCenter.PackageData.DefinePackage[T2_Index].InstallTime;
                                                }
                                            }
                                        }
                                        break;
                                } 
                                #endregion

                                // The whole entry is sent as JSON. Only an OK reply occupies the
                                // download slot, marks the entry _Downloading and logs the action.
                                // Any other reply leaves the entry at _ReadyToDownload, so the
                                // next pass tries it again.
                                T1_Result = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "DownloadModule",
                                        Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[T1_GetIndex])
                                    }
                                );

                                if (T1_Result.Equals("OK"))
                                {
                                    C_Log.Print("  Monitor status >> downloading [" + T2_Component + "].");

                                    T1_DownloadIndex = T1_GetIndex;
                                    DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus = Enum_ProgressStatus._Downloading;
                                    UpdateItem(DataCenter.PackageData.DefinePackage[T1_DownloadIndex]);

                                    // The action string carries the dependent file name;
                                    // WaitForSdkRecovery sends it through C_Client later.
                                    DataCenter.List_ActionCMD.Add("Feature Sets:DownloadModule:" + DataCenter.PackageData.DefinePackage[T1_DownloadIndex].Dependent[DataCenter.PackageData.DefinePackage[T1_DownloadIndex].DependentIndex].File);
                                }
                                else
                                {
                                    T1_DownloadIndex = -1;
                                    C_Log.Print("  Monitor status >> download failed [" + T2_Component + "].");
                                }
                            }
                            else
                            {
                                IsProcessing = false;
                            }
                        }
                        else
                        {
                            // Download slot busy. The status reply is parsed as a package entry,
                            // and only its ProgressStatus and ProgressRate are used.
                            string T2_Component = DataCenter.PackageData.DefinePackage[T1_DownloadIndex].Component;

                            IsProcessing = true;
                            T1_Result = EX_TerminalClient.SendContent(
                                new RequestData_Terminal
                                {
                                    Type = "QueryDownloadStatus",
                                    Content = ""
                                }
                            );
                            var T2_TempData = EX_JSON.JSONDeSerializer<PackageDetailV1>(T1_Result);

                            //----------------------------

                            if (DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus == Enum_ProgressStatus._Cancel)
                            {
                                // A _Cancel status on the entry takes precedence over the server's
                                // status. The server is told to cancel by file name, the entry
                                // returns to Normal and the slot is freed.
                                T1_Result = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "CancelDownload",
                                        Content = DataCenter.PackageData.DefinePackage[T1_DownloadIndex].Dependent[DataCenter.PackageData.DefinePackage[T1_DownloadIndex].DependentIndex].File
                                    }
                                );
                                DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus = Enum_ProgressStatus.Normal;
                                UpdateItem(DataCenter.PackageData.DefinePackage[T1_DownloadIndex]);
                                T1_DownloadIndex = -1;
                                C_Log.Print("  Monitor status >> cancelled module download [" + T2_Component + "].");
                            }
                            else
                            {
                                // Otherwise the server's status replaces the entry's. Statuses
                                // without a case below keep the slot occupied and are polled again
                                // next pass.
                                DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus = T2_TempData.ProgressStatus;

                                switch (DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus)
                                {
                                    // Any of the three download failures frees the slot with zero
                                    // progress. The entry keeps the failure status, so neither
                                    // queue picks it up again, and UpdateItem gives its row the
                                    // failure layout.
                                    case Enum_ProgressStatus._DownloadFailedChecksum:
                                    case Enum_ProgressStatus._DownloadFailedFileExist:
                                    case Enum_ProgressStatus._DownloadFailedUrl:
                                        {
                                            DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressRate = 0;
                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_DownloadIndex]);
                                            T1_DownloadIndex = -1;
                                            C_Log.Print("  Monitor status >> failed to download from URL [" + T2_Component + "].");
                                        }
                                        break;

                                    case Enum_ProgressStatus._Downloading:
                                        {
                                            // While downloading, the progress percent comes
                                            // straight from the server.
                                            DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressRate = T2_TempData.ProgressRate;
                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_DownloadIndex]);
                                        }
                                        break;

                                    // A finished download of a WaitInstall or Open module moves to
                                    // _WaitInstall, the queue the setup half below reads. Other
                                    // install statuses keep _DownloadFinished. Either way the slot
                                    // is freed.
                                    case Enum_ProgressStatus._DownloadFinished:
                                        {
                                            switch (DataCenter.PackageData.DefinePackage[T1_DownloadIndex].InstallStatus)
                                            {
                                                case Enum_InstallStatus.Open:
                                                case Enum_InstallStatus.WaitInstall:
                                                    {
                                                        DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressStatus = Enum_ProgressStatus._WaitInstall;
                                                        DataCenter.PackageData.DefinePackage[T1_DownloadIndex].ProgressRate = 0;
                                                    }
                                                    break;
                                            }

                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_DownloadIndex]);
                                            C_Log.Print("  Monitor status >> download completed [" + T2_Component + "].");
                                            T1_DownloadIndex = -1;
                                        }
                                        break;
                                }
                            }
                        }
                        #endregion

                        // Short pause between the download half and the setup half of each pass.
                        Thread.Sleep(250);

                        #region ---- Process item process ----

                        if (T1_ProcessIndex == -1)
                        {
                            // Setup slot free: take the first entry waiting for install or
                            // uninstall, in catalog order. A download that finished earlier in
                            // this same pass can be picked up right away.
                            T1_GetIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.ProgressStatus == Enum_ProgressStatus._WaitInstall || x.ProgressStatus == Enum_ProgressStatus._WaitUninstall);
                            if (T1_GetIndex > -1)
                            {
                                string T2_Component = DataCenter.PackageData.DefinePackage[T1_GetIndex].Component;

                                C_Log.Print("  Monitor status >> processing module [" + T2_Component + "].");

                                IsProcessing = true;
                                DataCenter.PackageData.DefinePackage[T1_GetIndex].ProgressRate = 0;
                                // As with downloads, only an OK reply occupies the slot; otherwise
                                // the entry stays queued and is retried next pass.
                                T1_Result = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "RunSetupModule",
                                        Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[T1_GetIndex])
                                    }
                                );

                                if (T1_Result.Equals("OK"))
                                {
                                    C_Log.Print("  Monitor status >> running setup [" + T2_Component + "].");

                                    T1_ProcessIndex = T1_GetIndex;

                                    switch (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus)
                                    {
                                        case Enum_ProgressStatus._WaitInstall:
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus = Enum_ProgressStatus._Installing;
                                            // Install actions log the dependent file name.
                                            // Uninstall actions log a name built from the
                                            // component, an underscore, the local version and
                                            // .exe; component X at 1.2.0 gives X_1.2.0.exe.
                                            DataCenter.List_ActionCMD.Add("Feature Sets:Install Module:" + DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[T1_ProcessIndex].DependentIndex].File);
                                            break;
                                        case Enum_ProgressStatus._WaitUninstall:
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus = Enum_ProgressStatus._Uninstalling;
                                            DataCenter.List_ActionCMD.Add("Feature Sets:Uninstall Module:" + DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component + "_" + DataCenter.PackageData.DefinePackage[T1_ProcessIndex].LocalVer + ".exe");
                                            break;
                                    }
                                    UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);

                                    //===========================

                                    Thread_Timeout = new Thread(new ParameterizedThreadStart(T_Timeout));
                                    // There is one setup slot, so only one progress thread runs at
                                    // a time. The failed, installed and uninstalled cases below
                                    // interrupt and join it before clearing the field.
                                    Thread_Timeout.Start(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);
                                }
                                else
                                {
                                    C_Log.Print("  Monitor status >> failed to run setup [" + T2_Component + "].");
                                    T1_ProcessIndex = -1;
                                }
                            }
                            else
                            {
                                IsProcessing = false;
                            }
                        }
                        else
                        {
                            string T2_Component = DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component;

                            IsProcessing = true;

                            //----------------------------

                            if (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus == Enum_ProgressStatus._Cancel)
                            {
                                // A cancelled setup returns the entry to Normal and frees the slot
                                // without asking the server.
                                DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus = Enum_ProgressStatus.Normal;
                                UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);
                                T1_ProcessIndex = -1;
                            }
                            else
                            {
                                T1_Result = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "QuerySetupModule",
                                        Content = ""
                                    }
                                );

                                // Only ProgressStatus is copied from the reply; ProgressRate keeps
                                // coming from T_Timeout while installing or uninstalling.
                                var T2_TempData = EX_JSON.JSONDeSerializer<PackageDetailV1>(T1_Result);
                                DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus = T2_TempData.ProgressStatus;

                                switch (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus)
                                {
                                    case Enum_ProgressStatus._Installing:
                                    case Enum_ProgressStatus._Uninstalling:
                                        {
                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);
                                        }
                                        break;

                                    case Enum_ProgressStatus._InstallFailed:
                                    case Enum_ProgressStatus._UninstallFailed:
                                        {
                                            // The progress thread is stopped before the failure is
                                            // shown, so it cannot write ProgressRate afterwards.
                                            // The entry keeps the failure status and the slot is
                                            // freed.
                                            Thread_Timeout.Interrupt();
                                            Thread_Timeout.Join();
                                            Thread_Timeout = null;

                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);
                                            T1_ProcessIndex = -1;
                                            C_Log.Print("  Monitor status >> install / uninstall module failed [" + T2_Component + "].");
                                        }
                                        break;

                                    case Enum_ProgressStatus._Installed:
                                        {
                                            Thread_Timeout.Interrupt();
                                            Thread_Timeout.Join();
                                            Thread_Timeout = null;

                                            // After install the entry becomes Install at 100 %
                                            // with the online version as LocalVer.
                                            // UpdatePackageVer below overwrites that with the
                                            // registry version when one exists. The component is
                                            // added once to the new-feature list, and a companion
                                            // message is sent on the thread pool without waiting.
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].InstallStatus = Enum_InstallStatus.Install;
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressRate = 100;
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].LocalVer = DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[T1_ProcessIndex].DependentIndex].OnlineVer;
                                            if (!DataCenter.List_NewFeatrueName.Contains(T2_Component))
                                            {
                                                DataCenter.List_NewFeatrueName.Add(T2_Component);
                                            }
                                            Task.Run(() => EX_Companion.SendMessageAsync("MC_Utility;Install;" + T2_Component));

                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);

                                            //===========================

                                            if (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ArrDependentModule != null)
                                            {
                                                // Rows of the modules listed by an Install_Dependent
                                                // or OnlyDependentModule entry are refreshed as
                                                // well, matched by exact component name.
                                                switch (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].AppType)
                                                {
                                                    case Enum_AppType.Install_Dependent:
                                                    case Enum_AppType.OnlyDependentModule:
                                                        {
                                                            for (int T2_J = 0; T2_J < DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ArrDependentModule.Count; T2_J++)
                                                            {
                                                                int T3_Index = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ArrDependentModule[T2_J].Component));
                                                                if (T3_Index > -1)
                                                                {
                                                                    UpdateItem(DataCenter.PackageData.DefinePackage[T3_Index]);
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }
                                            }

                                            DataCenter._Main.UpdatePackageVer(T1_ProcessIndex, T2_Component);
                                            // T1_ProcessIndex is left set here. The UI update
                                            // below reads the finished entry through it and then
                                            // resets it to -1.
                                            IsNeedUpdateUI = true;
                                            C_Log.Print("  Monitor status >> install module completed [" + T2_Component + "].");
                                        }
                                        break;

                                    case Enum_ProgressStatus._UnInstalled:
                                        {
                                            Thread_Timeout.Interrupt();
                                            Thread_Timeout.Join();
                                            Thread_Timeout = null;
                                            // After uninstall the entry is offered for install
                                            // again with an empty LocalVer, unless the registry
                                            // still lists a version.
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].InstallStatus = Enum_InstallStatus.WaitInstall;
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressRate = 100;
                                            DataCenter.PackageData.DefinePackage[T1_ProcessIndex].LocalVer = "";
                                            UpdateItem(DataCenter.PackageData.DefinePackage[T1_ProcessIndex]);
                                            DataCenter._Main.UpdatePackageVer(T1_ProcessIndex, T2_Component);
                                            IsNeedUpdateUI = true;
                                            C_Log.Print("  Monitor status >> uninstall module completed [" + T2_Component + "].");
                                        }
                                        break;
                                }
                            }
                        }
                        #endregion

                        // Runs when a setup has finished. Dispatcher.Invoke blocks this worker
                        // until the UI work is done, so the flag and index resets made inside are
                        // in place before the next pass.
                        if (IsNeedUpdateUI && !IsUpdatingUI)
                        {
                            DataCenter._MainUI.Canvas_ItemContent.Dispatcher.Invoke(new Action(() =>
                            {
                                if (T1_ProcessIndex > -1)
                                {
                                    C_Log.Print("  Monitor status >> begin updating UI [" + DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component + "].");
                                }
                                else
                                {
                                    C_Log.Print("  Monitor status >> begin updating UI.");
                                }

                                IsUpdatingUI = true;

                                if (T1_ProcessIndex > -1)
                                {
                                    string json = "";
                                    switch (DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus)
                                    {
                                        case Enum_ProgressStatus._Installed:
                                            // A history record with the current ticks, date,
                                            // component and version is appended. The whole
                                            // collection is then written to the history file in
                                            // the Utility folder.
                                            DataCenter.ArrHistoryData.Add(new HistoryData()
                                            {
                                                _ticks = DateTime.Now.Ticks,
                                                Date = DateTime.Now.ToString("yyyy/MM/dd"),
                                                Component = DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component,
                                                Version = DataCenter.PackageData.DefinePackage[T1_ProcessIndex].LocalVer
                                            });
                                            json = EX_JSON.JSONSerializer<ObservableCollection<HistoryData>>(DataCenter.ArrHistoryData);
                                            C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", @"FeatureSets_History.dat", json);
                                            C_Log.Print("  Monitor status >> record data to history.");
                                            break;

                                        case Enum_ProgressStatus._UnInstalled:
                                            // The history file is rewritten from a copy that
                                            // leaves out every record of this component.
                                            List<HistoryData> T6_ArrHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                                            T6_ArrHistoryData.RemoveAll(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component));
                                            json = EX_JSON.JSONSerializer<List<HistoryData>>(T6_ArrHistoryData);
                                            C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", @"FeatureSets_History.dat", json);
                                            C_Log.Print("  Monitor status >> clear removed data from history.");

                                            for (int T5_I = 0; T5_I < DataCenter.ArrHistoryData.Count; T5_I++)
                                            {
                                                if (DataCenter.ArrHistoryData[T5_I].Component.Equals(DataCenter.PackageData.DefinePackage[T1_ProcessIndex].Component))
                                                {
                                                    DataCenter.ArrHistoryData.RemoveAt(T5_I);
                                                    break;
                                                }
                                            }
                                            break;
                                    }

                                    // The finished entry goes back to Normal with zero progress
                                    // before the rows are rebuilt, so GenerateBinding and
                                    // GenerateUI show it in its new install state.
                                    DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressStatus = Enum_ProgressStatus.Normal;
                                    DataCenter.PackageData.DefinePackage[T1_ProcessIndex].ProgressRate = 0;
                                }

                                GenerateBinding();
                                DataCenter._MainUI.GenerateUI();

                                IsUpdatingUI = false;
                                IsNeedUpdateUI = false;
                                T1_ProcessIndex = -1;

                                C_Log.Print("  Monitor status >> end UI update.");

                                // This sleep runs on the UI thread, inside the Invoke.
                                Thread.Sleep(100);
                            }));
                        }
                    }
                    catch (Exception T2_E)
                    {
                        // A failure in one pass is logged and the loop continues with the next
                        // pass.
                        C_Log.Print("  Monitor status exception [1] >> " + T2_E.Message + ".");
                    }

                    // Half-second pause per pass, on top of the 250 ms between the two halves.
                    Thread.Sleep(500);
                }
            }
            catch (Exception T1_E)
            {
                // Anything that escapes the per-pass handler ends monitoring.
                StartMonitor = false;
                C_Log.Print("  Monitor status exception [2] >> " + T1_E.Message + ".");
            }

            C_Log.Print("End monitor status.");
            StartMonitor = false;
        }

        /// <summary>
        /// Hands the SDK back when the utility page unloads or the application closes. If an
        /// earlier unload already sent FinishProcessAPI and is still pending, a non-closing call
        /// just waits again and a closing call returns at once. Otherwise it checks or launches the
        /// terminal server as T_MonitorStatus does, clears its cache and sends FinishProcessAPI.
        /// When not closing, it then waits for recovery. The finally block turns an unchanged 0x01
        /// status into 0x03 and hides the loading overlay unless closing.
        /// </summary>
        internal void T_UnLoadUI(bool closing = false)
        {
            // One stopwatch bounds the whole unload: 30 s for the server launch wait and 90 s
            // overall in WaitForSdkRecovery.
            var unloadTimer = Stopwatch.StartNew();
            try
            {
                if (sdkRecoveryPending)
                {
                    if (!closing)
                    {
                        WaitForSdkRecovery(unloadTimer);
                    }
                    return;
                }

                bool T1_TerminalServerOnline = false;
                String T1_Result = "";
                int T1_TimeOut_Count = 0;

                T1_Result = EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QueryReleaseStatus", Content = "" });
                if (T1_Result == "0" || T1_Result == "1" || T1_Result == "-1")
                {
                    C_Log.Print("  Terminal server: started.");
                    T1_TerminalServerOnline = true;
                }
                else
                {
                    var response = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                    if (IsTerminalServerReadyResponse(response))
                    {
                        T1_TerminalServerOnline = true;
                    }
                }

                if (!T1_TerminalServerOnline)
                {
                    C_Log.Print("  Terminal server: startup.");
                    var launchResponse = C_Client.SendData(9999, DataCenter.CMD_LaunchTerminalServer);
                    if (IsTerminalServerReadyResponse(launchResponse))
                    {
                        T1_TimeOut_Count = 0;
                        // Unlike the monitor's launch wait, this one also stops once the unload
                        // stopwatch passes 30 s, whichever limit comes first.
                        while (T1_TimeOut_Count < 30 && unloadTimer.ElapsedMilliseconds < 30000)
                        {
                            var response = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                            if (IsTerminalServerReadyResponse(response))
                            {
                                C_Log.Print("  Terminal server: started.");
                                T1_TerminalServerOnline = true;
                                break;
                            }

                            T1_TimeOut_Count = T1_TimeOut_Count + 1;
                            Thread.Sleep(1000);
                        }

                        if (T1_TimeOut_Count == 30)
                        {
                            C_Log.Print("  Terminal server: startup timeout.");
                        }
                    }
                    else
                    {
                        C_Log.Print("  Terminal server: startup error.");
                    }
                }

                if (T1_TerminalServerOnline)
                {
                    string T2_Result = "";
                    T2_Result = EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "ClearCache", Content = "" });
                    C_Log.Print("  Clear cache: " + T2_Result + ".");
                    Thread.Sleep(500);

                    // Set before the request, then recomputed from the reply. OK or the exact
                    // reply SocketException,10060 keep it set; anything else clears it and ends
                    // the unload.
                    sdkRecoveryPending = true;
                    T2_Result = EX_TerminalClient.SendContent(new RequestData_Terminal
                    {
                        Type = "FinishProcessAPI",
                        Content = ""
                    });
                    C_Log.Print("  Finish process API: " + T2_Result + ".");
                    sdkRecoveryPending = T2_Result == "OK" || T2_Result == "SocketException,10060";
                    if (!sdkRecoveryPending)
                    {
                        return;
                    }

                    if (closing)
                    {
                        // When closing there is no wait. The status byte becomes 0x02 for OK and
                        // 0x03 for the socket reply, and only OK drops the monitor task reference.
                        DataCenter.ArrUnLoadUI_Status[0] = T2_Result == "OK" ? (byte)0x02 : (byte)0x03;
                        if (T2_Result == "OK")
                        {
                            DataCenter.Task_MonitorStatus = null;
                        }
                        return;
                    }

                    WaitForSdkRecovery(unloadTimer);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Utility unload failed: " + ex.Message);
            }
            finally
            {
                // Any path that left the status at 0x01 ends as 0x03; the values 0x02 and 0x03 set
                // earlier are kept.
                if (DataCenter.ArrUnLoadUI_Status[0] == 0x01)
                {
                    DataCenter.ArrUnLoadUI_Status[0] = 0x03;
                }

                C_Log.Print("Utility unload status: " + DataCenter.ArrUnLoadUI_Status[0] + ", elapsed ms: " + unloadTimer.ElapsedMilliseconds);

                if (!closing)
                {
                    DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                    }));
                }
            }
        }

        /// <summary>
        /// Polls once a second with a fixed command until a reply longer than one byte arrives. It
        /// waits at most 60 s of its own, and only while the unload stopwatch is under 90 s; if the
        /// unload already took 40 s, the wait ends at the 90 s mark after about 50 s. On success,
        /// every recorded action is replayed, the main UI gets the unload command,
        /// sdkRecoveryPending is cleared, the status becomes 0x02 and the monitor task reference is
        /// dropped. On timeout sdkRecoveryPending stays set, so the next T_UnLoadUI call goes
        /// straight back to waiting.
        /// </summary>
        void WaitForSdkRecovery(Stopwatch unloadTimer)
        {
            byte[] CMD_MonitorTerminalServer = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
            var recoveryTimer = Stopwatch.StartNew();
            C_Log.Print("SDK recovery wait begin.");

            while (recoveryTimer.ElapsedMilliseconds < 60000 && unloadTimer.ElapsedMilliseconds < 90000)
            {
                // The null-conditional access makes a null reply count as not ready.
                if (C_Client.SendData(9999, CMD_MonitorTerminalServer)?.Length > 1)
                {
                    foreach (var cmd in DataCenter.List_ActionCMD)
                    {
                        // Uses the same framing as GenerateBinding's lookup. The shared
                        // CMD_ActionData buffer keeps its first 8 bytes, the UTF-8 action text is
                        // copied from offset 8, and the buffer is resized for each action.
                        Byte[] T1_Arr = UTF8Encoding.UTF8.GetBytes(cmd);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + T1_Arr.Length);
                        Array.Copy(T1_Arr, 0, DataCenter.CMD_ActionData, 8, T1_Arr.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Utility_UnLoadUI);
                    sdkRecoveryPending = false;
                    DataCenter.ArrUnLoadUI_Status[0] = 0x02;
                    DataCenter.Task_MonitorStatus = null;
                    C_Log.Print("SDK recovery ready, elapsed ms: " + recoveryTimer.ElapsedMilliseconds);
                    return;
                }

                Thread.Sleep(1000);
            }

            C_Log.Print("SDK recovery timeout, elapsed ms: " + recoveryTimer.ElapsedMilliseconds);
        }

        /// <summary>
        /// Syncs a catalog entry's row with the entry's progress state. The row is found by exact
        /// component name; an entry without a row changes nothing. Text and bar are set first, then
        /// visibilities by status. Statuses without a layout case, such as _Installed,
        /// _UnInstalled, _DownloadFinished and _Cancel, only update text and bar.
        /// </summary>
        internal void UpdateItem(PackageDetailV1 Item)
        {
            Int32 T1_Index = DataCenter._BS_Package.FindIndex(x => x._Component.Equals(Item.Component));

            if (T1_Index > -1)
            {
                switch (Item.ProgressStatus)
                {
                    case Enum_ProgressStatus._Downloading:
                    case Enum_ProgressStatus._Installing:
                    case Enum_ProgressStatus._Uninstalling:
                        {
                            // The status text is the localized string keyed T_Utility_ plus the
                            // enum name, with the percentage in front while active. _Downloading
                            // at 40 gives 40 % followed by the text under T_Utility__Downloading.
                            // The key has two underscores because the enum name itself starts with
                            // one.
                            DataCenter._BS_Package[T1_Index].StatusStr = Item.ProgressRate + " % " + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                            DataCenter._BS_Package[T1_Index].BarStatus = Item.ProgressRate;
                        }
                        break;

                    default:
                        {
                            DataCenter._BS_Package[T1_Index].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                            DataCenter._BS_Package[T1_Index].BarStatus = Item.ProgressRate;
                        }
                        break;
                }

                switch (Item.ProgressStatus)
                {
                    case Enum_ProgressStatus.Normal:
                        {
                            DataCenter._BS_Package[T1_Index].BtnUpdateVisibility = Visibility.Visible;
                            DataCenter._BS_Package[T1_Index].StatusStrVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].ProgressBarVisibility = Visibility.Collapsed;

                            // Normal restores the idle layout. The menu appears only if the entry
                            // has an instruction URL for the current language set:
                            // InstructionURL_2 on a Chinese display, InstructionURL otherwise.
                            var T1_PackageDataIndex = DataCenter._BS_Package[T1_Index]._Index;
                            if (DataCenter._Main.IsChinaDisplay())
                            {
                                DataCenter._BS_Package[T1_Index].MenuVisibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_PackageDataIndex].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                            }
                            else
                            {
                                DataCenter._BS_Package[T1_Index].MenuVisibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[T1_PackageDataIndex].InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                            }
                        }
                        break;

                    // During setup the menu and cancel control are hidden, unlike during download
                    // or while queued; the other controls are left as they were.
                    case Enum_ProgressStatus._Installing:
                    case Enum_ProgressStatus._Uninstalling:
                        {
                            DataCenter._BS_Package[T1_Index].MenuVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].CancelVisibility = Visibility.Collapsed;
                        }
                        break;

                    case Enum_ProgressStatus._ReadyToDownload:
                    case Enum_ProgressStatus._Downloading:
                    case Enum_ProgressStatus._WaitInstall:
                    case Enum_ProgressStatus._WaitUninstall:
                        {
                            DataCenter._BS_Package[T1_Index].BtnUpdateVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].StatusStrVisibility = Visibility.Visible;
                            DataCenter._BS_Package[T1_Index].ProgressBarVisibility = Visibility.Visible;
                            DataCenter._BS_Package[T1_Index].MenuVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].CancelVisibility = Visibility.Visible;
                        }
                        break;

                    case Enum_ProgressStatus._DownloadFailedUrl:
                    case Enum_ProgressStatus._DownloadFailedChecksum:
                    case Enum_ProgressStatus._DownloadFailedFileExist:
                    case Enum_ProgressStatus._InstallFailed:
                    case Enum_ProgressStatus._UninstallFailed:
                        {
                            DataCenter._BS_Package[T1_Index].BtnUpdateVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].StatusStrVisibility = Visibility.Visible;
                            DataCenter._BS_Package[T1_Index].ProgressBarVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].MenuVisibility = Visibility.Collapsed;
                            DataCenter._BS_Package[T1_Index].CancelVisibility = Visibility.Collapsed;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Comparison for List.Sort that orders dependents by UIVer, newest first, parsed with
        /// System.Version. 2.1 sorts before 2.0.5 because minor 1 beats 0. A null or malformed
        /// UIVer makes the Version constructor throw, which aborts the sort.
        /// </summary>
        internal Int32 SortVersion(PackageDependentV1 T_1, PackageDependentV1 T_2)
        {
            Version T1_New = new Version(T_1.UIVer);
            Version T2_New = new Version(T_2.UIVer);

            return T2_New.CompareTo(T1_New);
        }

        /// <summary>
        /// Returns the System.Version ordering of the two strings; the result is negative when
        /// Ver_1 is older. Missing parts count lower than zero, so 1.0 compared with 1.0.0 is
        /// negative. Both strings must parse, or the constructor throws.
        /// </summary>
        internal Int32 CompareVersions(string Ver_1, string Ver_2)
        {
            Version version1 = new Version(Ver_1);
            Version version2 = new Version(Ver_2);

            return version1.CompareTo(version2);
        }

        /// <summary>
        /// Walks up the visual tree, starting from child's parent, until it meets an element of
        /// type T. Child itself is never tested, and the result is null when the root is passed
        /// without a match.
        /// </summary>
        internal T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }

            return parentObject as T;
        }

        #region ---- Define ----

        /// <summary>
        /// Base download URL chosen by ParsePackageData; blank means offline. T_MonitorStatus
        /// prefixes it to every package path.
        /// </summary>
        internal String WebSiteTargetUrl = "";
        /// <summary>
        /// Progress thread of the current setup; it is assigned when a setup starts and cleared
        /// when that setup fails or finishes.
        /// </summary>
        internal Thread Thread_Timeout;
        /// <summary>
        /// Loop flag for T_MonitorStatus. It is set only after a confirmed SDK release, and cleared
        /// by RecoverPendingOperations and whenever the monitor exits.
        /// </summary>
        internal bool StartMonitor = false;
        /// <summary>
        /// Set when T_UnLoadUI sends FinishProcessAPI and kept when the reply is OK or the socket
        /// timeout reply. It is cleared when WaitForSdkRecovery gets an answer or a new monitor run
        /// completes the SDK release. While it is set, T_UnLoadUI only waits or returns.
        /// </summary>
        private bool sdkRecoveryPending = false;
        #endregion
    }
}
