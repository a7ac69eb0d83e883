/*
 * Loads the package list behind the feature-set screen, gives each entry a status and a chosen
 * dependent, and runs the queue that downloads, installs and uninstalls entries. ParsePackageData
 * (or ParsePlatformPackageData on the platform copy) fills DefinePackage. GenerateBinding then
 * turns each entry that has a status into a BS_PackageItem in DataCenter._BS_Package, and
 * UpdatePackageData chains these steps with UI rebuilds on the dispatcher. T_MonitorStatus is a
 * polling loop that moves entries through ProgressStatus values by sending requests through
 * EX_TerminalClient, and UpdateItem copies each change onto the matching bound item. Entries are
 * identified by their position in DefinePackage, both as _Index on bound items and as the
 * monitor's slot indices, so that list must not be reordered while these are in use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Keeps little state of its own; most methods read and write the shared DataCenter statics, so
    /// calls from the UI thread and from the monitor thread act on the same package list.
    /// </summary>
    public class EX_Main
    {
        /// <summary>
        /// Release status polled by T_MonitorStatus before it starts work: 0 means ask the terminal
        /// again, -1 ends the monitor at once, and 1 lets it go on. A reply that does not parse as
        /// an integer stores 0, so polling continues. This class never resets it, so a later
        /// monitor run starts from the last answer.
        /// </summary>
        internal int SDKReleasStatus;
        /// <summary>
        /// True from the start of T_MonitorStatus until it returns, either through release status
        /// -1 or after all queued work is done.
        /// </summary>
        internal bool StartMonitor;
        /// <summary>
        /// Base address for package downloads. ParsePackageData refreshes it only when asked to
        /// download, and an empty value marks the network as unavailable. The monitor puts it in
        /// front of each entry's WebPath and file name, so it must be set before entries are queued
        /// for download.
        /// </summary>
        private string WebSiteTargetUrl;
        /// <summary>
        /// Fixed folder and file locations set in the constructor; the methods below build their
        /// own paths from PlatformInfo.Path_ProgramData.
        /// </summary>
        internal string Path_InstallTemp, Path_PackageDataV1, File_InstallDataV1, File_PackageDataV1;
        /// <summary>
        /// Thread running T_Timeout for the entry in the install slot. A new thread replaces it
        /// each time an install or uninstall starts, and the monitor aborts the current one when
        /// that entry finishes or fails.
        /// </summary>
        internal Thread Thread_Timeout;

        public EX_Main()
        {
            // Starts empty, so a download URL built before ParsePackageData has run with
            // downloading enabled has no base address.
            WebSiteTargetUrl = "";

            Path_InstallTemp = @"C:\PELRAVEL\PELRAVEL Center\Setup\";
            Path_PackageDataV1 = @"C:\PELRAVEL\PELRAVEL Center\";
            File_InstallDataV1 = @"C:\PELRAVEL\PELRAVEL Center\Setup\InstallDataV1.dat";
            File_PackageDataV1 = @"C:\PELRAVEL\PELRAVEL Center\PackageDataV1.dat";
        }

        /// <summary>
        /// Looks a key up in the multi-language dictionary; Convert.ToString turns a null result
        /// into an empty string, so callers get "" rather than null.
        /// </summary>
        internal string ToMultiStr(string MultiName)
        {
            return Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);
        }

        /// <summary>
        /// Searches the font, common and template dictionaries in that order and stops at the first
        /// non-null value. That value is returned only if it is a Style; otherwise the result is
        /// null, even when a later dictionary holds a Style under the same key.
        /// </summary>
        internal Style ToStyle(string ResourceName)
        {
            object ResObj = DataCenter.ResDict_Font[ResourceName];

            if (ResObj == null)
                ResObj = DataCenter.ResDict_Common[ResourceName];

            if (ResObj == null)
                ResObj = DataCenter.ResDict_Template[ResourceName];

            if (ResObj != null && ResObj is System.Windows.Style)
                return ResObj as System.Windows.Style;

            return null;
        }

        /// <summary>
        /// Same search as ToStyle, over the common and template dictionaries only; returns null
        /// when nothing is found or the first value found is not an ImageSource.
        /// </summary>
        internal ImageSource ToImageSource(string ResourceName)
        {
            object ResObj = DataCenter.ResDict_Common[ResourceName];

            if (ResObj == null)
                ResObj = DataCenter.ResDict_Template[ResourceName];

            if (ResObj != null && ResObj is System.Windows.Media.ImageSource)
                return ResObj as System.Windows.Media.ImageSource;

            return null;
        }

        /// <summary>
        /// True when any of the three LCIDs (OS, display, center display setting) equals 2052.
        /// Callers use it to drop one component from the package list and to choose
        /// InstructionURL_2 over InstructionURL.
        /// </summary>
        internal bool IsChinaDisplay()
        {
            return ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (DataCenter.CenterDisplay_LCID == 2052));
        }

        /// <summary>
        /// Reloads the package list and rebuilds the screen, then optionally queues the user's
        /// selection for download. The argument is only tested for null; the components themselves
        /// come from _UC_Recommended.List_SelectComponents. Each UI step goes through
        /// Dispatcher.Invoke, which waits for the UI thread, while the data work runs on the
        /// calling thread. Any exception is logged, and only the loading mask is then removed.
        /// </summary>
        internal void UpdatePackageData(object Category_SelectComponents)
        {
            try
            {
                // Tells the terminal service to drop its cache before the package file is read
                // again.
                EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "ClearCache", Content = "" });

                // Cleared first. ParsePackageData assigns a fresh empty list before any early
                // return, so PackageData is non-null again afterwards and the checks below can
                // dereference it.
                DataCenter.PackageData = null;
                // Downloads a fresh copy because IsDownloadData defaults to true. On false the
                // bound list is emptied so no stale items remain.
                if (DataCenter._Main.ParsePackageData(DataCenter.UIVer))
                {
                    // GenerateBinding runs on the UI thread because it clears and refills the
                    // collection the screen is bound to.
                    DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                    {
                        GenerateBinding();
                    }));
                }
                else
                    DataCenter._BS_Package.Clear();

                // Runs whether or not parsing succeeded, so a failed parse shows an empty screen
                // instead of the old one.
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainUI.GenerateUI();
                }));

                // Only selected entries whose status is TypeD or TypeC are queued, by setting
                // WaitDependentDownload with zero progress, which is the status the monitor looks
                // for. Selected components with any other status are dropped from the selection
                // list. Example: selection {A, B}, with A TypeC and B TypeB, leaves {A}, and only
                // A is queued.
                if (Category_SelectComponents != null && DataCenter.PackageData.DefinePackage != null)
                {
                    for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                        if (DataCenter._UC_Recommended.List_SelectComponents.Contains(DataCenter.PackageData.DefinePackage[i].Component))
                        {
                            if (DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.TypeD || DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.TypeC)
                            {
                                DataCenter.PackageData.DefinePackage[i].ProgressStatus = Enum_ProgressStatus.WaitDependentDownload;
                                DataCenter.PackageData.DefinePackage[i].ProgressRate = 0;
                            }
                            else
                                DataCenter._UC_Recommended.List_SelectComponents.Remove(DataCenter.PackageData.DefinePackage[i].Component);
                        }
                    }

                    // Mirrors the queued state onto the bound items: each row shows waiting text,
                    // an empty progress bar and a cancel button in place of the action button
                    // before the monitor reaches it.
                    for (int i = 0; i < DataCenter._BS_Package.Count; i++)
                    {
                        if (DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.TypeD || DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.TypeC)
                        {
                            if (DataCenter._UC_Recommended.List_SelectComponents.Contains(DataCenter._BS_Package[i]._Component))
                            {
                                DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                                DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].BarStatus = 0;
                                DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                            }
                        }
                    }

                    // Called only when a selection was passed, after both the data and the bound
                    // items carry the queued state.
                    DataCenter._MainUI.ProcessAPIData();
                }

                // The mask and its storyboard are touched only when the storyboard exists.
                DataCenter._MainUI.Grid_Loading_Mask.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter.Storyboard_LoadingTransform != null)
                    {
                        DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Collapsed;
                        DataCenter.Storyboard_LoadingTransform.Stop();
                        DataCenter.Storyboard_LoadingTransform.Remove();
                    }
                }));

                // With FeatureSets_Update set to 1, every listed entry whose status is TypeC is
                // queued the same way as a selection, and the Update All button is hidden.
                // Item._Index maps each bound item back to its DefinePackage entry.
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter.HistorySettings.FeatureSets_Update == 1)
                    {
                        bool IsSetData = false;

                        foreach (BS_PackageItem Item in DataCenter._BS_Package)
                        {
                            if (DataCenter.PackageData.DefinePackage[Item._Index].InstallStatus == Enum_InstallStatus.TypeC)
                            {
                                DataCenter._MainUI.Btn_UpdateAll.Visibility = Visibility.Hidden;
                                Item.BtnUpdateVisibility = Visibility.Collapsed;
                                Item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                                Item.StatusStrVisibility = Visibility.Visible;
                                Item.BarStatus = 0;
                                Item.ProgressBarVisibility = Visibility.Visible;
                                Item.MenuVisibility = Visibility.Collapsed;
                                Item.CancelVisibility = Visibility.Visible;
                                DataCenter.PackageData.DefinePackage[Item._Index].ProgressStatus = Enum_ProgressStatus.WaitDependentDownload;
                                IsSetData = true;
                            }
                        }

                        // ProcessAPIData runs only if at least one entry was queued in this block.
                        if (IsSetData)
                            DataCenter._MainUI.ProcessAPIData();
                    }
                }));

            }
            catch (Exception ex)
            {
                C_Log.Print(ex.Message);
                // BeginInvoke does not wait, so the error path returns without blocking on the UI
                // thread.
                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DataCenter.Storyboard_LoadingTransform != null)
                    {
                        DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Collapsed;
                        DataCenter.Storyboard_LoadingTransform.Stop();
                        DataCenter.Storyboard_LoadingTransform.Remove();
                    }
                }));
            }
        }

        /// <summary>
        /// Copies the registry Version value of Component\&lt;name&gt; into LocalVer of the entry
        /// at ProcessIndex. When the value is missing, LocalVer keeps its current value, such as
        /// the "" set after an uninstall. ProcessIndex is a DefinePackage index, not a _BS_Package
        /// index.
        /// </summary>
        internal void UpdatePackageVer(int ProcessIndex, string Component)
        {
            string UninstallKeyPath = @"Component\" + Component;

            if (C_Registry.IsKeyNameExist(UninstallKeyPath, "Version"))
                DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer = C_Registry.GetKeyValue(UninstallKeyPath, "Version");
        }

        /// <summary>
        /// Rebuilds the bound list and the component-to-name map from DefinePackage. Both callers
        /// run it inside Dispatcher.Invoke because it clears and refills collections the UI
        /// displays. Entries with status None, and TypeD or TypeC entries without a chosen
        /// dependent, get no item.
        /// </summary>
        internal void GenerateBinding()
        {
            DataCenter._BS_Package.Clear();
            DataCenter.Dict_Component2DisplayName.Clear();

            for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
            {
                string value_Component = DataCenter.PackageData.DefinePackage[i].Component;

                BS_PackageItem PackageItem = new BS_PackageItem();
                PackageItem._Component = value_Component;
                // _Index is the position in DefinePackage; _PackageIndex, set below, is the
                // position in _BS_Package. They differ once an entry is skipped: with entries 0
                // TypeA, 1 None and 2 TypeB, the item for entry 2 has _Index 2 and _PackageIndex
                // 1.
                PackageItem._Index = i;

                PackageItem.TypeIcon = this.ToImageSource("PNG_ic_utility item_app");

                // Get Multiple Language - Display Name
                byte[] MultiLangArr = System.Text.Encoding.UTF8.GetBytes("T_" + value_Component + "_Utility_Title");
                // The multi-language request keeps the first 8 bytes of CMD_MultiLang and puts the
                // UTF-8 key after them. Array.Resize keeps the existing bytes and trims or extends
                // the tail. For key "T_Foo_Utility_Title" (19 bytes) the request becomes 27 bytes.
                Array.Resize(ref DataCenter.CMD_MultiLang, 8 + MultiLangArr.Length);
                Array.Copy(MultiLangArr, 0, DataCenter.CMD_MultiLang, 8, MultiLangArr.Length);
                // The reply is decoded as UTF-8 with NUL characters removed; a blank result falls
                // back to the DisplayStr from the package data.
                PackageItem.DisplayStr = System.Text.Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(value_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                if (string.IsNullOrWhiteSpace(PackageItem.DisplayStr))
                    PackageItem.DisplayStr = Convert.ToString(DataCenter.PackageData.DefinePackage[i].DisplayStr);

                // For duplicate components the first display name is kept.
                if (!DataCenter.Dict_Component2DisplayName.ContainsKey(value_Component))
                    DataCenter.Dict_Component2DisplayName.Add(value_Component, PackageItem.DisplayStr);

                // Get Multiple Language - Description
                MultiLangArr = System.Text.Encoding.UTF8.GetBytes("T_" + value_Component + "_Utility_Desc");
                // Same request layout as for the title, reusing and resizing the shared
                // CMD_MultiLang buffer; the description falls back to Description when the reply
                // is blank.
                Array.Resize(ref DataCenter.CMD_MultiLang, 8 + MultiLangArr.Length);
                Array.Copy(MultiLangArr, 0, DataCenter.CMD_MultiLang, 8, MultiLangArr.Length);
                PackageItem.DescStr = System.Text.Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(value_Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                if (string.IsNullOrWhiteSpace(PackageItem.DescStr))
                    PackageItem.DescStr = Convert.ToString(DataCenter.PackageData.DefinePackage[i].Description);

                PackageItem._InstallStatus = DataCenter.PackageData.DefinePackage[i].InstallStatus;
                // Read before the item is added, so it equals the item's position in _BS_Package
                // if the item is added.
                PackageItem._PackageIndex = DataCenter._BS_Package.Count;

                // The status decides what the row shows. TypeA shows the local version with no
                // button, TypeB an Open button, TypeD the chosen dependent's online version with
                // an Install button, and TypeC the local version with an Update button. Entries
                // with any other status are left out.
                switch (DataCenter.PackageData.DefinePackage[i].InstallStatus)
                {
                    case Enum_InstallStatus.TypeA:
                        PackageItem._DependentFile = "";
                        PackageItem.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;
                        PackageItem.Btn_DisplayStr = "";
                        PackageItem.BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package.Add(PackageItem);
                        break;
                    // The dependent file comes from the chosen dependent whenever a dependent list
                    // exists.
                    case Enum_InstallStatus.TypeB:
                        if (DataCenter.PackageData.DefinePackage[i].Dependent != null)
                            PackageItem._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                        else
                            PackageItem._DependentFile = "";

                        PackageItem.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;
                        PackageItem.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Open");
                        PackageItem.BtnUpdateVisibility = Visibility.Visible;
                        DataCenter._BS_Package.Add(PackageItem);
                        break;
                    case Enum_InstallStatus.TypeD:
                        // Needs both a chosen dependent and a dependent list, since the version
                        // shown comes from that dependent.
                        if (DataCenter.PackageData.DefinePackage[i].DependentIndex > -1 && DataCenter.PackageData.DefinePackage[i].Dependent != null)
                        {
                            PackageItem._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                            PackageItem.VerStr = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].OnlineVer;
                            PackageItem.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Install");
                            PackageItem.BtnUpdateVisibility = Visibility.Visible;
                            DataCenter._BS_Package.Add(PackageItem);
                        }
                        break;
                    case Enum_InstallStatus.TypeC:
                        // Only DependentIndex is checked here; the parse methods set TypeC only
                        // after choosing a dependent.
                        if (DataCenter.PackageData.DefinePackage[i].DependentIndex > -1)
                        {
                            PackageItem._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                            PackageItem.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;
                            PackageItem.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Update");
                            PackageItem.BtnUpdateVisibility = Visibility.Visible;
                            DataCenter._BS_Package.Add(PackageItem);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds DefinePackage from the local package file, first downloading a fresh copy when
        /// IsDownloadData is true, then filters the entries and sets InstallStatus and
        /// DependentIndex for each. Returns false when PlatformInfo is missing or the content does
        /// not deserialize into a list. It returns true otherwise, including when the file is empty
        /// and the list stays empty. Version comparisons use DataCenter.UIVer_Arr and
        /// DataCenter.SDKVer_Arr.
        /// </summary>
        internal bool ParsePackageData(string UIVer, bool IsDownloadData = true)
        {
            C_Log.Print("UI Ver : " + DataCenter.UIVer);

            // Reset before any early return, so callers find an empty, non-null list on failure.
            DataCenter.PackageData = new PackageDataV1
            {
                DefinePackage = new List<PackageDetailV1>()
            };

            if (DataCenter.PlatformInfo == null)
                return false;

            // With IsDownloadData false, the network state and URL keep their values and the file
            // saved by an earlier run is parsed.
            if (IsDownloadData)
            {
                // Check Network
                WebSiteTargetUrl = EX_ModeTool.RefreshWebUrl();
                // NetworkConnected first records whether RefreshWebUrl returned an address, then
                // whether the download succeeded.
                DataCenter.NetworkConnected = !string.IsNullOrWhiteSpace(WebSiteTargetUrl);

                // If network connect, download PackageData.dat
                if (DataCenter.NetworkConnected)
                {
                    // The NB platform fetches a different remote file. Both are saved under the
                    // same local name in the Utility folder of ProgramData, so the parsing below
                    // does not depend on the platform.
                    if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                        DataCenter.NetworkConnected = C_Web.Download(WebSiteTargetUrl + @"/PackageDataV2_NB.dat", DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "PackageData.dat");
                    else
                        DataCenter.NetworkConnected = C_Web.Download(WebSiteTargetUrl + @"/PackageDataV2.dat", DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "PackageData.dat");

                    // A failed download is only logged; parsing continues with whatever copy is
                    // already on disk.
                    if (!DataCenter.NetworkConnected)
                        C_Log.Print("Can not download PackageData.");
                }
            }

            // Check PackageData.dat
            string ContentStr = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\" + "PackageData.dat");
            // An empty or missing file is logged, and the method still returns true with an empty
            // list.
            if (string.IsNullOrWhiteSpace(ContentStr))
                C_Log.Print("PackageData is empty.");
            else
            {
                if (ContentStr.Length > 7 && (ContentStr.Substring(0, 7).Equals("!!PELRAVEL!!")))
                    ContentStr = C_Encrypt.DecryptBase64(ContentStr.Remove(0, 7), DataCenter.CryptoKey);

                // The text, decrypted first when the prefix branch above ran, is deserialized as
                // JSON into PackageDataV1.
                DataCenter.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(ContentStr);

                // A result without a list counts as a parse failure: the list is reset to empty,
                // NetworkConnected is cleared, and false is returned.
                if (DataCenter.PackageData == null || DataCenter.PackageData.DefinePackage == null)
                {
                    DataCenter.NetworkConnected = false;
                    DataCenter.PackageData = new PackageDataV1
                    {
                        DefinePackage = new List<PackageDetailV1>()
                    };

                    C_Log.Print("Can not parse PackageData.");
                    return false;
                }

                // All filtering and status work is skipped for an empty list.
                if (DataCenter.PackageData.DefinePackage.Count > 0)
                {
                    // Remove Game Highlight in China display.
                    if (IsChinaDisplay())
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Game Highlights", StringComparison.OrdinalIgnoreCase));

                    // Remove Burn Recovery in Non support recovery.
                    if (C_Registry.GetKeyIntValue(@"Component\SDK", "IsSupportRecovery") != 1)
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Burn Recovery", StringComparison.OrdinalIgnoreCase));
                    else
                        C_Log.Print("Find recovery ISO folder.");

                    // True Color in NB platform : clear NB panel list when no 3rd true color app is installed.
                    int TrueColorIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("True Color", StringComparison.OrdinalIgnoreCase));
                    // On the NB platform only, the uninstall keys are scanned for an entry with a
                    // given DisplayName. If none is found, the device ID list paired with the
                    // "NBPanel" device type is emptied. DeviceType and DeviceID are parallel
                    // arrays, so index i of one matches index i of the other.
                    if (TrueColorIndex > -1 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                    {
                        bool IsFind3rdTCApp = false;
                        string[] SubKeyNames = C_Registry.GetExternKeyNames(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                        for (int i = 0; i < SubKeyNames.Length; i++)
                        {
                            if (C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + SubKeyNames[i], "DisplayName").Equals("PELRAVEL True Color", StringComparison.OrdinalIgnoreCase))
                            {
                                IsFind3rdTCApp = true;
                                C_Log.Print("Find NB - 3rd true color app.");
                                break;
                            }
                        }

                        if (!IsFind3rdTCApp)
                        {
                            if (DataCenter.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType != null)
                            {
                                for (int i = 0; i < DataCenter.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType.Length; i++)
                                {
                                    if (DataCenter.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType[i].Equals("NBPanel"))
                                    {
                                        // Done before the status loop below, so the ParseIsSupport
                                        // call for this entry receives the emptied list.
                                        DataCenter.PackageData.DefinePackage[TrueColorIndex].Support.DeviceID[i] = new string[] { };
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Check GameBar.
                    int GameBarIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                    // The entry at GameBarIndex gets its status from a Transfer_ToUI query instead
                    // of the registry, and the first reply byte decides. A value of 2 sets TypeD,
                    // 3 means the rest of the reply is the local version, and any other value
                    // removes the entry. A null or empty reply sets GameBarIndex to -1, so the
                    // generic loop below evaluates the entry.
                    if (GameBarIndex > -1)
                    {
                        byte[] SendBuf = new byte[] { 1, 0, 0, 3 };
                        byte[] RecvBuf = DataCenter.Transfer_ToUI("GameBar", SendBuf);

                        if (RecvBuf != null && RecvBuf.Length != 0)
                        {
                            switch (RecvBuf[0])
                            {
                                case 2:
                                    DataCenter.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeD;
                                    break;
                                case 3:
                                    // The version text starts after the status byte; for example,
                                    // reply bytes 3, '1', '.', '2' give "1.2".
                                    DataCenter.PackageData.DefinePackage[GameBarIndex].LocalVer = Encoding.UTF8.GetString(RecvBuf, 1, RecvBuf.Length - 1);

                                    if (!string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[GameBarIndex].LocalVer))
                                    {
                                        // The local version is compared with Dependent[0] only
                                        // when both have the same number of segments. The list is
                                        // still unsorted here, because the sort in the loop below
                                        // skips this entry, so Dependent[0] is the first dependent
                                        // in file order.
                                        if (DataCenter.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr.Length == DataCenter.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr.Length)
                                        {
                                            DataCenter.PackageData.DefinePackage[GameBarIndex].DependentIndex = 0;
                                            for (int j = 0; j < DataCenter.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr.Length; j++)
                                            {
                                                // Segments are compared left to right, and the first
                                                // difference decides: a greater local segment keeps
                                                // the status, a smaller one sets TypeC. Example:
                                                // local 1.2.0 against online 1.3.0 stops at the
                                                // second segment with 2 < 3, giving TypeC; local
                                                // 1.4.0 against 1.3.9 stops at 4 > 3.
                                                if (DataCenter.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr[j] > DataCenter.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr[j])
                                                    break;
                                                else if (DataCenter.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr[j] < DataCenter.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr[j])
                                                {
                                                    DataCenter.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeC;
                                                    break;
                                                }
                                            }

                                            // If nothing above moved the status from None, the
                                            // local version is equal or newer, and TypeB is set. A
                                            // version with a different segment count leaves the
                                            // status as it was.
                                            if (DataCenter.PackageData.DefinePackage[GameBarIndex].InstallStatus == Enum_InstallStatus.None)
                                                DataCenter.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeB;
                                        }
                                    }
                                    else
                                        DataCenter.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeB;
                                    break;
                                default:
                                    // After removal GameBarIndex is still non-negative, but the
                                    // loop below uses it only together with the component name, so
                                    // it finds nothing to skip.
                                    DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                                    break;
                            }
                        }
                        else
                            GameBarIndex = -1;
                    }

                    // Parse PackageDetailV1
                    for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                        string DefComponent = DataCenter.PackageData.DefinePackage[i].Component;

                        // An entry whose status came from the query above keeps that status
                        // instead of being reset.
                        if (GameBarIndex > -1 && DefComponent.Equals("GameBar"))
                            continue;

                        // Every other entry starts from None with no chosen dependent. An entry
                        // that passes none of the checks below keeps these values, and
                        // GenerateBinding leaves it out.
                        DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.None;
                        DataCenter.PackageData.DefinePackage[i].DependentIndex = -1;
                        // Dependents are sorted by their UIVer strings in descending order (the
                        // comparison is negated), so the loop below tries the highest UIVer first
                        // and stops at the first one that fits. The comparison is on the strings,
                        // not on the parsed arrays.
                        DataCenter.PackageData.DefinePackage[i].Dependent?.Sort(delegate (PackageDependentV1 x, PackageDependentV1 y) { return -x.UIVer.CompareTo(y.UIVer); });

                        // Program : Need process HiddenProcess.
                        if (DataCenter.PackageData.DefinePackage[i].HiddenSet != 1)
                        {
                            // Entries with HiddenSet 1, or with no dependents, are not evaluated
                            // further.
                            if (DataCenter.PackageData.DefinePackage[i].Dependent != null && DataCenter.PackageData.DefinePackage[i].Dependent.Count > 0)
                            {
                                C_Log.Print("Parse " + DataCenter.PackageData.DefinePackage[i].Component + " module :");

                                // This one component passes true as the second ParseIsSupport
                                // argument; all others pass false.
                                if (DataCenter.PackageData.DefinePackage[i].Component.Equals("Graphics Fan Tool"))
                                    DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support, true);
                                else if (DataCenter.PackageData.DefinePackage[i].Component.Equals("LAN Manager"))
                                {
                                    // For this entry a registry value is read first. When it is
                                    // longer than 7 characters, the first 7 are removed, and the
                                    // rest is decrypted with CryptoKey and deserialized as a
                                    // PackageDetailV1.
                                    string LANKeyStr = C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\pelravel\000003ef", "key");
                                    if (!string.IsNullOrWhiteSpace(LANKeyStr) && LANKeyStr.Length > 7)
                                    {
                                        LANKeyStr = C_Encrypt.DecryptBase64(LANKeyStr.Remove(0, 7), DataCenter.CryptoKey);

                                        PackageDetailV1 LANKeyDetail = EX_JSON.JSONDeSerializer<PackageDetailV1>(LANKeyStr);
                                        if (LANKeyDetail != null)
                                        {
                                            // If that record's Support passes, its Support and
                                            // Dependent replace the entry's own. The new dependent
                                            // list is sorted the same way, since the sort above
                                            // ran on the list just replaced.
                                            DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(LANKeyDetail.Support, false);
                                            if (DataCenter.PackageData.DefinePackage[i].IsSupport)
                                            {
                                                DataCenter.PackageData.DefinePackage[i].Support = LANKeyDetail.Support;
                                                DataCenter.PackageData.DefinePackage[i].Dependent = LANKeyDetail.Dependent;
                                                DataCenter.PackageData.DefinePackage[i].Dependent.Sort(delegate (PackageDependentV1 x, PackageDependentV1 y) { return -x.UIVer.CompareTo(y.UIVer); });
                                            }
                                        }
                                    }

                                    // When the registry record is absent, does not parse or is not
                                    // supported, the entry's own Support decides.
                                    if (!DataCenter.PackageData.DefinePackage[i].IsSupport)
                                        DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support, false);
                                }
                                else
                                    DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support, false);

                                // An unsupported entry is shown only when it is a Program with
                                // HiddenSet other than 2 and the registry holds a Version for it.
                                // It then gets TypeA and WaitRefresh; otherwise it keeps None and
                                // is hidden.
                                if (DataCenter.PackageData.DefinePackage[i].IsSupport == false)
                                {
                                    if (DataCenter.PackageData.DefinePackage[i].TypeID == Enum_DefineTypeID.Program && DataCenter.PackageData.DefinePackage[i].HiddenSet != 2)
                                    {
                                        string UninstallKeyPath = @"Component\" + DataCenter.PackageData.DefinePackage[i].Component;

                                        if (C_Registry.IsKeyNameExist(UninstallKeyPath, "Version"))
                                        {
                                            DataCenter.PackageData.DefinePackage[i].LocalVer = C_Registry.GetKeyValue(UninstallKeyPath, "Version");

                                            if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr.Length == 4 && DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr[3] == 0)
                                                DataCenter.PackageData.DefinePackage[i].LocalVer = "";

                                            DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeA;
                                            DataCenter.PackageData.DefinePackage[i].ProgressStatus = Enum_ProgressStatus.WaitRefresh;
                                        }
                                    }
                                }
                                else
                                {
                                    // Dependents are tried in sorted order. One whose UIVer has a
                                    // different segment count from DataCenter.UIVer_Arr is passed
                                    // over with no change. The first one whose UI and SDK
                                    // requirements are met decides the status, and the loop then
                                    // ends.
                                    for (int j = 0; j < DataCenter.PackageData.DefinePackage[i].Dependent.Count; j++)
                                    {
                                        bool IsNeedParseDependent = true;

                                        // Parse UIVer
                                        if (DataCenter.UIVer_Arr.Length == DataCenter.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr.Length)
                                        {
                                            // UI check: a dependent fits when its UIVer is not
                                            // above the current UI version. Example: current 2.1
                                            // against dependent 2.3 first differs at 1 < 3, so the
                                            // dependent is skipped; current 2.4 against 2.3 stops
                                            // at 4 > 3, and it fits.
                                            for (int k = 0; k < DataCenter.UIVer_Arr.Length; k++)
                                            {
                                                if (DataCenter.UIVer_Arr[k] > DataCenter.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr[k])
                                                    break;
                                                else if (DataCenter.UIVer_Arr[k] < DataCenter.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr[k])
                                                {
                                                    IsNeedParseDependent = false;
                                                    break;
                                                }
                                            }

                                            // Parse SDKVer
                                            if (DataCenter.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr != null && DataCenter.SDKVer_Arr.Length == DataCenter.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr.Length)
                                            {
                                                // The SDK check works the same way, but only when
                                                // the dependent lists an SDK version with the same
                                                // segment count as DataCenter.SDKVer_Arr; otherwise
                                                // the SDK is not checked.
                                                for (int k = 0; k < DataCenter.SDKVer_Arr.Length; k++)
                                                {
                                                    if (DataCenter.SDKVer_Arr[k] > DataCenter.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr[k])
                                                        break;
                                                    else if (DataCenter.SDKVer_Arr[k] < DataCenter.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr[k])
                                                    {
                                                        IsNeedParseDependent = false;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (IsNeedParseDependent)
                                            {
                                                string UninstallKeyPath = @"Component\" + DataCenter.PackageData.DefinePackage[i].Component;

                                                // Without a registry Version value, LocalVer keeps
                                                // the value from the package data.
                                                if (C_Registry.IsKeyNameExist(UninstallKeyPath, "Version"))
                                                {
                                                    DataCenter.PackageData.DefinePackage[i].LocalVer = C_Registry.GetKeyValue(UninstallKeyPath, "Version");

                                                    // Same rule as above: a four-segment version ending
                                                    // in 0 is cleared, so the branch below treats the
                                                    // component as having no local version and sets
                                                    // TypeD.
                                                    if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr.Length == 4 && DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr[3] == 0)
                                                        DataCenter.PackageData.DefinePackage[i].LocalVer = "";
                                                }

                                                if (!string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[i].LocalVer))
                                                {
                                                    // With a local version, the dependent is chosen and
                                                    // compared only when the segment counts match: TypeC
                                                    // when the local version is older, TypeB when equal
                                                    // or newer. If the counts differ, DependentIndex
                                                    // stays -1 and the status stays None, so the entry
                                                    // is hidden, and the loop still ends.
                                                    if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr.Length == DataCenter.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr.Length)
                                                    {
                                                        DataCenter.PackageData.DefinePackage[i].DependentIndex = j;
                                                        for (int k = 0; k < DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr.Length; k++)
                                                        {
                                                            if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr[k] > DataCenter.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr[k])
                                                                break;
                                                            else if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr[k] < DataCenter.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr[k])
                                                            {
                                                                DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeC;
                                                                break;
                                                            }
                                                        }

                                                        if (DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.None)
                                                        {
                                                            DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeB;
                                                        }
                                                    }
                                                    break;
                                                }
                                                else
                                                {
                                                    // Without a local version the entry gets TypeD and
                                                    // this dependent; GenerateBinding then shows that
                                                    // dependent's online version.
                                                    DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeD;
                                                    DataCenter.PackageData.DefinePackage[i].DependentIndex = j;
                                                    break;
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
            // Reached on every path except a missing PlatformInfo or a failed deserialization.
            return true;
        }

        /// <summary>
        /// Applies the same filtering and status rules as ParsePackageData to
        /// PlatformInfo.PackageData, in place, without downloading, decrypting or resetting the
        /// list. Returns false when PlatformInfo, its package data or its list is null, and true
        /// otherwise. DataCenter.PackageData changes only if both refer to the same object.
        /// </summary>
        internal bool ParsePlatformPackageData(string UIVer)
        {
            if (DataCenter.PlatformInfo == null || DataCenter.PlatformInfo.PackageData == null || DataCenter.PlatformInfo.PackageData.DefinePackage == null)
                return false;

            // An empty list is returned as success with no further work.
            if (DataCenter.PlatformInfo.PackageData.DefinePackage.Count > 0)
            {
                // Remove Game Highlight in China display.
                if (IsChinaDisplay())
                    DataCenter.PlatformInfo.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Game Highlights", StringComparison.OrdinalIgnoreCase));

                // Remove Burn Recovery in Non support recovery.
                if (C_Registry.GetKeyIntValue(@"Component\SDK", "IsSupportRecovery") != 1)
                    DataCenter.PlatformInfo.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Burn Recovery", StringComparison.OrdinalIgnoreCase));
                else
                    C_Log.Print("Find recovery ISO folder.");

                // True Color in NB platform : clear NB panel list when no 3rd true color app is installed.
                int TrueColorIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("True Color", StringComparison.OrdinalIgnoreCase));
                // Same NB-only scan as in ParsePackageData: without a matching uninstall
                // DisplayName, the device IDs paired with "NBPanel" are emptied before the support
                // check.
                if (TrueColorIndex > -1 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                {
                    bool IsFind3rdTCApp = false;
                    string[] SubKeyNames = C_Registry.GetExternKeyNames(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                    for (int i = 0; i < SubKeyNames.Length; i++)
                    {
                        if (C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + SubKeyNames[i], "DisplayName").Equals("PELRAVEL True Color", StringComparison.OrdinalIgnoreCase))
                        {
                            IsFind3rdTCApp = true;
                            C_Log.Print("Find NB - 3rd true color app.");
                            break;
                        }
                    }

                    if (!IsFind3rdTCApp)
                    {
                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType != null)
                        {
                            for (int i = 0; i < DataCenter.PlatformInfo.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType.Length; i++)
                            {
                                if (DataCenter.PlatformInfo.PackageData.DefinePackage[TrueColorIndex].Support.DeviceType[i].Equals("NBPanel"))
                                {
                                    DataCenter.PlatformInfo.PackageData.DefinePackage[TrueColorIndex].Support.DeviceID[i] = new string[] { };
                                    break;
                                }
                            }
                        }
                    }
                }

                // Check GameBar.
                int GameBarIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                // Same query and first-byte rules as in ParsePackageData. A null or empty reply
                // sets GameBarIndex to -1, so the generic loop evaluates the entry.
                if (GameBarIndex > -1)
                {
                    byte[] SendBuf = new byte[] { 1, 0, 0, 3 };
                    byte[] RecvBuf = DataCenter.Transfer_ToUI("GameBar", SendBuf);

                    if (RecvBuf != null && RecvBuf.Length != 0)
                    {
                        switch (RecvBuf[0])
                        {
                            case 2:
                                DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeD;
                                break;
                            case 3:
                                DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].LocalVer = Encoding.UTF8.GetString(RecvBuf, 1, RecvBuf.Length - 1);

                                if (!string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].LocalVer))
                                {
                                    // As above, Dependent[0] is the first dependent in file order,
                                    // because the sort in the loop below does not run for this
                                    // entry.
                                    if (DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr.Length == DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr.Length)
                                    {
                                        DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].DependentIndex = 0;
                                        for (int j = 0; j < DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr.Length; j++)
                                        {
                                            if (DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr[j] > DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr[j])
                                                break;
                                            else if (DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex]._LocalVer_Arr[j] < DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].Dependent[0]._OnlineVer_Arr[j])
                                            {
                                                DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeC;
                                                break;
                                            }
                                        }

                                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].InstallStatus == Enum_InstallStatus.None)
                                            DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeB;
                                    }
                                }
                                else
                                    DataCenter.PlatformInfo.PackageData.DefinePackage[GameBarIndex].InstallStatus = Enum_InstallStatus.TypeB;
                                break;
                            default:
                                // Any first reply byte other than 2 or 3 removes the entry from
                                // the platform list.
                                DataCenter.PlatformInfo.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));
                                break;
                        }
                    }
                    else
                        GameBarIndex = -1;
                }

                // Parse PackageDetailV1
                for (int i = 0; i < DataCenter.PlatformInfo.PackageData.DefinePackage.Count; i++)
                {
                    string DefComponent = DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component;

                    // Keeps the status set from the query above.
                    if (GameBarIndex > -1 && DefComponent.Equals("GameBar"))
                        continue;

                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.None;
                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].DependentIndex = -1;
                    // Reset and descending UIVer sort, as in ParsePackageData.
                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent?.Sort(delegate (PackageDependentV1 x, PackageDependentV1 y) { return -x.UIVer.CompareTo(y.UIVer); });

                    // Program : Need process HiddenProcess.
                    if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].HiddenSet != 1)
                    {
                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent != null && DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent.Count > 0)
                        {
                            C_Log.Print("Parse " + DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component + " module :");

                            if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component.Equals("Graphics Fan Tool"))
                                DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support, true);
                            else if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component.Equals("LAN Manager"))
                            {
                                // Same registry record as in ParsePackageData: the first 7
                                // characters are removed, and the rest is decrypted and
                                // deserialized. Its Support and Dependent replace the entry's own
                                // only when that Support passes.
                                string LANKeyStr = C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\pelravel\000003ef", "key");
                                if (!string.IsNullOrWhiteSpace(LANKeyStr) && LANKeyStr.Length > 7)
                                {
                                    LANKeyStr = C_Encrypt.DecryptBase64(LANKeyStr.Remove(0, 7), DataCenter.CryptoKey);

                                    PackageDetailV1 LANKeyDetail = EX_JSON.JSONDeSerializer<PackageDetailV1>(LANKeyStr);
                                    if (LANKeyDetail != null)
                                    {
                                        DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(LANKeyDetail.Support, false);
                                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport)
                                        {
                                            DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support = LANKeyDetail.Support;
                                            DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent = LANKeyDetail.Dependent;
                                            // Sorted again because the sort above ran on the list
                                            // that was just replaced.
                                            DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent.Sort(delegate (PackageDependentV1 x, PackageDependentV1 y) { return -x.UIVer.CompareTo(y.UIVer); });
                                        }
                                    }
                                }

                                if (!DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport)
                                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support, false);
                            }
                            else
                                DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support, false);

                            // Unsupported entries get TypeA only for a Program with HiddenSet
                            // other than 2 and a registry Version.
                            if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].IsSupport == false)
                            {
                                if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].TypeID == Enum_DefineTypeID.Program && DataCenter.PlatformInfo.PackageData.DefinePackage[i].HiddenSet != 2)
                                {
                                    string UninstallKeyPath = @"Component\" + DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component;

                                    if (C_Registry.IsKeyNameExist(UninstallKeyPath, "Version"))
                                    {
                                        DataCenter.PlatformInfo.PackageData.DefinePackage[i].LocalVer = C_Registry.GetKeyValue(UninstallKeyPath, "Version");

                                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr.Length == 4 && DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr[3] == 0)
                                            DataCenter.PlatformInfo.PackageData.DefinePackage[i].LocalVer = "";

                                        DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeA;
                                        DataCenter.PlatformInfo.PackageData.DefinePackage[i].ProgressStatus = Enum_ProgressStatus.WaitRefresh;
                                    }
                                }
                            }
                            else
                            {
                                for (int j = 0; j < DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent.Count; j++)
                                {
                                    bool IsNeedParseDependent = true;

                                    // Parse UIVer
                                    if (DataCenter.UIVer_Arr.Length == DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr.Length)
                                    {
                                        // Same UI and SDK checks as in ParsePackageData; a
                                        // dependent whose UIVer segment count differs from the
                                        // current one is skipped.
                                        for (int k = 0; k < DataCenter.UIVer_Arr.Length; k++)
                                        {
                                            if (DataCenter.UIVer_Arr[k] > DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr[k])
                                                break;
                                            else if (DataCenter.UIVer_Arr[k] < DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr[k])
                                            {
                                                IsNeedParseDependent = false;
                                                break;
                                            }
                                        }

                                        // Parse SDKVer
                                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr != null && DataCenter.SDKVer_Arr.Length == DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr.Length)
                                        {
                                            for (int k = 0; k < DataCenter.SDKVer_Arr.Length; k++)
                                            {
                                                if (DataCenter.SDKVer_Arr[k] > DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr[k])
                                                    break;
                                                else if (DataCenter.SDKVer_Arr[k] < DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr[k])
                                                {
                                                    IsNeedParseDependent = false;
                                                    break;
                                                }
                                            }
                                        }

                                        if (IsNeedParseDependent)
                                        {
                                            string UninstallKeyPath = @"Component\" + DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component;

                                            if (C_Registry.IsKeyNameExist(UninstallKeyPath, "Version"))
                                            {
                                                DataCenter.PlatformInfo.PackageData.DefinePackage[i].LocalVer = C_Registry.GetKeyValue(UninstallKeyPath, "Version");

                                                if (DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr.Length == 4 && DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr[3] == 0)
                                                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].LocalVer = "";
                                            }

                                            // With a local version, segment comparison gives TypeC
                                            // or TypeB; without one the entry gets TypeD with this
                                            // dependent. Either way the first fitting dependent
                                            // ends the search.
                                            if (!string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.PackageData.DefinePackage[i].LocalVer))
                                            {
                                                if (DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr.Length == DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr.Length)
                                                {
                                                    DataCenter.PlatformInfo.PackageData.DefinePackage[i].DependentIndex = j;
                                                    for (int k = 0; k < DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr.Length; k++)
                                                    {
                                                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr[k] > DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr[k])
                                                            break;
                                                        else if (DataCenter.PlatformInfo.PackageData.DefinePackage[i]._LocalVer_Arr[k] < DataCenter.PlatformInfo.PackageData.DefinePackage[i].Dependent[j]._OnlineVer_Arr[k])
                                                        {
                                                            DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeC;
                                                            break;
                                                        }
                                                    }

                                                    if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.None)
                                                        DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeB;
                                                }
                                                // Leaves the dependent loop even when the segment
                                                // counts differ and nothing was set.
                                                break;
                                            }
                                            else
                                            {
                                                DataCenter.PlatformInfo.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.TypeD;
                                                DataCenter.PlatformInfo.PackageData.DefinePackage[i].DependentIndex = j;
                                                break;
                                            }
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
        /// Drives a simulated progress value for an entry that has started installing or
        /// uninstalling, while the real status comes from the monitor's queries. It waits 250 ms
        /// per step over InstallTime or UninstallTime times 4 steps, so each unit of those times
        /// lasts one second. With InstallTime 10, the loop runs while cnt is below 40: cnt 20 gives
        /// 20/40*95 = 47 after truncation, and the last update, at cnt 39, gives 92, so 95 is never
        /// reached. Any other status gives a single step, and the loop does not run. Errors,
        /// including a null item, are swallowed.
        /// </summary>
        internal void T_Timeout(object obj)
        {
            try
            {
                PackageDetailV1 Item = obj as PackageDetailV1;
                double cnt = 1, time_to_wait = 1;

                switch (Item.ProgressStatus)
                {
                    case Enum_ProgressStatus.BeginInstall:
                        time_to_wait = Item.InstallTime * 4;
                        break;
                    case Enum_ProgressStatus.BeginUninstall:
                        time_to_wait = Item.UninstallTime * 4;
                        break;
                }

                if (time_to_wait < 1)
                    time_to_wait = 1;

                while (cnt < time_to_wait)
                {
                    SpinWait.SpinUntil(() => false, 250);

                    Item.ProgressRate = (int)(cnt / time_to_wait * 95);
                    cnt++;
                }
            }
            catch { }
        }

        /// <summary>
        /// Background loop that runs the download and install queue until nothing is left. It first
        /// disables the settings and scenario buttons and the buttons on TypeB items, then waits
        /// until the terminal reports release status 1. After that, each pass handles one download
        /// slot and one install slot, each holding a DefinePackage index, or -1 when free, so at
        /// most one download and one install run at a time. Entries join by ProgressStatus:
        /// WaitDependentDownload for the download slot, WaitDependentInstall or WaitDriverUninstall
        /// for the install slot.
        /// </summary>
        internal void T_MonitorStatus()
        {
            // -1 marks a free slot; PackageIndex holds the FindIndex results.
            int Download_ProcessIndex = -1, Install_ProcessIndex = -1, PackageIndex = -1;
            // IsProcessTask starts true so the first pass is not taken as idle; IsDetectEmptyTask
            // records that the previous pass was already idle.
            bool IsDetectEmptyTask = false, IsProcessTask = true;
            StartMonitor = true;

            C_Log.Print("Begin monitor status.");

            try
            {
                // Runs synchronously on the UI thread; any failure here is ignored so the monitor
                // still starts.
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = false;
                    DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = false;
                    foreach (var item in DataCenter._BS_Package)
                        if (item._InstallStatus == Enum_InstallStatus.TypeB)
                            item.BtnUpdateEnabled = false;
                }));
            }
            catch (Exception)
            {
            }

            try
            {
                // Polls every 250 ms. The reply to QueryReleaseStatus is stored while the status
                // is 0; -1 ends the monitor and clears StartMonitor; 1 leaves the wait.
                while (true)
                {
                    // Before complete initial Package data.
                    if (SDKReleasStatus == 0)
                        Int32.TryParse(Convert.ToString(EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QueryReleaseStatus", Content = "" })), out SDKReleasStatus);
                    else if (SDKReleasStatus == -1)
                    {
                        StartMonitor = false;
                        return;
                    }
                    else if (SDKReleasStatus == 1)
                        break;

                    SpinWait.SpinUntil(() => false, 250);
                }
            }
            catch (Exception ex)
            {
                // An exception while waiting is logged, and the monitor goes on to the queue loop.
                C_Log.Print(string.Format("Monitor status exception [1] : {0}", ex.Message));
            }

            bool IsNeedUpdateUI = false;
            bool IsUpdatingUI = false;
            while (true)
            {
                try
                {
                    // The loop ends only after two passes in a row find both slots free and the
                    // last slot check found no waiting entry. IsProcessTask holds what the
                    // previous pass's slot checks stored, with the install check coming last. One
                    // idle pass only sets IsDetectEmptyTask, so an entry queued in between is
                    // still picked up.
                    if (!IsProcessTask && (Download_ProcessIndex == -1 && Install_ProcessIndex == -1))
                    {
                        if (!IsDetectEmptyTask)
                            IsDetectEmptyTask = true;
                        else
                        {
                            IsNeedUpdateUI = true;
                            foreach (BS_PackageItem package_item in DataCenter._BS_Package)
                            {
                                if (package_item._InstallStatus == Enum_InstallStatus.TypeB)
                                    package_item.BtnUpdateEnabled = true;
                            }

                            // The buttons are re-enabled through BeginInvoke, which does not wait.
                            // CMD_FeatureSets_Reload is then sent to "MainUI" through
                            // Transfer_ToUI before the loop ends.
                            DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = true;
                                DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = true;
                            }));
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_Reload);

                            C_Log.Print(string.Format("  Monitor status : all modules processed.", Download_ProcessIndex));
                            break;
                        }
                    }
                    else
                    {
                        // Any activity clears the idle mark. Open buttons on TypeB items are
                        // disabled again on every busy pass, because a UI refresh below rebuilds
                        // the items through GenerateBinding.
                        IsDetectEmptyTask = false;
                        foreach (BS_PackageItem package_item in DataCenter._BS_Package)
                        {
                            if (package_item._InstallStatus == Enum_InstallStatus.TypeB && package_item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open")))
                            {
                                package_item.BtnUpdateEnabled = false;
                            }
                        }
                    }

                    if (Download_ProcessIndex == -1)
                    {
                        // The first entry in list order that is waiting for download takes the
                        // free slot.
                        PackageIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => (x.ProgressStatus == Enum_ProgressStatus.WaitDependentDownload));
                        if (PackageIndex > -1)
                        {
                            string Component = DataCenter.PackageData.DefinePackage[PackageIndex].Component;

                            C_Log.Print(string.Format("  Monitor status : download module [{0}].", Component));

                            IsProcessTask = true;
                            DataCenter.PackageData.DefinePackage[PackageIndex].ProgressRate = 0;
                            // The download URL joins the base URL, the entry's WebPath and the
                            // chosen dependent's file name; for example, WebPath "/mod/" and File
                            // "a.zip" give "<base>/mod/a.zip". The whole entry, with this URL, is
                            // then sent as JSON.
                            DataCenter.PackageData.DefinePackage[PackageIndex].ProcessURL = WebSiteTargetUrl + DataCenter.PackageData.DefinePackage[PackageIndex].WebPath + DataCenter.PackageData.DefinePackage[PackageIndex].Dependent[DataCenter.PackageData.DefinePackage[PackageIndex].DependentIndex].File;
                            // Only the reply "OK" counts as accepted. On any other reply the entry
                            // keeps WaitDependentDownload and is tried again on the next pass.
                            if (EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "DownloadModule", Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[PackageIndex]) }).Equals("OK"))
                            {
                                C_Log.Print(string.Format("  Monitor status : downloading module [{0}].", Component));
                                Download_ProcessIndex = PackageIndex;
                                DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus = Enum_ProgressStatus.InDependentDownload;
                                UpdateItem(DataCenter.PackageData.DefinePackage[Download_ProcessIndex]);
                                
                                // The action is recorded in List_ActionCMD with the dependent's
                                // file name.
                                DataCenter.List_ActionCMD.Add("Feature Sets:DownloadModule:" + DataCenter.PackageData.DefinePackage[Download_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[Download_ProcessIndex].DependentIndex].File);
                            }
                            else
                            {
                                Download_ProcessIndex = -1;
                                C_Log.Print(string.Format("  Monitor status : download module error [{0}].", Component));
                            }
                        }
                        else
                            IsProcessTask = false;
                    }
                    else
                    {
                        // A busy download slot is polled once per pass through
                        // QueryDownloadStatus.
                        string Component = DataCenter.PackageData.DefinePackage[Download_ProcessIndex].Component;
                        IsProcessTask = true;

                        PackageDetailV1 EventPackageData = EX_JSON.JSONDeSerializer<PackageDetailV1>(EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QueryDownloadStatus", Content = "" }));
                        // A cancel request arrives as the WaitCancelProcess status set on the
                        // entry, and it is checked before the queried status overwrites
                        // ProgressStatus. The terminal is told to cancel that file, the entry goes
                        // back to None and the slot is freed.
                        if (DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus == Enum_ProgressStatus.WaitCancelProcess)
                        {
                            EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "CancelDownload", Content = DataCenter.PackageData.DefinePackage[Download_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[Download_ProcessIndex].DependentIndex].File });
                            DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                            UpdateItem(DataCenter.PackageData.DefinePackage[Download_ProcessIndex]);
                            Download_ProcessIndex = -1;
                            C_Log.Print(string.Format("  Monitor status : cancel download module [{0}].", Component));
                        }
                        else
                        {
                            // The queried status replaces the local one. DownloadFail resets the
                            // entry and frees the slot, and InDependentDownload copies the
                            // progress rate. DownloadDependentOK turns a TypeC or TypeD entry into
                            // WaitDependentInstall for the install slot and frees the download
                            // slot. Any other status is stored, and the slot stays busy.
                            DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus = EventPackageData.ProgressStatus;
                            switch (DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus)
                            {
                                case Enum_ProgressStatus.DownloadFail:
                                    DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                                    DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressRate = 0;
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Download_ProcessIndex]);
                                    Download_ProcessIndex = -1;
                                    C_Log.Print(string.Format("  Monitor status : download module fail [{0}].", Component));
                                    break;
                                case Enum_ProgressStatus.InDependentDownload:
                                    DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressRate = EventPackageData.ProgressRate;
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Download_ProcessIndex]);
                                    break;
                                case Enum_ProgressStatus.DownloadDependentOK:
                                    switch (DataCenter.PackageData.DefinePackage[Download_ProcessIndex].InstallStatus)
                                    {
                                        case Enum_InstallStatus.TypeC:
                                        case Enum_InstallStatus.TypeD:
                                            DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressStatus = Enum_ProgressStatus.WaitDependentInstall;
                                            DataCenter.PackageData.DefinePackage[Download_ProcessIndex].ProgressRate = 0;
                                            break;
                                    }
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Download_ProcessIndex]);
                                    Download_ProcessIndex = -1;
                                    C_Log.Print(string.Format("  Monitor status : download module completed [{0}].", Component));
                                    break;
                            }

                        }
                    }

                    // Puts 250 ms between the download half and the install half of each pass.
                    SpinWait.SpinUntil(() => false, 250);

                    if (Install_ProcessIndex == -1)
                    {
                        // The first entry in list order that is waiting to install or uninstall
                        // takes the free install slot.
                        PackageIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => (x.ProgressStatus == Enum_ProgressStatus.WaitDependentInstall || x.ProgressStatus == Enum_ProgressStatus.WaitDriverUninstall));
                        if (PackageIndex > -1)
                        {
                            string Component = DataCenter.PackageData.DefinePackage[PackageIndex].Component;

                            C_Log.Print(string.Format("  Monitor status : process module [{0}].", Component));

                            IsProcessTask = true;
                            DataCenter.PackageData.DefinePackage[PackageIndex].ProgressRate = 0;
                            // The entry is sent as JSON with RunSetupModule, and only "OK" starts
                            // it; otherwise it stays waiting and is retried on the next pass. On
                            // success the waiting status becomes BeginInstall or BeginUninstall,
                            // and an action is recorded.
                            if (EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "RunSetupModule", Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[PackageIndex]) }).Equals("OK"))
                            {
                                C_Log.Print(string.Format("  Monitor status : processing module [{0}].", Component));
                                Install_ProcessIndex = PackageIndex;
                                switch (DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus)
                                {
                                    case Enum_ProgressStatus.WaitDependentInstall:
                                        DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus = Enum_ProgressStatus.BeginInstall;

                                        DataCenter.List_ActionCMD.Add("Feature Sets:Install Module:" + DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[Install_ProcessIndex].DependentIndex].File);
                                        break;
                                    case Enum_ProgressStatus.WaitDriverUninstall:
                                        DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus = Enum_ProgressStatus.BeginUninstall;

                                        // The uninstall record names the component and local
                                        // version as "<Component>_<LocalVer>.exe".
                                        DataCenter.List_ActionCMD.Add("Feature Sets:Uninstall Module:" + DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component + "_" + DataCenter.PackageData.DefinePackage[Install_ProcessIndex].LocalVer + ".exe");
                                        break;
                                }
                                UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                                // The progress thread must start after the status becomes
                                // BeginInstall or BeginUninstall, because T_Timeout picks its
                                // duration from that status.
                                Thread_Timeout = new Thread(T_Timeout);
                                Thread_Timeout.Start(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                            }
                            else
                            {
                                Install_ProcessIndex = -1;
                                C_Log.Print(string.Format("  Monitor status : process module error [{0}].", Component));
                            }
                        }
                        else
                            IsProcessTask = false;
                    }
                    else
                    {
                        string Component = DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component;
                        IsProcessTask = true;

                        // A cancel on the install slot only resets the entry to None and frees the
                        // slot; no request is sent to the terminal here.
                        if (DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus == Enum_ProgressStatus.WaitCancelProcess)
                        {
                            DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                            UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                            Install_ProcessIndex = -1;
                        }
                        else
                        {
                            // The status returned by QuerySetupModule replaces the local status.
                            PackageDetailV1 EventPackageData = EX_JSON.JSONDeSerializer<PackageDetailV1>(EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "QuerySetupModule", Content = "" }));

                            DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus = EventPackageData.ProgressStatus;
                            switch (DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus)
                            {
                                // While the module runs, the row is refreshed with the
                                // ProgressRate that T_Timeout keeps raising.
                                case Enum_ProgressStatus.BeginInstall:
                                case Enum_ProgressStatus.BeginUninstall:
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                                    break;
                                // A failed install or uninstall stops the progress thread, shows
                                // the failure and frees the slot at once.
                                case Enum_ProgressStatus.InstallNG:
                                case Enum_ProgressStatus.UninstallNG:
                                    Thread_Timeout.Abort();
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                                    Install_ProcessIndex = -1;
                                    C_Log.Print(string.Format("  Monitor status : install / uninstall module fail [{0}].", Component));
                                    break;
                                // A successful install sets TypeB, 100 % and the chosen
                                // dependent's online version, and adds the component to
                                // List_NewFeatrueName once. A registry Version value then
                                // overrides LocalVer. The slot stays taken until the UI refresh
                                // below has written the history and reset the entry.
                                case Enum_ProgressStatus.InstallOK:
                                    Thread_Timeout.Abort();
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].InstallStatus = Enum_InstallStatus.TypeB;
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressRate = 100;
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].LocalVer = DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[Install_ProcessIndex].DependentIndex].OnlineVer;
                                    if (!DataCenter.List_NewFeatrueName.Contains(Component))
                                    {
                                        DataCenter.List_NewFeatrueName.Add(Component);
                                    }
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                                    DataCenter._Main.UpdatePackageVer(Install_ProcessIndex, Component);
                                    IsNeedUpdateUI = true;
                                    C_Log.Print(string.Format("  Monitor status : process install module completed [{0}].", Component));
                                    break;
                                // A successful uninstall sets TypeD and clears LocalVer;
                                // UpdatePackageVer restores it only if the registry still holds a
                                // Version. The UI refresh below frees the slot.
                                case Enum_ProgressStatus.UninstallOK:
                                    Thread_Timeout.Abort();
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].InstallStatus = Enum_InstallStatus.TypeD;
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressRate = 100;
                                    DataCenter.PackageData.DefinePackage[Install_ProcessIndex].LocalVer = "";
                                    UpdateItem(DataCenter.PackageData.DefinePackage[Install_ProcessIndex]);
                                    DataCenter._Main.UpdatePackageVer(Install_ProcessIndex, Component);
                                    IsNeedUpdateUI = true;
                                    C_Log.Print(string.Format("  Monitor status : process uninstall module completed [{0}].", Component));
                                    break;
                            }
                        }
                    }

                    // Runs synchronously on the UI thread through Invoke; IsUpdatingUI is true
                    // only while that delegate runs.
                    if (IsNeedUpdateUI && !IsUpdatingUI)
                    {
                        DataCenter._MainUI.Canvas_ItemContent.Dispatcher.Invoke(new Action(() =>
                        {
                            if (Install_ProcessIndex > -1)
                                C_Log.Print(string.Format("  Monitor status : begin update UI [{0}]", DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component));
                            else
                                C_Log.Print("  Monitor status : begin update UI ");
                            
                            IsUpdatingUI = true;

                            // History is written only when the refresh follows an install or
                            // uninstall still held in the install slot.
                            if (Install_ProcessIndex > -1)
                            {
                                string json_data = "";
                                switch (DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus)
                                {
                                    case Enum_ProgressStatus.InstallOK:
                                        // An install appends a dated record with the new version
                                        // to ArrHistoryData, and FeatureSets_History.dat is
                                        // rewritten with the whole collection.
                                        DataCenter.ArrHistoryData.Add(new HistoryData
                                        {
                                            _ticks = DateTime.Now.Ticks,
                                            Date = DateTime.Now.ToString("yyyy/MM/dd"),
                                            Component = DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component,
                                            Version = DataCenter.PackageData.DefinePackage[Install_ProcessIndex].LocalVer
                                        });

                                        json_data = EX_JSON.JSONSerializer<ObservableCollection<HistoryData>>(DataCenter.ArrHistoryData);
                                        C_File.WriteStrToFile($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\", "FeatureSets_History.dat", json_data);
                                        break;
                                    case Enum_ProgressStatus.UninstallOK:
                                        // An uninstall writes the history file from a copy with
                                        // every record of that component removed, then removes the
                                        // first matching record from ArrHistoryData.
                                        List<HistoryData> temp_list = new List<HistoryData>(DataCenter.ArrHistoryData);
                                        temp_list.RemoveAll(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component));

                                        json_data = EX_JSON.JSONSerializer<List<HistoryData>>(temp_list);
                                        C_File.WriteStrToFile($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\", "FeatureSets_History.dat", json_data);
                                        for (int i = 0; i < DataCenter.ArrHistoryData.Count; i++)
                                        {
                                            if (DataCenter.ArrHistoryData[i].Component.Equals(DataCenter.PackageData.DefinePackage[Install_ProcessIndex].Component))
                                            {
                                                DataCenter.ArrHistoryData.RemoveAt(i);
                                                break;
                                            }
                                        }
                                        break;
                                }

                                // Reset so the finished entry no longer counts as in progress and
                                // shows no progress after the rebuild.
                                DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                                DataCenter.PackageData.DefinePackage[Install_ProcessIndex].ProgressRate = 0;
                            }

                            // Rebuilds the bound items from DefinePackage, so the new
                            // InstallStatus picks the row's button, then redraws the UI.
                            GenerateBinding();
                            DataCenter._MainUI.GenerateUI();

                            IsUpdatingUI = false;
                            IsNeedUpdateUI = false;
                            // Frees the install slot; after a finished install or uninstall, this
                            // is the only place it is released.
                            Install_ProcessIndex = -1;
                            C_Log.Print(string.Format("  Monitor status : end update UI"));
                            // Holds the UI thread for 100 ms before the monitor continues.
                            SpinWait.SpinUntil(() => false, 100);
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends only the current pass; the loop continues after the usual
                    // wait with the slot indices unchanged.
                    C_Log.Print(string.Format("  Monitor status exception [2] : {0}", ex.Message));
                }

                SpinWait.SpinUntil(() => false, 250);
            }
            // Reached only through the idle exit above.
            C_Log.Print("End monitor status.");
            StartMonitor = false;
        }

        /// <summary>
        /// Copies an entry's ProgressStatus and ProgressRate onto the bound item with the same
        /// component name; entries without an item, such as those GenerateBinding left out, are
        /// ignored. The text key is "T_Utility_" plus the enum name, and the three running states
        /// put the rate in front. Example: rate 40 with InDependentDownload gives "40 % " followed
        /// by the text for "T_Utility_InDependentDownload".
        /// </summary>
        internal void UpdateItem(PackageDetailV1 Item)
        {
            int bs_package_index = DataCenter._BS_Package.FindIndex(x => x._Component.Equals(Item.Component));
            if (bs_package_index > -1)
            {
                switch (Item.ProgressStatus)
                {
                    case Enum_ProgressStatus.InDependentDownload:
                    case Enum_ProgressStatus.BeginInstall:
                    case Enum_ProgressStatus.BeginUninstall:
                        DataCenter._BS_Package[bs_package_index].StatusStr = Item.ProgressRate + " % " + ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                        DataCenter._BS_Package[bs_package_index].BarStatus = Item.ProgressRate;
                        break;
                    default:
                        DataCenter._BS_Package[bs_package_index].StatusStr = ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                        DataCenter._BS_Package[bs_package_index].BarStatus = Item.ProgressRate;
                        break;
                }

                // The status then sets which parts of the row are shown; statuses not listed, such
                // as DownloadDependentOK or InstallOK, change only the text and bar set above.
                switch (Item.ProgressStatus)
                {
                    // Back at None the action button returns, and the text and bar are hidden. The
                    // menu shows only when the entry has an instruction URL, using
                    // InstructionURL_2 when IsChinaDisplay is true and InstructionURL otherwise.
                    case Enum_ProgressStatus.None:
                        DataCenter._BS_Package[bs_package_index].BtnUpdateVisibility = Visibility.Visible;
                        DataCenter._BS_Package[bs_package_index].StatusStrVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].ProgressBarVisibility = Visibility.Collapsed;

                        // _Index maps the item back to its DefinePackage entry.
                        int index = DataCenter._BS_Package[bs_package_index]._Index;
                        if (DataCenter._Main.IsChinaDisplay())
                            DataCenter._BS_Package[bs_package_index].MenuVisibility = (string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[index].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible);
                        else
                            DataCenter._BS_Package[bs_package_index].MenuVisibility = (string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[index].InstructionURL) ? Visibility.Collapsed : Visibility.Visible);
                        break;
                    // Once setup has started, the menu and cancel button are hidden, so a running
                    // install or uninstall cannot be cancelled from the row.
                    case Enum_ProgressStatus.BeginInstall:
                    case Enum_ProgressStatus.BeginUninstall:
                        DataCenter._BS_Package[bs_package_index].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].CancelVisibility = Visibility.Collapsed;
                        break;
                    // Waiting and downloading states show the text, bar and cancel button in place
                    // of the action button.
                    case Enum_ProgressStatus.WaitDependentDownload:
                    case Enum_ProgressStatus.InDependentDownload:
                    case Enum_ProgressStatus.WaitDependentInstall:
                    case Enum_ProgressStatus.WaitDriverUninstall:
                        DataCenter._BS_Package[bs_package_index].BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].StatusStrVisibility = Visibility.Visible;
                        DataCenter._BS_Package[bs_package_index].ProgressBarVisibility = Visibility.Visible;
                        DataCenter._BS_Package[bs_package_index].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].CancelVisibility = Visibility.Visible;
                        break;
                    // Failure states keep only the status text visible.
                    case Enum_ProgressStatus.DownloadDependentNG:
                    case Enum_ProgressStatus.DownloadFail:
                    case Enum_ProgressStatus.DownloadCancel:
                    case Enum_ProgressStatus.InstallNG:
                    case Enum_ProgressStatus.UninstallNG:
                        DataCenter._BS_Package[bs_package_index].BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].StatusStrVisibility = Visibility.Visible;
                        DataCenter._BS_Package[bs_package_index].ProgressBarVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[bs_package_index].CancelVisibility = Visibility.Collapsed;
                        break;
                }
            }
        }
    }
}
