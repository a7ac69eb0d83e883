/*
 * Implements the plugin interface for the Super Charger page. The caller hands in an ID, platform
 * info and a feedback handler. It calls MainEntry to load the language dictionary and build the
 * single MainWindow, then places that window with MapToContent and asks for names and localized
 * strings. Transfer_StructData picks the UI style dictionary from UI_Platform, Transfer_Command
 * reloads the language on a fixed byte command, and Release removes the merged dictionaries of
 * this assembly. All state lives in DataCenter, and the language choice depends on the DisplayLCID
 * stored there by Transfer_StructData.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Effects;
using System.Collections.Generic;

using CS_Comm = CS_CommonAPI;
using SC = UC_Super_Charger;

namespace UC_Super_Charger
{
    public class PluginClass: CS_Comm.IPlugin_UI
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
        /// Builds a one-element name array. The fallback, Super Charger + or Super Charger as
        /// chosen by bSCP_Suppport, is stored first, then replaced by the localized
        /// SCP_String_Title or SC_String_Title when that entry is present and non-empty. If no
        /// language dictionary is merged, the Contains call throws on null, the error is logged,
        /// and the stored fallback is returned.
        /// </summary>
        public string[] DisplayName()
        {
            try
            {
                string _display_Name = DataCenter.bSCP_Suppport ? "Super Charger +" : "Super Charger";
                string _ResourceName = DataCenter.bSCP_Suppport ? "SCP_String_Title" : "SC_String_Title";

                // Stored before the lookup so the fallback survives any exception below.
                DataCenter.DisplayName = new string[] { _display_Name }; //--預設的顯示名稱--

                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(_ResourceName))
                {
                    _display_Name = (string)DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[_ResourceName];

                    if (!string.IsNullOrEmpty(_display_Name))
                    {
                        DataCenter.DisplayName = new string[] { _display_Name };
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Answers two resource keys. The title key returns the localized title or the fallback
        /// name, and the description key returns the localized description or an empty string.
        /// Every other key, null included, returns an empty string. Lookup errors are logged and
        /// the defaults kept, since the final switch runs outside the try.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string _DisplayName = DataCenter.bSCP_Suppport ? "Super Charger +" : "Super Charger";
            string _Description = string.Empty;

            try
            {
                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag != null)
                {
                    if (!string.IsNullOrEmpty(ResourceName))
                    {
                        switch (ResourceName)
                        {
                            case "T_Super Charger_Utility_Title":
                                {
                                    string _ResourceName = DataCenter.bSCP_Suppport ? "SCP_String_Title" : "SC_String_Title";

                                    if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(_ResourceName))
                                    {
                                        _DisplayName = DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[_ResourceName].ToString();
                                    }
                                    else
                                    {
                                        DataCenter.Log_Writer.Print("Can't find " + ResourceName + " in ResourceDictionary");
                                    }
                                }
                                break;
                            case "T_Super Charger_Utility_Desc":
                                {
                                    // Both branches pick the same key, so the description does not
                                    // depend on bSCP_Suppport.
                                    string _ResourceName = DataCenter.bSCP_Suppport ? "SCP_Sentence_FeatureSet_Description" : "SCP_Sentence_FeatureSet_Description"; //--Fixed with Super Charger's description--

                                    if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag.Contains(_ResourceName))
                                    {
                                        _Description = DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag[_ResourceName].ToString();
                                    }
                                    else
                                    {
                                        DataCenter.Log_Writer.Print("Can't find " + ResourceName + " in ResourceDictionary");
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

            switch (ResourceName)
            {
                case "T_Super Charger_Utility_Title":
                    return _DisplayName;
                case "T_Super Charger_Utility_Desc":
                    return _Description;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Loads a language dictionary only when none from this assembly is merged, so repeated
        /// calls do not stack copies, then creates MainWindow once. It returns 1 when the registry
        /// holds a Version value for the component and 0 otherwise, but the resources and window
        /// are set up in both cases.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.Log_Writer.Print("Start Initialization");

            if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag == null)
            {
                DataCenter.Log_Writer.Print("Start LoadResource_MultiLang");

                //--fallback mechanism for language resource loading--
                string _SelectedLangUri = string.Format("pack://application:,,,/UC_Super Charger;Component/Resources/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString());
                string _EnglishLangUri = @"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/1033.xaml";

                // Candidates are tried in order: for DisplayLCID 1041 the list is 1041.xaml then
                // 1033.xaml, while for 1033 it holds only 1033.xaml, so English is not tried
                // twice.
                string[] _languageResourceUris = (DataCenter.PlatformInfo.DisplayLCID == 1033) ? new[] { _SelectedLangUri } : new[] { _SelectedLangUri, _EnglishLangUri };

                bool _LanguageLoaded = false;

                foreach (string _resourceUri in _languageResourceUris)
                {
                    try
                    {
                        // Setting Source loads the XAML at once, so a missing or broken file
                        // throws here before Add, and the loop moves on to the next URI without
                        // merging anything.
                        ResourceDictionary Lang = new ResourceDictionary
                        {
                            Source = new Uri(_resourceUri, UriKind.RelativeOrAbsolute)
                        };

                        Application.Current.Resources.MergedDictionaries.Add(Lang);
                        DataCenter.Log_Writer.Print("LoadResource_MultiLang Successful. URI = " + _resourceUri);
                        _LanguageLoaded = true;
                        // Stops after the first success so only one language dictionary is merged.
                        break;
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Log_Writer.Print("Load language resource failed. URI = " + _resourceUri + " Error : " + ex.ToString());
                    }
                }

                // When every candidate fails nothing is merged, and later name lookups fall back
                // to the built-in names.
                if (!_LanguageLoaded)
                {
                    DataCenter.Log_Writer.Print("LoadResource_MultiLang Failed. No language resource could be loaded.");
                }
            }

            // Created once and reused; MapToContent moves this same instance between panels, and
            // Release leaves it in place.
            if (DataCenter._MainWindow == null)
            {
                DataCenter._MainWindow = new MainWindow();
            }

            DataCenter.Log_Writer.Print("Finish Initialization");

            if (CS_Comm.C_Registry.IsKeyNameExist(@"Component\" + DataCenter.ComponentName, "Version"))
            {
                return 1;
            }
            else
            {
                DataCenter.Log_Writer.Print("API dosen't be installed. Return 0");
                return 0;
            }
        }

        /// <summary>
        /// Requires MainEntry to have run, since _MainWindow is used without a null check. A WPF
        /// element can have only one parent panel, so the window is first removed from any Panel
        /// holding it before being added to Grid_Content; otherwise Add would throw.
        /// </summary>
        public void MapToContent(string DisplayName, System.Windows.Controls.Grid Grid_Content)
        {
            System.Windows.Controls.Panel aOldParent = DataCenter._MainWindow.Parent as System.Windows.Controls.Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainWindow);

            Grid_Content.Children.Add(DataCenter._MainWindow);
        }

        /// <summary>
        /// Removes every merged dictionary whose Source lies under this assembly's Component/ pack
        /// path, which covers both the language and the UI style dictionaries. Matches are gathered
        /// into a list first, because removing from MergedDictionaries inside the foreach would
        /// break the enumeration. Afterwards both DataCenter lookup properties return null, so a
        /// later MainEntry or Transfer_StructData adds fresh dictionaries.
        /// </summary>
        public void Release()
        {
            try
            {
                DataCenter.Log_Writer.Print("Start to release resources");

                List<ResourceDictionary> _ResourceDictionaries = new List<ResourceDictionary>();

                foreach (ResourceDictionary item in Application.Current.Resources.MergedDictionaries)
                {
                    if (item.Source != null && item.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/"))
                    {
                        _ResourceDictionaries.Add(item);
                    }
                }

                for (int i = 0; i < _ResourceDictionaries.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(_ResourceDictionaries[i]);
                }

                DataCenter.Log_Writer.Print("Finish to release resources");
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Stores the platform info, then merges one UI style dictionary chosen from UI_Platform.
        /// The info is saved before the try, so it is kept even when the style file fails to load.
        /// </summary>
        public void Transfer_StructData(CS_Comm.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            try
            {
                ResourceDictionary R = new ResourceDictionary();

                // Several platforms share a file. UI_Platform 16 (MLG_S_Dark_2026) and 14 map to
                // Dark.xaml, and 9 (MLG) and 22 map to Light.xaml. A value listed nowhere, such as
                // 8 or 19, falls to the default and also gets Dark.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)DataCenter.Enum_UI_Platform.Dark:
                    case (int)DataCenter.Enum_UI_Platform.Star:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Dark:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Dark_2026:
                    case (int)DataCenter.Enum_UI_Platform.System_Dark:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Dark.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Light:
                    case (int)DataCenter.Enum_UI_Platform.Pink:
                    case (int)DataCenter.Enum_UI_Platform.MLG:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Light:
                    case (int)DataCenter.Enum_UI_Platform.MLG_S_Light_2026:
                    case (int)DataCenter.Enum_UI_Platform.System_Light:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Light.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.EVA_Dark:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.EVA_Light:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.HighContrast:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.MonsterHunter:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Stalker:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Stalker.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.Disney:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Disney.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    case (int)DataCenter.Enum_UI_Platform.AOT:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/AOT.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                    default:
                        {
                            R.Source = new Uri(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/Dark.xaml", UriKind.RelativeOrAbsolute);
                        }
                        break;
                }

                // The first call adds the style dictionary; later calls replace it in its slot
                // through the setter, so switching styles never leaves two style dictionaries
                // merged.
                if (DataCenter.ResourceDictionary_SuperChargerPlus_UIStyle == null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(R);
                }
                else
                {
                    DataCenter.ResourceDictionary_SuperChargerPlus_UIStyle = R;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print("Init UIStyle Resource Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Reacts only to the language-change command. When the first 8 bytes of SourceData match
        /// CMD_Change_UIStyle_Language (a CompareBytes result of 0), it reloads the language and
        /// recomputes the display name. Any other input, or null, is ignored, and the reply is an
        /// empty array in every case.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            //--Source Data--

            if (SourceData != null && (CS_Comm.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0))
            {
                // Only an already merged language dictionary is replaced, since the setter cannot
                // add one. The new file uses the current DisplayLCID with no English fallback; if
                // it fails to load, the exception comes before the setter runs, so the old
                // language stays.
                if (DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag != null)
                {
                    try
                    {
                        DataCenter.ResourceDictionary_SuperChargerPlus_MultiLnag = new ResourceDictionary() { Source = new Uri(string.Format("pack://application:,,,/UC_Super Charger;Component/Resources/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute) };
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Log_Writer.Print("Change Langs Error : " + ex.ToString());
                    }
                }

                //--Modify Name and reset Window--
                DisplayName();
            }

            return new byte[0];
        }

        /// <summary>
        /// Replaces any feedback handler stored earlier.
        /// </summary>
        public void Transfer_ToUI(CS_Comm.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
