/*
 * Implements the host's IPlugin_UI contract for the EZ Display component: the host reads its ID
 * and names, creates and embeds a MainWindow into a host Grid, pushes platform settings and byte
 * commands in, and finally releases it. State is kept in the static DataCenter, including the
 * window, platform info, command templates and the feedback callback, so every call acts on the
 * same shared objects. Commands are matched by their first eight bytes, and replies go back
 * through the callback stored by Transfer_ToUI rather than through return values. Theme and
 * language change by swapping merged resource dictionaries loaded from this assembly's pack URIs.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_EZ_Display
{
    public class PluginClass : IPlugin_UI
    {
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 6 };
        /// <summary>
        /// Keeps the host-assigned ID in DataCenter so other code in the component can read it.
        /// </summary>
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
        /// Resolves the localized name from application resources and caches it in
        /// DataCenter.DisplayName; Transfer_Command calls it again after a language switch so the
        /// name follows the newly loaded dictionary.
        /// </summary>
        public string[] DisplayName()
        {
            string data = Convert.ToString(Application.Current.TryFindResource("T_EZ Display_DisplayName"));
            // A missing key gives null, which Convert.ToString turns into an empty string, so the
            // literal fallback is used; a key found with an empty value falls back too.
            if(string.IsNullOrEmpty(data)) { data = "EZ Display"; }
            //Get current Windows LCID
            int lcid = (int)DataCenter.PlatformInfo.DisplayLCID;
            // Always a one-element array, since the component exposes a single display name.
            DataCenter.DisplayName = new string[] { data};
            return DataCenter.DisplayName;
        }
        public int MainEntry()
        {
            // Each call builds a new MainWindow and overwrites the stored one; the returned 1 is
            // constant.
            DataCenter._mainWindow = new MainWindow();
            return 1;
        }

        public void MapToContent(string FeatureName, Grid Grid_Main)
        {
            // Creates the window lazily when MainEntry has not run, so embedding works in either
            // call order.
            if (DataCenter._mainWindow == null) { DataCenter._mainWindow = new MainWindow(); }
            // A WPF element can have only one parent, so the window is detached from a previous
            // Panel first; otherwise Children.Add would throw. Parents that are not Panels are not
            // detached here.
            Panel aOldParent = DataCenter._mainWindow.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._mainWindow);

            Grid_Main.Children.Add(DataCenter._mainWindow);
        }

        public void Release()
        {
            // Matches are gathered into a separate list first because removing from
            // MergedDictionaries while the foreach enumerates it would invalidate the enumeration.
            List<ResourceDictionary> remove = new List<ResourceDictionary>();
            foreach (ResourceDictionary dict in Application.Current.Resources.MergedDictionaries)
            {
                // Any dictionary loaded from this assembly's Component path matches, which covers
                // both the Resources theme and the MultiLang dictionaries swapped in elsewhere in
                // this class.
                if (dict.Source != null && dict.Source.ToString().Contains("pack://application:,,,/UC_EZ Display;Component/"))
                {
                    remove.Add(dict);
                }
            }
            for (int index = 0; index < remove.Count; index++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(remove[index]);
            }
            // Stops the registry watcher registered under this name as part of the same teardown.
            C_WatcherHandler.StopWatcher("Reg_DeviceCount_Watcher");
        }
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null command is ignored; every path, unmatched commands included, returns an empty
            // array, so results reach the host only through DataCenter.Transfer_ToUI.
            if (SourceData != null)
            {
                // The release command is compared over its full length, while the other commands
                // match only their 8-byte header so they can carry a payload after it; a result of
                // 0 is treated as a match.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                {
                    DataCenter.Print("Feature Sets Release");
                    Release();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_EZDisplay, 0, 8) == 0)
                {
                    bool OK = false;
                    if (DataCenter.list_Model == null || DataCenter.list_Model.Count == 0) { OK = false; }
                    else { OK = DataCenter.list_Model.Count > 0 ? true : false; }
                    // The status byte is 0x01 when list_Model holds at least one entry and 0x02
                    // when it is null or empty.
                    byte[] ba_Len = new byte[] { OK ? (byte)0x01 : (byte)0x02 };
                    // Resizes the shared template to 9 bytes and writes the status at index 8;
                    // because the size is always 8 + 1, repeated calls overwrite the same byte
                    // instead of growing the array. Example: list_Model with 3 entries sends the
                    // header plus 0x01.
                    Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + ba_Len.Length);
                    Array.Copy(ba_Len, 0, DataCenter.CMD_Show_EZDisplay, 8, ba_Len.Length);
                    // Relies on the callback stored by Transfer_ToUI having been set beforehand;
                    // the reply is addressed to MainUI.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
                }
                //Receive Change UI Style Command
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload after the 8-byte header needs at least 4 bytes; a shorter
                    // command makes this copy or BitConverter throw here, outside the try below.
                    byte[] input = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, input, 0, input.Length);
                    // Reads the LCID in machine byte order; on a little-endian PC, payload bytes
                    // 09 04 00 00 give 1033.
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(input, 0);
                    try
                    {
                        //Change Language Resources
                        int index = -1;
                        // First throws when no MultiLang dictionary is merged; the catch swallows
                        // it, leaving the language resources unchanged while DisplayLCID keeps the
                        // new value.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_EZ Display;Component/MultiLang/")));
                        if (index != -1)
                        {
                            ResourceDictionary theme = new ResourceDictionary();
                            // The file name is the decimal LCID, so 1033 loads
                            // MultiLang/1033.xaml.
                            theme.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                            // Replacing in place keeps the dictionary's position in the merge
                            // order, so lookup precedence against other merged dictionaries is
                            // unchanged.
                            Application.Current.Resources.MergedDictionaries[index] = theme;
                        }
                    }
                    catch
                    {

                    }
                    //Set Feature Name By LCID
                    DisplayName();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    DataCenter.Print("*** S3/S4 ***");
                    if (DataCenter._mainWindow != null)
                    {
                        // Queued on the window's dispatcher so ProcessLoading runs on the thread
                        // that owns the window, whichever thread delivered the command; this
                        // method returns without waiting.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._mainWindow.ProcessLoading("CMD_WndProc_S3S4");
                        }));
                    }
                }
            }
            return new byte[] { };
        }
        public string Transfer_MultiLang(string ResourceName)
        {
            string str = "";
            try
            {
                ResourceDictionary theme = Application.Current.Resources.MergedDictionaries.Where(x => (x.Source != null && Convert.ToString(x.Source).Contains("pack://application:,,,/UC_EZ Display;Component/MultiLang/"))).FirstOrDefault();
                // Only the first MultiLang dictionary is searched; an unknown key yields null, so
                // ToString throws and the catch leaves str as the empty string, as it also stays
                // when no dictionary is found.
                if (theme != null) { str = theme[ResourceName].ToString(); };
            }
            catch
            {

            }
            return str;
        }
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored synchronously, so the temperature code below and later commands already see
            // the new platform info.
            DataCenter.PlatformInfo = PlatformInfo;
            // Theme swapping is queued on the application dispatcher and runs later on the UI
            // thread; the temperature-unit code at the end of this method does not wait for it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                // One dictionary object is filled by whichever branch runs, then either replaces
                // the current theme in the try or is appended in the catch.
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                try
                {
                    int index = -1;
                    // Each group of platforms maps to one theme file, e.g. NEW_UI_BLACK loads
                    // Dark.xaml and NEW_GAMING_WHITE loads Light.xaml; a platform not listed in
                    // this chain leaves the current theme as it is.
                    if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NORMAL_BLACK ||
                        DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.EVA_BLACK ||
                        DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_EVA_BLACK ||
                        DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_UI_BLACK)
                    {
                        // Locates the first merged dictionary from the Resources folder, which
                        // holds the current theme; First throws if none exists, sending control to
                        // the catch.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            // Index assignment swaps the theme while keeping its place in the
                            // merge order.
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NORMAL_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.GAMING_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_UI_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_EVA_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_GAMING_WHITE)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.EVA_WHITE)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Drak_EVA.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.GAMING_BLACK)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Light_EVA.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.HighContrast_w)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.HighContrast_b)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.MONSTER_HUNTER)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/MonsterHounter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.STALKER)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.TOYSTORY)
                    {
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_EZ Display;Component/Resources/")));
                        if (index != -1)
                        {
                            resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = resourceDictionary;
                        }
                    }
                    else
                    {
                        //不做變更
                    }
                }
                catch (Exception)
                {
                    // Reached when no Resources dictionary is merged yet, because First threw; a
                    // new theme is then appended instead of replaced. Any unlisted platform gets
                    // Light.xaml here.
                    if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NORMAL_BLACK ||
                   DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.EVA_BLACK ||
                   DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_EVA_BLACK ||
                   DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_UI_BLACK)
                    {
                        resourceDictionary.Source = new Uri("pack://application:,,,/UC_EZ Display;Component/Resources/Dark.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NORMAL_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.GAMING_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_UI_WHITE ||
                             DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.NEW_GAMING_WHITE)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.EVA_WHITE)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Drak_EVA.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.GAMING_BLACK)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Light_EVA.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.HighContrast_w)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.HighContrast_b)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.MONSTER_HUNTER)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/MonsterHounter.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.STALKER)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == CS_GlobalVariable.C_UI_PLATFORM.TOYSTORY)
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                    }
                    // Appending puts the theme last in the merge order, so its keys take
                    // precedence over same-named keys in earlier merged dictionaries.
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                }
            }));
            // Copies the platform temperature unit before the P13 check below compares it with the
            // stored registry value.
            DataCenter.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
            // Only when the P13 device has been found is its control created lazily and the unit
            // re-applied.
            if (DataCenter.isFindP13 == true)
            {
                if (DataCenter._UC_P13 == null) { DataCenter._UC_P13 = new UC_P13(); }
                // SetTemperatureUnits runs only when the TemperatureUnits value under P_System
                // differs from the platform unit, so an unchanged unit costs just the registry
                // read.
                if (C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "TemperatureUnits") != DataCenter.PELRAVELTempUnit)
                {
                    DataCenter._UC_P13.SetTemperatureUnits();
                };
            }
        }
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host callback used for all replies; the show command in Transfer_Command
            // calls it, so this must be set before such a command arrives.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
