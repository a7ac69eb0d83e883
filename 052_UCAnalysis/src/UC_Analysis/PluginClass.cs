/*
 * Implements the host-facing plugin for a performance analysis view, and keeps its state in the
 * static DataCenter rather than in the instance. The host hands over platform info through
 * Transfer_StructData, which stores it and swaps the plugin's theme dictionary in the application
 * resources. DisplayName and Transfer_MultiLang later read the display LCID from that stored info.
 * MainEntry clears the cached main view, MapToContent builds it lazily and docks its performance
 * panel into a host grid, and Release sends an exit message only if MapToContent built a view
 * since the last MainEntry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using System.Windows.Threading;
using LiveCharts;
using System.Security.Cryptography;

namespace UC_Analysis
{
    /// <summary>
    /// Plugin entry point that the host calls; every method reads or writes shared static state in
    /// DataCenter, so two instances of this class would still share one view, one component ID and
    /// one platform info.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// True only after MapToContent has created a new UC_MainEntry; MainEntry resets it to
        /// false, and Release checks it so the exit command goes out only for a view that was
        /// actually built.
        /// </summary>
        bool IsInit = false;

        #region 獲取數據
        /// <summary>
        /// Stores the host-assigned ID in DataCenter, where Release later reads it as the sender ID
        /// for the exit message.
        /// </summary>
        public void ComponentID(int ID) => DataCenter.ComponentID = ID;
        public string ComponentName() => DataCenter.ComponentName;
        public string[] FeatureName() => DataCenter.FeatureName;
        /// <summary>
        /// Maps the stored display LCID to a one-element title array, e.g. 1031 picks the German
        /// text and 3082 the Spanish one; 1041 returns the same text as 2052, and any LCID not
        /// listed, 1033 included, falls to the English default.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "效能分析" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "性能分析" };
                    break;
                case 1041:
                    DataCenter.DisplayName = new string[] { "性能分析" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Leistungsanalyse" };
                    break;
                case 1036:
                    DataCenter.DisplayName = new string[] { "Analyse des performances" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "Performans Analizi" };
                    break;
                case 1040:
                    DataCenter.DisplayName = new string[] { "Analisi Performance" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Analiza wydajności" };
                    break;
                case 3082:
                    DataCenter.DisplayName = new string[] { "Análisis de rendimiento" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "성능 분석" };
                    break;
                case 1049:
                    DataCenter.DisplayName = new string[] { "Анализ производительности" };
                    break;
                case 2070:
                    DataCenter.DisplayName = new string[] { "Análise de desempenho" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Performance Analysis" };
                    break;
            }
            // Each call overwrites DataCenter.DisplayName, so the returned array always has
            // exactly one entry, chosen by the LCID stored at call time.
            return DataCenter.DisplayName; //第一語系
        }
        /// <summary>
        /// Looks up one localized string: it points the shared multi-language dictionary at the
        /// XAML named after the current LCID, then reads the key from it.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
            // The LCID becomes the file name as a decimal string, e.g. 1042 gives
            // MultiLang/1042.xaml.
            var arg = DataCenter.PlatformInfo.DisplayLCID.ToString();
            // Setting Source loads the dictionary right away, so an LCID with no matching file
            // throws here and the catch loads the 1033 file instead.
            try
            {
                DataCenter.mMultiLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", arg), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                DataCenter.mMultiLangDictionary.Source = new Uri("pack://application:,,,/UC_Analysis;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // Source is reset on every call, so each lookup reloads the file; a key missing from
            // the dictionary gives null, which Convert.ToString turns into an empty string.
            return Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
        }
        /// <summary>
        /// 開啟程式
        /// </summary>
        /// <returns>開啟 0：成功 1：其他問題</returns>
        public int MainEntry()
        {
            // Clears the init flag and drops the cached view so that the next MapToContent builds
            // a fresh UC_MainEntry, and Release does not send an exit for a view from an earlier
            // session.
            IsInit = false;
            DataCenter._UC_MainEntry = null;
            // Returns 0 when the Version value read from the Component\Analysis registry key is
            // empty, and 1 for any other value.
            if (C_Registry.GetKeyValue(@"Component\Analysis", "Version") == @"")
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Builds the main view on first use, then moves its performance panel into the given grid;
        /// a feature name other than the first entry of DataCenter.FeatureName adds nothing.
        /// </summary>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            if (DataCenter._UC_MainEntry == null)
            {
                DataCenter._UC_MainEntry = new UC_MainEntry();
                IsInit = true;
            }
            if (FeatureName == DataCenter.FeatureName[0])
            {
                // A WPF element can have only one logical parent, and Add throws for a child that
                // is still attached elsewhere, so the panel is first taken out of its previous
                // Panel; if the parent is not a Panel, the cast yields null and nothing is
                // detached.
                Panel aOldParent = DataCenter._UC_MainEntry._UC_Performance.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._UC_MainEntry._UC_Performance);

                Grid_Content.Children.Add(DataCenter._UC_MainEntry._UC_Performance);
            }
        }
        /// <summary>
        /// Sends the exit command under the stored component ID, but only when MapToContent created
        /// the view after the last MainEntry; otherwise it does nothing.
        /// </summary>
        public void Release()
        {
            if (IsInit)
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Exit);
            }
        }
        /// <summary>
        /// Stores the platform info for later calls, then puts the theme that matches UI_Platform
        /// into the application's merged dictionaries.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            // A single new dictionary serves both paths: the try puts it in place of the existing
            // plugin style, and the catch appends it.
            ResourceDictionary NewReDic = new ResourceDictionary();

            #region 設置StyleUI
            try
            {
                // Theme choice by UI_Platform code: 1, 6 and 21 give Dark; 2, 5 and 22 give Light;
                // 13 and 15 give MLG_S_Light; 14 and 16 give MLG_S_Dark; single codes such as 7,
                // 8, 9, 10 and 11 have their own files, and any other code, e.g. 3, falls back to
                // Light.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 21:
                        int intIndex1 = -1;
                        // First finds the first merged dictionary whose Source contains the
                        // plugin's Resources path and throws if none does, which moves control to
                        // the catch block; replacing the entry at the found index keeps the plugin
                        // style in the same position in merge order instead of adding another
                        // copy.
                        intIndex1 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex1 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Dark.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex1] = NewReDic;
                        }
                        break;
                    case 2:
                    case 5:
                    case 22:
                        int intIndex2 = -1;
                        intIndex2 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex2 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex2] = NewReDic;
                        }
                        break;
                    case 7:
                        int intIndex3 = -1;
                        intIndex3 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex3 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex3] = NewReDic;
                        }
                        break;
                    case 8:
                        int intIndex4 = -1;
                        intIndex4 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex4 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex4] = NewReDic;
                        }
                        break;
                    case 10:
                        int intIndex5 = -1;
                        intIndex5 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex5 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex5] = NewReDic;
                        }
                        break;
                    case 11:
                        int intIndex6 = -1;
                        intIndex6 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex6 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_STALKER.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex6] = NewReDic;
                        }
                        break;
                    case 9:
                        int intIndex7 = -1;
                        intIndex7 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex7 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex7] = NewReDic;
                        }
                        break;
                    case 13:
                    case 15:
                        int intIndex8 = -1;
                        intIndex8 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex8 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex8] = NewReDic;
                        }
                        break;
                    case 14:
                    case 16:
                        int intIndex9 = -1;
                        intIndex9 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex9 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex9] = NewReDic;
                        }
                        break;
                    default:
                        int intIndex0 = -1;
                        intIndex0 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(MergedDictionarie => MergedDictionarie.Source != null && Convert.ToString(MergedDictionarie.Source).Contains(@"pack://application:,,,/UC_Analysis;Component/Resources/")));
                        if (intIndex0 != -1)
                        {
                            NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[intIndex0] = NewReDic;
                        }                        
                        break;
                }
            }
            catch (Exception ex)
            {
                // Reached when no plugin style dictionary was found, or when any other step above
                // threw; it applies the same code-to-theme mapping without searching the list.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 21:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                    case 5:
                    case 22:    
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 7:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 8:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_STALKER.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 9:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 13:
                    case 15:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 14:
                    case 16:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        NewReDic.Source = new Uri($@"pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
                //避免沒有此【Source: pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Dark.xaml】的MergedDictionaries 所以將其新增在Merged集合中
                Application.Current.Resources.MergedDictionaries.Add(NewReDic);
            }
            #endregion
        }
        /// <summary>
        /// Always returns a new empty array, whatever the input; a null input skips both byte
        /// comparisons.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Nothing in this method writes into this array, so callers receive zero bytes.
            byte[] _OutputData = new byte[] { };

            if (SourceData != null)
            {
                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
                C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8);
            }
            return _OutputData;
        }
        /// <summary>
        /// Keeps the host's callback in DataCenter so that other code in the plugin can send
        /// feedback to the host through it.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler) => DataCenter.Transfer_ToUI = FeedBackHandler;
        #endregion
    }
}
