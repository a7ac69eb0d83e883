/*
 * Loads and swaps the WPF resource dictionaries that style MainUI. InitResources creates four
 * dictionaries and merges them into MainUI in the order font, common, language, template; the
 * language and template dictionaries start empty. Resources_MultiLang and Resources_Theme later
 * set those two dictionaries' Source, and both can be called again to swap language or theme in
 * place. MainUI must exist before InitResources runs, and callers should use MainUI's dispatcher
 * thread.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Utility
{
    /// <summary>
    /// Created once in PluginClass.MainEntry after package parsing succeeds. Transfer_StructData
    /// and Transfer_Command call it again for theme and language changes.
    /// </summary>
    public class MainEntry
    {
        /// <summary>
        /// Needs DataCenter._MainUI to be non-null. Merge order matters because WPF lets later
        /// merged dictionaries win a key lookup, so a template key overrides the same key in the
        /// common or font dictionary.
        /// </summary>
        internal void InitResources()
        {
            DataCenter.ResDict_Font = new ResourceDictionary();
            DataCenter.ResDict_Font.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Font);

            DataCenter.ResDict_Common = new ResourceDictionary();
            DataCenter.ResDict_Common.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Common.xaml", UriKind.RelativeOrAbsolute);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Common);

            // Merged while still empty. Resources_MultiLang later sets its Source, so the same
            // instance stays registered and Release can remove it.
            DataCenter.ResDict_MultiLang = new ResourceDictionary();
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);

            DataCenter.ResDict_Template = new ResourceDictionary();
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
        }

        /// <summary>
        /// Builds the pack URI from the current LCID, so 1033 gives MultiLang/1033.xaml. If loading
        /// that resource throws, the method falls back to the 1033 file. If the fallback also
        /// throws, for example because InitResources never ran, the outer catch swallows the error
        /// and the language dictionary is left as it was.
        /// </summary>
        internal void Resources_MultiLang()
        {
            try
            {
                try
                {
                    DataCenter.ResDict_MultiLang.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/MultiLang/" + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    DataCenter.ResDict_MultiLang.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);//English as default.
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Chooses the template file from PlatformInfo.UI_Platform. Value 1 shares the Customize
        /// case and loads the dark file. Any value without its own case goes to the default branch
        /// and loads the light file, just as Light does. Any exception while loading is swallowed.
        /// </summary>
        internal void Resources_Theme()
        {
            try
            {
                // The switch requires DataCenter.ResDict_Template to have been created by
                // InitResources. Otherwise each assignment throws, and the catch below hides the
                // error.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case (int)Enum_Platform.Customize:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                    case (int)Enum_Platform.Light:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.EVA_Dark:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.EVA_Light:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.Pink:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Pink.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.Star_Force:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Star.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.HighContrast:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.NORDEVEX:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.MLG:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_MLG.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.Monster_Hunter:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Monster Hunter.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.Stalker_2:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_Stalker2.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.Toy_Story:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.MLG_Light:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_MLG_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.MLG_Dark:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_MLG_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.MLGs_Light:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_Platform.MLGs_Dark:
                        DataCenter.ResDict_Template.Source = new Uri(@"pack://application:,,,/UC_Utility;Component/Resources/Res_MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

    }
}
