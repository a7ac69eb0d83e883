/*
 * Decides whether to show the usage-scenario category page, and builds its category list when it
 * does. Init first checks whether the current user was already recorded by CheckUserOpened. It
 * then downloads a category definition file into a ProgramData folder and parses it. Next it
 * records which packaged components may take part, merges the categories of every platform group
 * named in PlatformInfo.CategoryType, and either shows the category control or hides the loading
 * mask. Each path stores a one-byte code in DataCenter.SupportCategoryStatus. UI changes are
 * posted with Dispatcher.BeginInvoke, so they run later on the UI thread, possibly after Init has
 * returned.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace UC_Dynamic
{
    internal class EX_Category
    {
        /// <summary>
        /// Stays null until Init parses a non-empty definition file, and then keeps the result of
        /// the most recent parse.
        /// </summary>
        internal CategoryDataV1 _CategoryDataV1;
        /// <summary>
        /// Init never clears this list, so a second call merges into any entries already here.
        /// </summary>
        internal List<CategoryDataV1.PlatformData.CategoryData> List_CategoryData = new List<CategoryDataV1.PlatformData.CategoryData>();
        /// <summary>
        /// Keyed by component name. Only components handled by the loop in Init get a key.
        /// </summary>
        internal Dictionary<string, bool> Dict_ComponentCanInstall = new Dictionary<string, bool>();

        internal EX_Category()
        {

        }

        internal void Init()
        {
            C_Log.Print($"Initializing Usage Scenarios.");
            // When the return flag is set, the user check is skipped and the flag is reset, so the
            // next call checks the user again.
            if (DataCenter.bReturnCategoryPage)
            {
                DataCenter.SupportCategoryStatus = new byte[] { 1 };
                DataCenter.bReturnCategoryPage = false;
            }
            else
            {

                // Passing false only reads the record and does not add the user. A recorded user
                // sets status 5 and returns before any download.
                bool bCheckUserOpened = CheckUserOpened(false);
                if (bCheckUserOpened)
                {
                    C_Log.Print($"Usage Scenarios has been turned on.");
                    DataCenter.SupportCategoryStatus = new byte[] { 5 };
                    return;
                }
                else
                    DataCenter.SupportCategoryStatus = new byte[] { 1 };
            }

            // If the download fails, any earlier local copy is deleted so it is not read below.
            // The empty catch ignores a missing or locked file.
            if (!C_Web.Download($@"{EX_ModeTool.WebBaseUrl}/DefineData/Define_Category_V1.dat", $@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\", $@"Define_Category_V1.dat"))
            {
                try
                {
                    System.IO.File.Delete($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\Define_Category_V1.dat");
                }
                catch { }
                C_Log.Print($"Can not download CategoryData.");
            }

            // Cleared on each call so the keys reflect the current package data.
            Dict_ComponentCanInstall.Clear();
            string sFileContent = C_File.GetFileContent($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\Define_Category_V1.dat");
            // Empty or whitespace content sets status 3, marks the network as not connected, and
            // hides the usage-scenario button as well as the loading mask.
            if (string.IsNullOrWhiteSpace(sFileContent))
            {
                C_Log.Print($"Usage Scenarios has wrong definition data.");
                DataCenter.SupportCategoryStatus = new byte[] { 3 };
                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DataCenter.Storyboard_LoadingTransform != null)//Check to see if the window was closed during task executing
                    {
                        DataCenter.NetworkConnected = false;
                        DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
                        DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Collapsed;
                        DataCenter.Storyboard_LoadingTransform.Stop();
                        DataCenter.Storyboard_LoadingTransform.Remove();
                    }
                }));
                return;
            }
            C_Log.Print($"Usage Scenarios parse definition data.");
            _CategoryDataV1 = EX_JSON.JSONDeSerializer<CategoryDataV1>(sFileContent);

            // If parsing returns null or no platform data, nothing further happens and the status
            // stays at 1, as set above.
            if (_CategoryDataV1 != null && _CategoryDataV1.List_PlatformData.Count > 0)
            {
                foreach (PackageDetailV1 item in DataCenter.PlatformInfo.PackageData.DefinePackage)
                {
                    // For this one component, the value depends only on whether its per-user
                    // package folder exists: true when the folder is absent. InstallStatus is not
                    // checked for it.
                    if (item.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase))
                        Dict_ComponentCanInstall[item.Component] = !Directory.Exists($@"{DataCenter.PlatformInfo.CurUserProfilePath}\AppData\Local\Packages\9426SYVANOINTERNATION.PELRAVELGameBar_kzh8wxbdkxb8p");
                    else
                        switch (item.InstallStatus)
                        {
                            // Components with any status not listed here get no key, so they
                            // cannot enter any category below.
                            case Enum_InstallStatus.Update:
                                Dict_ComponentCanInstall[item.Component] = false;
                                break;
                            case Enum_InstallStatus.Install:
                            case Enum_InstallStatus.Installed:
                                Dict_ComponentCanInstall[item.Component] = true;
                                break;
                        }
                }

                // No keys at all sets status 3 and returns without posting any UI change.
                if (Dict_ComponentCanInstall.Count == 0)
                {
                    C_Log.Print($"Usage Scenarios has no module can install.");
                    DataCenter.SupportCategoryStatus = new byte[] { 3 };
                    return;
                }

                // An empty CategoryType skips the merge entirely, leaving the status at 1.
                if (!string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.CategoryType))
                {
                    // Only one trailing comma is removed, and the trimmed value is written back to
                    // PlatformInfo. For example, "A,B," becomes "A,B" and splits to A and B, while
                    // "A,," becomes "A," and splits to A and an empty string.
                    if (DataCenter.PlatformInfo.CategoryType.EndsWith(","))
                        DataCenter.PlatformInfo.CategoryType = DataCenter.PlatformInfo.CategoryType.Remove(DataCenter.PlatformInfo.CategoryType.Length - 1, 1);

                    string[] arr = DataCenter.PlatformInfo.CategoryType.Split(',');
                    List<CategoryDataV1.PlatformData> Select_PlatformData = new List<CategoryDataV1.PlatformData>();
                    for (int i = 0; i < _CategoryDataV1.List_PlatformData.Count; i++)
                    {
                        for (int j = 0; j < arr.Length; j++)
                        {
                            // The comparison is exact and case-sensitive with no trimming, so " B"
                            // from "A, B" does not match group B. Selection follows the definition
                            // file's order, and a group listed twice in CategoryType is added
                            // twice.
                            if (_CategoryDataV1.List_PlatformData[i].Group.Equals(arr[j]))
                                Select_PlatformData.Add(_CategoryDataV1.List_PlatformData[i]);
                        }
                    }

                    // Categories are merged by position. For example, if group X has categories a
                    // and b and group Y has c, d and e, the merged names are a, b and e, and entry
                    // 0 holds the allowed components of both a and c.
                    for (int i = 0; i < Select_PlatformData.Count; i++)
                    {
                        for (int j = 0; j < Select_PlatformData[i].List_CategoryData.Count; j++)
                        {
                            // A new merged entry is added only while the merged list has no
                            // entry j yet, so the first selected group sets the order and names.
                            // Later groups only add entries where they have more categories than
                            // any group before them.
                            if (List_CategoryData.Count <= j)
                            {
                                int iNew = List_CategoryData.Count;
                                List_CategoryData.Add(new CategoryDataV1.PlatformData.CategoryData());
                                List_CategoryData[iNew].Name = Select_PlatformData[i].List_CategoryData[j].Name;
                                List_CategoryData[iNew].Display = Select_PlatformData[i].List_CategoryData[j].Display;

                                List_CategoryData[iNew].List_Component = new List<string>();
                            }

                            // A component is added only if the source category lists it and the
                            // merged entry does not yet hold it. This makes repeated groups
                            // harmless and drops any listed component that has no key.
                            foreach (KeyValuePair<string, bool> item in Dict_ComponentCanInstall)
                            {
                                if (Select_PlatformData[i].List_CategoryData[j].List_Component.Contains(item.Key) && !List_CategoryData[j].List_Component.Contains(item.Key))
                                    List_CategoryData[j].List_Component.Add(item.Key);
                            }
                        }
                    }

                    //Remove undefine Component module
                    List_CategoryData.RemoveAll(x => x.List_Component.Count == 0);

                    // Status 2 hides the other utility buttons and the content area, then shows
                    // the category control.
                    if (List_CategoryData.Count > 0)
                    {
                        C_Log.Print($"Usage Scenarios show interface.");
                        DataCenter.SupportCategoryStatus = new byte[] { 2 };
                        DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
                            DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Collapsed;
                            DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Collapsed;
                            DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Collapsed;

                            // Both controls are created together the first time and reused
                            // afterward. Clearing Children first avoids adding the same element to
                            // the canvas twice, which WPF would reject.
                            if (DataCenter._UC_Category == null)
                            {
                                DataCenter._UC_Category = new UC_Category();
                                DataCenter._UC_Recommended = new UC_Recommended();
                            }
                            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
                            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);
                            DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        // Unlike the empty-file branch, this path leaves the usage-scenario button
                        // and the network flag unchanged.
                        C_Log.Print($"Usage Scenarios has no module can install.");
                        DataCenter.SupportCategoryStatus = new byte[] { 3 };
                        DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (DataCenter.Storyboard_LoadingTransform != null)//Check to see if the window was closed during task executing
                            {
                                DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Collapsed;
                                DataCenter.Storyboard_LoadingTransform.Stop();
                                DataCenter.Storyboard_LoadingTransform.Remove();
                            }
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the registry value equals 1, or if the current user appears in the
        /// comma-separated list file. Otherwise, when SaveStatus is true, the user is appended, the
        /// file is rewritten and the method returns true. It returns false only when the user is
        /// not found and SaveStatus is false.
        /// </summary>
        internal bool CheckUserOpened(bool SaveStatus)
        {
            if (C_Registry.GetKeyIntValue(@"Component\SDK", "CheckCategoryUser") == 1)
            {
                return true;
            }

            string[] arr = null;
            string sUserFile = C_File.GetFileContent($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\CheckCategory.dat");
            if (!string.IsNullOrEmpty(sUserFile))
            {
                arr = sUserFile.Split(',');
                for (int i = 0; i < arr.Length; i++)
                {
                    // Trimming lets "a, b" match user b. The match itself is exact and
                    // case-sensitive.
                    arr[i] = arr[i].Trim();
                    if (arr[i].Equals(DataCenter.PlatformInfo.CurUser))
                        return true;
                }
            }

            // Execution reaches here only when no entry matched, so every entry has already been
            // trimmed. For example, file "a, b" with user c is rewritten as "a,b,c".
            if (SaveStatus)
            {
                // arr stays null when the file content was null or empty, so the new list holds
                // only the current user.
                if (arr == null)
                {
                    arr = new string[1] { DataCenter.PlatformInfo.CurUser };
                }
                else
                {
                    System.Array.Resize(ref arr, arr.Length + 1);
                    arr[arr.Length - 1] = DataCenter.PlatformInfo.CurUser;
                }

                sUserFile = string.Join(",", arr);
                // Only the file is written. The registry value checked above is left unchanged.
                C_File.WriteStrToFile($@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Utility\", @"CheckCategory.dat", sUserFile);
                return true;
            }
            return false;
        }

    }
}
