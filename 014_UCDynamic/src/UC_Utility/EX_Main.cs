/*
 * Loads the feature-set package descriptor, decides for each package whether it is supported and
 * whether it is installed, outdated or missing, and turns that into the main window's rows.
 * ParseMainPageData runs ParsePackageData, which fills DataCenter.PackageData, and then
 * GenerateBinding, which rebuilds DataCenter._BS_Package from it. It also queues work by setting
 * ProgressStatus to WaitDownload. T_MonitorStatus then polls, handing queued downloads and setups
 * to the terminal server one at a time and copying progress into the rows through UpdateItem.
 * T_UnLoadUI later hands the SDK back and waits for it to answer. Shared state lives in
 * DataCenter, and the UI thread is reached through Dispatcher calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Windows.ApplicationModel;
using Windows.Management.Deployment;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Utility
{
    /// <summary>
    /// Has no state besides the four fields below. Every method reads and writes static DataCenter
    /// members that the UI shares, and the methods call each other both directly and through
    /// DataCenter._Main.
    /// </summary>
    public class EX_Main
    {
        /// <summary>
        /// Progress ticker started by the monitor loop for each setup or uninstall run. The loop
        /// interrupts it, joins it and sets it to null when the terminal server reports that the
        /// run finished or failed.
        /// </summary>
        internal Thread Thread_Timeout;
        /// <summary>
        /// Keeps the monitor loop running. T_MonitorStatus sets it only after the terminal server
        /// confirms the SDK release, and clears it on exit. RecoverPendingOperations clears it too.
        /// </summary>
        internal bool StartMonitor = false;
        /// <summary>
        /// Set while a FinishProcessAPI hand-back has been sent and the SDK has not yet answered.
        /// It stays set after a WaitForSdkRecovery timeout, so the next T_UnLoadUI goes straight to
        /// waiting instead of sending the request again. A confirmed release in T_MonitorStatus
        /// also clears it.
        /// </summary>
        private bool sdkRecoveryPending;
        /// <summary>
        /// Base URL returned by EX_ModeTool.RefreshWebUrl during ParsePackageData. The descriptor
        /// file name, and later each package's WebPath and file, are appended to it. An empty value
        /// marks the network as disconnected.
        /// </summary>
        internal string WebSiteTargetUrl = "";

        /// <summary>
        /// Looks up a localized string by key in the shared language dictionary and passes the
        /// value through Convert.ToString.
        /// </summary>
        internal string ToMultiStr(string MultiName)
        {
            return Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);
        }

        /// <summary>
        /// Searches the font, common and template dictionaries in that order and returns a Style or
        /// null.
        /// </summary>
        internal Style ToStyle(string ResourceName)
        {
            object ResValue = DataCenter.ResDict_Font[ResourceName];

            if (ResValue == null)
            {
                ResValue = DataCenter.ResDict_Common[ResourceName];
            }

            if (ResValue == null)
            {
                ResValue = DataCenter.ResDict_Template[ResourceName];
            }

            // Only the first non-null hit is tested. A key that holds a non-Style value in an
            // earlier dictionary yields null, even if a later dictionary has a Style under the
            // same key.
            if (ResValue != null && ResValue is Style)
            {
                return ResValue as Style;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works like ToStyle but for images, and searches only the common and template
        /// dictionaries.
        /// </summary>
        internal ImageSource ToImageSource(string ResourceName)
        {
            object ResValue = DataCenter.ResDict_Common[ResourceName];

            if (ResValue == null)
            {
                ResValue = DataCenter.ResDict_Template[ResourceName];
            }

            // As in ToStyle, a non-image value found in the common dictionary ends the search with
            // null.
            if (ResValue != null && ResValue is ImageSource)
            {
                return ResValue as ImageSource;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True when any one of the three locale IDs (OS, display, or the center's own display
        /// setting) equals 2052. The result picks which instruction URL is used and whether one
        /// component is removed from the package list.
        /// </summary>
        internal bool IsChinaDisplay()
        {
            return
                DataCenter.PlatformInfo.OS_LCID == 2052 ||
                DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                DataCenter.CenterDisplay_LCID == 2052;
        }

        /// <summary>
        /// Reloads the feature page. It switches the menu, clears the terminal server cache, parses
        /// the descriptor again, and rebuilds the rows and UI. It can then start selected installs
        /// and automatic updates. Every UI change goes through the main window's Dispatcher. Any
        /// exception is logged and the loading overlay is hidden.
        /// </summary>
        internal void ParseMainPageData(List<string> Category_SelectComponents = null)
        {
            try
            {
                // Invoke is synchronous, so the menu switch has finished before the cache is
                // cleared and parsing starts.
                DataCenter._MainUI.Dispatcher.Invoke(
                () =>
                {
                    DataCenter._MainUI.UpdateMainMenu("Main");
                }
                );

                // Asks the terminal server to drop its cached data before the descriptor is
                // fetched again. The reply is ignored.
                EX_TerminalClient.SendContent(
                    new RequestData_Terminal
                    {
                        Type = "ClearCache",
                        Content = ""
                    }
                );

                // ParsePackageData replaces this at once with a fresh, empty PackageDataV1, so
                // PackageData is non-null after the call even when parsing fails.
                DataCenter.PackageData = null;

                // The true argument asks for a fresh download of the descriptor. A false return
                // means PlatformInfo was missing or the file could not be deserialized.
                if (DataCenter._Main.ParsePackageData(DataCenter.UIVer, true))
                {
                    DataCenter._MainUI.Dispatcher.Invoke(
                    () =>
                    {
                        // Guards only the button updates; GenerateBinding below still runs.
                        if (DataCenter.PackageData != null)
                        {
                            // When offline, the feature video button is hidden whatever the URLs
                            // are.
                            if (!DataCenter.NetworkConnected)
                            {
                                DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                // When the display check holds, InstructionURL_2 is used,
                                // otherwise InstructionURL. A blank URL hides the button.
                                if (DataCenter._Main.IsChinaDisplay())
                                {
                                    DataCenter._MainUI.Btn_FeatureVideo.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                                }
                                else
                                {
                                    DataCenter._MainUI.Btn_FeatureVideo.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                                }
                            }

                            // The two flows judge admin rights differently. The new account flow
                            // uses CurUserIsAdmin, and the older one needs CurAccountType to be
                            // Admin. Both also need a network connection.
                            if (DataCenter.IsNewAccountVerifyFlow)
                            {
                                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurUserIsAdmin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                            }
                            else
                            {
                                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurAccountType == Enum_AccountType.Admin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                            }
                        }

                        // An error while building rows is logged and swallowed, so GenerateUI
                        // below still runs with the rows added before the error.
                        try
                        {
                            GenerateBinding();
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print(ex.Message);
                        }
                    }
                    );
                }
                else
                {
                    // On a failed parse the rows are cleared, so no rows from an earlier parse
                    // stay on screen.
                    DataCenter._BS_Package.Clear();
                }

                // Runs whether or not parsing succeeded. The logged flag is the negation of
                // CurUserIsAdmin.
                DataCenter._MainUI.Dispatcher.Invoke(
                () =>
                {
                    C_Log.Print(string.Format("Is Show RunAdminAccount : {0}", !DataCenter.PlatformInfo.CurUserIsAdmin));

                    DataCenter._MainUI.GenerateUI();
                }
                );

                // The argument only switches this block on. The components to queue are read from
                // _UC_Recommended.List_SelectComponents, not from the argument.
                if (Category_SelectComponents != null && DataCenter.PackageData.DefinePackage != null)
                {
                    // Mark user select feature by Select Install
                    for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                        // A selected component that still needs an install or update is queued as
                        // WaitDownload at 0%. Any other selected component, for example one
                        // already installed or not supported, is removed from the selection list.
                        if (DataCenter._UC_Recommended.List_SelectComponents.Contains(DataCenter.PackageData.DefinePackage[i].Component))
                        {
                            if (
                                DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.WaitInstall ||
                                DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.WaitUpdate
                            )
                            {
                                DataCenter.PackageData.DefinePackage[i].ProgressStatus = Enum_ProgressStatus.WaitDownload;
                                DataCenter.PackageData.DefinePackage[i].ProgressRate = 0;
                            }
                            else
                            {
                                DataCenter._UC_Recommended.List_SelectComponents.Remove(DataCenter.PackageData.DefinePackage[i].Component);
                            }
                        }
                    }

                    // Mirrors the queuing in the bound rows. The action button and menu hide, a
                    // waiting text and an empty bar appear, and Cancel shows. Rows are matched by
                    // component name against the selection list trimmed above.
                    for (int i = 0; i < DataCenter._BS_Package.Count; i++)
                    {
                        if (
                                DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.WaitInstall ||
                                DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.WaitUpdate
                            )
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

                    C_Log.Print("Start installing category selection module.");

                    // Passes control to the main window's ProcessAPIData with a label naming the
                    // trigger. The monitor loop picks up the WaitDownload statuses set above.
                    DataCenter._MainUI.ProcessAPIData("Category select install");
                }

                // Last UI pass: hide the loading overlay, and if automatic updates are enabled,
                // queue every row whose package still needs an update.
                DataCenter._MainUI.Dispatcher.Invoke(
                () =>
                {
                    DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);

                    // Only the value 1 enables automatic updates.
                    if (DataCenter.HistorySettings.FeatureSets_Update == 1)
                    {
                        bool IsStartUpdate = false;
                        bool IsFirstUpdate = false;

                        foreach (BS_PackageItem item in DataCenter._BS_Package)
                        {
                            // The status is read from PackageData through the row's _Index, not
                            // from the row's own _InstallStatus. Packages that GenerateBinding
                            // demoted from WaitUpdate to Installed (offline, or user not admin)
                            // are therefore not updated here.
                            if (DataCenter.PackageData.DefinePackage[item._Index].InstallStatus == Enum_InstallStatus.WaitUpdate)
                            {
                                // Hidden rather than Collapsed, so the button keeps its space in
                                // the layout while updates run.
                                DataCenter._MainUI.Btn_UpdateAll.Visibility = Visibility.Hidden;
                                item.BtnUpdateVisibility = Visibility.Collapsed;
                                item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                                item.StatusStrVisibility = Visibility.Visible;
                                item.BarStatus = 0;
                                item.ProgressBarVisibility = Visibility.Visible;
                                item.MenuVisibility = Visibility.Collapsed;
                                item.CancelVisibility = Visibility.Visible;

                                DataCenter.PackageData.DefinePackage[item._Index].ProgressStatus = Enum_ProgressStatus.WaitDownload;

                                IsStartUpdate = true;

                                // The flag ensures the two navigation buttons are disabled once,
                                // when the first package is queued. The monitor re-enables them
                                // when all work is done or when recovery runs.
                                if (!IsFirstUpdate)
                                {
                                    IsFirstUpdate = true;
                                    DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = false;
                                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = false;
                                }
                            }
                        }

                        // Processing starts only if at least one package was queued.
                        if (IsStartUpdate)
                        {
                            C_Log.Print("Start feature sets auto update module.");

                            DataCenter._MainUI.ProcessAPIData("Auto update");
                        }
                    }
                }
                );
            }
            catch (Exception ex)
            {
                // Errors anywhere in the reload end here. BeginInvoke hides the overlay without
                // blocking this thread.
                C_Log.Print("Parse feature sets package data failed: " + ex.Message);

                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                    }
                    ));
            }

            // Logged on both the success and the failure path.
            C_Log.Print("End parse feature sets package data.");
        }

        /// <summary>
        /// Refreshes LocalVer for the package at ProcessIndex from the registry value Version under
        /// Component\&lt;name&gt;. If the value is missing, LocalVer keeps its current value. After
        /// an uninstall, which blanks LocalVer, a registry value that is still present restores the
        /// old version.
        /// </summary>
        internal void UpdatePackageVer(int ProcessIndex, string Component)
        {
            string CurKeyPath = "Component\\" + Component;

            if (C_Registry.IsKeyNameExist(CurKeyPath, "Version"))
            {
                DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer = C_Registry.GetKeyValue(CurKeyPath, "Version");
            }
        }

        /// <summary>
        /// Rebuilds the bound rows from PackageData.DefinePackage in descriptor order. Each package
        /// asks its component for a title and description through Transfer_ToUI and falls back to
        /// the descriptor strings. A row is added only for the install statuses handled in the
        /// switch below. Both callers here run it inside a Dispatcher call, after ParsePackageData.
        /// </summary>
        internal void GenerateBinding()
        {
            // Both collections are rebuilt from scratch, so no row or name carries over from an
            // earlier parse.
            DataCenter._BS_Package.Clear();
            DataCenter.Dict_Component2DisplayName.Clear();

            for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
            {
                string CurComponent = DataCenter.PackageData.DefinePackage[i].Component;
                BS_PackageItem Item = new BS_PackageItem();
                Item._Component = CurComponent;
                // _Index points back into DefinePackage. UpdateItem and the auto-update pass use
                // it to reach the package behind a row.
                Item._Index = i;
                // Every row gets the same icon.
                Item.TypeIcon = ToImageSource("PNG_ic_utility item_app");

                // Builds the request in the shared CMD_MultiLang buffer. Array.Resize keeps the
                // existing first 8 bytes, and the UTF-8 key is copied after them. For a component
                // named Abc, the key T_Abc_Utility_Title is 19 bytes, so the buffer becomes 27
                // bytes long.
                byte[] CMD_Buffer = Encoding.UTF8.GetBytes("T_" + CurComponent + "_Utility_Title");
                Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + CMD_Buffer.Length);
                Array.Copy(CMD_Buffer, 0, DataCenter.CMD_MultiLang, 8, CMD_Buffer.Length);
                // The reply is decoded as UTF-8 and NUL characters are removed, so a padded or
                // empty reply becomes blank and triggers the fallback below.
                Item.DisplayStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurComponent, DataCenter.CMD_MultiLang)).Replace("\0", "");

                // A blank or whitespace answer falls back to the descriptor's DisplayStr.
                if (string.IsNullOrWhiteSpace(Item.DisplayStr))
                {
                    Item.DisplayStr = Convert.ToString(DataCenter.PackageData.DefinePackage[i].DisplayStr);
                }

                // If two packages share a component name, the first display name is kept.
                if (!DataCenter.Dict_Component2DisplayName.ContainsKey(CurComponent))
                {
                    DataCenter.Dict_Component2DisplayName.Add(CurComponent, Item.DisplayStr);
                }

                // Same request pattern for the description key. The buffer is resized again to fit
                // the new key length.
                CMD_Buffer = Encoding.UTF8.GetBytes("T_" + CurComponent + "_Utility_Desc");
                Array.Resize<byte>(ref DataCenter.CMD_MultiLang, 8 + CMD_Buffer.Length);
                Array.Copy(CMD_Buffer, 0, DataCenter.CMD_MultiLang, 8, CMD_Buffer.Length);
                Item.DescStr = Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(CurComponent, DataCenter.CMD_MultiLang)).Replace("\0", "");

                if (string.IsNullOrWhiteSpace(Item.DescStr))
                {
                    Item.DescStr = Convert.ToString(DataCenter.PackageData.DefinePackage[i].Description);
                }

                // Captured before the offline demotion below. In that case the row keeps
                // WaitUpdate while the package itself becomes Installed.
                Item._InstallStatus = DataCenter.PackageData.DefinePackage[i].InstallStatus;
                // The position the row will have if it is added. Packages skipped by the switch
                // take no position.
                Item._PackageIndex = DataCenter._BS_Package.Count;

                // Without a network an update cannot be fetched, so an outdated package is shown
                // as installed.
                if (!DataCenter.NetworkConnected && DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.WaitUpdate)
                {
                    DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.Installed;
                }

                // There is no case for None. Packages that were not evaluated, were hidden, or
                // have no usable dependent entry get no row.
                switch (DataCenter.PackageData.DefinePackage[i].InstallStatus)
                {
                    // Unsupported packages still get a row. It shows the local version and has no
                    // action button.
                    case Enum_InstallStatus.NotSupport:
                        Item._DependentFile = "";
                        Item.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;
                        Item.Btn_DisplayStr = "";
                        Item.BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package.Add(Item);
                        break;

                    // Installed rows offer Open. The dependent file is filled only when a
                    // dependent entry was chosen; otherwise it stays empty.
                    case Enum_InstallStatus.Installed:
                        if (DataCenter.PackageData.DefinePackage[i].Dependent != null && DataCenter.PackageData.DefinePackage[i].DependentIndex > -1)
                        {
                            Item._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                        }
                        else
                        {
                            Item._DependentFile = "";
                        }

                        Item.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;
                        Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Open");
                        Item.BtnUpdateVisibility = Visibility.Visible;
                        DataCenter._BS_Package.Add(Item);
                        break;

                    // A package waiting for install gets a row only if a dependent entry was
                    // chosen. The row shows that entry's online version, since nothing is
                    // installed locally.
                    case Enum_InstallStatus.WaitInstall:
                        if (DataCenter.PackageData.DefinePackage[i].DependentIndex > -1 && DataCenter.PackageData.DefinePackage[i].Dependent != null)
                        {
                            Item._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                            Item.VerStr = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].OnlineVer;
                            Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Install");
                            Item.BtnUpdateVisibility = Visibility.Visible;
                            DataCenter._BS_Package.Add(Item);
                        }
                        break;

                    // Gets a row only when a dependent entry was chosen; the row shows the
                    // installed version.
                    case Enum_InstallStatus.WaitUpdate:
                        if (DataCenter.PackageData.DefinePackage[i].DependentIndex > -1)
                        {
                            Item._DependentFile = DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].File;
                            Item.VerStr = DataCenter.PackageData.DefinePackage[i].LocalVer;

                            // Only admins are offered Update. For other users the package is
                            // demoted to Installed and the row shows Open, which also keeps it out
                            // of the automatic update pass in ParseMainPageData.
                            if (DataCenter.PlatformInfo.CurUserIsAdmin)
                            {
                                Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Update");
                            }
                            else
                            {
                                DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.Installed;
                                Item.Btn_DisplayStr = DataCenter._Main.ToMultiStr("T_Utility_Open");
                            }

                            Item.BtnUpdateVisibility = Visibility.Visible;
                            DataCenter._BS_Package.Add(Item);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the installed version of a main-type app package for the current user. It
        /// returns an empty string when the package is not found or the query throws. The empty
        /// user ID passed to FindPackagesForUserWithPackageTypes selects the current user.
        /// </summary>
        internal string GetPackageRealVersion(string packageName)
        {
            try
            {
                var packageManager = new PackageManager();
                var packages = packageManager.FindPackagesForUserWithPackageTypes(string.Empty, PackageTypes.Main);

                foreach (var pkg in packages)
                {
                    var rawName = pkg.Id.Name;

                    if (string.IsNullOrEmpty(rawName))
                        continue;

                    // The name must match exactly, including case.
                    if (rawName.Equals(packageName))
                    {
                        // For one hard-coded package the store version is remapped. Minor and
                        // Build are padded to four digits and split into two-digit pairs. Minor
                        // 512 gives 0512 and Build 3406 gives 3406, so o=05, x=12, y=34, z=06, and
                        // the result is 4.2005.1234.06.
                        if (packageName == "9426SYVANOINTERNATION.PELRAVELGameBar")
                        {
                            var v = pkg.Id.Version;

                            string minorStr = v.Minor.ToString("D4");
                            string buildStr = v.Build.ToString("D4");

                            string o = minorStr.Substring(0, 2);
                            string x = minorStr.Substring(2, 2);

                            string y = buildStr.Substring(0, 2);
                            string z = buildStr.Substring(2, 2);

                            return $"4.20{o}.{x}{y}.{z}";
                        }
                        else
                        {
                            // Any other package reports its four-part version unchanged, for
                            // example 1.2.3.0.
                            return $"{pkg.Id.Version.Major}."
                                 + $"{pkg.Id.Version.Minor}."
                                 + $"{pkg.Id.Version.Build}."
                                 + $"{pkg.Id.Version.Revision}";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Query errors are logged and fall through to the empty result.
                C_Log.Print($"Get package [{packageName}] version error: {ex.Message}");
            }

            // An empty string means not found. ParsePackageData stores it as LocalVer, where it
            // later counts as not installed.
            return "";
        }

        /// <summary>
        /// Builds DataCenter.PackageData from the descriptor file and sets IsSupport,
        /// DependentIndex, LocalVer and InstallStatus for each package. When asked, it downloads
        /// the file first. It then always reads the local copy, so a failed download falls back to
        /// the file left by an earlier run. It returns false only when PlatformInfo is missing or
        /// the content cannot be deserialized.
        /// </summary>
        internal bool ParsePackageData(string UIVer, bool IsDownloadData = true)
        {
            C_Log.Print("Parse package data, UI ver : " + DataCenter.UIVer);

            // Reset first, so every return path leaves a non-null PackageData holding a list, even
            // an empty one.
            DataCenter.PackageData = new PackageDataV1
            {
                DefinePackage = new List<PackageDetailV1>()
            };

            // Without platform information nothing can be checked, so the empty list is kept and
            // false is returned.
            if (DataCenter.PlatformInfo == null)
            {
                return false;
            }

            // 1. Download updated package data information file from web site
            if (IsDownloadData)
            {
                // The assignment inside the call stores the refreshed base URL. A blank URL marks
                // the network as disconnected and skips the download.
                DataCenter.NetworkConnected = !string.IsNullOrWhiteSpace(WebSiteTargetUrl = EX_ModeTool.RefreshWebUrl());

                if (DataCenter.NetworkConnected)
                {
                    // NB platforms fetch PackageDataV2_NB.dat instead of PackageDataV2.dat, and
                    // either file is saved locally as PackageData.dat. A failed download also
                    // marks the network as disconnected. That later hides the video button and
                    // demotes pending updates in GenerateBinding.
                    DataCenter.NetworkConnected = C_Web.Download(
                        DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB ? WebSiteTargetUrl + "/PackageDataV2_NB.dat" : WebSiteTargetUrl + "/PackageDataV2.dat",
                        DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\",
                        "PackageData.dat");

                    if (!DataCenter.NetworkConnected)
                    {
                        C_Log.Print("Can not download PackageData.");
                    }
                }
            }

            // 2. Read content from file then parse to [Package] structure
            string StrContent = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\PackageData.dat");

            // The local copy is read even after a failed download. An empty file is only logged;
            // the method still returns true with an empty list.
            if (string.IsNullOrWhiteSpace(StrContent))
            {
                C_Log.Print("PackageData is empty.");
            }
            else
            {
                // Content that starts with this marker is Base64 ciphertext. The marker is
                // stripped and the rest is decrypted with DataCenter.CryptoKey. Content without
                // the marker is taken as plain JSON.
                if (StrContent.StartsWith("!!PELRAVEL!!"))
                {
                    StrContent = C_Encrypt.DecryptBase64(StrContent.Remove(0, "!!PELRAVEL!!".Length), DataCenter.CryptoKey);
                }

                // A null result, or a result with no package list, is handled just below.
                DataCenter.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(StrContent);

                // An unusable document clears the network flag, which also hides network-only UI,
                // and is replaced by an empty list.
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

                // 3. Check supported features
                if (DataCenter.PackageData.DefinePackage.Count > 0)
                {
                    // The filters and checks below run only when the descriptor lists at least one
                    // package.
                    C_Log.Print("Parsing system display language.");

                    // Bypass Game Highlights component in China
                    if (DataCenter._Main.IsChinaDisplay())
                    {
                        C_Log.Print("  Display language is 2052.");

                        // When IsChinaDisplay holds, the package with this component name is
                        // removed from the list. The name match ignores case.
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Game Highlights", StringComparison.OrdinalIgnoreCase));
                    }

                    C_Log.Print("Parsing system recovery ISO folder.");

                    // Using Recovery limit
                    if (C_Registry.GetKeyIntValue("Component\\SDK", "IsSupportRecovery") == 1)
                    {
                        C_Log.Print("  Find recovery ISO folder.");
                    }
                    else
                    {
                        // This component stays only when the registry value IsSupportRecovery
                        // under Component\SDK is exactly 1. Any other value removes it.
                        DataCenter.PackageData.DefinePackage.RemoveAll(x => x.Component.Equals("Burn Recovery", StringComparison.OrdinalIgnoreCase));
                    }

                    C_Log.Print("Parsing module exists : True Color.");

                    // If NB, check 3rd app of True Color, and hide panel option
                    int TrueColor_Index = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("True Color", StringComparison.OrdinalIgnoreCase));

                    // Runs only on NB platforms, and only when the named package is in the list.
                    if (TrueColor_Index > -1 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                    {
                        // Scans the system uninstall entries for the display name of an external
                        // app.
                        string[] SubKeyNames = C_Registry.GetExternKeyNames("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                        bool IsFind = false;
                        string DisplayName = "";

                        for (int i = 0; i < SubKeyNames.Length; i++)
                        {
                            DisplayName = C_Registry.GetExternKeyValue(string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{0}", SubKeyNames[i]), "DisplayName");

                            // Either spelling of the display name counts as found; the comparison
                            // ignores case.
                            if (DisplayName.Equals(@"PELRAVEL True Color", StringComparison.OrdinalIgnoreCase) ||
                                DisplayName.Equals(@"PELRAVEL TrueColor", StringComparison.OrdinalIgnoreCase))
                            {
                                IsFind = true;
                                C_Log.Print("  Find NB - 3rd true color app.");
                                break;
                            }
                        }

                        // DeviceType and DeviceID are parallel arrays, so the device IDs for the
                        // NBPanel device type sit at the same index. When the external app is not
                        // installed, that device ID list is emptied.
                        if (!IsFind && DataCenter.PackageData.DefinePackage[TrueColor_Index].Support.DeviceType != null)
                        {
                            for (int i = 0; i < DataCenter.PackageData.DefinePackage[TrueColor_Index].Support.DeviceType.Length; i++)
                            {
                                if (DataCenter.PackageData.DefinePackage[TrueColor_Index].Support.DeviceType[i].Equals("NBPanel"))
                                {
                                    DataCenter.PackageData.DefinePackage[TrueColor_Index].Support.DeviceID[i] = new string[0];
                                    break;
                                }
                            }
                        }
                    }

                    C_Log.Print("Parsing module exists : Game Bar.");

                    // Logs the current platform details before the per-package checks.
                    DataCenter._Support.PrintCurPlatformInfo(true);

                    // Flags for the HiddenSet rules below: whether a version is registered for one
                    // component, and where two named components sit in the list (-1 when absent).
                    bool IsExistCoolingWizard = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version"));
                    int Wizard_CoolingWizard = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("Cooling Wizard", StringComparison.OrdinalIgnoreCase));
                    int Wizard_AIEngine = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("AI Engine", StringComparison.OrdinalIgnoreCase));
                    // Opens the 64-bit view of HKLM and checks a key under WOW6432Node. If the key
                    // exists, the matching component is marked unsupported and skipped in the loop
                    // below.
                    bool Mysticlight_X_offline_AD = C_Registry.IsKeyExist(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64), @"SOFTWARE\WOW6432Node\PELRAVEL\Mystic Light Offline");

                    // Sort
                    for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                        // Each dependent list is sorted newest UI version first (see SortVersion).
                        // Every later search that stops at the first acceptable entry therefore
                        // picks the newest compatible one.
                        if (DataCenter.PackageData.DefinePackage[i].Dependent != null && DataCenter.PackageData.DefinePackage[i].Dependent.Count > 0)
                        {
                            DataCenter.PackageData.DefinePackage[i].Dependent.Sort(SortVersion);
                        }
                    }

                    // Found here with a case-insensitive match, while the StoreApp case below
                    // compares the name case-sensitively.
                    int GameBar_Index = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase));

                    for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                        string SubComponent = DataCenter.PackageData.DefinePackage[i].Component;

                        // The component is marked unsupported and skipped before the reset below,
                        // so its InstallStatus and DependentIndex keep the values read from the
                        // descriptor.
                        if (Mysticlight_X_offline_AD &&
                            DataCenter.PackageData.DefinePackage[i].Component.Equals("Mystic Light"))
                        {
                            DataCenter.PackageData.DefinePackage[i].IsSupport = false;
                            continue;
                        }

                        // Every package starts from None with no chosen dependent entry; the
                        // checks below decide the final status.
                        DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.None;
                        DataCenter.PackageData.DefinePackage[i].DependentIndex = -1;

                        string CurKeyPath = "Component\\" + DataCenter.PackageData.DefinePackage[i].Component;
                        // LocalVer comes from the registry value Version under Component\<name>. A
                        // missing value means not installed.
                        DataCenter.PackageData.DefinePackage[i].LocalVer = C_Registry.GetKeyValue(CurKeyPath, "Version");

                        C_Log.Print("Parse " + DataCenter.PackageData.DefinePackage[i].Component + " module :");

                        // Packages with no dependent entries are not evaluated. They stay at None,
                        // so GenerateBinding gives them no row.
                        if (DataCenter.PackageData.DefinePackage[i].Dependent != null && DataCenter.PackageData.DefinePackage[i].Dependent.Count > 0)
                        {
                            switch (DataCenter.PackageData.DefinePackage[i].AppType)
                            {
                                // Only the one named store app is handled here; its LocalVer comes
                                // from the package manager instead of the registry. Other StoreApp
                                // packages keep the IsSupport value from the descriptor.
                                case Enum_AppType.StoreApp:
                                    if (GameBar_Index > -1 && SubComponent.Equals("GameBar"))
                                    {
                                        string LocalVer = GetPackageRealVersion("9426SYVANOINTERNATION.PELRAVELGameBar");

                                        C_Log.Print("Parse " + DataCenter.PackageData.DefinePackage[i].Component + " store app version : " + LocalVer);
                                        DataCenter.PackageData.DefinePackage[GameBar_Index].LocalVer = LocalVer;

                                        DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support);
                                    }
                                    break;

                                // A package of this type is delivered through the main modules
                                // listed in its ArrDependentModule. It becomes supported when one
                                // of those modules offers a version of at least MinVer and passes
                                // its support check. Along the way the main module's
                                // DependentIndex and ArrMainModule are filled in.
                                case Enum_AppType.ThroughApp:
                                    if (DataCenter.PackageData.DefinePackage[i].ArrDependentModule != null)
                                    {
                                        if (DataCenter.PackageData.DefinePackage[i].Support != null && DataCenter.PackageData.DefinePackage[i].Support.Deny != null)
                                        {
                                            // If the current MKT value is on the deny list
                                            // (ignoring case), the package is unsupported. The
                                            // continue skips the NotSupport step, so its
                                            // InstallStatus stays None and it gets no row.
                                            if (DataCenter.PackageData.DefinePackage[i].Support.Deny.Any(x => x.Equals(DataCenter.PlatformInfo.MKT, StringComparison.OrdinalIgnoreCase)))
                                            {
                                                DataCenter.PackageData.DefinePackage[i].IsSupport = false;
                                                continue;
                                            }
                                        }

                                        for (int j = 0; j < DataCenter.PackageData.DefinePackage[i].ArrDependentModule.Count; j++)
                                        {
                                            // Find main module
                                            int MainModuleIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[i].ArrDependentModule[j].Component, StringComparison.OrdinalIgnoreCase));

                                            // Main modules that are missing, or that have no
                                            // dependent list, are skipped and do not affect
                                            // support.
                                            if (MainModuleIndex > -1 && DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent != null)
                                            {
                                                for (int k = 0; k < DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent.Count; k++)
                                                {
                                                    // Check UI version and SDK version
                                                    bool IsSupportCompare = true;

                                                    // The UI and SDK version gates apply only when the
                                                    // entry's UI version has as many parts as
                                                    // DataCenter.UIVer_Arr; entries of another length
                                                    // pass unchecked. An entry is rejected when
                                                    // CompareVersion of the running UIVer or SDKVer
                                                    // against it returns -1.
                                                    if (DataCenter.UIVer_Arr.Length == DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[k]._UIVer_Arr.Length)
                                                    {
                                                        if (StringExtensions.CompareVersion(DataCenter.UIVer, DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[k].UIVer) == -1)
                                                        {
                                                            IsSupportCompare = false;
                                                        }

                                                        if (DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[k]._SDKVer_Arr != null &&
                                                            StringExtensions.CompareVersion(DataCenter.SDKVer, DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[k].SDKVer) == -1)
                                                        {
                                                            IsSupportCompare = false;
                                                        }
                                                    }

                                                    // Check dependent module online version
                                                    if (IsSupportCompare && StringExtensions.CompareVersion(
                                                        DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[k].OnlineVer,
                                                        DataCenter.PackageData.DefinePackage[i].ArrDependentModule[j].MinVer) >= 0)
                                                    {
                                                        // Support is only ever raised here, never lowered,
                                                        // and only while it is still false.
                                                        if (!DataCenter.PackageData.DefinePackage[i].IsSupport)
                                                        {
                                                            // For this one named module, support follows the
                                                            // main module's own support check with the extra
                                                            // true flag. Any other module is checked through the
                                                            // ParseIsSupport overload that takes a component
                                                            // name.
                                                            if (DataCenter.PackageData.DefinePackage[i].ArrDependentModule[j].Component.Equals("Graphics Fan Tool"))
                                                            {
                                                                // Graphics Fan Tool is GFT main module dependent module, GFT main module is supported ==> GFT dependent module is supported
                                                                if (DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[MainModuleIndex].Support, true))
                                                                {
                                                                    DataCenter.PackageData.DefinePackage[i].IsSupport = true;
                                                                }
                                                            }
                                                            else if (DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].ArrDependentModule[j].Component))
                                                            {
                                                                DataCenter.PackageData.DefinePackage[i].IsSupport = true;
                                                            }
                                                        }

                                                        // Records the chosen entry on the main module and
                                                        // stops at the first match, which is the newest
                                                        // after the earlier sort. A main module later in the
                                                        // list resets its DependentIndex to -1 when its own
                                                        // turn comes and searches again.
                                                        DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex = k;
                                                        break;
                                                    }
                                                }

                                                // Created on first use. The main module collects the
                                                // names of the packages that depend on it.
                                                if (DataCenter.PackageData.DefinePackage[MainModuleIndex].ArrMainModule == null)
                                                {
                                                    DataCenter.PackageData.DefinePackage[MainModuleIndex].ArrMainModule = new List<string>();
                                                }

                                                // Added whenever the main module exists, whether or
                                                // not any of its versions met MinVer.
                                                DataCenter.PackageData.DefinePackage[MainModuleIndex].ArrMainModule.Add(DataCenter.PackageData.DefinePackage[i].Component);
                                            }
                                        }
                                    }
                                    break;

                                case Enum_AppType.GPUBox:
                                    // Support comes straight from the descriptor's Support block.
                                    DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support);
                                    break;

                                case Enum_AppType.GameBar:
                                    // Support comes from the Support block, but a non-empty
                                    // FixPackage registry value named after the component turns it
                                    // off.
                                    DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support);

                                    if (DataCenter.PackageData.DefinePackage[i].IsSupport && !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("FixPackage", DataCenter.PackageData.DefinePackage[i].Component)))
                                    {
                                        DataCenter.PackageData.DefinePackage[i].IsSupport = false;
                                    }
                                    break;

                                default:
                                    if (DataCenter.PackageData.DefinePackage[i].Component.Equals("Graphics Fan Tool"))
                                    {
                                        // This component's support check uses the overload with
                                        // the extra true flag.
                                        DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support, true);
                                    }
                                    else if (DataCenter.PackageData.DefinePackage[i].Component.Equals("LAN Manager"))
                                    {
                                        // Avoid different support value for each installer
                                        string arrPackageString = C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\pelravel\000003ef", "key");

                                        // A stored package description is read from a fixed
                                        // uninstall key. Values of 7 characters or fewer are
                                        // ignored.
                                        if (!string.IsNullOrWhiteSpace(arrPackageString) && arrPackageString.Length > 7)
                                        {
                                            // The first 7 characters are dropped, the rest is
                                            // Base64-decrypted with CryptoKey, and the result is
                                            // parsed as a single package description.
                                            arrPackageString = C_Encrypt.DecryptBase64(arrPackageString.Remove(0, 7), DataCenter.CryptoKey);
                                            PackageDetailV1 arrPackage = EX_JSON.JSONDeSerializer<PackageDetailV1>(arrPackageString);

                                            if (arrPackage != null)
                                            {
                                                // Sorted newest first like the descriptor lists,
                                                // because it may replace this package's Dependent
                                                // list.
                                                arrPackage.Dependent.Sort(SortVersion);
                                                DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(arrPackage.Support);

                                                if (DataCenter.PackageData.DefinePackage[i].IsSupport)
                                                {
                                                    // When the stored description is supported, its
                                                    // Support and Dependent lists replace the downloaded
                                                    // ones. Later checks and downloads then use the
                                                    // stored entries.
                                                    DataCenter.PackageData.DefinePackage[i].Support = arrPackage.Support;
                                                    DataCenter.PackageData.DefinePackage[i].Dependent = arrPackage.Dependent;
                                                }
                                            }
                                        }

                                        // Falls back to the downloaded Support block when the
                                        // stored data is absent or unreadable, or when it is not
                                        // supported.
                                        if (!DataCenter.PackageData.DefinePackage[i].IsSupport)
                                        {
                                            DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support);
                                        }
                                    }
                                    else
                                    {
                                        DataCenter.PackageData.DefinePackage[i].IsSupport = DataCenter._Support.ParseIsSupport(DataCenter.PackageData.DefinePackage[i].Support);
                                    }
                                    break;
                            }

                            // Not support, set NotSupport directly
                            if (!DataCenter.PackageData.DefinePackage[i].IsSupport)
                            {
                                // Unsupported packages end here with ProgDone progress.
                                // GenerateBinding shows them without an action button.
                                DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.NotSupport;
                                DataCenter.PackageData.DefinePackage[i].ProgressStatus = Enum_ProgressStatus.ProgDone;
                            }
                            else
                            {
                                // Search dependent file
                                if (DataCenter.PackageData.DefinePackage[i].DependentIndex == -1)
                                {
                                    // Picks the first, and so newest, dependent entry that passes
                                    // the UI and SDK gates. A ThroughApp main module may already
                                    // have one from the dependent-module pass and then skips this
                                    // search.
                                    for (int j = 0; j < DataCenter.PackageData.DefinePackage[i].Dependent.Count; j++)
                                    {
                                        // Check UI version and SDK version
                                        bool IsSupportCompare = true;

                                        if (DataCenter.UIVer_Arr.Length == DataCenter.PackageData.DefinePackage[i].Dependent[j]._UIVer_Arr.Length)
                                        {
                                            if (StringExtensions.CompareVersion(DataCenter.UIVer, DataCenter.PackageData.DefinePackage[i].Dependent[j].UIVer) == -1)
                                            {
                                                IsSupportCompare = false;
                                            }

                                            if (DataCenter.PackageData.DefinePackage[i].Dependent[j]._SDKVer_Arr != null &&
                                                StringExtensions.CompareVersion(DataCenter.SDKVer, DataCenter.PackageData.DefinePackage[i].Dependent[j].SDKVer) == -1)
                                            {
                                                IsSupportCompare = false;
                                            }
                                        }

                                        // If no entry passes, DependentIndex stays -1 and the
                                        // package keeps None, so it gets no row.
                                        if (IsSupportCompare)
                                        {
                                            DataCenter.PackageData.DefinePackage[i].DependentIndex = j;
                                            break;
                                        }
                                    }
                                }

                                // The status is decided only when a compatible entry exists.
                                if (DataCenter.PackageData.DefinePackage[i].DependentIndex != -1)
                                {
                                    // HiddenSet picks a hiding rule. 1 always hides. 3 hides when
                                    // IsExistCoolingWizard is set. 4 hides when Wizard_AIEngine is
                                    // found and LocalVer is blank. 5 hides when
                                    // IsNB_SupportAIEngine is set. 6 hides when
                                    // IsExistCoolingWizard is set, or when Wizard_CoolingWizard is
                                    // found and LocalVer is blank. 2 tests !IsSupport.
                                    if (DataCenter.PackageData.DefinePackage[i].HiddenSet == 1 ||
                                        (DataCenter.PackageData.DefinePackage[i].HiddenSet == 2 && !DataCenter.PackageData.DefinePackage[i].IsSupport) ||
                                        (DataCenter.PackageData.DefinePackage[i].HiddenSet == 3 && IsExistCoolingWizard) ||
                                        (DataCenter.PackageData.DefinePackage[i].HiddenSet == 4 && (Wizard_AIEngine > -1 && string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[i].LocalVer))) ||
                                        (DataCenter.PackageData.DefinePackage[i].HiddenSet == 5 && DataCenter.PlatformInfo.IsNB_SupportAIEngine) ||
                                        (DataCenter.PackageData.DefinePackage[i].HiddenSet == 6 && (IsExistCoolingWizard || (Wizard_CoolingWizard > -1 && string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[i].LocalVer)))))
                                    {
                                        // A hidden package is only logged. It keeps None and gets
                                        // no row.
                                        C_Log.Print(string.Format("Parse {0} module : Hidden [{1}]", DataCenter.PackageData.DefinePackage[i].Component, DataCenter.PackageData.DefinePackage[i].HiddenSet));
                                    }
                                    // Not installed, set WaitInstall directly
                                    else if (string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[i].LocalVer))
                                    {
                                        // No registry version, so the package waits for install.
                                        DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.WaitInstall;
                                    }
                                    // Compare version
                                    else if (DataCenter.PackageData.DefinePackage[i]._LocalVer_Arr.Length == DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex]._OnlineVer_Arr.Length)
                                    {
                                        // Versions are compared only when LocalVer and the chosen
                                        // OnlineVer have the same number of parts; otherwise
                                        // InstallStatus stays None and the package gets no row.
                                        // ShowMode 101 takes the registry-dependent path below.
                                        // Any other mode compares directly: CompareVersion(online,
                                        // local) returning 1 means WaitUpdate, and anything else
                                        // means Installed.
                                        if (DataCenter.PackageData.DefinePackage[i].ShowMode != 101)
                                        {
                                            if (StringExtensions.CompareVersion(DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].OnlineVer, DataCenter.PackageData.DefinePackage[i].LocalVer) == 1)
                                            {
                                                DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.WaitUpdate;
                                            }
                                            else
                                            {
                                                DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.Installed;
                                            }
                                        }
                                        else
                                        {
                                            // For ShowMode 101, a version registered under
                                            // Component\Cooling Wizard changes how LocalVer is
                                            // judged.
                                            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version")))
                                            {
                                                // When ByModule under this component's key equals 1,
                                                // the normal comparison applies. Otherwise the
                                                // package counts as waiting for install even though
                                                // a local version exists.
                                                if (C_Registry.GetKeyIntValue(CurKeyPath, "ByModule") == 1)
                                                {
                                                    if (StringExtensions.CompareVersion(DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].OnlineVer, DataCenter.PackageData.DefinePackage[i].LocalVer) == 1)
                                                    {
                                                        DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.WaitUpdate;
                                                    }
                                                    else
                                                    {
                                                        DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.Installed;
                                                    }
                                                }
                                                else
                                                {
                                                    DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.WaitInstall;
                                                }
                                            }
                                            else
                                            {
                                                // Without that registered version, the normal
                                                // comparison applies.
                                                if (StringExtensions.CompareVersion(DataCenter.PackageData.DefinePackage[i].Dependent[DataCenter.PackageData.DefinePackage[i].DependentIndex].OnlineVer, DataCenter.PackageData.DefinePackage[i].LocalVer) == 1)
                                                {
                                                    DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.WaitUpdate;
                                                }
                                                else
                                                {
                                                    DataCenter.PackageData.DefinePackage[i].InstallStatus = Enum_InstallStatus.Installed;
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

            // Returns true even when the file was empty or the list had no packages.
            return true;
        }

        /// <summary>
        /// Runs on Thread_Timeout to show steady progress while a setup or uninstall runs. It ticks
        /// every 250 ms and writes ProgressRate up to just below 95. The monitor loop interrupts it
        /// when the real result arrives.
        /// </summary>
        internal void T_Timeout(object obj)
        {
            try
            {
                // A null or wrong-typed argument throws on the next line, and the catch swallows
                // it.
                PackageDetailV1 PackageItem = obj as PackageDetailV1;

                double TimeStamp = 1;
                double TimeLimit = 1;

                // Four ticks per unit of InstallTime or UninstallTime, so the ramp lasts about
                // that many seconds. Any other status leaves the limit at 1 and the loop does not
                // run.
                switch (PackageItem.ProgressStatus)
                {
                    case Enum_ProgressStatus.RunSetupModule:
                        TimeLimit = PackageItem.InstallTime * 4;
                        break;
                    case Enum_ProgressStatus.RunUnInstallModule:
                        TimeLimit = PackageItem.UninstallTime * 4;
                        break;
                }

                // Zero or negative times are raised to 1 so the division below never divides by
                // zero.
                if (TimeLimit < 1)
                {
                    TimeLimit = 1;
                }

                // With InstallTime 10 the limit is 40 ticks. The rate goes 2, 4, 7 and so on up to
                // 92 at tick 39, then the loop ends and the rate stays there.
                while (TimeStamp < TimeLimit)
                {
                    Thread.Sleep(250);
                    PackageItem.ProgressRate = (int)(TimeStamp / TimeLimit * 95);
                    TimeStamp++;
                }
            }
            catch
            {
                // Thread.Interrupt from the monitor raises ThreadInterruptedException inside
                // Sleep. That and any other error simply end the thread.
                return;
            }
        }


        /// <summary>
        /// The check and launch commands succeed only on a single-byte reply of 1. Null or any
        /// other reply means not ready.
        /// </summary>
        private bool IsTerminalServerReadyResponse(byte[] response)
        {
            return response != null && response.Length == 1 && response[0] == 1;
        }

        /// <summary>
        /// Used when the monitor cannot reach the terminal server or release the SDK. It returns
        /// queued packages to idle, re-enables buttons and asks the main UI to reload.
        /// </summary>
        private void RecoverPendingOperations(string reason)
        {
            C_Log.Print("  Monitor status >> terminal server unavailable, recover queued operations [" + reason + "].");

            // Only waiting, cancelled and uninstall-standby packages are reset to None at 0%, and
            // each of their rows is refreshed through UpdateItem. Packages in any other status
            // keep it.
            foreach (PackageDetailV1 pkg in DataCenter.PackageData.DefinePackage)
            {
                switch (pkg.ProgressStatus)
                {
                    case Enum_ProgressStatus.WaitDownload:
                    case Enum_ProgressStatus.WaitProcess:
                    case Enum_ProgressStatus.Cancel:
                    case Enum_ProgressStatus.RunUnInstallStandby:
                        pkg.ProgressStatus = Enum_ProgressStatus.None;
                        pkg.ProgressRate = 0;
                        UpdateItem(pkg);
                        break;
                }
            }

            // Re-enables the action buttons of installed rows, which the monitor disables while
            // work runs.
            foreach (BS_PackageItem item in DataCenter._BS_Package)
            {
                if (item._InstallStatus == Enum_InstallStatus.Installed)
                {
                    item.BtnUpdateEnabled = true;
                }
            }

            // Marks the monitor as not running.
            StartMonitor = false;

            // BeginInvoke queues the UI work without blocking this thread.
            DataCenter._MainUI.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = true;
                DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = true;
                DataCenter._MainUI.GenerateUI();
            }
            ));

            // Sends the reload command to the main UI after the local reset.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_Reload);
        }

        /// <summary>
        /// Background loop that drives queued work through the terminal server. It first makes sure
        /// the server is running, launching it if needed. It then asks the server to release the
        /// SDK and waits for confirmation. Only after that does it loop: each pass advances one
        /// download and one setup or uninstall, copies their progress into the rows, and rebuilds
        /// the rows after a completion. The loop ends after two idle passes in a row.
        /// </summary>
        internal void T_MonitorStatus()
        {
            bool IsTerminalRuningStatus = false;
            string RecvContent = "";
            int LoopCount = 0;
            // DlIndex holds the package being downloaded and ProcessIndex the one being set up or
            // uninstalled; -1 means the slot is free. At most one of each runs at a time.
            int DlIndex = -1;
            int ProcessIndex = -1;
            int GetIndex = -1;

            // Set on the first idle pass. A second idle pass in a row ends the loop.
            bool IsProcessingClose = false;
            // Starts true so the first pass cannot count as idle before anything has been checked.
            bool IsCurActionUpdating = true;
            // IsNeedUpdateUI asks for a row rebuild after a completion, and IsUpdatingUI guards
            // that rebuild.
            bool IsNeedUpdateUI = false;
            bool IsUpdatingUI = false;

            C_Log.Print("Begin monitor status.");

            // Stays cleared until the SDK release is confirmed below.
            StartMonitor = false;

            // 1. Check terminal server is running or not
            RecvContent = EX_TerminalClient.SendContent(
                new RequestData_Terminal
                {
                    Type = "QueryReleaseStatus",
                    Content = ""
                }
            );

            byte[] ArrRecvBuffer;

            // Any of these three replies to the status query shows the server is already
            // answering. Otherwise the check command is tried.
            if (RecvContent == "0" || RecvContent == "1" || RecvContent == "-1")
            {
                C_Log.Print("  Terminal server: started.");

                IsTerminalRuningStatus = true;
            }
            else
            {
                ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);

                if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                {
                    IsTerminalRuningStatus = true;
                }
            }

            // Not answering: ask for a launch, then poll the check command once a second for up to
            // 30 tries.
            if (!IsTerminalRuningStatus)
            {
                C_Log.Print("  Terminal server: startup.");

                ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_LaunchTerminalServer);

                if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                {
                    for (LoopCount = 0; LoopCount < 30; LoopCount++)
                    {
                        ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);

                        if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                        {
                            C_Log.Print("  Terminal server: started.");

                            IsTerminalRuningStatus = true;
                            break;
                        }

                        Thread.Sleep(1000);
                    }

                    // LoopCount reaches 30 only when no check succeeded.
                    if (LoopCount == 30)
                    {
                        C_Log.Print("  Terminal server: startup timeout.");
                    }
                }
                else
                {
                    C_Log.Print("  Terminal server: startup error.");
                }
            }

            // With the server up, ask it to release the SDK.
            if (IsTerminalRuningStatus)
            {
                RequestData_Terminal arrReqData = new RequestData_Terminal();
                arrReqData.Type = "ReleaseServer";
                arrReqData.Content = "";

                C_Log.Print("  Terminal server: release SDK.");

                RecvContent = EX_TerminalClient.SendContent(arrReqData);

                // A reply that starts with SocketException means the request did not get through.
                // Queued work is reset and the loop never starts.
                if (RecvContent.StartsWith("SocketException"))
                {
                    C_Log.Print("  Terminal server: " + RecvContent + ".");
                    RecoverPendingOperations(RecvContent);
                    return;
                }

                // Polls once a second for up to 60 tries. Only a confirmed release clears
                // sdkRecoveryPending and sets StartMonitor, so the loop below cannot start without
                // one.
                for (LoopCount = 0; LoopCount < 60; LoopCount++)
                {
                    RecvContent = EX_TerminalClient.SendContent(
                        new RequestData_Terminal
                        {
                            Type = "QueryReleaseStatus",
                            Content = ""
                        }
                    );

                    int ReleaseStatus;
                    // The reply must parse as an integer equal to 1. Replies such as 0 or -1 keep
                    // the polling going.
                    if (int.TryParse(Convert.ToString(RecvContent), out ReleaseStatus) && ReleaseStatus == 1)
                    {
                        sdkRecoveryPending = false;
                        StartMonitor = true;

                        C_Log.Print("  Terminal server: release SDK completed.");
                        break;
                    }

                    Thread.Sleep(1000);
                }

                // After 60 tries without a 1, the release counts as failed and queued work is
                // reset.
                if (LoopCount == 60)
                {
                    C_Log.Print("  Terminal server: release SDK failed.");
                    RecoverPendingOperations("release SDK timeout");
                    return;
                }
            }
            else
            {
                // The server never came up, so queued work is reset and the method returns.
                RecoverPendingOperations("terminal server not ready");
                return;
            }

            C_Log.Print("  UI module resource: release start.");
            // Tells the main UI to release all module resources before any install runs.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ReleaseAllModule);
            C_Log.Print("  UI module resource: release end.");

            // Starts a fresh action log. WaitForSdkRecovery later replays these entries once the
            // SDK answers again.
            DataCenter.List_ActionCMD.Clear();

            try
            {
                // Each pass sleeps 250 ms between the download and process sections and 500 ms at
                // the end, so a pass takes at least about 750 ms.
                while (StartMonitor)
                {
                    try
                    {
                        // A pass is idle when nothing was found or running on the previous pass.
                        // The first idle pass only sets IsProcessingClose. The second in a row
                        // publishes the result and ends the loop, which gives a package queued in
                        // between one more pass to be seen.
                        if (!IsCurActionUpdating && DlIndex == -1 && ProcessIndex == -1)
                        {
                            if (IsProcessingClose)
                            {
                                IsNeedUpdateUI = true;

                                // Installed rows get their action buttons back.
                                foreach (BS_PackageItem item in DataCenter._BS_Package)
                                {
                                    if (item._InstallStatus == Enum_InstallStatus.Installed)
                                    {
                                        item.BtnUpdateEnabled = true;
                                    }
                                }

                                // Shares the final package state with PlatformInfo before the UI
                                // is notified.
                                DataCenter.PlatformInfo.PackageData = DataCenter.PackageData;

                                DataCenter._MainUI.Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = true;
                                    DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = true;
                                }
                                ));

                                // Asks the main UI to reload the feature sets, then leaves the
                                // loop. StartMonitor is cleared after the loop.
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_Reload);

                                C_Log.Print("  Monitor status >> all modules processed.");
                                break;
                            }

                            IsProcessingClose = true;
                        }
                        else
                        {
                            // Any activity resets the idle count.
                            IsProcessingClose = false;

                            foreach (BS_PackageItem item in DataCenter._BS_Package)
                            {
                                // While work runs, the buttons of installed rows that read Open
                                // are disabled. Rows whose button reads differently keep their
                                // state.
                                if (item._InstallStatus == Enum_InstallStatus.Installed &&
                                    item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open")))
                                {
                                    item.BtnUpdateEnabled = false;
                                }
                            }
                        }

                        //------------------------------------------------------------------
                        // Download section :
                        //------------------------------------------------------------------
                        if (DlIndex == -1)
                        {
                            // The download slot is free: take the first package waiting for
                            // download, in list order.
                            GetIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.ProgressStatus == Enum_ProgressStatus.WaitDownload);

                            if (GetIndex > -1)
                            {
                                string SubComponent = DataCenter.PackageData.DefinePackage[GetIndex].Component;

                                C_Log.Print("  Monitor status >> download started [" + SubComponent + "].");

                                IsCurActionUpdating = true;
                                DataCenter.PackageData.DefinePackage[GetIndex].ProgressRate = 0;

                                // Prepares what the terminal server needs. Most packages download
                                // a single file. ThroughApp packages collect one target per main
                                // module.
                                switch (DataCenter.PackageData.DefinePackage[GetIndex].AppType)
                                {
                                    default:
                                        // The URL is the base URL plus the package's WebPath plus
                                        // the chosen dependent file, so a valid DependentIndex is
                                        // needed.
                                        DataCenter.PackageData.DefinePackage[GetIndex].ProcessURL = DataCenter._Main.WebSiteTargetUrl + DataCenter.PackageData.DefinePackage[GetIndex].WebPath + DataCenter.PackageData.DefinePackage[GetIndex].Dependent[DataCenter.PackageData.DefinePackage[GetIndex].DependentIndex].File;
                                        break;

                                    case Enum_AppType.ThroughApp:
                                        // InstallTime is rebuilt as the sum of the main modules'
                                        // install times, so T_Timeout ramps over their combined
                                        // time.
                                        DataCenter.PackageData.DefinePackage[GetIndex].InstallTime = 0;

                                        if (DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule != null)
                                        {
                                            for (int i = 0; i < DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule.Count; i++)
                                            {
                                                // Find main module
                                                int MainModuleIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule[i].Component));

                                                // A main module contributes only if it has a chosen
                                                // entry whose online version is at least MinVer,
                                                // compared with CompareVersions. A malformed version
                                                // string throws, and the per-pass handler catches
                                                // it.
                                                if (MainModuleIndex > -1 && DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex > -1 &&
                                                    DataCenter._Main.CompareVersions(DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].OnlineVer, DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule[i].MinVer) >= 0)
                                                {
                                                    DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule[i].TargetURL = DataCenter._Main.WebSiteTargetUrl + DataCenter.PackageData.DefinePackage[MainModuleIndex].WebPath + DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].File;
                                                    // Null file names and CRCs are sent as empty
                                                    // strings.
                                                    DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule[i].TargetFile = DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].File == null ? "" : DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].File;
                                                    DataCenter.PackageData.DefinePackage[GetIndex].ArrDependentModule[i].TargetCRC = DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].CRC == null ? "" : DataCenter.PackageData.DefinePackage[MainModuleIndex].Dependent[DataCenter.PackageData.DefinePackage[MainModuleIndex].DependentIndex].CRC;
                                                    DataCenter.PackageData.DefinePackage[GetIndex].InstallTime += DataCenter.PackageData.DefinePackage[MainModuleIndex].InstallTime;
                                                }
                                            }
                                        }
                                        break;
                                }

                                // Notify terminal server to start download
                                RecvContent = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "DownloadModule",
                                        Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[GetIndex])
                                    }
                                );

                                // Only the exact reply OK counts as accepted. Otherwise the
                                // package keeps WaitDownload and is offered again on the next
                                // pass.
                                if (RecvContent.Equals("OK"))
                                {
                                    C_Log.Print("  Monitor status >> downloading [" + SubComponent + "].");

                                    DlIndex = GetIndex;

                                    DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus = Enum_ProgressStatus.DLdowning;
                                    UpdateItem(DataCenter.PackageData.DefinePackage[DlIndex]);

                                    // Each accepted download is logged in List_ActionCMD for later
                                    // replay.
                                    DataCenter.List_ActionCMD.Add("Feature Sets:DownloadModule:" + DataCenter.PackageData.DefinePackage[DlIndex].Dependent[DataCenter.PackageData.DefinePackage[DlIndex].DependentIndex].File);
                                }
                                else
                                {
                                    DlIndex = -1;

                                    C_Log.Print("  Monitor status >> download failed [" + SubComponent + "].");
                                }
                            }
                            else
                            {
                                IsCurActionUpdating = false;
                            }
                        }
                        else
                        {
                            // A download is active, so its status is polled on every pass.
                            string SubComponent = DataCenter.PackageData.DefinePackage[DlIndex].Component;
                            IsCurActionUpdating = true;

                            // Get now status
                            RecvContent = EX_TerminalClient.SendContent(
                                new RequestData_Terminal
                                {
                                    Type = "QueryDownloadStatus",
                                    Content = ""
                                }
                            );

                            // The reply is parsed as a package description that carries the
                            // server-side ProgressStatus and ProgressRate.
                            PackageDetailV1 GetPackageItem = EX_JSON.JSONDeSerializer<PackageDetailV1>(RecvContent);

                            // Cancel module download
                            if (DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus == Enum_ProgressStatus.Cancel)
                            {
                                // A package set to Cancel has its download stopped on the server
                                // by file name and returns to None.
                                RecvContent = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "CancelDownload",
                                        Content = DataCenter.PackageData.DefinePackage[DlIndex].Dependent[DataCenter.PackageData.DefinePackage[DlIndex].DependentIndex].File
                                    }
                                );

                                DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus = Enum_ProgressStatus.None;
                                UpdateItem(DataCenter.PackageData.DefinePackage[DlIndex]);
                                DlIndex = -1;

                                C_Log.Print("  Monitor status >> cancelled module download [" + SubComponent + "].");
                            }
                            else
                            {
                                // Pass progress data to [Package]
                                DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus = GetPackageItem.ProgressStatus;

                                // The server's status replaces the local one before the branch.
                                switch (DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus)
                                {
                                    // Any download failure resets progress, updates the row and
                                    // frees the slot. The package keeps the failure status and is
                                    // not retried.
                                    case Enum_ProgressStatus.DLException:
                                    case Enum_ProgressStatus.DLError:
                                    case Enum_ProgressStatus.DLStop:
                                        DataCenter.PackageData.DefinePackage[DlIndex].ProgressRate = 0;
                                        UpdateItem(DataCenter.PackageData.DefinePackage[DlIndex]);
                                        DlIndex = -1;

                                        C_Log.Print(string.Format("  Monitor status >> download failed [{0}] [{1}].", SubComponent, GetPackageItem.ProgressStatus));
                                        break;

                                    // Still downloading: copy the percentage into the row.
                                    case Enum_ProgressStatus.DLdowning:
                                        DataCenter.PackageData.DefinePackage[DlIndex].ProgressRate = GetPackageItem.ProgressRate;
                                        UpdateItem(DataCenter.PackageData.DefinePackage[DlIndex]);
                                        break;

                                    // Finished. A package waiting for install or update moves on
                                    // to WaitProcess at 0% for the process section; any other
                                    // package keeps DLDone.
                                    case Enum_ProgressStatus.DLDone:
                                        switch (DataCenter.PackageData.DefinePackage[DlIndex].InstallStatus)
                                        {
                                            case Enum_InstallStatus.WaitInstall:
                                            case Enum_InstallStatus.WaitUpdate:
                                                DataCenter.PackageData.DefinePackage[DlIndex].ProgressStatus = Enum_ProgressStatus.WaitProcess;
                                                DataCenter.PackageData.DefinePackage[DlIndex].ProgressRate = 0;
                                                break;
                                        }

                                        UpdateItem(DataCenter.PackageData.DefinePackage[DlIndex]);

                                        C_Log.Print("  Monitor status >> download completed [" + SubComponent + "].");
                                        DlIndex = -1;
                                        break;
                                }
                            }
                        }

                        // Short pause between polling the download slot and the process slot.
                        Thread.Sleep(250);

                        if (ProcessIndex == -1)
                        {
                            // The process slot is free: take the first package waiting for setup
                            // or for uninstall.
                            GetIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.ProgressStatus == Enum_ProgressStatus.WaitProcess || x.ProgressStatus == Enum_ProgressStatus.RunUnInstallStandby);

                            if (GetIndex > -1)
                            {
                                string SubComponent = DataCenter.PackageData.DefinePackage[GetIndex].Component;

                                C_Log.Print("  Monitor status >> processing module [" + SubComponent + "].");

                                IsCurActionUpdating = true;
                                DataCenter.PackageData.DefinePackage[GetIndex].ProgressRate = 0;

                                // Notify terminal server to start run file
                                RecvContent = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "RunSetupModule",
                                        Content = EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter.PackageData.DefinePackage[GetIndex])
                                    }
                                );

                                // Accepted only on the exact reply OK. Otherwise the package stays
                                // queued and is offered again.
                                if (RecvContent.Equals("OK"))
                                {
                                    C_Log.Print("  Monitor status >> running setup [" + SubComponent + "].");

                                    ProcessIndex = GetIndex;

                                    // The request type is RunSetupModule in both cases, and the
                                    // local status tells install from uninstall. Each start is
                                    // logged to List_ActionCMD; an uninstall entry is named from
                                    // the component and local version, for example Comp_1.2.3.exe.
                                    switch (DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus)
                                    {
                                        case Enum_ProgressStatus.WaitProcess:
                                            DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus = Enum_ProgressStatus.RunSetupModule;
                                            DataCenter.List_ActionCMD.Add("Feature Sets:Install Module:" + DataCenter.PackageData.DefinePackage[ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[ProcessIndex].DependentIndex].File);
                                            break;

                                        case Enum_ProgressStatus.RunUnInstallStandby:
                                            DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus = Enum_ProgressStatus.RunUnInstallModule;
                                            DataCenter.List_ActionCMD.Add("Feature Sets:Uninstall Module:" + DataCenter.PackageData.DefinePackage[ProcessIndex].Component + "_" + DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer + ".exe");
                                            break;
                                    }

                                    UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);

                                    // A new ticker thread for each run shows progress until the
                                    // server reports a result.
                                    Thread_Timeout = new Thread(T_Timeout);
                                    Thread_Timeout.Start(DataCenter.PackageData.DefinePackage[ProcessIndex]);
                                }
                                else
                                {
                                    C_Log.Print("  Monitor status >> failed to run setup [" + SubComponent + "].");

                                    ProcessIndex = -1;
                                }
                            }
                            else
                            {
                                IsCurActionUpdating = false;
                            }
                        }
                        else
                        {
                            string SubComponent = DataCenter.PackageData.DefinePackage[ProcessIndex].Component;
                            IsCurActionUpdating = true;

                            // Cancel module setup
                            if (DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus == Enum_ProgressStatus.Cancel)
                            {
                                // A cancelled setup is only dropped locally. Unlike a cancelled
                                // download, no request goes to the server.
                                DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                                UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);
                                ProcessIndex = -1;
                            }
                            else
                            {
                                // Get now status
                                RecvContent = EX_TerminalClient.SendContent(
                                    new RequestData_Terminal
                                    {
                                        Type = "QuerySetupModule",
                                        Content = ""
                                    }
                                );

                                // Polls the running setup. The reply carries the server-side
                                // status.
                                PackageDetailV1 GetPackageItem = EX_JSON.JSONDeSerializer<PackageDetailV1>(RecvContent);

                                // Pass progress data to [Package]
                                DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus = GetPackageItem.ProgressStatus;

                                switch (DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus)
                                {
                                    case Enum_ProgressStatus.RunSetupModule:
                                    case Enum_ProgressStatus.RunUnInstallModule:
                                        UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);
                                        break;

                                    // Failure: stop the ticker (Interrupt ends its Sleep and Join
                                    // waits for it), show the failure status, and free the slot.
                                    case Enum_ProgressStatus.RunSetupModuleFail:
                                    case Enum_ProgressStatus.RunUnInstallModuleFail:
                                        Thread_Timeout.Interrupt();
                                        Thread_Timeout.Join();
                                        Thread_Timeout = null;

                                        UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);
                                        ProcessIndex = -1;

                                        C_Log.Print("  Monitor status >> install / uninstall module failed [" + SubComponent + "].");
                                        break;

                                    // Install done: stop the ticker, then record the chosen online
                                    // version as the local version at 100%.
                                    case Enum_ProgressStatus.RunSetupModuleDone:
                                        Thread_Timeout.Interrupt();
                                        Thread_Timeout.Join();
                                        Thread_Timeout = null;

                                        DataCenter.PackageData.DefinePackage[ProcessIndex].InstallStatus = Enum_InstallStatus.Installed;
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressRate = 100;
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer = DataCenter.PackageData.DefinePackage[ProcessIndex].Dependent[DataCenter.PackageData.DefinePackage[ProcessIndex].DependentIndex].OnlineVer;

                                        // New feature sets 
                                        if (!DataCenter.List_NewFeatrueName.Contains(SubComponent))
                                        {
                                            // Each newly installed component is remembered once.
                                            DataCenter.List_NewFeatrueName.Add(SubComponent);
                                        }

                                        UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);

                                        // For ThroughApp and GPUBox packages, the rows of the main
                                        // modules they depend on are refreshed as well.
                                        if (DataCenter.PackageData.DefinePackage[ProcessIndex].ArrDependentModule != null)
                                        {
                                            switch (DataCenter.PackageData.DefinePackage[ProcessIndex].AppType)
                                            {
                                                case Enum_AppType.ThroughApp:
                                                case Enum_AppType.GPUBox:
                                                    for (int i = 0; i < DataCenter.PackageData.DefinePackage[ProcessIndex].ArrDependentModule.Count; i++)
                                                    {
                                                        int MainModuleIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[ProcessIndex].ArrDependentModule[i].Component));

                                                        if (MainModuleIndex > -1)
                                                        {
                                                            UpdateItem(DataCenter.PackageData.DefinePackage[MainModuleIndex]);
                                                        }
                                                    }
                                                    break;
                                            }
                                        }

                                        // Puts the version the setup wrote to the registry, if
                                        // there is one, over the online version set above.
                                        // ProcessIndex stays set so the UI step below can write
                                        // the history.
                                        DataCenter._Main.UpdatePackageVer(ProcessIndex, SubComponent);
                                        IsNeedUpdateUI = true;

                                        C_Log.Print("  Monitor status >> install module completed [" + SubComponent + "].");
                                        break;

                                    case Enum_ProgressStatus.RunUnInstallModuleDone:
                                        Thread_Timeout.Interrupt();
                                        Thread_Timeout.Join();
                                        Thread_Timeout = null;

                                        // Uninstall done: the package goes back to WaitInstall
                                        // with no local version, unless the registry still holds
                                        // one.
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].InstallStatus = Enum_InstallStatus.WaitInstall;
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressRate = 100;
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer = "";

                                        UpdateItem(DataCenter.PackageData.DefinePackage[ProcessIndex]);

                                        DataCenter._Main.UpdatePackageVer(ProcessIndex, SubComponent);
                                        IsNeedUpdateUI = true;

                                        C_Log.Print("  Monitor status >> uninstall module completed [" + SubComponent + "].");
                                        break;
                                }
                            }
                        }

                        // Notify main form to update
                        if (IsNeedUpdateUI && !IsUpdatingUI)
                        {
                            // Invoke blocks until the UI thread has finished the rebuild.
                            DataCenter._MainUI.Canvas_ItemContent.Dispatcher.Invoke(
                            new Action(
                                () =>
                                {
                                    if (ProcessIndex > -1)
                                    {
                                        C_Log.Print("  Monitor status >> begin updating UI [" + DataCenter.PackageData.DefinePackage[ProcessIndex].Component + "].");
                                    }
                                    else
                                    {
                                        C_Log.Print("  Monitor status >> begin updating UI.");
                                    }

                                    IsUpdatingUI = true;

                                    // Only a completed setup or uninstall in the process slot is
                                    // recorded.
                                    if (ProcessIndex > -1)
                                    {
                                        string WriteStr = "";

                                        switch (DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus)
                                        {
                                            case Enum_ProgressStatus.RunSetupModuleDone:
                                                // Adds an entry with today's date and the new
                                                // version, then rewrites the whole history file from
                                                // the in-memory collection.
                                                DataCenter.ArrHistoryData.Add(
                                                    new HistoryData
                                                    {
                                                        _ticks = DateTime.Now.Ticks,
                                                        Date = DateTime.Now.ToString("yyyy/MM/dd"),
                                                        Component = DataCenter.PackageData.DefinePackage[ProcessIndex].Component,
                                                        Version = DataCenter.PackageData.DefinePackage[ProcessIndex].LocalVer
                                                    }
                                                );
                                                WriteStr = EX_JSON.JSONSerializer<ObservableCollection<HistoryData>>(DataCenter.ArrHistoryData);
                                                C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSets_History.dat", WriteStr);
                                                C_Log.Print("  Monitor status >> record data to history.");
                                                break;

                                            case Enum_ProgressStatus.RunUnInstallModuleDone:
                                                // The file is rewritten from a copy with every entry
                                                // for this component removed. The in-memory
                                                // collection then drops its first entry for the
                                                // component.
                                                List<HistoryData> _tempHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                                                _tempHistoryData.RemoveAll(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[ProcessIndex].Component));
                                                WriteStr = EX_JSON.JSONSerializer<List<HistoryData>>(_tempHistoryData);
                                                C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSets_History.dat", WriteStr);
                                                C_Log.Print("  Monitor status >> clear removed data from history.");

                                                for (int i = 0; i < DataCenter.ArrHistoryData.Count; i++)
                                                {
                                                    if (DataCenter.ArrHistoryData[i].Component.Equals(DataCenter.PackageData.DefinePackage[ProcessIndex].Component))
                                                    {
                                                        DataCenter.ArrHistoryData.RemoveAt(i);
                                                        break;
                                                    }
                                                }
                                                break;
                                        }

                                        // Returns the finished package to idle before the rows are
                                        // rebuilt.
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressStatus = Enum_ProgressStatus.None;
                                        DataCenter.PackageData.DefinePackage[ProcessIndex].ProgressRate = 0;
                                    }

                                    // Regenerate index
                                    GenerateBinding();

                                    // Redraws the page from the rows GenerateBinding has just
                                    // rebuilt.
                                    DataCenter._MainUI.GenerateUI();

                                    IsUpdatingUI = false;
                                    IsNeedUpdateUI = false;
                                    // The process slot is freed only here, after the history has
                                    // been written.
                                    ProcessIndex = -1;

                                    C_Log.Print("  Monitor status >> end UI update.");
                                    Thread.Sleep(100);
                                }
                            )
                            );
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error in one pass is logged and the loop goes on.
                        C_Log.Print("  Monitor status exception [1] >> " + ex.Message + ".");
                    }

                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-pass handler end the monitor.
                StartMonitor = false;
                C_Log.Print("  Monitor status exception [2] >> " + ex.Message + ".");
            }

            C_Log.Print("End monitor status.");

            // Cleared on every way out, including the idle finish.
            StartMonitor = false;
        }

        /// <summary>
        /// Hands control back from the feature page. It clears the server cache, sends
        /// FinishProcessAPI, and unless closing waits for the SDK to answer again. The result goes
        /// to DataCenter.ArrUnLoadUI_Status[0]: 2 after a confirmed recovery, and 3 otherwise. A
        /// value still at 1 when the method ends becomes 3. With closing true the method returns
        /// without waiting.
        /// </summary>
        internal void T_UnLoadUI(bool closing = false)
        {
            // Limits total time: 30 s for the server startup poll here, and 150 s overall for the
            // wait in WaitForSdkRecovery.
            Stopwatch UnloadTimer = Stopwatch.StartNew();

            try
            {
                // A hand-back from an earlier call is still unconfirmed. The request is not sent
                // again; the method just waits, or returns at once when closing, and the finally
                // block still runs.
                if (sdkRecoveryPending)
                {
                    if (!closing)
                    {
                        WaitForSdkRecovery(UnloadTimer);
                    }

                    return;
                }

                bool IsTerminalRuningStatus = false;
                int LoopCount = 0;

                string RecvContent = EX_TerminalClient.SendContent(
                    new RequestData_Terminal
                    {
                        Type = "QueryReleaseStatus",
                        Content = ""
                    }
                );

                byte[] ArrRecvBuffer;
                // Same server check and launch sequence as in T_MonitorStatus.
                if (RecvContent == "0" || RecvContent == "1" || RecvContent == "-1")
                {
                    C_Log.Print("  Terminal server: started.");
                    IsTerminalRuningStatus = true;
                }
                else
                {
                    ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                    if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                    {
                        IsTerminalRuningStatus = true;
                    }
                }

                if (!IsTerminalRuningStatus)
                {
                    C_Log.Print("  Terminal server: startup.");

                    ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_LaunchTerminalServer);
                    if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                    {
                        // Up to 30 tries, stopping early once 30 s have passed since the call
                        // began.
                        for (LoopCount = 0; LoopCount < 30 && UnloadTimer.ElapsedMilliseconds < 30000; LoopCount++)
                        {
                            ArrRecvBuffer = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);
                            if (IsTerminalServerReadyResponse(ArrRecvBuffer))
                            {
                                C_Log.Print("  Terminal server: started.");

                                IsTerminalRuningStatus = true;
                                break;
                            }
                            Thread.Sleep(1000);
                        }

                        // Logged only when all 30 tries ran. Stopping on the time limit leaves
                        // LoopCount below 30 and logs nothing.
                        if (LoopCount == 30)
                        {
                            C_Log.Print("  Terminal server: startup timeout.");
                        }
                    }
                    else
                    {
                        C_Log.Print("  Terminal server: startup error.");
                    }
                }

                if (IsTerminalRuningStatus)
                {
                    string RecvContentClear = "";
                    RecvContentClear = EX_TerminalClient.SendContent(
                        new RequestData_Terminal
                        {
                            Type = "ClearCache",
                            Content = ""
                        }
                    );

                    C_Log.Print("  Clear cache: " + RecvContentClear + ".");
                    // Half-second pause between clearing the cache and finishing.
                    Thread.Sleep(500);

                    RequestData_Terminal arrReqData = new RequestData_Terminal();
                    arrReqData.Type = "FinishProcessAPI";
                    arrReqData.Content = "";

                    // Set before the request goes out, so it stays true if SendContent throws.
                    sdkRecoveryPending = true;

                    RecvContent = EX_TerminalClient.SendContent(arrReqData);

                    C_Log.Print("  Finish process API: " + RecvContent + ".");

                    // OK, or the listed socket error with code 10060, counts as sent and keeps the
                    // recovery pending. Any other reply clears it and returns, and the finally
                    // block sets the status.
                    sdkRecoveryPending = RecvContent == "OK" || RecvContent == "SocketException,10060";

                    if (!sdkRecoveryPending)
                    {
                        return;
                    }

                    if (closing)
                    {
                        // When closing, the status comes straight from the reply without waiting:
                        // 2 for OK, 3 for the socket error.
                        DataCenter.ArrUnLoadUI_Status[0] = RecvContent == "OK" ? (byte)2 : (byte)3;

                        if (RecvContent == "OK")
                        {
                            // Only a plain OK drops the monitor task reference.
                            DataCenter.Task_MonitorStatus = null;
                        }

                        return;
                    }

                    // Otherwise wait for the SDK to answer. The wait sets status 2 on success.
                    WaitForSdkRecovery(UnloadTimer);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Utility unload failed: " + ex.Message);
            }
            finally
            {
                // A status still at 1 means no result was reached, and it is reported as 3.
                if (DataCenter.ArrUnLoadUI_Status[0] == 1)
                {
                    DataCenter.ArrUnLoadUI_Status[0] = 3;
                }

                C_Log.Print("Utility unload status: " + DataCenter.ArrUnLoadUI_Status[0] + ", elapsed ms: " + UnloadTimer.ElapsedMilliseconds);

                // When not closing, hide the loading overlay. After a confirmed recovery, also
                // tell the companion endpoint to refresh modules without waiting for it.
                if (!closing)
                {
                    DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(
                        () =>
                        {
                            DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                        }
                        ));

                    if (DataCenter.ArrUnLoadUI_Status[0] == 2)
                    {
                        Task.Run(() => EX_Companion.SendMessageAsync("/featuresets/refreshmodule"));
                    }
                }
            }
        }

        /// <summary>
        /// Polls once a second until the SDK answers or time runs out: at most 120 s of its own,
        /// and no later than 150 s after the unload began. On success it replays the logged
        /// actions, tells the main UI to unload, and sets status 2. On timeout it only logs, and
        /// sdkRecoveryPending stays set.
        /// </summary>
        private void WaitForSdkRecovery(Stopwatch unloadTimer)
        {
            // Fixed status query command, sent unchanged on each poll.
            byte[] CMD_QuerySdkStatus = new byte[] { 5, 3, 1, 8, 0, 0, 0, 2 };
            Stopwatch RecoveryTimer = Stopwatch.StartNew();

            C_Log.Print("SDK recovery wait begin.");

            // Both limits are checked before each poll, so the wait can end sooner when the unload
            // has already used part of its 150 s.
            while (RecoveryTimer.ElapsedMilliseconds < 120000 && unloadTimer.ElapsedMilliseconds < 150000)
            {
                // A reply longer than one byte counts as ready. A null reply fails the ?.
                // comparison.
                if (C_Client.SendData(9999, CMD_QuerySdkStatus)?.Length > 1)
                {
                    // Each logged action is sent in logged order, as the 8-byte prefix already in
                    // CMD_ActionData followed by the action's UTF-8 text.
                    foreach (string ActionCMD in DataCenter.List_ActionCMD)
                    {
                        byte[] CMD_Buffer = Encoding.UTF8.GetBytes(ActionCMD);
                        Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + CMD_Buffer.Length);
                        Array.Copy(CMD_Buffer, 0, DataCenter.CMD_ActionData, 8, CMD_Buffer.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }

                    // The main UI is told to unload only after the replay.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Utility_UnLoadUI);

                    sdkRecoveryPending = false;
                    DataCenter.ArrUnLoadUI_Status[0] = 2;
                    DataCenter.Task_MonitorStatus = null;

                    C_Log.Print("SDK recovery ready, elapsed ms: " + RecoveryTimer.ElapsedMilliseconds);
                    return;
                }

                Thread.Sleep(1000);
            }

            // On timeout the status is not changed, and T_UnLoadUI's finally block turns a
            // leftover 1 into 3.
            C_Log.Print("SDK recovery timeout, elapsed ms: " + RecoveryTimer.ElapsedMilliseconds);
        }

        /// <summary>
        /// Copies a package's progress into its bound row, found by exact component name. Packages
        /// without a row are ignored. The first switch sets the text and bar, and the second sets
        /// the visibility of the button, text, bar, menu and Cancel.
        /// </summary>
        internal void UpdateItem(PackageDetailV1 Item)
        {
            int i = DataCenter._BS_Package.FindIndex(x => x._Component.Equals(Item.Component));

            if (i > -1)
            {
                // The status text is the localized string for T_Utility_ plus the enum name.
                // Active states get the percentage in front: DLdowning at 42 gives "42 % "
                // followed by the T_Utility_DLdowning text.
                switch (Item.ProgressStatus)
                {
                    case Enum_ProgressStatus.DLdowning:
                    case Enum_ProgressStatus.RunSetupModule:
                    case Enum_ProgressStatus.RunUnInstallModule:
                        DataCenter._BS_Package[i].StatusStr = Item.ProgressRate.ToString() + " % " + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                        DataCenter._BS_Package[i].BarStatus = Item.ProgressRate;
                        break;

                    default:
                        DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(Item.ProgressStatus));
                        DataCenter._BS_Package[i].BarStatus = Item.ProgressRate;
                        break;
                }

                switch (Item.ProgressStatus)
                {
                    // Done states change only the text and bar.
                    case Enum_ProgressStatus.ProgDone:
                    case Enum_ProgressStatus.DLDone:
                        break;

                    // Idle: the action button comes back and the status text and bar hide. The
                    // menu shows only when the package has an instruction URL for the current
                    // display, which is InstructionURL_2 when the display check holds.
                    case Enum_ProgressStatus.None:
                        DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Visible;
                        DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;

                        int UpdatePackageIndex = DataCenter._BS_Package[i]._Index;

                        if (DataCenter._Main.IsChinaDisplay())
                        {
                            DataCenter._BS_Package[i].MenuVisibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[UpdatePackageIndex].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                        }
                        else
                        {
                            DataCenter._BS_Package[i].MenuVisibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[UpdatePackageIndex].InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                        }
                        break;

                    // Running setup or uninstall: the menu and Cancel hide, and the other parts
                    // keep their state.
                    case Enum_ProgressStatus.RunSetupModule:
                    case Enum_ProgressStatus.RunUnInstallModule:
                        DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                        break;

                    // Queued or downloading: show the text, bar and Cancel, and hide the action
                    // button and menu.
                    case Enum_ProgressStatus.WaitDownload:
                    case Enum_ProgressStatus.DLdowning:
                    case Enum_ProgressStatus.WaitProcess:
                    case Enum_ProgressStatus.RunUnInstallStandby:
                        DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                        DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                        DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                        break;

                    // Failures: only the status text stays visible, so the row shows the error
                    // with no action until the rows are rebuilt.
                    case Enum_ProgressStatus.DLException:
                    case Enum_ProgressStatus.DLError:
                    case Enum_ProgressStatus.DLStop:
                    case Enum_ProgressStatus.RunSetupModuleFail:
                    case Enum_ProgressStatus.RunUnInstallModuleFail:
                        DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                        DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                        DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                        break;
                }
            }
        }

        /// <summary>
        /// Comparison for List.Sort that orders dependent entries by UI version, newest first: 2.0
        /// comes before 1.10, which comes before 1.9. System.Version throws on null or malformed
        /// strings.
        /// </summary>
        internal int SortVersion(PackageDependentV1 T_1, PackageDependentV1 T_2)
        {
            Version V1 = new Version(T_1.UIVer);
            Version V2 = new Version(T_2.UIVer);

            return V2.CompareTo(V1);
        }

        /// <summary>
        /// Orders two version strings ascending with System.Version and returns a negative value
        /// when the first is lower. Missing parts count as lower, so 1.2 compares below 1.2.0.
        /// Malformed strings throw.
        /// </summary>
        internal int CompareVersions(string Ver_1, string Ver_2)
        {
            Version V1 = new Version(Ver_1);
            Version V2 = new Version(Ver_2);

            return V1.CompareTo(V2);
        }

        /// <summary>
        /// Walks up the visual tree from the parent of child and returns the first ancestor of type
        /// T, or null when there is none. The child itself is never returned.
        /// </summary>
        internal T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
