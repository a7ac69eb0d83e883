/*
 * Loads the component's XAML resource dictionaries from its own assembly and merges them into the
 * shared main control. InitResources builds all four (language, font, colour template and common)
 * from PlatformInfo. ReLoadResources later re-points only the language and template dictionaries
 * after a language or platform change. Each dictionary is removed before it is added, which keeps
 * a single copy in MergedDictionaries and moves it to the end, where WPF gives it priority for
 * duplicate keys.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System;
using System.Windows;

namespace UC_Dynamic
{
    /// <summary>
    /// Created once by PluginClass.MainEntry and kept in DataCenter._MainEntry; ReLoadResources
    /// needs InitResources to have run on it first.
    /// </summary>
    public class MainEntry
    {
        public MainEntry()
        {

        }

        /// <summary>
        /// Order matters because dictionaries merged later win for duplicate keys: common resources
        /// override the template, which overrides font and language.
        /// </summary>
        internal void InitResources()
        {
            DataCenter.ResDict_MultiLang = new ResourceDictionary();
            // Copies the platform LCID so later language commands can change it independently. Its
            // decimal form names the file, for example 0x0409 becomes "MultiLang/1033.xaml".
            DataCenter.CenterDisplay_LCID = DataCenter.PlatformInfo.DisplayLCID;
            // Setting Source loads the file right away, so a missing language file throws here and
            // the catch switches to 1033.
            try
            {

                // 設定當下語系檔
                DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Utility;Component/MultiLang/" + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
            }
            catch
            {
                // 無對應語系檔則使用en-US
                DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Utility;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // 移除語系檔
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_MultiLang);
            // 加入語系檔
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);

            DataCenter.ResDict_Font = new ResourceDictionary();
            // 設定字型
            DataCenter.ResDict_Font.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
            // 移除字型
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Font);
            // 加入字型
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Font);

            DataCenter.ResDict_Template = new ResourceDictionary();
            // There is no default branch: an unlisted UI_Platform leaves the template dictionary
            // without a Source, and it is still merged while empty.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)Enum_UI_Platform.Dark:
                    DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case (int)Enum_UI_Platform.Light:
                    DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case (int)Enum_UI_Platform.DarkEVA:
                    DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case (int)Enum_UI_Platform.LightEVA:
                    DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                    break;
            }
            // 移除UI色系
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Template);
            // 加入UI色系
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);


            DataCenter.ResDict_Common = new ResourceDictionary();
            // 設定共用資源
            DataCenter.ResDict_Common.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Common.xaml", UriKind.RelativeOrAbsolute);
            // 移除共用資源
            DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Common);
            // 加入共用資源
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Common);

        }

        /// <summary>
        /// Called after a language command and, on the dispatcher, from Transfer_StructData; the
        /// font and common dictionaries are left as they are.
        /// </summary>
        internal void ReLoadResources()
        {
            // The outer catch swallows every failure, including a null dictionary when
            // InitResources has not run, so a failed reload is silent.
            try
            {
                try
                {
                    // 設定當下語系檔
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Utility;Component/MultiLang/" + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    // 無對應語系檔則使用en-US
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Utility;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                // 移除語系檔
                DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_MultiLang);
                // 加入語系檔
                DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);


                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)Enum_UI_Platform.Dark:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.Light:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.DarkEVA:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UI_Platform.LightEVA:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Utility;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
                // 移除UI色系
                DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Template);
                // 加入UI色系
                DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
            }
            catch { }
        }

        /// <summary>
        /// Returns the single shared control that PluginClass.MapToContent places in the host grid.
        /// </summary>
        public System.Windows.Controls.UserControl MainUI { get { return DataCenter._MainUI; } }
    }
}
