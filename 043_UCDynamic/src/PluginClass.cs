/*
 * Connects the system diagnosis page to a host shell through IPlugin_UI. The host hands in
 * platform data, an ID and a feedback callback, asks for names, and calls MainEntry to decide
 * whether the page is offered. It then places the single shared view into its content grid. All
 * state sits in static DataCenter fields shared by every method, and the name, support and
 * language code reads PlatformInfo as last stored by Transfer_StructData. Theme and language are
 * ResourceDictionary entries merged into the application resources; they are swapped in place when
 * already merged, and Release removes every dictionary loaded from this component's pack path.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        #region Get Basic Information

        /// <summary>
        /// Stores the host-assigned ID; MainEntry later passes it to C_Client.SendData so the init
        /// command is addressed to this component.
        /// </summary>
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
        /// Chooses the page title from PlatformInfo.DisplayLCID, caches the one-element array in
        /// DataCenter.DisplayName and returns it; any LCID not listed falls to the English default,
        /// so an unset or unknown LCID still yields a title.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case (uint)CS_CommonAPI.LCID._zh_CN:
                    DataCenter.DisplayName = new string[] { "系统诊断" }; break;
                case (uint)CS_CommonAPI.LCID._zh_TW:
                    DataCenter.DisplayName = new string[] { "系統診斷" }; break;
                case (uint)CS_CommonAPI.LCID._de_DE:
                    DataCenter.DisplayName = new string[] { "Systemdiagnose" }; break;
                case (uint)CS_CommonAPI.LCID._it_IT:
                    DataCenter.DisplayName = new string[] { "Diagnosi sistema" }; break;
                case (uint)CS_CommonAPI.LCID._ko_KR:
                    DataCenter.DisplayName = new string[] { "시스템 진단" }; break;
                case (uint)CS_CommonAPI.LCID._pl_PL:
                    DataCenter.DisplayName = new string[] { "Diagnostyka Systemu" }; break;
                case (uint)CS_CommonAPI.LCID._tr_TR:
                    DataCenter.DisplayName = new string[] { "Sistem Tanılama" }; break;
                default:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" }; break;
            }
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Returns 1 when the page is supported and -1 otherwise, and after a Release also re-sends
        /// the performance init command. Every exception inside the try, such as an unparsable SDK
        /// version or a missing package entry, is swallowed and ends as -1.
        /// </summary>
        public int MainEntry()
        {
            int iRet = 1;
            // The log must be initialised first because every later step, including the catch
            // paths, writes through ixleRex.C_Log.
            ixleRex.C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, "\\\\PELRAVEL Center\\\\System Diagnosis", "System Diagnosis_UI");
            ixleRex.C_Log.Print("=========================20240419-0953========================");
            bool bSupport = false;
            try
            {
                EX_Support ex = new EX_Support(DataCenter.PlatformInfo);
                ex.ParseIsSupport("System Diagnosis");

                // The SDK version comes from the registry as text; Version.Parse throws on null or
                // malformed text, which the catch below turns into -1.
                string sSDKVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\SDK", "Version");
                ixleRex.C_Log.Print("SDK Version:" + sSDKVersion);
                Version verSDK = Version.Parse(sSDKVersion);
                // Only the Minor part gates support: "1.2020.999" skips the whole block, leaving
                // bSupport false and returning -1, while "1.2022.0" enters it.
                if (verSDK.Minor >= 2021)
                {
                    // Inside minor 2021 the build must be at least 217: "1.2021.216" returns -1
                    // here, "1.2021.217" continues. This early return also skips the bRelease
                    // handling and the closing log lines below.
                    if(verSDK.Minor == 2021 && verSDK.Build<217)
                    {
                        ixleRex.C_Log.Print("SDK not support");
                        bSupport = false;
                        iRet = -1;
                        return iRet;
                    }
                    // Get Read and Write SSD Information
                    List<PackageDetailV1> rwSSD = DataCenter.PlatformInfo.PackageData.DefinePackage.FindAll(x => x.Component == "System Diagnosis");
                    // FindAll never returns null, so an empty list reaches rwSSD[0], which throws
                    // ArgumentOutOfRangeException; the catch then sets bSupport to false and
                    // MainEntry returns -1.
                    if (rwSSD != null && rwSSD[0].Support.DeviceID != null)
                    {
                        ixleRex.C_Log.Print("SSD Read:" + DataCenter.PlatformInfo.DISKModels);
                        List<string> listRWD = rwSSD[0].Support.DeviceID[0].ToList<string>();
                        for (int i = 0; i < listRWD.Count; i++)
                        {
                            // Contains here is a substring test on the DISKModels string, so an ID
                            // matches wherever it appears inside the reported model text.
                            if (DataCenter.PlatformInfo.DISKModels.Contains(listRWD[i]))
                            {
                                bSupport = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        bSupport = false;
                    }
                    bSupport = true;
                }
            }
            catch
            {
                bSupport = false;
            }

            // bSupport alone decides the result: false sets -1, true keeps the initial 1.
            if (!bSupport)
            {
                ixleRex.C_Log.Print("Not support");
                iRet = -1;
            }
            else
            {
                ixleRex.C_Log.Print("Support");
            }

            ixleRex.C_Log.Print("Main(0):"+ iRet.ToString());
            // bRelease is set by Release, so after the host releases and re-enters the page the
            // init command is sent once, and the flag is cleared so later MainEntry calls do not
            // repeat it.
            if (DataCenter.bRelease)
            {
                ixleRex.C_Log.Print("Main(1):" + iRet.ToString());
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetPerformance_Init);
                DataCenter.bRelease = false;
                ixleRex.C_Log.Print("Main(2):" + iRet.ToString());
            }
            ixleRex.C_Log.Print("Main(3):" + iRet.ToString());
            return iRet;
        }
        /// <summary>
        /// Keeps one UC_SystemDiagnosis instance in DataCenter, created on first use, so the page
        /// keeps its state across navigations.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter._SystemDiagnosis == null)
                DataCenter._SystemDiagnosis = new UC_SystemDiagnosis();

            // A WPF element can have only one parent, and adding it to a second Panel throws
            // InvalidOperationException, so the view is detached from its old Panel before being
            // added to the new grid.
            Panel aOldParent = DataCenter._SystemDiagnosis.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._SystemDiagnosis);

            Grid_Content.Children.Add(DataCenter._SystemDiagnosis);
        }
        /// <summary>
        /// Unmerges every dictionary whose Source contains this component's pack prefix, which
        /// covers both the Resources theme and the MultiLang strings, then marks the component
        /// released for MainEntry.
        /// </summary>
        public void Release()
        {
            List<ResourceDictionary> removeComponentUI = new List<ResourceDictionary>();
            // Matches are collected first and removed in a second loop because removing from
            // MergedDictionaries while enumerating it would throw InvalidOperationException.
            foreach (ResourceDictionary x in Application.Current.Resources.MergedDictionaries)
            {
                if (x.Source != null && x.Source.ToString().Contains("pack://application:,,,/UC_System Diagnosis;Component/"))
                {
                    removeComponentUI.Add(x);
                }
            }
            for (int i = 0; i < removeComponentUI.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(removeComponentUI[i]);
            }
            DataCenter.bRelease = true;
        }
        /// <summary>
        /// Stores the platform data and applies the theme dictionary matching UI_Platform. When a
        /// theme from this component is already merged, it is replaced at the same index so its
        /// lookup priority relative to other merged dictionaries is kept.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary resColorStyle = new ResourceDictionary();
            try
            {
                // The three Modern Platinum variants share Dark.xaml; the next branch maps the
                // Titanium/Gold, Silver, BlackUI and AID variants to Light.xaml.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Ultra_Thin_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Standard_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Modern_WhiteUI_Platinum)

                {
                    int oldIndex = -1;
                    // The search prefix ends in Resources/, so it finds the theme and not the
                    // MultiLang dictionary. First throws InvalidOperationException when no theme
                    // is merged yet, as on the first call, and control jumps to the catch, which
                    // appends the theme instead of replacing it.
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Ultra_Thin_Titanium_or_Gold
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Standard_Silver
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Modern_BlackUI_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.AID)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Evangelion.EVA_Platinum)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Evangelion.EVA_Silver_or_Gold)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.PlatformType.HighContrast_LV1)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MH.MH_Platform)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Stalker.Stalker_Platform)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.ToyStory.ToyStory_Platform)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MLG.MLG_S_White)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MLG.MLG_S_Black)
                {
                    int oldIndex = -1;
                    oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_System Diagnosis;Component/Resources/")));
                    if (oldIndex != -1)
                    {
                        resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[oldIndex] = resColorStyle;
                    }
                }
            }
            catch (Exception)
            {
                if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Ultra_Thin_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Standard_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Modern_WhiteUI_Platinum)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Ultra_Thin_Titanium_or_Gold
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Standard_Silver
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.Modern_BlackUI_Platinum
                    || DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Modern.AID)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Evangelion.EVA_Platinum)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Evangelion.EVA_Silver_or_Gold)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.PlatformType.HighContrast_LV1)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MH.MH_Platform)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.Stalker.Stalker_Platform)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.ToyStory.ToyStory_Platform)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MLG.MLG_S_White)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)CS_CommonAPI.ParaData.MLG.MLG_S_Black)
                {
                    resColorStyle.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }

                // The Add is outside the if chain, so it runs whenever the catch runs, even when
                // no branch above assigned a Source.
                Application.Current.Resources.MergedDictionaries.Add(resColorStyle);
            }
        }
        /// <summary>
        /// Handles commands from the host and always returns null. Only the language-change command
        /// is acted on: its first 8 bytes are compared through C_API.CompareBytes, and a result of
        /// 0 marks a match; everything after those 8 bytes is the parameter.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null && C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
            {
                // The parameter starts at offset 8; for a 12-byte message paraBytes holds 4 bytes,
                // which is enough for the UInt32 read below.
                byte[] paraBytes = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, paraBytes, 0, paraBytes.Length);
                // Change UI Display Language
                try
                {
                    // BitConverter reads in machine byte order, so on a little-endian machine the
                    // bytes 09 04 00 00 give 0x0409 = 1033. With fewer than 4 parameter bytes the
                    // call throws, the empty catch swallows it, and the previous LCID stays.
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(paraBytes, 0);
                }
                catch { }

                // Clearing the cached dictionary makes Title_Content_MultiLang reload it for the
                // new LCID; without this, Transfer_MultiLang would keep returning strings in the
                // old language.
                DataCenter.resSystemDiagnosisLangDictionary = null;

                #region Title_Content_MultiLang
                Title_Content_MultiLang();
                #endregion

                try
                {
                    int OldIndex = -1;
                    // First throws when no MultiLang dictionary of this component is merged; the
                    // outer empty catch then leaves the merged resources unchanged, and only the
                    // cached dictionary above is refreshed.
                    OldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_System Diagnosis;Component/MultiLang/")));

                    if (OldIndex != -1)
                    {
                        ResourceDictionary newlangDic = new ResourceDictionary();
                        try
                        {
                            // The file name is the decimal LCID, e.g. MultiLang/1033.xaml. If that
                            // file cannot be loaded, setting Source throws and the inner catch
                            // loads 1033.xaml instead.
                            newlangDic.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                            newlangDic.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
                        }
                        // Assigning at the same index replaces the language dictionary without
                        // moving it in the merge order, so the bindings that use it resolve
                        // against the new strings.
                        Application.Current.Resources.MergedDictionaries[OldIndex] = newlangDic;
                    }
                }
                catch { }
            }
            return null;
        }
        /// <summary>
        /// Looks up a localized string by key in the cached language dictionary, loading it first
        /// if needed. A missing key, a non-string value or a failed load leaves value empty, and
        /// English defaults are used.
        /// </summary>
        public String Transfer_MultiLang(string ResourceName)
        {
            Title_Content_MultiLang();
            string value = "";
            try
            {
                if (!String.IsNullOrEmpty(ResourceName))
                {
                    // The ResourceDictionary indexer returns null for an unknown key, and the
                    // as-cast yields null for a non-string entry; both reach the fallback below
                    // rather than the catch.
                    value = DataCenter.resSystemDiagnosisLangDictionary[ResourceName] as String;
                }
            }
            catch (Exception err)
            {
                ixleRex.C_Log.Print("Lang Ex:" + err.ToString());
            }

            // Only the title and description keys have their own fallback text; every other key,
            // including a null or empty ResourceName, falls back to "System Diagnosis".
            if (String.IsNullOrEmpty(value))
            {
                if (!String.IsNullOrEmpty(ResourceName) && ResourceName == "T_System Diagnosis_Utility_Title")
                {
                    value = "System Diagnosis";
                }
                else if (!String.IsNullOrEmpty(ResourceName) && ResourceName == "T_System Diagnosis_Utility_Desc")
                {
                    value = "Check health status for important hardware parts.";
                }
                else
                {
                    value = "System Diagnosis";
                }
            }
            return value;
        }
        /// <summary>
        /// Loads the language dictionary into DataCenter only when the cache is null, so it is
        /// loaded once per language until Transfer_Command clears it.
        /// </summary>
        private void Title_Content_MultiLang()
        {

            if (DataCenter.resSystemDiagnosisLangDictionary == null)
            {
                try
                {
                    // The dictionary object is created before Source is set, so if both the LCID
                    // file and the 1033 file fail, an empty dictionary stays cached. Later lookups
                    // then return null and Transfer_MultiLang supplies its defaults; no reload is
                    // tried until the cache is cleared.
                    DataCenter.resSystemDiagnosisLangDictionary = new ResourceDictionary();
                    DataCenter.resSystemDiagnosisLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    try
                    {
                        DataCenter.resSystemDiagnosisLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_System Diagnosis;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// Stores the host's feedback handler in DataCenter, where other code of the component can
        /// call back into the host.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        #endregion
    }
}
