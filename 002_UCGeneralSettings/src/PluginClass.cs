/*
 * Implements the host's IPlugin_UI contract for this component. The host pushes in platform info,
 * the component ID and a feedback handler, all kept in DataCenter; MainEntry asks EX_Support
 * whether the component is supported and builds the UC_MainEntry view, which MapToContent places
 * into a host grid. Language and skin are switched by replacing entries in
 * Application.Current.Resources.MergedDictionaries found by their pack-URI prefix, and Release
 * removes every dictionary under this assembly's prefix. DataCenter.PlatformInfo has to be set
 * through Transfer_StructData before MainEntry and DisplayName give meaningful results, as both
 * read it.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace UC_General_Settings
{
    public class PluginClass : IPlugin_UI
    {
        public void ComponentID(int ID) => DataCenter.ComponentID = ID;

        public string ComponentName() => DataCenter.ComponentName;

        public string[] FeatureName() => DataCenter.FeatureName;

        /// <summary>
        /// Picks a localized name from DataCenter.PlatformInfo.DisplayLCID, stores it in
        /// DataCenter.DisplayName and returns that same array. For example an LCID of 0x0415 yields
        /// the single entry "Ustawienia główne", while an LCID with no case here, such as 0x0413,
        /// falls to the default and yields "General Settings". Transfer_Command calls this after a
        /// language change so the stored name follows the new LCID.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 0x0404:
                    DataCenter.DisplayName = new string[] { "一般設定" };
                    break;
                case 0x0407:
                    DataCenter.DisplayName = new string[] { "Allgemeine Einstellungen" };
                    break;
                case 0x0409:
                    DataCenter.DisplayName = new string[] { "General Settings" };
                    break;
                case 0x040c:
                    DataCenter.DisplayName = new string[] { "Paramètres généraux" };
                    break;
                case 0x0410:
                    DataCenter.DisplayName = new string[] { "Impostazioni generali" };
                    break;
                case 0x0411:
                    DataCenter.DisplayName = new string[] { "一般設定" };
                    break;
                case 0x0412:
                    DataCenter.DisplayName = new string[] { "일반 설정" };
                    break;
                case 0x0415:
                    DataCenter.DisplayName = new string[] { "Ustawienia główne" };
                    break;
                case 0x0419:
                    DataCenter.DisplayName = new string[] { "Общие настройки" };
                    break;
                case 0x041f:
                    DataCenter.DisplayName = new string[] { "Genel Ayarlar" };
                    break;
                case 0x0804:
                    DataCenter.DisplayName = new string[] { "基础设置" };
                    break;
                case 0x0816:
                    DataCenter.DisplayName = new string[] { "Configurações gerais" };
                    break;
                case 0x0c0a:
                    DataCenter.DisplayName = new string[] { "Ajustes generales" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "General Settings" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 1 only when EX_Support reports this component as supported, after creating the
        /// view; otherwise returns -1. The language dictionary is loaded only on the -1 path: every
        /// dictionary under this assembly's pack prefix is removed and one for the current LCID is
        /// merged, which Transfer_MultiLang and Transfer_Command later look up. On the supported
        /// path no dictionary is merged here.
        /// </summary>
        public int MainEntry()
        {
            DataCenter._Support = new EX_Support(DataCenter.PlatformInfo);
            if (DataCenter._Support.ParseIsSupport(DataCenter.ComponentName))
            {
                DataCenter.MainEntry = new UC_MainEntry();
                return 1;
            }
            else
            {
                ResourceDictionary langRd = new ResourceDictionary();
                List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
                // Matches are collected first and removed in a second loop, because removing from
                // MergedDictionaries while a foreach enumerates it would invalidate the
                // enumerator.
                foreach (ResourceDictionary MergedItem in Application.Current.Resources.MergedDictionaries)
                {
                    // Dictionaries without a Source are skipped by the null check; the prefix test
                    // matches skin files too, so for example .../Component/Resources/Dark.xaml is
                    // removed along with the language file.
                    if (!ReferenceEquals(MergedItem.Source, null) && MergedItem.Source.ToString().Contains(@"pack://application:,,,/UC_General Settings;Component/"))
                    {
                        dictionaryList.Add(MergedItem);
                    }
                }

                for (int i = 0; i < dictionaryList.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
                }

                // Assigning Source makes WPF load the dictionary at once, so an LCID with no
                // matching Langs file throws here and the 1033 file is tried instead; if that
                // assignment also throws, the exception leaves MainEntry.
                try
                {
                    langRd.Source = new Uri($@"pack://application:,,,/UC_General Settings;Component/Langs/{DataCenter.PlatformInfo.DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    langRd.Source = new Uri($@"pack://application:,,,/UC_General Settings;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                Application.Current.Resources.MergedDictionaries.Add(langRd);
            }
            return -1;
        }

        public void MapToContent(string FeatureName, Grid Grid_Main)
        {
            // The view is created here as well, so mapping still works after MainEntry returned -1
            // without building it.
            if (DataCenter.MainEntry == null) DataCenter.MainEntry = new UC_MainEntry();
            // A WPF element can have only one parent, so the shared view is detached from its
            // previous Panel before being added to Grid_Main; if the old parent is not a Panel the
            // cast gives null and nothing is removed.
            Panel aOldParent = DataCenter.MainEntry.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.MainEntry);

            Grid_Main.Children.Add(DataCenter.MainEntry);
        }

        /// <summary>
        /// Removes every merged dictionary whose Source lies under this assembly's pack prefix,
        /// language and skin dictionaries alike, with the same collect-then-remove pattern as
        /// MainEntry.
        /// </summary>
        public void Release()
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary MergedItem in Application.Current.Resources.MergedDictionaries)
            {
                if (!ReferenceEquals(MergedItem.Source, null) && MergedItem.Source.ToString().Contains(@"pack://application:,,,/UC_General Settings;Component/"))
                {
                    dictionaryList.Add(MergedItem);
                }
            }

            for (int i = 0; i < dictionaryList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
            }
        }

        /// <summary>
        /// Handles one host command and always returns an empty array; null or non-matching
        /// commands change nothing. A command matches when C_API.CompareBytes returns 0 over its
        /// first eight bytes against DataCenter.CMD_Change_UIStyle_Language, and the bytes after
        /// that header are read as a UInt32 LCID. For example a 12-byte command gives a 4-byte
        /// temp, and BitConverter reads it in machine byte order, so on a little-endian machine 09
        /// 04 00 00 becomes 0x0409.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    byte[] temp = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, temp, 0, temp.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(temp, 0);
                    // Refreshes DataCenter.DisplayName for the new LCID before the language
                    // resources are swapped.
                    DisplayName();
                    try
                    {
                        int idx_LangRd = -1;
                        // First throws when no language dictionary is merged, and the empty catch
                        // then leaves resources unchanged; when First succeeds, IndexOf finds the
                        // very element it returned, so idx_LangRd is a valid index.
                        idx_LangRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && X.Source.ToString().Contains(@"pack://application:,,,/UC_General Settings;Component/Langs/")));

                        if (idx_LangRd != -1)
                        {
                            ResourceDictionary Rd_Lang = new ResourceDictionary();
                            Rd_Lang.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
                            // Assigning by index keeps the dictionary's position in
                            // MergedDictionaries, so the new language keeps the same lookup
                            // precedence relative to the other merged dictionaries.
                            Application.Current.Resources.MergedDictionaries[idx_LangRd] = Rd_Lang;
                        }
                    }
                    catch { }
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Looks ResourceName up in the first merged language dictionary and returns its text. If
        /// no language dictionary is merged FirstOrDefault yields null, and if the key is absent
        /// the indexer yields null; either way the ToString call throws, the catch swallows it and
        /// string.Empty is returned.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string temp = string.Empty;
            try
            {
                temp = Application.Current.Resources.MergedDictionaries.Where(x => !ReferenceEquals(x.Source, null) && Convert.ToString(x.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Langs/")).FirstOrDefault()[ResourceName].ToString();
            }
            catch { }
            return temp;
        }

        /// <summary>
        /// Stores the platform info at once, then queues the skin change on the UI thread with
        /// BeginInvoke, so this method returns before the skin is applied. The queued code reads
        /// DataCenter.PlatformInfo when it runs rather than the parameter, so a later call landing
        /// first decides which skin is chosen.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ResourceDictionary skinDict = new ResourceDictionary();
                try
                {
                    // UI_Platform selects the skin file: 1, 6, 21 or 14 gives Dark.xaml; 2, 5, 9,
                    // 22 or 13 gives Light.xaml; 7, 8, 10 and 11 each give their own file; any
                    // other value changes nothing. Each branch replaces the existing Resources
                    // dictionary at its own index, keeping merge order.
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 14)
                    {
                        int idx_SkinRd = -1;
                        // If no Resources dictionary is merged yet, First throws and control moves
                        // to the catch below, which appends the skin instead; so the first call
                        // adds a skin dictionary and later calls replace it.
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                // Once the view exists, the dictionary is passed through its
                                // LoadResourceImage and whatever that returns is merged; before
                                // the view exists the dictionary is merged as loaded.
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 13)
                    {
                        int idx_SkinRd = -1;
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        int idx_SkinRd = -1;
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 8)
                    {
                        int idx_SkinRd = -1;
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        int idx_SkinRd = -1;
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        int idx_SkinRd = -1;
                        idx_SkinRd = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => !ReferenceEquals(X.Source, null) && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_General Settings;Component/Resources/")));

                        if (idx_SkinRd != -1)
                        {
                            skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                            if (DataCenter.MainEntry != null)
                            {
                                skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                            }
                            Application.Current.Resources.MergedDictionaries[idx_SkinRd] = skinDict;
                        }
                    }
                }
                catch (Exception)
                {
                    // Reached when no skin dictionary was merged yet or a step above threw: the
                    // same UI_Platform mapping is rebuilt, and the result is appended with Add
                    // instead of replacing an index.
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 14)
                    {
                        skinDict.Source = new Uri($@"pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if(DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 13)
                    {
                        skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 8)
                    {
                        skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        skinDict.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    if (DataCenter.MainEntry != null)
                    {
                        skinDict = DataCenter.MainEntry.LoadResourceImage(skinDict);
                    }
                    Application.Current.Resources.MergedDictionaries.Add(skinDict);
                }
            }));
        }

        /// <summary>
        /// Keeps the host's feedback handler in DataCenter for the rest of the component, replacing
        /// any earlier one.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler) => DataCenter.Transfer_ToUI = FeedBackHandler;
    }
}
