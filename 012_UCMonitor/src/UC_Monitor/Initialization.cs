/*
 * Loads the language and image-style resource dictionaries for the component into the
 * application-wide WPF resources. CreateMultiLang first removes any dictionaries this component
 * merged earlier. It then adds a language dictionary chosen by PlatformInfo.DisplayLCID and a
 * style dictionary chosen by PlatformInfo.UI_Platform, each with a fallback when loading fails. It
 * reads DataCenter.PlatformInfo, so that field has to be set before the call. It touches
 * Application.Current resources, so it belongs on the UI thread.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using UC_Monitor;

namespace UC_Monitor
{
    static class Initialization
    {
        /// <summary>
        /// Holds the language dictionary currently merged; it is replaced on every call.
        /// </summary>
        internal static ResourceDictionary MultiLang;
        internal static ResourceDictionary rStyleDictionary;

        /// <summary>
        /// Repeated calls replace rather than stack the component's dictionaries, because the
        /// earlier ones are removed first.
        /// </summary>
        internal static void CreateMultiLang()
        {
            // Matches are gathered first and removed afterwards, because removing from
            // MergedDictionaries inside the foreach would invalidate the enumerator and throw.
            List<ResourceDictionary> AddedDictionaries = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                // Only dictionaries loaded from this component's pack URI are removed; those with
                // no Source, or from other assemblies, stay in place.
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/"))
                {
                    AddedDictionaries.Add(dictionary);
                }
            }

            for (int i = 0; i < AddedDictionaries.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(AddedDictionaries[i]);
            }

            MultiLang = new ResourceDictionary();
            // Invariant formatting keeps the LCID as plain digits, so 1033 becomes
            // MultiLang/1033.xaml.
            string langID = DataCenter.PlatformInfo.DisplayLCID.ToString(DataCenter.TheCulture);
            try
            {
                MultiLang.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/MultiLang/{0}.xaml", langID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // If the dictionary for the LCID cannot be loaded, the 1033 file is used instead.
                MultiLang.Source = new Uri("pack://application:,,,/UC_Monitor;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            //Img Style
            rStyleDictionary = new ResourceDictionary();
            try
            {
                // UI_Platform is an int, so each enum member is cast for the comparison. Several
                // dark or light variants share one file, and any value not listed falls through to
                // Light.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)Enum_UI_Platform.Dark:
                    case (int)Enum_UI_Platform.PELRAVEL_PC_Dark:
                    case (int)Enum_UI_Platform.PELRAVEL_PC_v2_Dark:
                    case (int)Enum_UI_Platform.GP_PACDD22_2235_Dark:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.Light:
                    case (int)Enum_UI_Platform.PELRAVEL_PC_Light:
                    case (int)Enum_UI_Platform.PELRAVEL_PC_v2_Light:
                    case (int)Enum_UI_Platform.NVIDIA_GPU2211_up_Light:
                    case (int)Enum_UI_Platform.GP_PACDD22_2235_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.EVA_Dark:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.EVA_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.PELRAVEL_PC_v2_HighContrast:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.GP_MonsterHunter_StainlessSteel_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.GP_STALKER2_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.GP_DisneyDebut_Board221111_Light:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // A load failure in any branch also ends on Light.xaml.
                rStyleDictionary.Source = new Uri("pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml", System.UriKind.RelativeOrAbsolute);
            }
            // Added after MultiLang, so for a key defined in both, lookups find this dictionary's
            // value, because later merged dictionaries take precedence.
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }


    }
}
