/*
 * Acts as a UI plugin that a host drives through IPlugin_UI calls. The host hands over platform
 * info, which picks a theme dictionary, along with an ID, a feedback callback and byte commands,
 * and it asks for names, localized strings and a control to host. MainEntry starts logging, saves
 * the display LCID and watches the current user's local Packages folder. When a folder whose path
 * holds a fixed package name is created or deleted, that becomes a status message pushed back
 * through the stored callback. Transfer_Command dispatches on a command header to swap theme or
 * language dictionaries, report the package's install state and version, or stop and start the
 * hosted control's storyboard. Most state sits in DataCenter, so call order matters:
 * Transfer_StructData must come before anything that reads PlatformInfo, and Transfer_ToUI before
 * any watcher event.
 */
using CS_CommonAPI;
using EnumType = CS_CommonAPI; // EnumType.UI_Platform is the SDK's UI_Platform
using ixleRex;
using C_Log = ixleRex.C_Log;
using JalroTo;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Management.Deployment;

namespace UC_Dynamic
{
    /// <summary>
    /// Implements the host's plugin contract; every member works on DataCenter except the watcher,
    /// which this instance owns.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Holds the single watcher over the Packages folder; Watch_GameBar_UI disposes any earlier
        /// one before creating a new one, so repeated MainEntry calls do not stack handlers.
        /// </summary>
        private FileSystemWatcher _FileSystemWatcher = null;

        /// <summary>
        /// Stores the Component ID assigned by the host.
        /// </summary>
        public void ComponentID(int ID)
        {
            // The ID is kept because Watcher_Deleted later passes it to C_Client.SendData.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// The Component Name.
        /// </summary>
        /// <returns>The Component Name</returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// The Feature Name set.
        /// </summary>
        /// <returns>Feature Name set</returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        ///  The Display Name set for the current display language.
        /// </summary>
        /// <returns>Display Name Set</returns>
        public string[] DisplayName()
        {
            // Picks the name by Windows LCID: 0x0804 is Chinese (PRC), 0x0404 is Chinese (Taiwan),
            // 0x0412 is Korean, and anything else, such as 1033, gets the English name; the result
            // is also cached in DataCenter.DisplayName.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 0x0804:
                    DataCenter.DisplayName = new string[1] {
                       "微星游戏助手"
                   };
                    break;
                case 0x0404:
                    DataCenter.DisplayName = new string[1] {
                       "MSI遊戲助手"
                   };
                    break;
                case 0x0412:
                    DataCenter.DisplayName = new string[1] {
                       "PELRAVEL 지원"
                   };
                    break;
                // The default branch also covers an LCID that was never set, so a name is always
                // returned as a one-element array.
                default:
                    DataCenter.DisplayName = new string[1] {
                       "PELRAVEL Companion"
                   };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Enter to the Component
        /// </summary>
        /// <returns>
        /// Component Prepare success
        /// </returns>
        public int MainEntry()
        {
            int iRes = 1;
            // Logging needs PlatformInfo.Path_ProgramData, so Transfer_StructData has to run
            // before MainEntry; the log goes under a subfolder of ProgramData.
            C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"\\PELRAVEL Center\\GameBar", "GameBar");
            C_Log.Print("================================================================");
            C_Log.Print("Start GameBar");
           
            // The LCID is written out as its decimal text, so 0x0412 is stored as "1042".
            string strLCID = DataCenter.PlatformInfo.DisplayLCID.ToString(); //ini版
            DataCenter.WriteLCID(strLCID);

            // Starts watching only after logging is up, so the handlers run against an initialized
            // log.
            Watch_GameBar_UI();

            // Always reports success (1); failures inside the watcher setup are swallowed there
            // and do not change this value.
            return iRes;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // Creates the control once and reuses the same instance for every later mapping, so
            // its state survives moving between hosts.
            if (DataCenter._UC_GameBar == null)
            {
                DataCenter._UC_GameBar = new UC_GameBar();
            }
            // A WPF element can have only one parent, and adding it to a second panel throws, so
            // it is first detached from whatever Panel holds it now.
            Panel aOldParent = DataCenter._UC_GameBar.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._UC_GameBar);

            // After the detach, the same control can be mapped into a new Grid as many times as
            // the host asks.
            Grid_Content.Children.Add(DataCenter._UC_GameBar);
        }

