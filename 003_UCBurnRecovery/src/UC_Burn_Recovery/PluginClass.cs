/*
 * Implements the host SDK's plugin interface for a recovery feature, keeping its state in the
 * static DataCenter so that calls made at different times share it. The host hands over an ID,
 * platform info and callbacks, then calls MainEntry, which checks the Windows folder, a tool's
 * file version and the registry build number to set a return code and two flags. MapToContent
 * reads those values, so it depends on MainEntry having run, and both read the PlatformInfo that
 * Transfer_StructData stores. MapToContent builds the WPF control once with a layout chosen from
 * the UI platform and moves it into the host's grid; later style or language changes only restyle
 * or relabel that same instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using UC_Burn_Recovery.UI;
using System.Windows.Automation.Peers;

namespace UC_Burn_Recovery
{
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Holds no instance fields; every member reads or writes DataCenter, so separate instances of
    /// this class act on the same control, flags and platform info.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Get Component ID from SDK
        /// </summary>
        public void ComponentID(int ID)
        {
            // Kept in DataCenter rather than on this object so the UI classes can read the same
            // ID.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Get Component Name
        /// </summary>
        public string ComponentName()
        {
            // Returns the stored value unchanged; nothing in this class assigns it.
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// Get Feature Name
        /// </summary>
        public string[] FeatureName()
        {

            // Also returned as stored; this class never sets it.
            return DataCenter.FeatureName;

        }

        /// <summary>
        /// Define Display Name for Component in Each Language
        /// </summary>
        public string[] DisplayName()
        {          
            // Each case overwrites DataCenter.DisplayName and that same array is returned, so the
            // stored name follows the last LCID this was called with. Many locales share the
            // English wording, and any LCID not listed falls to the default case.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case (uint)LocaleID_Culture.ZHTW:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.DE:
                    DataCenter.DisplayName = new string[] { "PELRAVEL-Wiederherstellung" };
                    break;
                case (uint)LocaleID_Culture.FR:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.IT:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.JP:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.KR:
                    DataCenter.DisplayName = new string[] { "PELRAVEL 복구" };
                    break;
                case (uint)LocaleID_Culture.NL:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.PL:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.RU:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.TR:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Kurtarma" };
                    break;
                case (uint)LocaleID_Culture.ZHCN:
                    DataCenter.DisplayName = new string[] { "原厂系统恢复" };
                    break;
                case (uint)LocaleID_Culture.PTBR:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                case (uint)LocaleID_Culture.ESMX:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                    break;
            }

            // Transfer_Command calls this after a language change purely to refresh the stored
            // name for the new LCID.
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Main Entry
        /// </summary>
        public int MainEntry()
        {
            #region Remove Residual Resources
            // Runs before any probing so that merged dictionaries left from an earlier load are
            // cleared first; any exception here, for example with no current Application, is
            // swallowed and the probe still runs.
            try
            {
                RemoveResources();
            }
            catch
            {
                // ignored
            }
            #endregion
            // Built from the Windows folder, so on a system whose Windows folder is C:\Windows
            // this is C:\Windows\RE_DRIVE\RECOVERYCD_ISO.
            string rv_drive_path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO";
            // For these four platform types iReturn becomes 4005 only when the folder exists; when
            // it is missing, iReturn keeps whatever value DataCenter already held. Any other
            // platform type forces 0, and MapToContent builds the control only when iReturn is
            // above 0.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Desktop || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Barebone || DataCenter.PlatformInfo.PlatformType == Enum_Platform.AIO || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Laptop)
            {
                try
                {
                    if (System.IO.Directory.Exists(rv_drive_path))
                    {
                        DataCenter.iReturn = 4005;
                    }
                }
                catch
                {
                    // ignored
                }
            }
            else
            {
                DataCenter.iReturn = 0;
            }

            //WinRE2
            string win_re2_data_path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\pelravelRecovery.exe";

            // This check runs for every platform type and does not depend on the iReturn result
            // above.
            if (File.Exists(win_re2_data_path))
            {
                // The file version string is parsed with Version.TryParse; a null string or one
                // without two to four numeric parts leaves WinRE2 unsupported.
                var fver = FileVersionInfo.GetVersionInfo(win_re2_data_path).FileVersion;
                Version.TryParse(fver, out var fileVersion);
                // Versions compare part by part from the left: 1.1000.2105.701 passes,
                // 1.1000.2105.700 fails, and 1.999.9999.9999 fails because its second part is
                // lower.
                var minFileVersion = new Version(1, 1000, 2105, 701);
                if (fileVersion != null && fileVersion >= minFileVersion)
                {
                    // Only ever set to true here; nothing in this class clears it, so an earlier
                    // true stays after a later failed check.
                    DataCenter.bSupportWinRE2 = true;
                }
            }
            // True on build 26100 or later. Together with bSupportWinRE2 it decides which child
            // views are styled and relabelled: fenravikRecoveryWarn when WinRE2 is supported and
            // this flag is false, otherwise the warning, success and fail views.
            DataCenter.bFor24H2OlderVersion = Is24H2OrNewerFromRegistry();
            return DataCenter.iReturn;
        }

        /// <summary>
        /// Reads CurrentBuild from HKLM and reports whether it is at least 26100; every failure
        /// path returns false rather than throwing.
        /// </summary>
        private bool Is24H2OrNewerFromRegistry()
        {
            try
            {
                // A null key, meaning the subkey could not be opened, skips the parse and falls
                // through to the final false.
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    if (key != null)
                    {
                        // 讀取 CurrentBuild 並轉換為整數比較
                        if (int.TryParse(key.GetValue("CurrentBuild") as string, out int build))
                        {
                            // Example: CurrentBuild "22631" gives false and "26100" gives true; a
                            // value that is missing, not stored as a string, or not numeric fails
                            // TryParse and also ends in false.
                            return build >= 26100; // 22H2 和 23H2 的 Build 低於 26100
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Registry errors such as denied access are treated the same as an older build.
                return false;  
                
            }

            return false;
        }

        /// <summary>
        /// UI Mapping
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            //apply style according to UI Style

            if (DataCenter.iReturn > 0)
            {
                // Reached only when iReturn is above 0; with 0 or less nothing is created or
                // restyled here, though a control built on an earlier call is still moved into the
                // grid below.
                if (DataCenter._burnRecovery == null)
                {
                    // The first call builds the control once and records the chosen layout in
                    // iUIStyle. Later calls take the else branch and only restyle the existing
                    // instance. Two platform pairs, and the two Ixtelin platforms, map onto the
                    // same layouts.
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Mark || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Pale_bule)
                    {
                        // iUIStyle keeps the chosen layout for code outside this method; the
                        // constructor receives the same layout plus the WinRE2 flag and return
                        // code, which it needs at creation time.
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay1_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay1_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Foster || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Transcend)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay2_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay2_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);

                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Elite)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay3_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay3_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);

                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Classic)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay4_Pic3_BTN1;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay4_Pic3_BTN1, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }

                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI5_QCWB)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay5_Pic3_BTN1;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay5_Pic3_BTN1, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI6_Gworks)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay6_Pic1_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay6_Pic1_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI7_Velcro)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay7_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay7_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI21_IxtelinQuokka)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay1_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay1_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI22_IxtelinDevil)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay2_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay2_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI13_WinOTA)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay13_Pic2_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay13_Pic2_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI14_WinOTA2)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay14_Recovery;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay14_Recovery, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI15_Gviz2)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay15_Pic3_BTN1;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay15_Pic3_BTN1, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI16_EliteNeo)
                    {
                        DataCenter.iUIStyle = (int)enumUIStyleList.Lay16_Pic3_BTN2;

                        DataCenter._burnRecovery = new UC_BurnRecovery((int)enumUIStyleList.Lay16_Pic3_BTN2, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }

                    // If no platform branch matched, _burnRecovery is still null, so the access
                    // below throws, the catch absorbs it, and the null check at the end adds
                    // nothing to the grid.
                    try
                    {
                        // The main control already got its layout through the constructor, so only
                        // one set of child views is styled here, picked by the same WinRE2 and
                        // build-flag test used elsewhere.
                        if (DataCenter.bSupportWinRE2 && !DataCenter.bFor24H2OlderVersion)
                        {
                            DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSelectedLayout(DataCenter.iUIStyle);
                        }
                        else
                        {
                            DataCenter._burnRecovery.uc_warning.ChangeToSelectedLayout(DataCenter.iUIStyle);
                            DataCenter._burnRecovery.uc_success.ChangeToSelectedLayout(DataCenter.iUIStyle);
                            DataCenter._burnRecovery.uc_fail.ChangeToSelectedLayout(DataCenter.iUIStyle);
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    // Same platform-to-layout mapping as the first build, but applied through
                    // DynamicChangeUIStyle; iUIStyle is not updated on this path and keeps the
                    // value from the first build.
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Mark || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Pale_bule)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay1_Pic3_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Foster || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Transcend)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay2_Pic3_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Elite)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay3_Pic3_BTN2);
                    }

                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Classic)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay4_Pic3_BTN1);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI5_QCWB)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay5_Pic3_BTN1);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI6_Gworks)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay6_Pic1_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI7_Velcro)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay7_Pic3_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI21_IxtelinQuokka)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay1_Pic3_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI22_IxtelinDevil)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay2_Pic3_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI13_WinOTA)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay13_Pic2_BTN2);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI14_WinOTA2)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay14_Recovery);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI15_Gviz2)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay15_Pic3_BTN1);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI16_EliteNeo)
                    {
                        DynamicChangeUIStyle((int)enumUIStyleList.Lay16_Pic3_BTN2);
                    }
                    
                }
            }
            
            // A WPF element can have only one parent, and adding it to a new grid while another
            // panel still holds it throws, so it is detached first. A parent that is not a Panel
            // yields null from the cast and is left as is.
            if (DataCenter._burnRecovery != null)
            {
                Panel aOldParent = DataCenter._burnRecovery.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._burnRecovery);

                // The same instance is added on each call, so its state carries over from one host
                // grid to the next.
                Grid_Content.Children.Add(DataCenter._burnRecovery);
            }
        }

        /// <summary>
        /// Restyles the existing control and then the same child views that the first build styled,
        /// choosing them by the WinRE2 and build-flag test. Callers must only use it once the
        /// control exists.
        /// </summary>
        private void DynamicChangeUIStyle(int iStyle)
        {
            try
            {
                DataCenter._burnRecovery.ChangeToSelectedLayout(iStyle);
                if (DataCenter.bSupportWinRE2 && !DataCenter.bFor24H2OlderVersion)
                {
                    DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSelectedLayout(iStyle);
                }
                else
                {
                    DataCenter._burnRecovery.uc_warning.ChangeToSelectedLayout(iStyle);
                    DataCenter._burnRecovery.uc_success.ChangeToSelectedLayout(iStyle);
                    DataCenter._burnRecovery.uc_fail.ChangeToSelectedLayout(iStyle);
                    
                }
            }
            catch (Exception ex)
            {
                // Errors go to the console only; styling steps that ran before the failure stay
                // applied.
                Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// DeInit
        /// </summary>
        public void Release()
        {
            // Removes this plugin's merged dictionaries when the host unloads it; failures are
            // ignored so unloading never throws from here.
            try
            {
                RemoveResources();
            }
            catch
            {
                // ignored
            }
        }

        private void RemoveResources()
        {
            // Matches are collected first and removed in a second loop, because removing from
            // MergedDictionaries while the foreach enumerates it would throw.
            List<ResourceDictionary> listResourceDictionary = new List<ResourceDictionary>();
            foreach (ResourceDictionary item in Application.Current.Resources.MergedDictionaries)
            {
                // Matching is by substring of the source URI, so any dictionary loaded from this
                // component's pack path is removed, whatever its file name; dictionaries without a
                // Source are kept.
                if (item.Source != null && Convert.ToString(item.Source).
                    Contains("pack://application:,,,/UC_NB_Burn Recovery;Component/"))
                {
                    listResourceDictionary.Add(item);
                }
            }

            for (int i = 0; i < listResourceDictionary.Count; i++)
            {
                // Removes the same dictionary objects collected above, so entries added by other
                // plugins are untouched.
                Application.Current.Resources.MergedDictionaries.Remove(listResourceDictionary[i]);
            }
        }

        /// <summary>
        /// Receive Structure Data from SDK
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            //save structure data
            DataCenter.PlatformInfo = PlatformInfo;

            // Before MapToContent has built the control the new info is only stored and used when
            // it runs; afterwards the layout is reapplied at once. A UI platform with no branch
            // leaves the current layout unchanged.
            if (DataCenter._burnRecovery != null)
            {
                // apply UIstyle
                if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Mark || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI3_Pale_bule)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay1_Pic3_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Foster || DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI4_Transcend)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay2_Pic3_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Elite)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay3_Pic3_BTN2);
                }

                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI2_Classic)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay4_Pic3_BTN1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI5_QCWB)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay5_Pic3_BTN1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI6_Gworks)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay6_Pic1_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI7_Velcro)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay7_Pic3_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI21_IxtelinQuokka)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay1_Pic3_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI22_IxtelinDevil)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay2_Pic3_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI13_WinOTA)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay13_Pic2_BTN2);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI14_WinOTA2)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay14_Recovery);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI15_Gviz2)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay15_Pic3_BTN1);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)enumUIPlatform.UI16_EliteNeo)
                {
                    DynamicChangeUIStyle((int)enumUIStyleList.Lay16_Pic3_BTN2);
                }
                
            }
        }

        /// <summary>
        /// Receive Command from SDK
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Returned for every command and for null input, so callers always get an empty array,
            // never null.
            byte[] bytarrReturn_Data = new byte[0];

            if (SourceData != null)
            {
                //Change UI_Style && Language
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Taken from the stored PlatformInfo, so the host has to send updated info
                    // through Transfer_StructData before this command for the new language to take
                    // effect.
                    uint iLCID = DataCenter.PlatformInfo.DisplayLCID;
                    // Refreshes DataCenter.DisplayName for the new LCID as a side effect of the
                    // call.
                    string[] strArrDisplayName = DisplayName();

                    try
                    {
                        // Without a control there is nothing to relabel; the refreshed display
                        // name above still applies.
                        if (DataCenter._burnRecovery != null)
                        {
                            DataCenter._burnRecovery.ChangeToSystemLanguage((int)iLCID);
                            // Same test as for styling, so relabelling reaches the child views
                            // that were styled for this setup.
                            if (DataCenter.bSupportWinRE2 && !DataCenter.bFor24H2OlderVersion)
                            {
                                DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSystemLanguage((int)iLCID);
                            }
                            else
                            {
                                DataCenter._burnRecovery.uc_warning.ChangeToSystemLanguage((int)iLCID);
                                DataCenter._burnRecovery.uc_success.ChangeToSystemLanguage((int)iLCID);
                            }

                        }
                    }
                    catch (Exception e1)
                    {
                        // Failures during relabelling are reported on the console and the empty
                        // result is still returned.
                        Console.WriteLine(e1.Message.ToString());
                    }
                }
                //send uwp Version 
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // ignored
                }
            }
            return bytarrReturn_Data;
        }

        /// <summary>
        /// Send Command to SDK
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stored for the UI code to send feedback to the host; this class never calls it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            // Also only stored, for other code to invoke.
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Multi-Language Support
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            // A single space, not an empty string, is what any resource name other than the two
            // keys below receives.
            string strReturn = " ";

            // Only the title and description keys are translated here; each case sets the string
            // for whichever of the two was asked for.
            if (ResourceName == "T_Burn Recovery_Utility_Title" || ResourceName == "T_Burn Recovery_Utility_Desc")
            {
                switch (DataCenter.PlatformInfo.DisplayLCID)
                {
                    case (uint)LocaleID_Culture.ZHTW:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "備份出廠設置或自定義映像，並在需要時進行恢復。";
                        break;
                    case (uint)LocaleID_Culture.DE:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL-Wiederherstellung";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Sichern Sie die Werkseinstellungen oder das benutzerdefinierte Image und stellen Sie sie bei Bedarf wieder her.";
                        break;
                    // Explicit English case; it gives the same text as the default branch, which
                    // covers any LCID not listed.
                    case (uint)LocaleID_Culture.EnUs:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Backup factory settings or customized image and recover when needed.";
                        break;
                    case (uint)LocaleID_Culture.FR:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Sauvegarder les paramètres d'usine ou l'image système et les restaurer quand nécessaire.";
                        break;
                    case (uint)LocaleID_Culture.IT:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Esegui il backup delle impostazioni di fabbrica o dell'immagine personalizzata e ripristina quando necessario.";
                        break;
                    case (uint)LocaleID_Culture.JP:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "工場出荷時の設定またはカスタマイズされたイメージをバックアップの復元します。";
                        break;
                    case (uint)LocaleID_Culture.KR:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL 복구";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "공장 설정 또는 사용자 지정된 이미지를 백업하고 필요할 때 복구합니다.";
                        break;
                    case (uint)LocaleID_Culture.NL:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Backup fabrieksinstellingen of aangepaste afbeelding en herstellen wanneer nodig.";
                        break;
                    case (uint)LocaleID_Culture.PL:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Wykonaj kopię zapasową ustawień fabrycznych lub niestandardowego obrazu i odzyskaj je w razie potrzeby.";
                        break;
                    case (uint)LocaleID_Culture.RU:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Сделайте резервную копию заводских настроек или обновите образ для восстановления при необходимости.";
                        break;
                    case (uint)LocaleID_Culture.TR:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Kurtarma";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Fabrika ayarlarını veya özelleştirdiğiniz görüntüyü yedekleyerek gerektiğinde geri yükleyin.";
                        break;
                    case (uint)LocaleID_Culture.ZHCN:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "原厂系统恢复";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "备份出厂设置或自定义镜像，并在需要时进行恢复。";
                        break;
                    case (uint)LocaleID_Culture.PTBR:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Fazer uma cópia de segurança das configurações de fábrica ou da imagem personalizada e restaurá-la quando necessário.";
                        break;
                    case (uint)LocaleID_Culture.ESMX:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Haz una copia de seguridad de los ajustes de fábrica o de la imagen personalizada y recupérala cuando sea necesario";
                        break;
                    // Unlisted LCIDs fall back to the English title and description.
                    default:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") strReturn = "PELRAVEL Recovery";
                        if (ResourceName == "T_Burn Recovery_Utility_Desc") strReturn = "Backup factory settings or customized image and recover when needed.";
                        break;
                }

            }
            // Holds the translated text for a known key, or the single space for anything else.
            return strReturn;
        }
    }

}
