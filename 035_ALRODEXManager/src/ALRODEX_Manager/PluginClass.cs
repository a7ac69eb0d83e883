/*
 * Adapts this LAN Manager component to a host through the IPlugin_UI interface, keeping all shared
 * state in the static DataCenter: the single main window, the platform info, the language
 * dictionary and the feedback handler. The host reads names, then calls MainEntry to create or
 * reuse the window, which picks one of two entry screens from a version read from the 32-bit
 * registry view. MapToContent then moves that one window into the host's grid. Transfer_StructData
 * swaps the image theme and Transfer_Command swaps the language, both by replacing a merged
 * resource dictionary at its existing index. Theme and language swaps only touch the window once
 * MainEntry has created it.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using static CS_CommonAPI.EX_JSON;

using cfos_obj;

namespace ALRODEX_Manager
{
    /// <summary>
    /// Every member reads or writes static DataCenter fields rather than instance state, so several
    /// PluginClass instances would share one window, one language dictionary and one platform
    /// record.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned ID in DataCenter so other code in the component can read it
        /// without a reference to this object.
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
        /// Reloads the language dictionary for the current DisplayLCID, then sets
        /// DataCenter.DisplayName to the "Str_lb_LanManager" entry when present and non-empty,
        /// otherwise to the English default; the array is also returned so callers can use either.
        /// </summary>
        public string[] DisplayName()
        {
            // Must run before the lookup below, otherwise the dictionary could still hold strings
            // for an older LCID or be null on first use.
            Title_Content_MultiLang();
            DataCenter.DisplayName = new string[1] { "LAN Manager" };
            try
            {
                string lang = "LAN Manager";
                if (DataCenter.res_LANLangDictionary.Contains("Str_lb_LanManager"))
                {
                    // A non-string entry makes this cast throw; the empty catch below then leaves
                    // the English default already stored in DisplayName.
                    lang = (string)DataCenter.res_LANLangDictionary["Str_lb_LanManager"];
                    if (!string.IsNullOrEmpty(lang))
                    {
                        DataCenter.DisplayName = new string[1] { lang };
                    }

                }

            }
            catch (Exception ex)
            {

            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 1 when a window is created or reused and 0 when the component version is absent
        /// from the registry or the older path finds no cfos support.
        /// </summary>
        public int MainEntry()
        {
            // Check Version
            Version LimitVer = new Version(3, 0, 0, 1);

            object LanManager_Ver;
            // The value must be a dotted version string for the Version constructor below; reading
            // from the 32-bit registry view keeps the same key whatever the process bitness.
            LanManager_Ver = DataCenter.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\LAN Manager", "Version", RegistryView.Registry32);
            if (LanManager_Ver is null)
            {
                return 0;
            }
            else
            {
                Version current_LanManager_ver = new Version((string)LanManager_Ver);
                if (current_LanManager_ver.CompareTo(LimitVer) >= 0)
                {
                    // Records which branch was taken, so other code reading bCFOS knows whether
                    // the cfos entry screen is in use.
                    DataCenter.bCFOS = false;
                    if (DataCenter._LanManager == null)
                    {
                        try
                        {
                            // The window is built only once and kept in DataCenter; later
                            // MainEntry calls take the else branch and rebuild its content
                            // instead.
                            DataCenter._LanManager = new AlroDexMainWindow();
                            if (DataCenter._LanManager != null)
                            {
                                // Refreshes the localized name now that the window exists, then
                                // hands that name to the AI engine update so both show the same
                                // text.
                                DisplayName();
                                DataCenter.CallAIEngineUpdateLanaguage(DataCenter.DisplayName[0]);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        //Note: Clear Children to dump the UserControl object could let other modulers load properly after T_UTIL tab back to T_DEVICE in PELRAVEL Center, due to this modulers might be perform container called issue 
                        DataCenter._LanManager.cv_MainWindow.Children.Clear();
                        // The entry control is created lazily on the first re-entry and then
                        // cached on the window, so each later entry re-adds the same instance to
                        // cv_MainWindow.
                        if (DataCenter._LanManager._UC_EntryInterface == null)
                        {
                            DataCenter._LanManager._UC_EntryInterface = new UC_EntryInterface(DataCenter._LanManager);
                        }
                        DataCenter._LanManager.cv_MainWindow.Children.Add(DataCenter._LanManager._UC_EntryInterface);
                    }

                    return 1;
                }
                else
                {
                    // Versions below LimitVer use the cfos entry screen, and only when a cfos
                    // installation is detected below.
                    DataCenter.bCFOS = true;
                    cfos_ver cfosobj = new cfos_ver();
                    if (cfosobj.bIsCfosExist)
                    {
                        if (DataCenter._LanManager == null)
                        {
                            try
                            {
                                DataCenter._LanManager = new AlroDexMainWindow();
                                if (DataCenter._LanManager != null)
                                {
                                    // On this path the display name stays the fixed English text;
                                    // no dictionary lookup is made.
                                    DataCenter.DisplayName = new string[1] { "LAN Manager" };
                                    try
                                    {
                                        string lang = "LAN Manager";
                                        if (lang != string.Empty && lang != "")
                                        {
                                            DataCenter.DisplayName[0] = lang;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else
                        {
                            // Same re-entry pattern as the newer branch, but caching and re-adding
                            // the cfos variant of the entry control.
                            DataCenter._LanManager.cv_MainWindow.Children.Clear();
                            if (DataCenter._LanManager._UC_EntryInterface_cfos == null)
                            {
                                DataCenter._LanManager._UC_EntryInterface_cfos = new UC_EntryInterface_cfos(DataCenter._LanManager);
                            }
                            DataCenter._LanManager.cv_MainWindow.Children.Add(DataCenter._LanManager._UC_EntryInterface_cfos);
                        }
                        // Returns 1 even when the window constructor threw and was swallowed, so
                        // callers cannot tell creation failure from success here.
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }


                }
            }

        }

        /// <summary>
        /// Expects MainEntry to have created the window first; with no window, the null-conditional
        /// yields no old parent and null is handed to Children.Add.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {

            // A WPF element can have only one logical parent, so it is detached from the previous
            // Panel before being added to the new grid; adding it while still attached throws.
            Panel aOldParent = DataCenter._LanManager?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._LanManager);

            Grid_Content.Children.Add(DataCenter._LanManager);
        }

        /// <summary>
        /// Releases nothing; it only writes a log line.
        /// </summary>
        public void Release()
        {
            Log.LibLogWriter("socket release : in release.");
        }

        /// <summary>
        /// Stores the platform record, queries the host once over C_Client, then swaps the window's
        /// image theme by UI_Platform.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            byte[] CmdSend = new byte[] { 0x05, 0x03, 0x01, 8, 0, 0, 0, 2 };//GetScenarioConfigStatus

            // A reply longer than one byte is decoded as UTF-8 JSON text; empty or one-byte
            // replies skip deserialization.
            byte[] bResult = CS_CommonAPI.C_Client.SendData(9999, CmdSend);
            if (bResult.Length > 1)
            {
                CS_CommonAPI.EX_JSON.JSONDeSerializer<CS_CommonAPI.Struct_PlatformInfo>(Encoding.UTF8.GetString(bResult));
            }

            try
            {
                // Each branch finds the first merged dictionary whose Source contains the
                // component's Resources/Img/ path and replaces it at the same index, keeping its
                // place among the other merged dictionaries. Example: UI_Platform 3 loads
                // EVA_Dark.xaml. Values 13 and 15 share MLG_S_Light.xaml, 14 and 16 share
                // MLG_S_Dark.xaml, and unlisted values leave the theme unchanged.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 21)
                {

                    //外星人
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        // First throws when no merged dictionary matches, and the outer catch then
                        // ends the method with the current theme kept. A found entry always has an
                        // index of 0 or more.
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            // Assigning at the index replaces the old image dictionary, so
                            // resources looked up from the window resolve against the new theme
                            // file.
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }

                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22)
                {

                    ////創作者

                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }

                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    //Modern Dark

                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    //Modern Light

                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {

                    //HighContrast
                    if (DataCenter._LanManager != null)
                    {
                        // Same swap as the other branches, loading HighContrast.xaml into the
                        // image dictionary's slot.
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {

                    //怪物獵人
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            // Same swap, loading MonsterHunter.xaml.
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }

                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    //潛行者2
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            // Same swap, loading STALKER2.xaml.
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/STALKER2.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    //玩具總動員
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            // Same swap, loading ToyStory.xaml.
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)
                {

                    //MLG - System Light
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)
                {

                    //MLG - System Dark
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)
                {

                    //MLG - Aegis Light
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)
                {

                    //MLG - Aegis Dark
                    if (DataCenter._LanManager != null)
                    {
                        int nLightImageIndex = -1;
                        nLightImageIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                        First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));
                        if (nLightImageIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Img/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._LanManager.Resources.MergedDictionaries[nLightImageIndex] = RD;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Handles host commands identified by an 8-byte header; only the language-change command
        /// acts, and the method returns an empty array in every case.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                byte[] bSend = new byte[] { };

                // Compares the first 8 bytes against the stored language-change header, with 0
                // taken as a match. The bytes after the header carry the new LCID.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The message must be at least 12 bytes: 8 of header plus 4 for ToUInt32.
                    // Example: a 12-byte message yields a 4-byte payload read as one UInt32 in
                    // machine byte order.
                    byte[] Transfer_byte = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Transfer_byte, 0, Transfer_byte.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Transfer_byte, 0);
                    // Nulling the dictionary makes Title_Content_MultiLang build a fresh one
                    // instead of clearing the old one, and the LCID is set first so the reload
                    // picks the new file.
                    DataCenter.res_LANLangDictionary = null;
                    Title_Content_MultiLang();
                    DisplayName();
                    if (DataCenter._LanManager != null)
                    {
                        int nLangIndex = -1;
                        try
                        {
                            // Replaces the Langs merged dictionary with the file named by the new
                            // LCID. When the file cannot be loaded, setting Source throws and the
                            // catch puts the 1033 file into the same slot.
                            nLangIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                            First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs", DataCenter.ComponentName))));
                            if (nLangIndex != -1)
                            {
                                ResourceDictionary RD = new ResourceDictionary();
                                RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._LanManager.Resources.MergedDictionaries[nLangIndex] = RD;
                                // Recorded only after the new dictionary is in place, so
                                // iSystemDefaultLangID matches the loaded file. The fallback below
                                // records 1033.
                                DataCenter._LanManager.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }

                        }
                        catch
                        {
                            try
                            {
                                // If First itself threw, nLangIndex is still -1 and the fallback
                                // is skipped, leaving the language dictionary unchanged.
                                if (nLangIndex != -1)
                                {
                                    ResourceDictionary RD = new ResourceDictionary();
                                    RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._LanManager.Resources.MergedDictionaries[nLangIndex] = RD;
                                    DataCenter._LanManager.iSystemDefaultLangID = 1033;
                                }

                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        // Reset so that a failed Custom lookup below cannot reuse the Langs index
                        // and overwrite the Langs dictionary with the Custom fallback file.
                        nLangIndex = -1;
                        try
                        {
                            // Same replace-and-fall-back pattern for the Custom dictionaries, but
                            // it does not change iSystemDefaultLangID.
                            nLangIndex = DataCenter._LanManager.Resources.MergedDictionaries.IndexOf(DataCenter._LanManager.Resources.MergedDictionaries.
                            First(X => X.Source.ToString().Contains(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom", DataCenter.ComponentName))));
                            if (nLangIndex != -1)
                            {
                                ResourceDictionary RD = new ResourceDictionary();
                                RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._LanManager.Resources.MergedDictionaries[nLangIndex] = RD;
                            }

                        }
                        catch
                        {
                            try
                            {
                                if (nLangIndex != -1)
                                {
                                    ResourceDictionary RD = new ResourceDictionary();
                                    RD.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._LanManager.Resources.MergedDictionaries[nLangIndex] = RD;
                                }

                            }
                            catch (Exception ex)
                            {

                            }
                        }


                    }
                    // Passes the fixed English literal here, whereas MainEntry passes the
                    // localized DisplayName.
                    DataCenter.CallAIEngineUpdateLanaguage("LAN Manager");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }

            }
            return new byte[] { };
        }


        /// <summary>
        /// Keeps the host's callback in DataCenter so other parts of the component can send
        /// feedback to the host later.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Resolves a host resource key to localized text, reloading the dictionary first for the
        /// current DisplayLCID and falling back to the English product name.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            Title_Content_MultiLang();

            if (!string.IsNullOrEmpty(ResourceName))
            {
                {

                    if (DataCenter.res_LANLangDictionary != null)
                    {
                        // The host's title key is mapped to the component's own key, so the title
                        // and DisplayName come from the same entry.
                        if (ResourceName == "T_LAN Manager_Utility_Title")
                        {
                            ResourceName = "Str_lb_LanManager";
                        }

                        try
                        {
                            string lang = "LAN Manager";
                            if (DataCenter.res_LANLangDictionary.Contains(ResourceName))
                            {
                                // A missing key, an empty value or a non-string value that makes
                                // the cast throw all end at the fixed "LAN Manager" return below.
                                lang = (string)DataCenter.res_LANLangDictionary[ResourceName];
                                if (!string.IsNullOrEmpty(lang))
                                {
                                    return lang;
                                }

                            }

                        }
                        catch (Exception ex)
                        {

                        }
                        return "LAN Manager";

                    }
                    else if (ResourceName == "T_LAN Manager_Utility_Title")
                    {
                        return "LAN Manager";
                    }
                    else if (ResourceName == "T_LAN Manager_Utility_Desc")
                    {
                        // Without a dictionary, only the description key gets its own English
                        // text; every other key returns the product name.
                        return "Network traffic analysis and bandwidth monitoring software.";
                    }
                    else
                    {
                        return "LAN Manager";
                    }

                }

            }
            else
            {
                return "LAN Manager";
            }

        }


        /// <summary>
        /// Loads the language file for DisplayLCID into the shared dictionary, creating the
        /// dictionary on first use and clearing it otherwise. Example: LCID 1041 loads
        /// Langs/1041.xaml.
        /// </summary>
        public void Title_Content_MultiLang()
        {
            if (DataCenter.res_LANLangDictionary == null)
            {
                DataCenter.res_LANLangDictionary = new ResourceDictionary();
            }
            else
            {
                DataCenter.res_LANLangDictionary.Clear();
            }
            try
            {
                // Setting Source loads the file at once and throws when no resource exists for
                // that LCID, which sends control to the 1033 fallback.
                DataCenter.res_LANLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            }
            catch
            {
                try
                {
                    // If the fallback also fails, the dictionary stays empty, so every lookup
                    // misses and callers return their English literal.
                    DataCenter.res_LANLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                }
                catch
                {

                }
            }
        }
    }
}
