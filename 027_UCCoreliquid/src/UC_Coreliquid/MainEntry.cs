/*
 * Sets up the add-in's WPF resources: InitResources creates the language and template dictionaries
 * and merges them, and Resources_MultiLang and Resources_Theme then load content into them by
 * setting Source. InitResources must run first, because the other two write to the dictionaries it
 * creates. Load failures are traced and never thrown to the caller.
 */
using System;
using System.Diagnostics;

namespace UC_Coreliquid
{
    public class MainEntry
    {
        public MainEntry()
        {

        }

        //  资源字典
        internal void InitResources()
        {
            // open resourceDictionary
            DataCenter.ResDict_MultiLang = new System.Windows.ResourceDictionary();
            // The dictionary object is merged while still empty, so setting its Source later fills
            // it in place for every element that uses it.
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);
            // The P page reads its fan captions through Application.Current (MainWindow_P), so the
            // same language dictionary is merged there too; FeatureSetsRelease takes it out again.
            System.Windows.Application.Current?.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);

            // Merged after the language dictionary; WPF searches later merged dictionaries first,
            // so a key in both resolves to the template.
            DataCenter.ResDict_Template = new System.Windows.ResourceDictionary();
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
        }

        internal void Resources_MultiLang()
        {            
            try
            {
                try
                {
                    // The file name is the display LCID, for example 2052.xaml; if loading it
                    // throws, the inner catch falls back to 1033.xaml.
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/MultiLang/"
                                                        + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        internal void Resources_Theme()
        {
            try
            {
                // Each listed UI_Platform value picks a theme file, and several values share the
                // dark theme; any value not listed loads the light theme.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 14:
                    case 21:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Drak.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 7:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Monster Hunter.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Stalker2.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 12:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Disney.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }
    }
}
