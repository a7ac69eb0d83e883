/*
 * Implements the host's UI plugin contract. The host passes in an ID, platform info and a
 * callback, asks for names and translated strings, and has the plugin place its main control into
 * a grid. Language and theme are applied by swapping merged resource dictionaries in the
 * application's resources: the one whose pack source sits under the MultiLang folder, and the one
 * under Resources/Img. All state lives in DataCenter, so a later Transfer_StructData or language
 * command changes what DisplayName, MainEntry and Transfer_MultiLang return. Release removes every
 * dictionary loaded from this assembly.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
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
            // Reads DisplayLCID from the last platform info, so Transfer_StructData must have run
            // to get a localized name. An LCID that is not listed falls to the English default.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 0x0804:
                    // Each branch replaces the shared array rather than editing it, so arrays
                    // handed out by earlier calls keep their old text.
                    DataCenter.DisplayName = new string[] { "智能图像搜索器" };
                    break;
                case 0x0404:
                    DataCenter.DisplayName = new string[] { "智慧圖片管理" };
                    break;
                case 0x0407:
                    DataCenter.DisplayName = new string[] { "Intelligenter Bildfinder" };
                    break;
                case 0x0410:
                    DataCenter.DisplayName = new string[] { "Ricerca immagine intelligente" };
                    break;
                case 0x0412:
                    DataCenter.DisplayName = new string[] { "스마트 이미지 검색" };
                    break;
                case 0x0415:
                    DataCenter.DisplayName = new string[] { "Inteligentna wyszukiwarka obrazów" };
                    break;
                case 0x041F:
                    DataCenter.DisplayName = new string[] { "Akıllı Görsel Arama" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Smart Image Finder" };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 1 when the registry lookup finds a non-empty version string, and 0 when it is
        /// empty or anything throws. The language pack is loaded first either way, and its own
        /// failures are caught locally.
        /// </summary>
        public int MainEntry()
        {
            int ErrorCode = 0;
            ResourceDictionary rdLangDictionary, rdLangDictionaryOld;
            try
            {
                rdLangDictionary = null;
                rdLangDictionaryOld = null;

                rdLangDictionary = new ResourceDictionary();
                string strLang = DataCenter.PlatformInfo.DisplayLCID.ToString();
                try
                {
                    int LangCnt = -1;
                    // First throws InvalidOperationException when no language dictionary is merged
                    // yet, which sends control to the catch below. So the first call adds a
                    // dictionary, and later calls replace the existing one at the same index,
                    // keeping its precedence.
                    LangCnt = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/")));
                    if (LangCnt != -1)
                    {
                        rdLangDictionaryOld = new ResourceDictionary();
                        // Setting Source loads the XAML at once, so a missing file for this LCID
                        // throws here and also lands in the catch.
                        rdLangDictionaryOld.Source = new Uri(string.Format("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/{0}.xaml", strLang), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[LangCnt] = rdLangDictionaryOld;
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // DisplayLCID is written as a decimal number in the file name, e.g. 1033
                        // gives MultiLang/1033.xaml.
                        rdLangDictionary.Source = new Uri(string.Format("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/{0}.xaml", strLang), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception)
                    {
                        // An LCID without its own file falls back to the 1033 pack.
                        rdLangDictionary = new ResourceDictionary();
                        rdLangDictionary.Source = new Uri("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                    }
                    // Added at the end of the merged list, so its keys take precedence over
                    // earlier dictionaries.
                    Application.Current.Resources.MergedDictionaries.Add(rdLangDictionary);
                }

                // This is the CS_CommonAPI registry helper, not the C_Registry in this namespace.
                var Use_SIF = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Smart Image Finder", "Version");

                if (string.IsNullOrEmpty(Use_SIF))
                {
                    ErrorCode = 0;
                }
                else
                {
                    ErrorCode = 1;
                }
            }
            catch
            {
                ErrorCode = 0;
            }

            return ErrorCode;

        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // Created on the first call only. DataCenter keeps it for the language and theme
            // handlers, which skip their UI work while it is null.
            if (DataCenter.SIF_MainEntry == null)
                DataCenter.SIF_MainEntry = new UC_MainEntry();

            // The same instance is added to each grid passed in, taken off the earlier one first; a
            // WPF element can have only one parent at a time.
            Panel aOldParent = DataCenter.SIF_MainEntry.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.SIF_MainEntry);

            // Grid_Content must not be null. The control is appended after any children the grid
            // already has.
            Grid_Content.Children.Add(DataCenter.SIF_MainEntry);
        }

        public void Release()
        {
            // Matches are collected first and removed afterwards, because removing from
            // MergedDictionaries while the foreach enumerates it would make the enumerator throw.
            List<ResourceDictionary> rd = new List<ResourceDictionary>();
            foreach (ResourceDictionary rd2 in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                // Source is null-checked here, like the First lookups elsewhere.
                if (rd2.Source != null && rd2.Source.ToString().Contains("pack://application:,,,/CalteLor Image Finder;Component/"))
                {
                    rd.Add(rd2);
                }
            }

            // Removing by reference takes out the MultiLang and the Resources/Img dictionaries
            // together, since both sit under the matched prefix.
            for (int i = 0; i < rd.Count; i++)
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(rd[i]);


        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before anything else, so the queued log and the theme choice below both see
            // the new values.
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary UI_LightTray_Style = new ResourceDictionary();
            try
            {
                // BeginInvoke queues the log on the control's UI thread and returns at once. The
                // lambda reads DataCenter when it runs, not at this point.
                DataCenter.SIF_MainEntry?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter.SIF_MainEntry.WriteLog("Transfer_StructData : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                }));
                // Platform codes map to themes: 1 and 6 Darkmode, 2, 5 and 9 Lightmode, 3
                // EVADarkmode, 4 EVALightmode, 7 HighContrast, 8 Darkmode_NORDEVEX, 10 Lightmode_MH;
                // any other value keeps the current theme.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    int CntUI23 = -1;
                    // The matching dictionary is swapped in place, so its position in the merged
                    // list is kept. When no theme dictionary is merged yet, First throws, and the
                    // catch builds the dictionary for the same code and adds it instead.
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        // The URI contains no placeholders, so string.Format returns it unchanged.
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Darkmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/EVADarkmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/EVALightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/HighContrast.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Darkmode_NORDEVEX.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    int CntUI23 = -1;
                    CntUI23 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/")));
                    if (CntUI23 != -1)
                    {
                        UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode_MH.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[CntUI23] = UI_LightTray_Style;
                    }
                }
                // Queued after the swap. It is skipped when the swap throws, because the catch
                // does not queue it.
                DataCenter.SIF_MainEntry?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter.SIF_MainEntry.FoldercheckboxAdd();
                }));
            }
            catch (Exception ex)
            {
                // Reached when anything above throws, for instance when First finds no theme
                // dictionary. It picks the same file per code as the branches above; for a code
                // that is not listed, UI_LightTray_Style keeps no Source and an empty dictionary
                // is added.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6)
                    UI_LightTray_Style.Source = new Uri("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5)
                    UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/EVADarkmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/EVALightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    UI_LightTray_Style.Source = new Uri("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                    UI_LightTray_Style.Source = new Uri("pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Darkmode_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                    UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    UI_LightTray_Style.Source = new Uri(string.Format($"pack://application:,,,/CalteLor Image Finder;Component/Resources/Img/Lightmode_MH.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                // Added last, so it wins over any earlier dictionary with the same keys.
                Application.Current.Resources.MergedDictionaries.Add(UI_LightTray_Style);
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Never reassigned, so every command gets an empty reply.
            byte[] ReturnData = new byte[] { };

            if (SourceData != null)
            {
                // A zero from CompareBytes over the first 8 bytes is taken as a match with the
                // language header.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload after the header must hold at least four bytes for ToUInt32. For
                    // example, bytes 0x04 0x04 0x00 0x00 read on a little-endian machine give
                    // 0x0404, which is 1028.
                    byte[] tmpByte = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, tmpByte, 0, tmpByte.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(tmpByte, 0);
                    // Called for its side effect of refreshing DataCenter.DisplayName for the new
                    // LCID; the returned array is ignored.
                    DisplayName();

                    // Clearing the cache makes Title_Content_MultiLang load the dictionary for the
                    // new LCID instead of returning the old one.
                    DataCenter.resSIFLangDictionary = null;
                    Title_Content_MultiLang();
                    try
                    {
                        int LangCnt = -1;
                        // If no language dictionary is merged yet, First throws and the empty
                        // catch swallows it. The language then changes only in the cache and
                        // display name, and unlike MainEntry nothing is added.
                        LangCnt = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/")));
                        if (LangCnt != -1)
                        {
                            ResourceDictionary rdLangDictionary = new ResourceDictionary();
                            rdLangDictionary.Source = new Uri(string.Format("pack://application:,,,/CalteLor Image Finder;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[LangCnt] = rdLangDictionary;
                            // These calls run on the calling thread. The width change below goes
                            // through the text block's Dispatcher.Invoke, which blocks until the
                            // UI thread has applied it.
                            DataCenter.SIF_MainEntry?.FoldercheckboxAdd();
                            DataCenter.SIF_MainEntry?.ReserSearchBarBackground();
                            // LCID 1031 gives the average-colour text block a width of 350; every
                            // other LCID gets 260.
                            switch (DataCenter.PlatformInfo.DisplayLCID)
                            {
                                case 1031:
                                    DataCenter.SIF_MainEntry?.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() => DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 350));
                                    break;
                                default:
                                    DataCenter.SIF_MainEntry?.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() => DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 260));
                                    break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
            }

            return ReturnData;
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            // Ensures the cache is loaded for the current LCID before the lookup.
            Title_Content_MultiLang();
            string value = "";
            try
            {
                // A missing key gives null from the indexer. A non-string value makes the cast
                // throw, and a null name makes the indexer throw; in those cases the empty catch
                // leaves value as "".
                value = (string)DataCenter.resSIFLangDictionary[ResourceName];
            }
            catch
            {
            }
            // Only the title and description keys are localized. A null name or any other key
            // returns the English component name, and either localized key falls back to English
            // text when the lookup gave null or "".
            if (ResourceName == null)
            {
                return "Smart Image Finder";
            }
            else if (ResourceName == "T_Smart Image Finder_Utility_Title")
            {
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                else
                {
                    return "Smart Image Finder";
                }
            }
            else if (ResourceName == "T_Smart Image Finder_Utility_Desc")
            {
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                else
                {
                    return "Use AI engine to easily tag, sort and search the images you want.";
                }
            }
            else
            {
                return "Smart Image Finder";
            }
        }
        /// <summary>
        /// Loads the language dictionary only when the cache is null. If the LCID file is missing,
        /// setting Source throws and 1033 is tried instead. If that fails too, the cache stays as a
        /// non-null empty dictionary, so no further attempt is made until the language command
        /// clears it.
        /// </summary>
        private void Title_Content_MultiLang()
        {
            if (DataCenter.resSIFLangDictionary == null)
            {
                try
                {
                    DataCenter.resSIFLangDictionary = new ResourceDictionary();
                    // Same pack URI as in MainEntry, built with placeholders for the assembly name
                    // and the decimal LCID.
                    DataCenter.resSIFLangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/MultiLang/{1}.xaml", "CalteLor Image Finder", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception ex)
                {
                    try
                    {
                        DataCenter.resSIFLangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/MultiLang/1033.xaml", "CalteLor Image Finder"), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception tmpex)
                    {
                    }
                }
            }
        }
    }
}
