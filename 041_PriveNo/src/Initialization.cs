/*
 * Rebuilds the application-level language and theme resources for the component. CreateMultiLang
 * first strips every merged dictionary whose source lies under the component's pack URI prefix. It
 * then loads a language dictionary named after the display LCID and a theme dictionary chosen by
 * the UI platform code, and appends both to Application.Current.Resources. It reads
 * DataCenter.PlatformInfo, so that must be set before the call, and it keeps the two new
 * dictionaries in static fields.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;

namespace PriveNo
{
    static class Initialization
    {
        #region Resource Dictionary
        /// <summary>
        /// Language dictionary loaded by the last CreateMultiLang call; later language swaps
        /// replace the merged entry by index and do not update this field.
        /// </summary>
        internal static ResourceDictionary MultiLang;
        /// <summary>
        /// Theme dictionary loaded by the last CreateMultiLang call, kept in the same way as
        /// MultiLang.
        /// </summary>
        internal static ResourceDictionary rStyleDictionary;
        internal static void CreateMultiLang()
        {
            List<ResourceDictionary> _localResource = new List<ResourceDictionary>();
            string T_MultiLang;
            // Matches are collected first and removed in a second loop, because removing inside
            // this foreach would change the collection under its enumerator. Dictionaries with a
            // null Source are never removed.
            foreach (var c in Application.Current.Resources.MergedDictionaries)
            {
                if (c.Source != null)
                {
                    if (c.Source.ToString().Contains($"pack://application:,,,/RENNEZO Engine;Component/"))
                    {
                        _localResource.Add(c);
                    }
                }
            }
            for (int i = 0; i < _localResource.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(_localResource[i]);
            }
            MultiLang = new ResourceDictionary();
            // The LCID is formatted as a plain decimal number, so a DisplayLCID of 1041 selects
            // MultiLang/1041.xaml.
            T_MultiLang = DataCenter.PlatformInfo.DisplayLCID.ToString();
            // Setting Source loads the XAML at once, so a language with no matching dictionary
            // throws here and the catch falls back to the fixed 1033 dictionary; if that one also
            // fails to load, the exception leaves the method before anything is added.
            try
            {
                MultiLang.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/MultiLang/{T_MultiLang}.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri("pack://application:,,,/RENNEZO Engine;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // The language dictionary is appended before the theme, so the theme sits later in
            // MergedDictionaries and wins any key both define, since WPF searches merged
            // dictionaries from last to first.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);
            rStyleDictionary = new ResourceDictionary();
            try
            {
                // Several codes share a theme: 1, 6 and 21 load Dark, 2, 5 and 22 load Light, and
                // any code not listed, such as 9, also falls through to Light.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 21:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                    case 5:
                    case 22:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 7:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 12:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Disney.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 13:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 14:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        rStyleDictionary.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // A theme file that fails to load falls back to Light.
                rStyleDictionary.Source = new Uri("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }
        #endregion
    }
}
