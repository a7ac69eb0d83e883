using System;
using System.Collections.Generic;
using System.Windows;

namespace UC_Dynamic
{
    /// <summary>
    /// Loads this component's language strings and theme resources into the application resources.
    /// </summary>
    internal static class Initialization
    {
        internal static ResourceDictionary MultiLang;
        internal static ResourceDictionary rStyleDictionary;

        /// <summary>
        /// Called from MainEntry on the UI thread; calling it again replaces this component's
        /// dictionaries instead of stacking them.
        /// </summary>
        internal static void CreateMultiLang()
        {
            List<ResourceDictionary> rDictionary = new List<ResourceDictionary>();
            foreach (var value in Application.Current.Resources.MergedDictionaries)
            {
                if (value.Source != null && value.Source.ToString().Contains("pack://application:,,,/UC_Gaming Mode;Component/"))
                {
                    rDictionary.Add(value);
                }
            }

            for (int i = 0; i < rDictionary.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(rDictionary[i]);
            }

            MultiLang = new ResourceDictionary();
            try
            {
                MultiLang.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri(@"pack://application:,,,/UC_Gaming Mode;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            // The same theme files as PluginClass.Transfer_StructData, which later swaps this
            // dictionary in place.
            rStyleDictionary = new ResourceDictionary();
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 2:
                    rStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/GM_Light.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 3:
                    rStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/EVA_GM_Dark.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 4:
                    rStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/EVA_GM_Light.xaml", UriKind.RelativeOrAbsolute);
                    break;
                default:
                    rStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/GM_Dark.xaml", UriKind.RelativeOrAbsolute);
                    break;
            }
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }
    }
}
