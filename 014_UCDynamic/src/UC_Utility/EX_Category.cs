/*
 * Decides whether the category (usage scenarios) view applies to the current user, and builds its
 * category list. CheckUserOpened lets a user through in three cases: a registry override, a
 * non-admin account, or a name in a comma-separated CheckCategory.dat under ProgramData. It can
 * also add the current user to that list. ParseCategoryData downloads the category definition JSON
 * and records in Dict_ComponentCanInstall which defined packages count as installable. It then
 * merges the categories of each platform group named in PlatformInfo.CategoryType into
 * List_CategoryData. The result goes out through DataCenter.iSupportCategoryStatus and through
 * main-UI calls made on the window's dispatcher.
 */
using System;
using System.Text;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using CS_CommonAPI;

namespace UC_Utility
{
    internal class EX_Category
    {
        /// <summary>
        /// Deserialized definition from the last successful parse, or null if the content did not
        /// deserialize.
        /// </summary>
        internal CategoryDataV1 _CategoryDataV1;
        /// <summary>
        /// Merged categories, one slot per position index across all matching groups, rebuilt on
        /// every ParseCategoryData call.
        /// </summary>
        internal List<CategoryDataV1.PlatformData.CategoryData> List_CategoryData = new List<CategoryDataV1.PlatformData.CategoryData>();
        /// <summary>
        /// Component name to install flag; every key present here is offered to the category merge,
        /// whatever its value.
        /// </summary>
        internal Dictionary<string, bool> Dict_ComponentCanInstall = new Dictionary<string, bool>();

