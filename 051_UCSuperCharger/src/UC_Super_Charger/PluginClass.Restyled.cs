/*
 * Implements the host plugin interface and routes each host call into DataCenter.
 * Transfer_StructData stores the platform info and merges a UI style dictionary. MainEntry merges
 * the language dictionary for the display LCID, builds the single main window and reports whether
 * the component is installed. MapToContent hosts that window in a grid, Transfer_Command reloads
 * the language on one fixed command, and Release removes every dictionary from this assembly.
 * MainEntry reads PlatformInfo when it runs, and MapToContent uses the window MainEntry builds, so
 * the host's call order decides the language and whether hosting works.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace UC_Super_Charger
{
    public class PluginClass : IPlugin_UI
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// The plain name is stored before the lookup so it is what comes back if the lookup fails.
        /// With SCP support and SCP_String_Title present the result is that localized string;
        /// without the key it stays "Super Charger +". If no language dictionary is merged the
        /// property returns null, Contains throws, the error is logged and the plain name is
        /// returned.
        /// </summary>
        public string[] DisplayName()
        {
            try
            {
                string DisplayName = DataCenter.bSCP_Suppport ? @"Super Charger +" : "Super Charger";
                string ResourceName = DataCenter.bSCP_Suppport ? @"SCP_String_Title" : @"SC_String_Title";

                DataCenter.DisplayName = new string[] { DisplayName };

                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(ResourceName))
                {
                    // A non-string resource makes this cast throw, which leaves the plain name in
                    // place; an empty string is also ignored.
                    DisplayName = (string)DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[ResourceName];
                    if (!string.IsNullOrEmpty(DisplayName))
                        DataCenter.DisplayName = new string[] { DisplayName };
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Only the title and description keys are recognised; any other name, including null,
        /// returns an empty string. The title falls back to the plain English name and the
        /// description to empty when the dictionary, the key or the lookup is missing.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string Result_Title = DataCenter.bSCP_Suppport ? @"Super Charger +" : "Super Charger";
            string Result_Desc = string.Empty;
            try
            {
                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag != null && !string.IsNullOrEmpty(ResourceName))
                {
                    switch(ResourceName)
                    {
                        case @"T_Super Charger_Utility_Title":
                            {
                                string StringKey = DataCenter.bSCP_Suppport ? @"SCP_String_Title" : @"SC_String_Title";
                                // The log message names the requested ResourceName, not the
                                // StringKey that was missing.
                                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(StringKey))
                                    Result_Title = DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[StringKey].ToString();
                                else
                                    DataCenter.Log_Writer.Print($"Can't find {ResourceName} in ResourceDictionary");
                                break;
                            }
                        case @"T_Super Charger_Utility_Desc":
                            {
                                string StringKey = DataCenter.bSCP_Suppport ? @"SCP_Sentence_FeatureSet_Description" : @"";
                                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(StringKey))
                                    Result_Desc = DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[StringKey].ToString();
                                else
                                    DataCenter.Log_Writer.Print($"Can't find {ResourceName} in ResourceDictionary");
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
            }

            // The returned value is picked here rather than inside the try, so an exception still
            // yields the defaults set above.
            switch (ResourceName)
            {
                case @"T_Super Charger_Utility_Title":
                    return Result_Title;
                case @"T_Super Charger_Utility_Desc":
                    return Result_Desc;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns 1 when the registry holds a Version value under Component\Super Charger and 0
        /// otherwise; the window and language are set up either way.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.Log_Writer.Print(@"Start Initialization");

            //Init Resource
            if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag == null)
            {
                // Loading only when no language dictionary is merged keeps repeated MainEntry
                // calls from stacking duplicates.
                DataCenter.Log_Writer.Print($"Start LoadResource_MultiLang");
                ResourceDictionary resourceDictionary_Langs = new ResourceDictionary();
                try
                {
                    // Setting Source loads the XAML at once, so a missing or broken file for this
                    // LCID throws here and the fixed LCID 1033 file is tried instead.
                    resourceDictionary_Langs.Source = new Uri(String.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    try
                    {
                        resourceDictionary_Langs.Source = new Uri($@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/{1033}.xaml", UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Log_Writer.Print($"LoadResource_MultiLang Error : {ex.ToString()}");
                    }
                }

                if (resourceDictionary_Langs != null)
                {
                    // Once merged, this dictionary is what the language property finds by its
                    // Source prefix.
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary_Langs);
                    DataCenter.Log_Writer.Print($"LoadResource_MultiLang Successful. DisplayLCID = {DataCenter.PlatformInfo.DisplayLCID}");
                }
                else
                    DataCenter.Log_Writer.Print($"LoadResource_MultiLang Failed. resourceDictionary_Langs is null");
            }

            //Init Class & function
            if (DataCenter._MainWindow == null)
                DataCenter._MainWindow = new MainWindow();

            DataCenter.Log_Writer.Print(@"Finish Initialization");
            // Same registry check as bSCP_Suppport, but only for the presence of the value.
            if (C_Registry.IsKeyNameExist($@"Component\{DataCenter.ComponentName}", @"Version"))
                return 1;
            else
            {
                DataCenter.Log_Writer.Print($@"API dosen't be installed. Return 0");
                return 0;
            }
                
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The same window instance is added on every call, taken off its earlier grid first.
            Panel aOldParent = DataCenter._MainWindow.Parent as Panel;
            // A WPF element can have only one logical parent, so adding it to a new grid while it
            // still sits in an old panel would throw; parents that are not a Panel are not
            // detached.
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainWindow);

            Grid_Content.Children.Add(DataCenter._MainWindow);
        }

        public void Release()
        {
            try
            {
                DataCenter.Log_Writer.Print(@"Start to release resources");

                // Matches are collected first and removed afterwards, because removing from
                // MergedDictionaries while the foreach enumerates it would break the enumeration.
                System.Collections.Generic.List<ResourceDictionary> list_ResourceDictionaryRemove = new System.Collections.Generic.List<ResourceDictionary>();

                foreach (ResourceDictionary res in Application.Current.Resources.MergedDictionaries)
                {
                    // The prefix covers both the Langs and UI Style dictionaries, so after Release
                    // the two properties return null and the next MainEntry or Transfer_StructData
                    // adds fresh ones.
                    if (res.Source != null && res.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/"))
                        list_ResourceDictionaryRemove.Add(res);
                }

                for (int i = 0; i < list_ResourceDictionaryRemove.Count; i++)
                    Application.Current.Resources.MergedDictionaries.Remove(list_ResourceDictionaryRemove[i]);

                DataCenter.Log_Writer.Print(@"Finish to release resources");
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            //Init UIStyle Resource
            try
            {
                ResourceDictionary resourceDictionary_UIStyle = new ResourceDictionary();
                // Maps UI_Platform to one of eight style files: MLG_S_Light (13) and MLG (9) both
                // get Light.xaml, while any value without a case, such as NORDEVEX (8) or 0, gets
                // Dark.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)DataCenter.Enum_UI_Platform.Dark:
                    case (int)DataCenter.Enum_UI_Platform.Star:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Dark:
                    case (int)DataCenter.Enum_UI_Platform.System_Dark:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Light:
                    case (int)DataCenter.Enum_UI_Platform.Pink:
                    case (int)DataCenter.Enum_UI_Platform.MLG:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Light:
                    case (int)DataCenter.Enum_UI_Platform.System_Light:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.EVA_Dark:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.EVA_Light:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.HighContrast:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.MonsterHunter:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Stalker:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Stalker.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Disney:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Disney.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        resourceDictionary_UIStyle.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
                
                // The first call adds the style dictionary; later calls swap it in place, so one
                // style dictionary stays merged. If loading the file threw above, neither happens.
                if (DataCenter.ResourceDictionary_SuperChargerPlus_UIStyle == null)
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary_UIStyle);
                else
                    DataCenter.ResourceDictionary_SuperChargerPlus_UIStyle = resourceDictionary_UIStyle;
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print($"Init UIStyle Resource Error : {ex.ToString()}");
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Only a command whose first 8 bytes compare equal (CompareBytes returning 0) with
            // CMD_Change_UIStyle_Language is handled; every other input, including null, gets the
            // same empty reply.
            if (SourceData != null && C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
            {
                // The language is swapped only if one is already merged, using the LCID
                // PlatformInfo holds now; unlike MainEntry there is no 1033 fallback, so a failed
                // load is logged and the old dictionary stays.
                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag != null)
                {
                    try
                    {
                        DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag = new ResourceDictionary() { Source = new Uri(String.Format(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + @".xaml"), UriKind.RelativeOrAbsolute) };
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Log_Writer.Print($"Change Langs Error : {ex.ToString()}");
                    }
                }

                // Refreshes DataCenter.DisplayName from the current language; its return value is
                // not used here.
                DisplayName();
            }

            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
