/*
 * Loads the WPF resource dictionaries for language and visual style. It first removes any of this
 * component's dictionaries already merged into the application resources. It then adds a language
 * dictionary chosen by PlatformInfo.DisplayLCID and a style dictionary chosen by
 * PlatformInfo.UI_Platform. Because old entries are removed first, calling CreateMultiLang again
 * after a language or theme change swaps the dictionaries instead of stacking them.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace UC_Dynamic
{
    internal static class Initialization
    {
        /// <summary>
        /// These hold the dictionaries loaded by the latest call, and each call replaces both.
        /// </summary>
        internal static ResourceDictionary MultiLang;
        internal static ResourceDictionary rStyleDictionary;

        #region CreateMultiLang
        internal static void CreateMultiLang()
        {

            List<ResourceDictionary> rDictionary = new List<ResourceDictionary>();
            // Matches are collected first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it with foreach would throw
            // InvalidOperationException.
            foreach (var value in Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries with no Source, and those whose path lacks this component's prefix,
                // are left in place.
                if (value.Source != null && value.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/"))
                {
                    rDictionary.Add(value);
                }
            }

            for (int i = 0; i < rDictionary.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(rDictionary[i]);
            }



            MultiLang = new ResourceDictionary();
            // For example, DisplayLCID 1033 formats to "1033", and the path becomes
            // .../MultiLang/1033.xaml.
            var input = DataCenter.PlatformInfo.DisplayLCID.ToString(DataCenter.TheCulture);
            try
            {
                // Setting Source loads the file at once, so a missing language file throws here
                // and falls to the catch.
                MultiLang.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/MultiLang/{0}.xaml", input), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // Any failure falls back to the 1033 file.
                MultiLang.Source = new Uri(@"pack://application:,,,/UC_Monitor;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }


            #region 加入新的語系資料到MergedDictionaries
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            #endregion


            rStyleDictionary = new ResourceDictionary();
            try
            {
                // UI_Platform values 1 to 4 map to Dark, Light, EVA_Dark and EVA_Light. Any other
                // value leaves Source unset, so an empty dictionary is added below.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                        // The format strings have no placeholders, so String.Format returns them
                        // unchanged.
                        rStyleDictionary.Source = new Uri(String.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                        rStyleDictionary.Source = new Uri(String.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        rStyleDictionary.Source = new Uri(String.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        rStyleDictionary.Source = new Uri(String.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                }


            }
            catch (Exception)
            {
                // If loading the chosen style fails, Dark is loaded instead.
                rStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml", UriKind.RelativeOrAbsolute);
            }
            // Added after the language dictionary; in WPF, a later merged dictionary wins over
            // earlier ones when both define the same key.
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }
        #endregion
    }
}
