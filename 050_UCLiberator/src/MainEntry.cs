/*
 * Loads the component's WPF resource dictionaries into DataCenter._MainUI: fonts and common
 * styles, a language file chosen by display LCID, and a theme chosen by UI platform number. Each
 * method stores its new dictionary in a DataCenter field and merges it into the main UI's
 * MergedDictionaries. DataCenter._MainUI and DataCenter.PlatformInfo must therefore be set before
 * any of them runs. Later merged dictionaries take precedence when keys repeat, so the order in
 * which callers run these methods decides which definitions win.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace UC_Liberator
{
    public class MainEntry
    {
        public MainEntry()
        {  
           
        }


        /// <summary>
        /// Unlike the other two methods, this one has no try/catch, so a missing resource file or a
        /// null _MainUI throws to the caller.
        /// </summary>
        internal void Resources_Base()
        {
            #region Font
            DataCenter.ResDict_Font = new ResourceDictionary();
            DataCenter.ResDict_Font.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
            // Remove before Add keeps this exact instance from being merged twice. Removal
            // compares instances, so it only affects the dictionary just created.
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Font);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Font);
            #endregion
            #region MainResources
            DataCenter.ResDict_Common = new ResourceDictionary();
            DataCenter.ResDict_Common.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/MainResources.xaml", UriKind.RelativeOrAbsolute);
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Common);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Common);
            #endregion
        }

        internal void Resources_MultiLang()
        {
            try
            {
                DataCenter.ResDict_MultiLang = new ResourceDictionary();
                // The LCID is copied to DataCenter before loading, so it changes even when the
                // fallback file is used.
                DataCenter.CenterDisplay_LCID = DataCenter.PlatformInfo.DisplayLCID;
                try
                {
                    // Setting Source loads the XAML at once, so a missing file for this LCID
                    // throws here and the fallback below is loaded instead.
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Liberator;Component/MultiLang/" + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Liberator;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_MultiLang);
                DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);
            }
            catch (Exception ex)
            {
                // If the fallback also fails, nothing is merged and only the message is traced.
                Trace.WriteLine(ex.Message);
            }
        }

        internal void Resources_Theme()
        {
            try
            {
                #region Theme
                DataCenter.ResDict_Template = new ResourceDictionary();
                // UI_Platform 0 or 22 falls to the default and loads Res_Light, and 5 also loads
                // Res_Light. 1, 21 and 6 load Res_Dark, while 3, 4 and 7 to 12 each have their own
                // file.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 21:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 22:
                    default:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 5:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 6:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 7: // ("Template HighContrast")
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 8: // ("Template NORDEVEX")
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 9: // ("Template MLG")
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_MLG.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 10: // ("Template MH")
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_MH.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_STALKER2.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 12:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Liberator;Component/Resources/Res_ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
                // Within this method the theme is merged last, so it overrides same-named keys
                // from dictionaries merged before it.
                DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Template);
                DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
                #endregion
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