        public void Release()
        {
            // Matches go into a separate list first, because removing from MergedDictionaries
            // while the foreach walks it would throw.
            List<ResourceDictionary> Remove_list = new List<ResourceDictionary>();
            foreach (ResourceDictionary rd in Application.Current.Resources.MergedDictionaries)
            {
                if (rd.Source != null && rd.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/"))
                {
                    Remove_list.Add(rd);
                }
            }

            // Removes every merged dictionary loaded from this plugin's pack assembly, covering
            // both the theme and the MultiLang entries, since each has a Source under that prefix.
            for (int i = 0; i < Remove_list.Count; i++)
                Application.Current.Resources.MergedDictionaries.Remove(Remove_list[i]);
        }

        private void Watch_GameBar_UI()
        {
            //檢查資料夾 專案檢查
            try
            {
                // Any exception from disposing the old watcher is ignored, and the field is
                // cleared so the next block always builds a new one.
                if (_FileSystemWatcher != null)
                {
                    _FileSystemWatcher.Dispose();
                    _FileSystemWatcher = null;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (_FileSystemWatcher == null)
                {
                    // Watches the user's AppData\Local\Packages folder, where each installed
                    // packaged app has its own folder, so a package install or removal shows up as
                    // a folder created or deleted there.
                    _FileSystemWatcher = new FileSystemWatcher(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).ToString() + @"\AppData\Local\Packages\");
                    // Handlers are attached on a pool thread, and Wait blocks until that is done,
                    // so both are in place before EnableRaisingEvents turns events on.
                    Task ttask = Task.Factory.StartNew(() =>
                    {
                        _FileSystemWatcher.Created += new FileSystemEventHandler(Watcher_Created);
                        _FileSystemWatcher.Deleted += new FileSystemEventHandler(Watcher_Deleted);
                    });
                    ttask.Wait();
                    // Once raising is on, only the top level of Packages is watched, because
                    // IncludeSubdirectories is false; changes inside a package folder do not fire.
                    _FileSystemWatcher.EnableRaisingEvents = true;
                    _FileSystemWatcher.IncludeSubdirectories = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            // Runs the check on a pool thread but waits for it, so the watcher's event thread is
            // held until the UI callback returns.
            Task ttask = Task.Factory.StartNew(() =>
            {
                // Only a folder whose full path contains this exact package folder name is
                // reported; other packages coming and going are ignored.
                if (e.FullPath.Contains("9426SYVANOINTERNATION.PELRAVELGameBar_kzh8wxbdkxb8p"))
                {
                    // The status message is CMD_SDKGetStatus plus one extra byte. Writing byte 4
                    // needs at least four header bytes: with a four-byte header the array has five
                    // bytes and byte 4 is the appended status.
                    byte[] GameBar_Status = new byte[DataCenter.CMD_SDKGetStatus.Length + 1];
                    DataCenter.CMD_SDKGetStatus.CopyTo(GameBar_Status, 0);
                    GameBar_Status[4] = 3;   // Installed
                    // Sends the message to the "MainUI" target through the callback stored by
                    // Transfer_ToUI, so that callback must already be set.
                    DataCenter.Transfer_ToUI.Invoke("MainUI", GameBar_Status);
                }
            });
            // If the task threw, for example because the callback was null, Wait rethrows it on
            // the watcher thread.
            ttask.Wait();
        }

        private void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            Task ttask = Task.Factory.StartNew(() =>
            {
                if (e.FullPath.Contains("9426SYVANOINTERNATION.PELRAVELGameBar_kzh8wxbdkxb8p"))
                {
                    // Built the same way as in Watcher_Created, but status byte 1 marks the
                    // package as absent.
                    byte[] GameBar_Status = new byte[DataCenter.CMD_SDKGetStatus.Length + 1];
                    DataCenter.CMD_SDKGetStatus.CopyTo(GameBar_Status, 0);
                    GameBar_Status[4] = 1;   // NONE
                    DataCenter.Transfer_ToUI.Invoke("MainUI", GameBar_Status);
                    try
                    {
                        // Also tells the host, under this component's ID, to drop its stored
                        // version; a failed send is ignored so the UI notice above still stands.
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DeleteVersion);
                    }
                    catch
                    {

                    }
                }
            });
            ttask.Wait();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // PlatformInfo is stored before the theme is chosen, and later calls read DisplayLCID
            // and PlatformType from it.
            DataCenter.PlatformInfo = PlatformInfo;

            ResourceDictionary dict = new ResourceDictionary();
            try
            {
                // Each branch maps one or more UI_Platform values to a theme file: Dark, Navy,
                // NavyC and MD_Simulation_Age_5 share Dark.xaml, while Light, Champaign, Lilac and
                // LilacC share Light.xaml.
                if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Dark || DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Navy || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_NavyC)
                {
                    int index = -1;

                    // First throws if no merged dictionary comes from this plugin's Resources
                    // folder, which sends control to the catch below that adds one; when a match
                    // exists, IndexOf returns its position, never -1.
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        // Swapping in place at the same index keeps the theme's position in the
                        // merge order, so later dictionaries still override it as before.
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Light || DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Champaign || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_Lilac || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_LilacC)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_EVA_Dark)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_EVA_Light)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_MD_Simulation_Age_5)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_HighContrast)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_MonsterHunter)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_STALKER2)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_ToyStory5)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_Light || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_White)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_Black || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_RGB)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_GameBar;Component/Resources/")));

                    if (index != -1)
                    {
                        dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }

            }
            catch (Exception)
            {
                // The catch is reached when no plugin theme dictionary is merged yet; it picks the
                // file by the same mapping as above.
                if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Dark || DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Navy || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_NavyC)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Light || DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_Champaign || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_Lilac || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_LilacC)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_EVA_Dark)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_EVA_Light)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_MD_Simulation_Age_5)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_HighContrast)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_MonsterHunter)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_STALKER2)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)EnumType.UI_Platform.UI_Platform_ToyStory5)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_Light || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_White)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_Black || DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.UI_Platform_MLG_S_RGB)
                    dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                // The theme is added at the end of the merged list instead of replacing an entry,
                // so on a first load it ranks above dictionaries merged earlier.
                Application.Current.Resources.MergedDictionaries.Add(dict);
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Any command that does not return early falls through to the empty array at the end.
            byte[] res = new byte[0];
            if (SourceData != null)
            {
                // Compares the first 8 bytes of the command with each 8-byte header; CompareBytes
                // returning 0 means they match.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    try
                    {
                        int index = -1;
                        try
                        {
                            // Dark is applied only by replacing an existing Light.xaml entry. If
                            // the current theme is another file, both lookups throw and the outer
                            // catch writes the message to the console, leaving the theme
                            // unchanged.
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/Resources/Light.xaml")));
                        }
                        catch
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/Resources/Light.xaml")));
                        }

                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);

                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    try
                    {
                        int index = -1;
                        try
                        {
                            // This is the mirror case: Light replaces an existing Dark.xaml entry
                            // only.
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml")));
                        }
                        catch
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/Resources/Dark.xaml")));
                        }

                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message.ToString());
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload after the 8-byte header holds the new LCID. With header plus
                    // bytes 0x12 0x04 0x00 0x00, the little-endian read below gives 0x0412, which
                    // is 1042.
                    byte[] data = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, data, 0, data.Length);
                    try
                    {
                        // If the payload has fewer than four bytes, ToUInt32 throws and the
                        // previous LCID is kept.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(data, 0);
                    }
                    catch
                    {
                    }
                    // Clearing the cache forces Title_Content_MultiLang to load the dictionary for
                    // the new LCID, and DisplayName then refreshes the cached display name.
                    DataCenter.resGameBarLangDictionary = null;
                    Title_Content_MultiLang();
                    DisplayName();
                    try
                    {
                        int index = -1;
                        // Finds the merged MultiLang dictionary; if none is merged, First throws,
                        // the outer catch ignores it and no language entry is swapped.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_GameBar;Component/MultiLang/")));

                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            try
                            {
                                // The file name is the decimal LCID, for example
                                // MultiLang/1042.xaml. Setting Source to a missing resource
                                // throws, and the catch falls back to 1033.xaml, US English.
                                dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                            }
                            catch (Exception) { dict.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute); }
                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    /*********INI*********/
                    try
                    {

                        // The new LCID is written out even if the dictionary swap failed.
                        DataCenter.WriteLCID(DataCenter.PlatformInfo.DisplayLCID.ToString());
                    }
                    catch (Exception) { }
                }

                // This check is a separate if, not part of the chain above, and compares only 4
                // bytes. It returns 0x01 when there is no board or VGA support, 0x02 when the
                // package is not installed, or 0x03 followed by a UTF-8 version string.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SDKGetStatus, 0, 4) == 0)
                {
                    C_Log.Print("Get Feature Sets");
                    bool bMp = false;
                    bool bVGA = false;
                    try
                    {
                        //  Check Mp Support Or Not.
                        if (DataCenter.PlatformInfo.PlatformType != Struct_PlatformInfo.Enum_PlatformType.PlatformType_Default)
                        {
                            bMp = true;
                            C_Log.Print("MB support");
                        }

                        //  Check VGA Support Or Not.
                        {
                            // A reply longer than one byte from component 9999 counts as VGA
                            // support.
                            byte[] VGACheckCmd = C_Client.SendData(9999, new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x01 });
                            if (VGACheckCmd.Length > 1)
                            {
                                bVGA = true;
                                C_Log.Print("VGA support");
                            }
                        }

                        // The package is queried only when at least one of the two checks passed.
                        if ((false == bMp) && (false == bVGA))
                        {
                            byte[] arrResult = new byte[1] { 0x01 };
                            C_Log.Print("Reutrn Feature Not Support");
                            return arrResult;
                        }
                        /**** APKG***/
                        string sVersion = "";
                        // Lists the current user's main packages (an empty SID string means the
                        // current user) and keeps the version of the last one whose name contains
                        // the match text, formatted as Major.Minor.Build.Revision.
                        PackageManager packageManager = new PackageManager();
                        // Query all Package belongs to this user
                        IEnumerable<Package> packages = packageManager.FindPackagesForUserWithPackageTypes("",
                                PackageTypes.Main);

                        // get values from package manifest
                        foreach (var package in packages)
                        {
                            string name = package.Id.Name;
                            string version = $"{package.Id.Version.Major}.{package.Id.Version.Minor}.{package.Id.Version.Build}.{package.Id.Version.Revision}";

                            if (name.Contains("PELRAVELGameBar"))
                            {
                                sVersion = version;
                            }
                        }

                        // An empty version means no matching package was found, so the command
                        // reports that the package is not installed.
                        if (string.IsNullOrEmpty(sVersion))
                        {
                            byte[] arrResult = new byte[1] { 0x02 };
                            C_Log.Print("Return Feature Not Install");
                            return arrResult;
                        }

                        /*********INI*********/
                        string sININVersion = cs_Registry.GetKeyValue("Version");
                        // A stored "Version" value, when present, is reported instead of the
                        // installed package version; both cases use the same 0x03 prefix and
                        // differ only in the log line.
                        if (string.IsNullOrEmpty(sININVersion))
                        {
                            byte[] str = System.Text.Encoding.UTF8.GetBytes(sVersion);
                            byte[] arrResult = new byte[str.Length + 1];
                            arrResult[0] = 0x03;
                            Array.Copy(str, 0, arrResult, 1, str.Length);
                            C_Log.Print("Return Feature No Update");
                            return arrResult;
                        }
                        else
                        {
                            
                            byte[] str = System.Text.Encoding.UTF8.GetBytes(sININVersion);
                            byte[] arrResult = new byte[str.Length + 1];
                            arrResult[0] = 0x03;
                            Array.Copy(str, 0, arrResult, 1, str.Length);
                            C_Log.Print("Return Feature Update");
                            return arrResult;
                        }
                    }
                    catch
                    {
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MainUI_Hide, 0, 8) == 0)
                {
                    try
                    {
                        // Hide stops the control's storyboard and Show begins it, which does
                        // nothing until MapToContent has created the control.
                        if (DataCenter._UC_GameBar != null)
                            if (DataCenter._UC_GameBar.Storyboard_GameBar != null)
                                DataCenter._UC_GameBar.Storyboard_GameBar.Stop();
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MainUI_Show, 0, 8) == 0)
                {
                    try
                    {
                        if (DataCenter._UC_GameBar != null)
                            if (DataCenter._UC_GameBar.Storyboard_GameBar != null)
                                DataCenter._UC_GameBar.Storyboard_GameBar.Begin();
                    }
                    catch { }
                }

            }
            // Every command that does not return early gets an empty array, not null.
            return new byte[0];
        }

      
        public string Transfer_MultiLang(string ResourceName)
        {
            // Makes sure the language dictionary for the current LCID is loaded before the lookup.
            Title_Content_MultiLang();
            string str = "";
            try
            {
                if (!string.IsNullOrEmpty(ResourceName))
                {
                    // A missing key returns null through the as cast; a dictionary that failed to
                    // load can throw, which is logged here.
                    str = DataCenter.resGameBarLangDictionary[ResourceName] as string;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Lang ex:" + ex.ToString());

            }

            // An empty result falls back to built-in English text: the description key gets its
            // own sentence, and every other key, including an empty name, gets the product title.
            if (string.IsNullOrEmpty(str))
            {
                if (!string.IsNullOrEmpty(ResourceName) && ResourceName == "T_GameBar_Utility_Title")
                    str = "PELRAVEL Companion";
                else if (!string.IsNullOrEmpty(ResourceName) && ResourceName == "T_GameBar_Utility_Desc")
                    str = "\"Windows key +G\" to enable the GameBar feature , support control and display function.";
                else
                    str = "PELRAVEL Companion";
            }


            C_Log.Print("Lang Return:" + str);
            return str;
        }

        private void Title_Content_MultiLang()
        {
            // The dictionary is loaded only when the cache is null, so a language change must
            // reset it, as the language command does.
            if (null == DataCenter.resGameBarLangDictionary)
            {
                try
                {
                    DataCenter.resGameBarLangDictionary = new ResourceDictionary();

                    // The file name is the decimal LCID; a missing resource throws when Source is
                    // set, which leads to the 1033 fallback.
                    DataCenter.resGameBarLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    try
                    {
                        // If even 1033.xaml fails, the cache keeps an empty dictionary, so lookups
                        // find nothing and Transfer_MultiLang uses its built-in text.
                        DataCenter.resGameBarLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_GameBar;Component/MultiLang/1033.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);

                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host's callback; the watcher handlers call it through DataCenter, so it
            // must be set before a watched package folder changes.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
