/*
 * Replaces this module's WPF resources across the whole application. It first removes any merged
 * dictionaries that were loaded from this assembly's pack URI. It then merges a language
 * dictionary chosen by the platform's display locale ID, followed by a style dictionary chosen by
 * the UI platform. Both dictionaries are kept in static fields so other code can reach them after
 * CreateMultiLang runs. Calling it again swaps the module's dictionaries instead of stacking
 * copies, because the removal pass always runs first.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;

namespace UC_Cube_Fan
{
    internal static class Initialization
    {
        /// <summary>
        /// Language dictionary created and merged by CreateMultiLang; each call replaces it with a
        /// new instance.
        /// </summary>
        internal static ResourceDictionary MultiLang;
        /// <summary>
        /// Theme dictionary created and merged by CreateMultiLang after MultiLang.
        /// </summary>
        internal static ResourceDictionary rStyleDictionary;

        internal static void CreateMultiLang()
        {
            //清除先前的語系檔
            List<ResourceDictionary> MergedDictionaries = new List<ResourceDictionary>();
            // Matches are gathered here and removed in a second loop, because removing from
            // MergedDictionaries inside this foreach would change the collection being enumerated
            // and throw.
            foreach (ResourceDictionary DiacReframeworkary in Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries with no Source, such as ones built in code, are skipped, so only
                // those loaded from this assembly's URI are removed.
                if (DiacReframeworkary.Source != null && DiacReframeworkary.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/"))
                {
                    MergedDictionaries.Add(DiacReframeworkary);
                }
            }
            for (int i = 0; i < MergedDictionaries.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(MergedDictionaries[i]);
            }

            // 根據 System Language ID 動態載入語系檔
            MultiLang = new ResourceDictionary();
            // The numeric locale ID becomes the file name; an ID of 1033 loads
            // MultiLang/1033.xaml.
            string sDisplayLCID = DataCenter.PlatformInfo.DisplayLCID.ToString(DataCenter.TheCulture);
            // Setting Source loads the file at once, so an ID with no matching file throws here
            // and the catch falls back to 1033.xaml.
            try
            {
                MultiLang.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/MultiLang/{0}.xaml", sDisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri("pack://application:,,,/UC_Cube Fan;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // The language dictionary goes in before the style dictionary; WPF searches merged
            // dictionaries from last to first, so on a shared key the style entry wins.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            rStyleDictionary = new ResourceDictionary();
            try
            {
                // Three dark platforms share Dark.xaml and three light ones share Light.xaml; any
                // unlisted value falls to Light.xaml through the default branch.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)enumUI_Platform.Dark_W8:
                    case (int)enumUI_Platform.Dark_W10:
                    case (int)enumUI_Platform.MysticLight_Dark:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.Stealth_W8:
                    case (int)enumUI_Platform.Light_W10:
                    case (int)enumUI_Platform.MysticLight_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.EVA_Dark:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.EVA_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.HighContrast:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.MonsterHunter:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.STALKER2:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)enumUI_Platform.Disney:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // If the themed file fails to load, Light.xaml is used so a style dictionary is
                // always merged.
                rStyleDictionary.Source = new Uri("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }
    }
}
