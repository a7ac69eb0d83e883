/*
 * Implements the host's IPlugin_UI contract and keeps all its state in DataCenter. MainEntry
 * starts the log. Transfer_StructData stores the platform info and swaps the image theme
 * dictionary, and MapToContent puts the single MainWindow into the host's grid. The window's
 * constructor reads the stored platform info, so Transfer_StructData must run before the first
 * MapToContent. Transfer_Command handles language-change commands by replacing the merged
 * MultiLang dictionary. DisplayName and Transfer_MultiLang return localized names, and Release
 * removes every dictionary merged from this assembly's pack URIs.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// 產生元件ID
        /// </summary>
        /// <param name="ID">傳入遞增元件ID</param>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// 回傳組件的名稱
        /// </summary>
        /// <returns>組件名稱</returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// 回傳此組件包含之功能
        /// </summary>
        /// <returns>功能名稱</returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        public string[] DisplayName()
        {
            // The name comes from a fixed table keyed by the current LCID and is written back to
            // DataCenter.DisplayName on every call. It therefore follows a language that
            // Transfer_Command changes later. Unlisted LCIDs get the English name; for example,
            // 1033 returns 'Forum & Channel'.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028://zh - TW
                    DataCenter.DisplayName = new string[] { "交流論壇" };
                    break;
                case 1031://de - DE
                    DataCenter.DisplayName = new string[] { "Forum & Kanäle" };
                    break;
                case 1033://en - US
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                case 1036://fr - FR
                    DataCenter.DisplayName = new string[] { "Forum et réseaux" };
                    break;
                case 1040://it - IT
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                case 1041://ja - JP
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                case 1042://ko - kr
                    DataCenter.DisplayName = new string[] { "포럼 & 채널" };
                    break;
                case 1045://pl - PL
                    DataCenter.DisplayName = new string[] { "Forum i kanał dyskusyjny" };
                    break;
                case 1049://ru - RU
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                case 1055://tr - TR
                    DataCenter.DisplayName = new string[] { "Forum & Kanal" };
                    break;
                case 2052://zh - CN
                    DataCenter.DisplayName = new string[] { "交流论坛" };
                    break;
                case 2070://pt - PT
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                case 3082://es - ES
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Forum & Channel" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// 回傳指定的語系文字資料
        /// </summary>
        /// <returns>語系文字</returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            string aMultiLangString = "";
            try
            {
                if (!string.IsNullOrEmpty(ResourceName))
                {
                    // Only this one resource key is looked up. Any other name, a missing key or a
                    // non-string value leaves the result empty, and the English fallback below is
                    // returned.
                    if (ResourceName == "T_Forum Channel_Utility_Title_")
                    {
                        aMultiLangString = Application.Current.Resources[ResourceName] as string;
                    }
                }
            }
            catch { }

            if (string.IsNullOrEmpty(aMultiLangString))
            {
                aMultiLangString = "Forum & Channel";
            }
            return aMultiLangString;
        }

        /// <summary>
        /// 功能主要進入點
        /// </summary>
        /// <returns>執行成功\失敗的旗標</returns>
        public int MainEntry()
        {
            int Flag = 1;
            // Until this runs the log path is empty, so C_Log.Print fails inside its own catch and
            // writes nothing. The log goes under the common application data folder, in a file
            // named with today's date.
            ixleRex.C_Log.Init(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"\\PELRAVEL\\PELRAVEL Center\\Forum Channel", "Forum Channel");
            // The flag is always 1.
            return Flag;

        }

        /// <summary>
        /// 回傳生成後的WPFF控制項給UI
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // One MainWindow is shared by all calls; the DisplayName argument plays no part in
            // choosing content.
            if (DataCenter._mainWindow == null)
                DataCenter._mainWindow = new MainWindow();

            // A WPF element can have only one parent panel, so the window is detached from its
            // previous grid first. Adding it while it is still attached would throw.
            Panel aOldParent = DataCenter._mainWindow.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._mainWindow);

            Grid_Content.Children.Add(DataCenter._mainWindow);
        }

        /// <summary>
        /// 釋放資源
        /// </summary>
        public void Release()
        {
            try
            {
                // Matches are collected first and removed afterwards, because removing items while
                // enumerating the collection would throw. The prefix matches both the MultiLang
                // and the Resources/Img dictionaries of this assembly.
                List<ResourceDictionary> rdToRemove = new List<ResourceDictionary>();
                foreach (var dic in Application.Current.Resources.MergedDictionaries)
                {
                    if (dic.Source != null && dic.Source.ToString().Contains("pack://application:,,,/UC_Forum Channel;Component/"))
                    {
                        rdToRemove.Add(dic);
                    }
                }
                for (int i = 0; i < rdToRemove.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(rdToRemove[i]);
                }
            }
            catch { }
        }

        /// <summary>
        /// 傳遞平台資訊
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored first, because MainWindow's constructor and the LCID switches in DisplayName
            // and Forum_Click read it.
            DataCenter.PlatformInfo = PlatformInfo;

            ResourceDictionary _resource = new ResourceDictionary();
            try
            {
                //暗色系資源
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    int i = -1;

                    // First throws when no theme dictionary from this assembly is merged yet, and
                    // the catch below then adds one. Once one exists, later calls replace it at
                    // the same index, so the theme swaps in place and the dictionary order is
                    // kept. The mapping is: 1 Gaming, 2 Create, 3 EVA_Dark, 4 EVA_Light. Other
                    // values change nothing.
                    i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/")));
                    if (i != -1)
                    {
                        _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[i] = _resource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    int i = -1;

                    i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/")));
                    if (i != -1)
                    {
                        _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[i] = _resource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int i = -1;

                    i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/")));
                    if (i != -1)
                    {
                        _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[i] = _resource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int i = -1;

                    i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/")));
                    if (i != -1)
                    {
                        _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[i] = _resource;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Reached when First found no theme dictionary, as on a first call. The file for
                // the same platform is then appended instead of replacing one. Values other than 1
                // to 4 never get here, because the try does nothing for them.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    _resource.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                Application.Current.Resources.MergedDictionaries.Add(_resource);
            }

            // Repeats the constructor's visibility rule for a window that already exists. Before
            // the first MapToContent _mainWindow is null, so the NullReferenceException is
            // swallowed and the constructor applies the rule later.
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = System.Windows.Visibility.Collapsed; ;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = System.Windows.Visibility.Visible;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// 傳遞外部指令過來
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);

                #region CMD_ChangeLanguage
                // A result of 0 from CompareBytes over the first eight bytes is taken as a match
                // with the language-change header.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The bytes after the header carry the new LCID. BitConverter reads four bytes
                    // in the machine's byte order, so on little-endian hardware a payload of 04 08
                    // 00 00 gives 0x0804, which is 2052. Data shorter than twelve bytes in all
                    // makes this block throw, outside any try.
                    byte[] aLang = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, aLang, 0, aLang.Length);
                    // The LCID is stored even if the dictionary swap below fails, so DisplayName
                    // and the forum links follow the new value regardless.
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(aLang, 0);

                    //更改語系
                    try
                    {
                        int i = -1;

                        // Replacing at the found index keeps the dictionary's position. If no
                        // MultiLang dictionary is merged, or no file exists for the new LCID, the
                        // exception is swallowed and the old strings stay. Unlike the constructor,
                        // there is no fallback to 1033.
                        i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(
                            X => X.Source.ToString().Contains(@"pack://application:,,,/UC_Forum Channel;Component/MultiLang/")));

                        if (i != -1)
                        {
                            ResourceDictionary aMultiDic = new ResourceDictionary();
                            aMultiDic.Source = new Uri(string.Format(@"pack://application:,,,/UC_Forum Channel;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);

                            Application.Current.Resources.MergedDictionaries[i] = aMultiDic;
                        }
                    }
                    catch { }
                }
                #endregion
            }
            // The reply is always empty, whatever the command.
            return new byte[] { };
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host's handler in DataCenter; a later call replaces it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
