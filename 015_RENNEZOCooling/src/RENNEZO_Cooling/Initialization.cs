/*
 * Rebuilds this component's WPF resources. CreateMultiLang first removes every merged dictionary
 * loaded from this assembly, then adds a language dictionary chosen by the display LCID and a
 * style dictionary chosen by the UI platform. DataCenter.PlatformInfo must be set before the call,
 * because both choices read it. Both new dictionaries are also kept in static fields.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Security.Principal;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Runtime.Remoting.Lifetime;
using System.Security.AccessControl;


namespace RENNEZO_Cooling
{
    internal static class Initialization
    {
        #region Component 多語系檔建立

        //多語系檔
        internal static ResourceDictionary MultiLang;
        /// <summary>
        /// The style dictionary picked from PlatformInfo.UI_Platform, added after MultiLang.
        /// </summary>
        internal static ResourceDictionary rStyleDictionary;
        /// <summary>
        /// 建立多語系
        /// </summary>
        internal static void CreateMultiLang()
        {
            #region 移除舊有的多語系檔   2019/06/26
            // Matches are gathered first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it would throw.
            List<ResourceDictionary> oldMultiLangList = new List<ResourceDictionary>();
            foreach (ResourceDictionary resDic in Application.Current.Resources.MergedDictionaries)
            {
                //多語系檔案判斷方式以UC_AI Cooling為關鍵字來判斷是否為當前component所使用的檔案 
                //原先使用MultiLang判斷的方式導致Tab切換時Component的多語系檔會產生影響UC_AI Cooling組件中
                if (resDic.Source != null && resDic.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/"))
                {
                    oldMultiLangList.Add(resDic);
                }
            }
            for (int i = 0; i < oldMultiLangList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(oldMultiLangList[i]);
            }
            #endregion
            MultiLang = new ResourceDictionary();
            // The LCID number becomes the file name. For example, 1033 loads MultiLang/1033.xaml.
            string languageCode = Convert.ToString(DataCenter.PlatformInfo.DisplayLCID);

            try
            {
                // Setting Source loads the XAML, so a missing language file throws here and falls
                // back to 1033.xaml. If that file also fails, the exception is not caught.
                MultiLang.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/MultiLang/{0}.xaml", languageCode), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri(@"pack://application:,,,/RENNEZO Cooling;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);
         

            rStyleDictionary = new ResourceDictionary();
            try
            {
                // Several platform values share one theme file. Any value not listed falls to the
                // default and gets Light.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (Byte)ChoiceUIPlatform.DarkMode:
                    case (Byte)ChoiceUIPlatform.DarkMode_3CProduct:
                    case (Byte)ChoiceUIPlatform.DarkMode_Golden:
                    case (Byte)ChoiceUIPlatform.Creator_DarkMode:
                    case (Byte)ChoiceUIPlatform.SE_Dark:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.LightMode:
                    case (Byte)ChoiceUIPlatform.LightMode_3CProduct:
                    // The raw value 9 is grouped with the light themes.
                    case 9:
                    case (Byte)ChoiceUIPlatform.LightMode_Golden:
                    case (Byte)ChoiceUIPlatform.Creator_PopArtMode:
                    case (Byte)ChoiceUIPlatform.SE_Light:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.EVA_DarkMode:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.EVA_LightMode:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.HighContrast:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.MonsterHunter:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.STALKER2:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (Byte)ChoiceUIPlatform.Disney:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        rStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // Any failure while loading the chosen theme falls back to Light.xaml.
                rStyleDictionary.Source = new Uri(@"pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
            }
            // Added after MultiLang, so if both define the same key, lookups resolve to the style
            // dictionary.
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);

        }
        #endregion



    }
}
