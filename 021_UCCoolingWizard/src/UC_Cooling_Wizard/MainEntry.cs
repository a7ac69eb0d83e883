/*
 * Loads the component's WPF resource dictionaries. Resources_Base must run first, with
 * DataCenter._MainUI already set. It creates the four shared dictionaries and merges them into the
 * main UI, leaving the language and theme ones empty. Resources_MultiLang and Resources_Theme
 * later set the Source of those already-merged instances to XAML files chosen from the language
 * code and the platform UI value. As a result, they fill dictionaries that the UI and EX_Main
 * already reference.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.Windows;

namespace UC_Cooling_Wizard {
    public class MainEntry {
        public MainEntry() {
            
        }

        /// <summary>
        /// Order matters because WPF searches merged dictionaries from last to first. A key defined
        /// in several of them therefore resolves to the Template value before Common or Font.
        /// </summary>
        internal void Resources_Base() {
            DataCenter.ResDict_Font = new ResourceDictionary();
            // Font and Common load at once from fixed pack URIs. A missing file throws here, and
            // this method does not catch it.
            DataCenter.ResDict_Font.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Font);

            DataCenter.ResDict_Common = new ResourceDictionary();
            DataCenter.ResDict_Common.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Common.xaml", UriKind.RelativeOrAbsolute);
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Common);

            // This dictionary is merged while still empty, and Resources_MultiLang sets its Source
            // later on the same object.
            DataCenter.ResDict_MultiLang = new ResourceDictionary();
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);

            DataCenter.ResDict_Template = new ResourceDictionary();
            DataCenter._MainUI.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
        }

        /// <summary>
        /// With CenterDisplay_LCID at 1033 this loads MultiLang/1033.xaml. If the load for another
        /// code throws, the inner catch loads 1033.xaml instead. If that also fails, the outer
        /// catch only writes the message to Trace.
        /// </summary>
        internal void Resources_MultiLang() {
            try {                
                try {
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/MultiLang/" + DataCenter.CenterDisplay_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch {
                    DataCenter.ResDict_MultiLang.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                }                
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }

        internal void Resources_Theme() {
            try {
                // This check skips all theme loading when Resources_Base has not created the
                // template dictionary.
                if (DataCenter.ResDict_Template != null) {
                    // Values 1 and 21 share the dark file. Value 22 and any unlisted value, such
                    // as 0, 2, 8 or 9, take the light file through the default label. Values 3 to
                    // 7 and 10 to 14 each map to a file of their own.
                    switch (DataCenter.PlatformInfo.UI_Platform) {
                        case 1:
                        case 21:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        default:
                        case 22:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 3:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 4:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 5:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Pink.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 6:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Star.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 7:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 10:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 11:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_Stalker2.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 12:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_ToyStory.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 13:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_MLG_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        case 14:
                            DataCenter.ResDict_Template.Source = new Uri("pack://application:,,,/UC_Cooling Wizard;Component/Resources/Res_MLG_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                    }
                }
            }
            catch (Exception ex) {
                // Load failures are traced, not rethrown, so callers cannot tell that a theme
                // failed to apply.
                Trace.WriteLine(ex.Message);
            }
        }        
    }
}
