/*
 * Implements the host's IPlugin_UI contract for the Super Charger module. The host sets the ID,
 * passes platform info and asks for names, then creates the single panel with MainEntry and places
 * it in a grid with MapToContent. Transfer_StructData swaps the merged image dictionary to match
 * the theme. DisplayName and Transfer_MultiLang read the localized title from the language
 * dictionary that Title_Content_MultiLang caches in DataCenter. Transfer_Command handles a
 * language change by reloading that cache and the window's merged language dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using CS_CommonAPI;
using static UC_Dynamic.DataCenter;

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

        /// <summary>
        /// Loads the cached dictionary if needed and resets the name to the English default. It
        /// then replaces the name with the T_Super_Charger entry only when that entry exists and is
        /// non-empty. Any failure while reading leaves the default, and the result is also stored
        /// in DataCenter.DisplayName.
        /// </summary>
        public string[] DisplayName()
        {
            Title_Content_MultiLang();
            DataCenter.DisplayName = new string[1] { "Super Charger" };
            try
            {
                string strSuperCharger = "Super Charger";
                if (DataCenter.res_SuperChargerDictionary.Contains(@"T_Super_Charger"))
                {
                    strSuperCharger = (string)DataCenter.res_SuperChargerDictionary[@"T_Super_Charger"];
                    if (!string.IsNullOrEmpty(strSuperCharger))
                    {
                        DataCenter.DisplayName = new String[1] { strSuperCharger };
                    }
                }
            }
            catch (Exception)
            {
            }
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Only the key T_Super Charger_Utility_Title is translated: it looks up T_Super_Charger in
        /// the cached dictionary and falls back to the English name. The description key and any
        /// other non-empty name return an empty string, while a null or empty name returns the
        /// English name.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            Title_Content_MultiLang();
            if (!string.IsNullOrEmpty(ResourceName))
            {
                if ((null != DataCenter.res_SuperChargerDictionary) && ("T_Super Charger_Utility_Title" == ResourceName))
                {
                    ResourceName = @"T_Super_Charger";
                    try
                    {
                        string strSuperCharger = "Super Charger";
                        if (DataCenter.res_SuperChargerDictionary.Contains(ResourceName))
                        {
                            strSuperCharger = (string)DataCenter.res_SuperChargerDictionary[ResourceName];
                            if (!string.IsNullOrEmpty(strSuperCharger))
                            {
                                return strSuperCharger;
                            }
                        }
                    }
                    catch
                    {
                    }
                    return "Super Charger";
                }

                else if ("T_Super Charger_Utility_Title" == ResourceName)
                {
                    return "Super Charger";
                }

                else if ("T_Super Charger_Utility_Desc" == ResourceName)
                {
                    return string.Empty;
                }
                return string.Empty;
            }
            return "Super Charger";
        }


        /// <summary>
        /// Creates the panel on the first call and reuses it on later calls. It returns
        /// PluginStartTpye.TYPE_MAIN every time.
        /// </summary>
        public int MainEntry()
        {
            if (null == DataCenter.UC_SC_MainEntry)
            {
                DataCenter.UC_SC_MainEntry = new UC_SC_MainWindow();
            }


            return (int)CS_CommonAPI.PluginStartTpye.TYPE_MAIN;
        }

        /// <summary>
        /// MainEntry must have run first, because UC_SC_MainEntry is null until then.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The single shared panel is added here. WPF lets an element have only one parent, so
            // it is taken off any earlier grid first.
            Panel aOldParent = DataCenter.UC_SC_MainEntry.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.UC_SC_MainEntry);

            Grid_Content.Children.Add(DataCenter.UC_SC_MainEntry);
        }

        /// <summary>
        /// Removes every merged application dictionary whose source is under this module's pack
        /// URI, including the image and language dictionaries the module adds.
        /// </summary>
        public void Release()
        {
            //Remove the resource Dictionary of this module.
            var res_TempList = new List<ResourceDictionary>();
            // Matches are collected first because removing from MergedDictionaries while the
            // foreach enumerates it would make the enumeration fail.
            foreach (var Dic in Application.Current.Resources.MergedDictionaries)
            {
                if (Dic.Source != null && Dic.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/"))
                {
                    res_TempList.Add(Dic);
                }
            }

            for (int Index = 0; Index < res_TempList.Count; Index++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(res_TempList[Index]);
            }
        }

        /// <summary>
        /// Stores the platform info, then merges the image dictionary for its UI_Platform. Dark,
        /// Light, EVA_Dark and EVA_Light each have their own file, and any other value uses Dark.
        /// The panel and the language cache read DisplayLCID from the stored info, so they use the
        /// language given here only if they are built afterwards.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            //Init the platform copy of the data structure.
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary res_ImgResource = new ResourceDictionary();
            int index = -1;
            try
            {
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (byte)(int)(Enum_UI_Platform.Dark):
                        // First throws when no Img dictionary is merged yet, as on the first call,
                        // and the catch below then appends one. Later calls replace the existing
                        // entry at the same index, so only one theme dictionary stays merged.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/")))));
                        if (-1 != index)
                        {
                            res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = res_ImgResource;
                        }
                        break;
                    case (byte)(int)(Enum_UI_Platform.Light):
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => (X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/"))));
                        if (-1 != index)
                        {
                            res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = res_ImgResource;
                        }
                        break;
                    case (byte)(int)(Enum_UI_Platform.EVA_Dark):
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/")))));
                        if (-1 != index)
                        {
                            res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = res_ImgResource;
                        }
                        break;
                    case (byte)(int)(Enum_UI_Platform.EVA_Light):
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/")))));
                        if (-1 != index)
                        {
                            res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = res_ImgResource;
                        }
                        break;
                    default:
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/")))));
                        if (-1 != index)
                        {
                            res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = res_ImgResource;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // Reached when no image dictionary was found or the swap failed. It chooses the
                // file by platform as above and adds it as a new merged dictionary.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (byte)(int)(Enum_UI_Platform.Dark):
                        res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (byte)(int)(Enum_UI_Platform.Light):
                        res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (byte)(int)(Enum_UI_Platform.EVA_Dark):
                        res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (byte)(int)(Enum_UI_Platform.EVA_Light):
                        res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        res_ImgResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
                Application.Current.Resources.MergedDictionaries.Add(res_ImgResource);
            }
        }

        /// <summary>
        /// Always returns an empty array. A message is acted on only when CompareBytes returns
        /// non-zero against CMD_SendUWP_Version and zero against CMD_Change_UIStyle_Language.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] DataTemp = new byte[] { };
            if (null != SourceData)
            {
                if (0 != C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8))
                {
                    if (0 == C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8))
                    {
                        // The payload after the eight-byte header carries the new LCID in its
                        // first four bytes, so it must be at least four bytes long. Example: a
                        // 12-byte message leaves a 4-byte payload, which is read as one UInt32.
                        DataTemp = new byte[SourceData.Length - CMD_Change_UIStyle_Language.Length];
                        Array.Copy(SourceData, CMD_Change_UIStyle_Language.Length, DataTemp, 0, DataTemp.Length);
                        PlatformInfo.DisplayLCID = BitConverter.ToUInt32(DataTemp, 0);

                        // Clearing the cache forces Title_Content_MultiLang to load the dictionary
                        // for the new LCID. DisplayName then refreshes the stored display name
                        // from it.
                        res_SuperChargerDictionary = null;
                        Title_Content_MultiLang();
                        DisplayName();

                        // The window's merged language dictionary exists only after the panel was
                        // created, so it is replaced only in that case.
                        if (null != DataCenter.UC_SC_MainEntry)
                        {
                            int index = -1;
                            try
                            {
                                // First throws when no MultiLang dictionary is merged, which
                                // leaves index at -1, so the catch does nothing. If loading the
                                // new source fails after the entry was found, the catch puts the
                                // 1033 file at that index instead.
                                index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => (X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/MultiLang/"))));
                                if (-1 != index)
                                {
                                    ResourceDictionary res_Report = new ResourceDictionary();
                                    res_Report.Source = new Uri(string.Format(@"pack://application:,,,/UC_Super Charger;Component/MultiLang/" + PlatformInfo.DisplayLCID + @".xaml"), UriKind.RelativeOrAbsolute);
                                    Application.Current.Resources.MergedDictionaries[index] = res_Report;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (-1 != index)
                                    {
                                        ResourceDictionary res_Report = new ResourceDictionary();
                                        res_Report.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                                        Application.Current.Resources.MergedDictionaries[index] = res_Report;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }

            return new byte[0];
        }

        /// <summary>
        /// Keeps the host's feedback handler in DataCenter.Transfer_ToUI.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Loads the language dictionary only when the cache is empty. It uses the file named after
        /// DisplayLCID and falls back to 1033 if setting that source throws. The dictionary object
        /// is created before its source is set, so the cache is non-null afterwards even if both
        /// loads fail, and callers then keep their English defaults.
        /// </summary>
        public void Title_Content_MultiLang()
        {
            if (null == DataCenter.res_SuperChargerDictionary)
            {
                try
                {
                    DataCenter.res_SuperChargerDictionary = new ResourceDictionary();
                    DataCenter.res_SuperChargerDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Super Charger;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    try
                    {
                        DataCenter.res_SuperChargerDictionary.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
