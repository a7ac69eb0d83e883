/*
 * Connects a WPF view to a host through IPlugin_UI and keeps all of its state in the static
 * DataCenter. The host passes in an ID, platform info and a feedback handler and asks for names.
 * It then calls MainEntry to build or reset the shared main window, and MapToContent to place that
 * window in one of its Grids. Transfer_StructData swaps the window's image dictionary to match the
 * UI platform. Transfer_Command handles a language-change command by reloading the string
 * dictionary and the window's language and custom dictionaries. String lookups go through a lazily
 * loaded ResourceDictionary that falls back to the 1033 file when the file for the current display
 * LCID fails to load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

using Microsoft.Win32;
using CS_CommonAPI.UIParts;
using System.Linq;
using System.Windows.Resources;
using UC_Dynamic;


namespace UC_Dynamic  
{
    /// <summary>
    /// Every member reads or writes static DataCenter fields, so all instances of this class share
    /// one window, one string dictionary and one set of platform info.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region IPlugin_UI Members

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
        /// Makes sure the string dictionary is loaded, then resets the name to the built-in title.
        /// It replaces the title only when the key "Str_lb_LanManager" exists and maps to a
        /// non-empty string, and any exception during the lookup keeps the default.
        /// </summary>
        public string[] DisplayName()
        {
            Title_Content_MultiLang();
            DataCenter.DisplayName = new string[] { "LAN Manager" };

            try
            {
                string sTitleContent = "LAN Manager";
                if (DataCenter.res_LANLangDictionary.Contains("Str_lb_LanManager"))
                {
                    sTitleContent = DataCenter.res_LANLangDictionary["Str_lb_LanManager"] as string;
                    if (!string.IsNullOrEmpty(sTitleContent))
                    {
                        DataCenter.DisplayName = new string[] { sTitleContent };
                    }
                }
            }
            catch (Exception exc)
            {
                
            }

            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            // Reads the Version value from the 32-bit registry view under HKLM. When the key or
            // value is absent, the read yields null and the method returns 0 without creating a
            // window.
            var sEpa = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\LAN Manager", "Version", RegistryView.Registry32);
            System.Version MinSupportTheme = new System.Version(3, 0, 0, 1);

            if (sEpa != null)
            {
                // A registry string that is not a valid version makes this constructor throw, and
                // no handler in this method catches it.
                System.Version SDKVersionDayOne = new System.Version((string)sEpa);

                #region AT
                if (SDKVersionDayOne.CompareTo(MinSupportTheme) >= 0)
                {
                    DataCenter.bCFOS = false;//AT
                    // The first call creates the window. Later calls reuse it and only put the
                    // entry view back on its canvas.
                    if (DataCenter._LanManager == null)
                    {
                        try
                        {
                            // If construction throws, the empty catch below leaves _LanManager
                            // null, yet this branch still returns 1.
                            DataCenter._LanManager = new AlroDexMainWindow();

                            if (DataCenter._LanManager != null)
                            {
                                DataCenter.DisplayName = new string[] { "LAN Manager" };
                                try
                                {
                                    string sTitleContent = "LAN Manager";
                                    if (sTitleContent != string.Empty && sTitleContent != "")
                                    {
                                        DataCenter.DisplayName[0] = sTitleContent;
                                    }
                                }
                                catch (Exception exc)
                                {
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        // Clearing comes first because a WPF element can sit in only one Children
                        // collection, so adding the cached view while it is still attached would
                        // throw.
                        DataCenter._LanManager.cv_MainWindow.Children.Clear();

                        // The entry view is created once and cached on the window, so later calls
                        // reuse the same instance and keep its state.
                        if (DataCenter._LanManager._UC_EnterInterface == null)
                        {
                            DataCenter._LanManager._UC_EnterInterface = new UC_EntryInterface(DataCenter._LanManager);
                        }

                        DataCenter._LanManager.cv_MainWindow.Children.Add(DataCenter._LanManager._UC_EnterInterface);
                    }

                    return 1;
                }
                #endregion

                #region cFos
                // The flag is set before the existence check, so it stays true even when this
                // branch returns 0.
                DataCenter.bCFOS = true;
                // Constructing this object sets bIsCfosExist. When that flag is false, the method
                // returns 0 and no window is created or reset.
                cfos_obj.cfos_ver fiwcv = new cfos_obj.cfos_ver();
                if (fiwcv.bIsCfosExist == true)
                {
                    if (DataCenter._LanManager == null)
                    {
                        try
                        {
                            
                            DataCenter._LanManager = new AlroDexMainWindow();
                                                        
                            if (DataCenter._LanManager != null)
                            {
                                
                                DataCenter.DisplayName = new string[] { "LAN Manager" };
                                try
                                {
                                    string sTitleContent = "LAN Manager";
                                    if (sTitleContent != string.Empty && sTitleContent != "")
                                    {
                                        DataCenter.DisplayName[0] = sTitleContent;
                                    }
                                }
                                catch (Exception exc)
                                {
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        // Same reset as in the first branch, but with the second entry view, which
                        // is also created once and cached on the window.
                        DataCenter._LanManager.cv_MainWindow.Children.Clear();

                        if (DataCenter._LanManager._UC_EntryInterface_cfos == null)
                        {
                            DataCenter._LanManager._UC_EntryInterface_cfos = new UC_EntryInterface_cfos(DataCenter._LanManager);
                        }

                        DataCenter._LanManager.cv_MainWindow.Children.Add(DataCenter._LanManager._UC_EntryInterface_cfos);
                    }

                    return 1;
                }else
                {
                    return 0;
                }
                #endregion
            }

            return 0;
        }

        /// <summary>
        /// Detaches the window from whatever Panel holds it before adding it to the host Grid,
        /// because a WPF element can have only one parent. The DisplayName argument is not used.
        /// MainEntry must have created the window first, since adding a null child to the Grid
        /// throws.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            Panel aOldParent = DataCenter._LanManager?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._LanManager);

            Grid_Content.Children.Add(DataCenter._LanManager);
        }

        public void Release()
        {


        }



        /// <summary>
        /// Stores the platform info first, so other members see it even when no window exists yet.
        /// For UI_Platform values 1 to 4, it replaces the merged dictionary whose source contains
        /// the Img folder path with the matching theme file; any other value leaves the resources
        /// as they are. If no merged dictionary matches, First throws and the outer catch keeps the
        /// current theme.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1)//Gaming
                {
                    #region Gaming
                    if (DataCenter._LanManager != null)
                    {
                        var i = -1;
                        i = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                        X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (i != -1)
                        {
                            ResourceDictionary res = new ResourceDictionary();
                            res.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            // Replacing at the same index keeps the dictionary's place in merge
                            // order, which matters because later merged dictionaries win when two
                            // define the same key.
                            DataCenter._LanManager.Resources.MergedDictionaries[i] = res;
                        }
                    }

                    #endregion
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)//Prestige
                {
                    #region Prestige
                    if (DataCenter._LanManager != null)
                    {
                        var i = -1;
                        i = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                        X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (i != -1)
                        {
                            ResourceDictionary res = new ResourceDictionary();
                            res.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[i] = res;
                        }
                    }

                    #endregion
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA_Dark
                {
                    #region EVA_Dark
                    if (DataCenter._LanManager != null)
                    {
                        var i = -1;
                        i = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                        X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (i != -1)
                        {
                            ResourceDictionary res = new ResourceDictionary();
                            res.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[i] = res;
                        }
                    }

                    #endregion
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA_Light
                {
                    #region EVA_Light
                    if (DataCenter._LanManager != null)
                    {
                        var i = -1;
                        i = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                        X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (i != -1)
                        {
                            ResourceDictionary res = new ResourceDictionary();
                            res.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[i] = res;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exc)
            {
                
            }

        }

        /// <summary>
        /// Handles a command only when its first 8 bytes match a known command header. For the
        /// language command, the bytes after the header form the payload, and its first 4 bytes are
        /// read as the new LCID. For example, a 12-byte message yields a 4-byte payload holding one
        /// UInt32. The method returns an empty array in every case.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                byte[] CommandContent = new byte[0];

                //Command From MC
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    //Change System Display Language
                    CommandContent = new byte[SourceData.Length - 8];
                    System.Array.Copy(SourceData, 8, CommandContent, 0, CommandContent.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(CommandContent, 0);
                    DisplayName();
                    // Nulling the field makes the next Title_Content_MultiLang call load the file
                    // for the new LCID; while the field is non-null, that method does nothing.
                    DataCenter.res_LANLangDictionary = null;
                    Title_Content_MultiLang();

                    if (DataCenter._LanManager != null)
                    {
                        var currentIndex = -1;
                        try
                        {

                            // Looks up the dictionary loaded from the Langs folder and replaces it
                            // with the file named after the new LCID. If the lookup fails,
                            // currentIndex stays -1 and the fallback in the catch is skipped. If
                            // only loading the new file fails, the catch loads 1033 into the same
                            // slot.
                            currentIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                            X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs", DataCenter.ComponentName))));
                            if (currentIndex != -1)
                            {
                                ResourceDictionary langRd = new ResourceDictionary();
                                langRd.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._LanManager.Resources.MergedDictionaries[currentIndex] = langRd;
                                // The window's language ID is updated only when the new file
                                // loads; the fallback records 1033 instead.
                                DataCenter._LanManager.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (currentIndex != -1)
                                {
                                    ResourceDictionary langRd = new ResourceDictionary();
                                    langRd.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._LanManager.Resources.MergedDictionaries[currentIndex] = langRd;
                                    DataCenter._LanManager.iSystemDefaultLangID = 1033;
                                }
                            }
                            catch (Exception exc)
                            {
                            }
                        }

                        // Reset before the second lookup so that a failed search for the Custom
                        // dictionary cannot reuse the index of the Langs dictionary in its
                        // fallback.
                        currentIndex = -1;
                        try
                        {
                            // Same swap as above for the Custom folder: the file for the new LCID,
                            // with 1033 as the fallback. The window's language ID is not changed
                            // here.
                            currentIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.First(
                                            X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom", DataCenter.ComponentName))));
                            if (currentIndex != -1)
                            {
                                ResourceDictionary langRd = new ResourceDictionary();
                                langRd.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._LanManager.Resources.MergedDictionaries[currentIndex] = langRd;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (currentIndex != -1)
                                {
                                    ResourceDictionary langRd = new ResourceDictionary();
                                    langRd.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._LanManager.Resources.MergedDictionaries[currentIndex] = langRd;
                                }
                            }
                            catch (Exception exc)
                            {
                            }
                        }
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {

                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Keeps the host's handler in DataCenter so other code can send feedback to the host.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Makes sure the string dictionary is loaded and maps the host's title key to the
        /// dictionary's title key. It returns the localized value when the key exists with a
        /// non-empty string; otherwise it returns the built-in title. For example, with the
        /// dictionary loaded, "T_LAN Manager_Utility_Desc" missing from it yields the title, not
        /// the description. The fixed description text is returned only when the dictionary is
        /// null.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            Title_Content_MultiLang();

            if (!string.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.res_LANLangDictionary != null)
                {
                    if (ResourceName == "T_LAN Manager_Utility_Title")
                    {
                        ResourceName = "Str_lb_LanManager";
                    }
                    try
                    {
                        string sTitleContent = "LAN Manager";
                        if (DataCenter.res_LANLangDictionary.Contains(ResourceName))
                        {
                            sTitleContent = DataCenter.res_LANLangDictionary[ResourceName] as string;
                            if (!string.IsNullOrEmpty(sTitleContent))
                            {
                                return sTitleContent;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                    }

                    return "LAN Manager";
                }
                else
                {
                    if (ResourceName == "T_LAN Manager_Utility_Title")
                    {
                        return "LAN Manager";
                    }
                    else if (ResourceName == "T_LAN Manager_Utility_Desc")
                    {
                        return "Network traffic analysis and bandwidth monitoring software.";
                    }
                    else
                    {
                        return "LAN Manager";
                    }
                }
            }
            return "LAN Manager";
        }

        /// <summary>
        /// Induce first run Load multi Language
        /// </summary>
        public void Title_Content_MultiLang()
        {
            // Loads at most once per null field. The dictionary object is assigned before its
            // Source, so if the file for the current LCID fails to load, the retry sets the 1033
            // file on that same object. If that also fails, the field keeps an empty, non-null
            // dictionary, every lookup misses, and callers use their defaults.
            if (DataCenter.res_LANLangDictionary == null)
            {
                try
                {
                    DataCenter.res_LANLangDictionary = new ResourceDictionary();
                    DataCenter.res_LANLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    try
                    {
                        DataCenter.res_LANLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 讀取系統機碼
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            // Opens the requested base key in the given registry view and the subkey read-only.
            // The method returns null when the subkey is missing, when the value is missing, or
            // when any step throws.
            try
            {
                RegistryKey _RegistryKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                _RegistryKey = _RegistryKey.OpenSubKey(sRegPath, false);

                if (_RegistryKey != null) return _RegistryKey.GetValue(sValueName, null);
            }
            catch (Exception exc)
            {
            }
            return null;
        }
    }
}