        internal EX_Category()
        {
        }
        /// <summary>
        /// Returns true when the user may see categories; with SaveStatus it also records an
        /// unlisted admin user in the file and returns true.
        /// </summary>
        internal bool CheckUserOpened(bool SaveStatus = false)
        {
            // A registry value of exactly 1 bypasses every other check.
            if (C_Registry.GetKeyIntValue(@"Component\SDK", "CheckCategoryUser") == 1)
            {
                return true;
            }

            // The two account flows read different admin indicators: a boolean in the new flow,
            // the account type enum in the old one.
            if (DataCenter.IsNewAccountVerifyFlow)
            {
                if (!DataCenter.PlatformInfo.CurUserIsAdmin)
                {
                    return true;
                }
            }
            else
            {
                C_Log.Print("Current Account Type : " + DataCenter.PlatformInfo.CurAccountType.ToString());

                if (DataCenter.PlatformInfo.CurAccountType != Enum_AccountType.Admin)
                {
                    return true;
                }
            }

            string[] UserCategory = null;
            // The file holds user names separated by commas; an empty or missing content leaves
            // UserCategory null.
            string Str_UserCategory = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\CheckCategory.dat");
            if (!string.IsNullOrEmpty(Str_UserCategory))
            {
                UserCategory = Str_UserCategory.Split(',');
                for (int i = 0; i < UserCategory.Length; i++)
                {
                    // Entries are trimmed in place and then compared exactly, with case. For
                    // example "userA, userB" splits into "userA" and " userB", and both match
                    // after trimming.
                    UserCategory[i] = UserCategory[i].Trim();
                    if (UserCategory[i].Equals(DataCenter.PlatformInfo.CurUser))
                    {
                        return true;
                    }
                }
            }

            // This point is reached only when no entry matched, so appending cannot create a
            // duplicate of the current user.
            if (SaveStatus)
            {
                if (UserCategory == null)
                {
                    UserCategory = new string[] { DataCenter.PlatformInfo.CurUser };
                }
                else
                {
                    // Grows the array by one slot for the current user. The entries written back
                    // are the trimmed ones, because the loop above trimmed all of them.
                    Array.Resize(ref UserCategory, UserCategory.Length + 1);
                    UserCategory[UserCategory.Length - 1] = DataCenter.PlatformInfo.CurUser;
                }
                Str_UserCategory = string.Join(",", UserCategory);
                C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "CheckCategory.dat", Str_UserCategory);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns the final status code: 1 while parsing (and left as 1 when no component is
        /// installable or CategoryType is empty), 2 when categories were built, 3 when none
        /// survived, 4 on any download, content or parse failure.
        /// </summary>
        internal int ParseCategoryData()
        {
            try
            {
                DataCenter.iSupportCategoryStatus = 1;
                List_CategoryData.Clear();

                {
                    C_Log.Print("Download CategoryData.");
                    if (!C_Web.Download(EX_ModeTool.WebBaseUrl + @"/DefineData/Define_Category_V1.dat", DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "Define_Category_V1.dat"))
                    {
                        try
                        {
                            // Removes the local definition file after a failed download, ignoring
                            // any error from the delete.
                            System.IO.File.Delete(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\Define_Category_V1.dat");
                        }
                        catch { }

                        C_Log.Print("  Can not download CategoryData.");
                        DataCenter.iSupportCategoryStatus = 4;
                        return DataCenter.iSupportCategoryStatus;
                    }

                    // Cleared only after a successful download, so a failed download leaves the
                    // previous results in place.
                    Dict_ComponentCanInstall.Clear();

                    string content = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\Define_Category_V1.dat");
                    if (string.IsNullOrWhiteSpace(content))
                    {
                        C_Log.Print("Usage Scenarios has wrong definition data.");
                        DataCenter.iSupportCategoryStatus = 4;
                        return DataCenter.iSupportCategoryStatus;
                    }

                    C_Log.Print("Usage Scenarios parse definition data.");

                    _CategoryDataV1 = EX_JSON.JSONDeSerializer<CategoryDataV1>(content);

                    // Needs a non-null definition with at least one platform entry; otherwise the
                    // status becomes 4.
                    if (_CategoryDataV1 != null && _CategoryDataV1.List_PlatformData.Count > 0)
                    {
                        foreach (PackageDetailV1 v in DataCenter.PackageData.DefinePackage)
                        {
                            if (v.Component.Equals("GameBar", StringComparison.OrdinalIgnoreCase))
                            {
                                // GameBar bypasses the install status: it counts as installable
                                // only when its package folder under the user's
                                // AppData\Local\Packages does not exist.
                                Dict_ComponentCanInstall[v.Component] = !System.IO.Directory.Exists(DataCenter.PlatformInfo.CurUserProfilePath + @"\AppData\Local\Packages\9426SYVANOINTERNATION.PELRAVELGameBar_kzh8wxbdkxb8p");
                                continue;
                            }

                            // Any status other than these three adds no entry, so that component
                            // never reaches a category.
                            switch (v.InstallStatus)
                            {
                                case Enum_InstallStatus.NotFound:
                                    {
                                        Dict_ComponentCanInstall[v.Component] = false;
                                    }
                                    break;

                                case Enum_InstallStatus.NotInstall:
                                case Enum_InstallStatus.Installed:
                                    {
                                        Dict_ComponentCanInstall[v.Component] = true;
                                    }
                                    break;
                            }
                        }

                        if (Dict_ComponentCanInstall.Count == 0)
                        {
                            C_Log.Print("Usage Scenarios has no module can install.");
                        }
                        else if (!string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.CategoryType))
                        {
                            // Strips one trailing comma so the split does not yield an empty group
                            // name, e.g. "A,B," becomes "A,B" and splits to ["A","B"].
                            if (DataCenter.PlatformInfo.CategoryType.EndsWith(","))      //GameBar Category issue
                            {
                                DataCenter.PlatformInfo.CategoryType = DataCenter.PlatformInfo.CategoryType.Remove(DataCenter.PlatformInfo.CategoryType.Length - 1, 1);
                            }

                            string[] types = DataCenter.PlatformInfo.CategoryType.Split(',');

                            List<CategoryDataV1.PlatformData> list_TemplatePlatformData = new List<CategoryDataV1.PlatformData>();

                            // Group names must match exactly, with case. Matches are kept in
                            // definition order, and a group named twice in CategoryType is added
                            // twice.
                            for (int i = 0; i < _CategoryDataV1.List_PlatformData.Count; i++)
                            {
                                for (int t = 0; t < types.Length; t++)
                                {
                                    if (_CategoryDataV1.List_PlatformData[i].Group.Equals(types[t]))
                                    {
                                        list_TemplatePlatformData.Add(_CategoryDataV1.List_PlatformData[i]);
                                    }
                                }
                            }

                            for (int i = 0; i < list_TemplatePlatformData.Count; i++)
                            {
                                C_Log.Print("  Category Type: " + DataCenter.PlatformInfo.CategoryType + ".");

                                for (int j = 0; j < list_TemplatePlatformData[i].List_CategoryData.Count; j++)
                                {
                                    // Categories merge by position: slot j takes Name and Display
                                    // from the first matching group that has a j-th category.
                                    // Because j rises by one and each step fills the slot it
                                    // needs, index always equals j here.
                                    if (List_CategoryData.Count <= j)
                                    {
                                        int index = List_CategoryData.Count;

                                        List_CategoryData.Add(new CategoryDataV1.PlatformData.CategoryData());

                                        List_CategoryData[index].Name = list_TemplatePlatformData[i].List_CategoryData[j].Name;
                                        List_CategoryData[index].Display = list_TemplatePlatformData[i].List_CategoryData[j].Display;
                                        List_CategoryData[index].List_Component = new List<string>();
                                    }

                                    bool IsOut = false;
                                    StringBuilder sb = new StringBuilder();

                                    sb.AppendFormat("  Category [{0}, {1}] : ", list_TemplatePlatformData[i].Group, list_TemplatePlatformData[i].List_CategoryData[j].Display);

                                    foreach (var item in Dict_ComponentCanInstall)
                                    {
                                        // A component joins slot j when this group's category
                                        // lists it and the slot does not have it yet, so lists
                                        // shared between groups are deduplicated.
                                        if ((list_TemplatePlatformData[i].List_CategoryData[j].List_Component.Contains(item.Key)) && (!List_CategoryData[j].List_Component.Contains(item.Key)))
                                        {
                                            List_CategoryData[j].List_Component.Add(item.Key);
                                            sb.AppendFormat("{0}, ", item.Key, item.Value ? "" : " [*]");
                                            IsOut = true;
                                        }
                                    }

                                    if (IsOut)
                                    {
                                        // Drops the final character of the log line once at least
                                        // one component was written.
                                        sb.Length--;
                                    }

                                    C_Log.Print(sb.ToString());
                                }
                            }

                            // Categories that received no component are removed before the count
                            // decides between status 2 and 3.
                            List_CategoryData.RemoveAll(x => x.List_Component.Count == 0);

                            if (List_CategoryData.Count > 0)
                            {
                                DataCenter.iSupportCategoryStatus = 2;

                                C_Log.Print("Usage Scenarios show interface.");

                                // UI work is posted to the window's dispatcher so this method can
                                // run away from the UI thread.
                                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._MainUI.UpdateMainMenu(@"Usage Scenarios");
                                }));
                            }
                            else
                            {
                                DataCenter.iSupportCategoryStatus = 3;
                                C_Log.Print("Usage Scenarios has no module can install.");
                            }
                        }
                    }
                    else
                    {
                        DataCenter.iSupportCategoryStatus = 4;
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Category init : " + ex.Message);
                DataCenter.iSupportCategoryStatus = 4;
            }

            // Reached after the parse branches and after an exception, but not after the two early
            // returns for download or empty-content failure.
            DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
            }));

            return DataCenter.iSupportCategoryStatus;
        }
    }
}
