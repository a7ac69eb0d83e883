/*
 * Implements the host's plugin interface for a hardware-diagnosis page: it reports the component's
 * identity and localized display name, picks theme, image and language resource dictionaries from
 * the platform info the host supplies, hosts a shared diagnosis control inside the host's grid,
 * and handles byte commands. All state sits in shared DataCenter members, so the order of host
 * calls matters. Transfer_StructData must run before DisplayName, Transfer_MultiLang and
 * Transfer_Command, because they read DataCenter.PlatformInfo. Transfer_ToUI must run before a
 * command can be forwarded back to the UI. The touchpad image and language swaps only act once
 * MapToContent has created the touchpad control.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Linq;
using System.Windows.Threading;

namespace UC_HW_Diagnosis
{
    /// <summary>
    /// Host-facing adapter with no state of its own apart from IsInit. Every other value it reads
    /// or writes lives in DataCenter, so a second instance of this class sees and replaces the same
    /// controls and resources as the first.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// True only when this instance's MapToContent created the diagnosis control. MainEntry
        /// clears it. Release checks it, so only the instance that built the page sends the
        /// shutdown command and calls Touchpad_Exit.
        /// </summary>
        bool IsInit;
        /// <summary>
        /// Stores the host-assigned ID in DataCenter, where the rest of the component reads it.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            //Return its own name that already defined in the XML file, UI_ComponentName
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            //Return its own Features by UI_ComponentName in XML file  
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Chooses the display name from the platform's display LCID, caches it in
        /// DataCenter.DisplayName and returns that one-element array. It reads PlatformInfo, so
        /// Transfer_StructData must have run first.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                #region "LCID"
                case 1028://CHT
                    DataCenter.DisplayName = new string[] { "硬體檢測" };
                    break;

                case 2052://CHS
                    DataCenter.DisplayName = new string[] { "硬件诊断" };
                    break;

                case 1041://Japanese
                    DataCenter.DisplayName = new string[] { "ハードウェア診断" };
                    break;

                case 1031://German
                    DataCenter.DisplayName = new string[] { "Hardware Diagnose" };
                    break;

                case 1036://Frence
                    DataCenter.DisplayName = new string[] { "Diagnostic des composants" };
                    break;

                case 1055://Troky
                    DataCenter.DisplayName = new string[] { "Donanım Tanılama" };
                    break;

                case 1040://Italian
                    DataCenter.DisplayName = new string[] { "Diagnosi Hardware" };
                    break;

                case 1045://Poland
                    DataCenter.DisplayName = new string[] { "Diagnostyka sprzętu" };
                    break;

                case 3082://Spanish
                    DataCenter.DisplayName = new string[] { "Diagnóstico de hardware" };
                    break;

                case 1042:  //Korean
                    DataCenter.DisplayName = new string[] { "하드웨어 진단" };
                    break;

                case 1049:   //Russian
                    DataCenter.DisplayName = new string[] { "Диагностика устройства" };
                    break;

                case 2070:    //PT-BR
                    DataCenter.DisplayName = new string[] { "Diagnóstico de hardware" };
                    break;

                // Covers 1033 and every LCID not listed above, so the method always returns a
                // one-element array and never a null or empty one.
                default:
                    DataCenter.DisplayName = new string[] { "Hardware Diagnosis" };
                    break;
                    #endregion
            }


            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Looks up one string resource in the language dictionary chosen by the current display
        /// LCID. Each call reloads that dictionary before the lookup, so the result follows
        /// PlatformInfo as it stands at call time.
        /// </summary>
        public String Transfer_MultiLang(string ResourceName)
        {
            #region 
            string RtnValue = Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
            string LCID = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                // Points the shared dictionary at the XAML file named after the LCID. For example,
                // LCID 1041 loads MultiLang/1041.xaml from this assembly. If that file cannot be
                // loaded, the exception leads to the 1033 fallback below.
                DataCenter.mMultiLangDictionary.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/{LCID}.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // English fallback. This load is not guarded, so if 1033.xaml is also missing, the
                // exception reaches the host.
                DataCenter.mMultiLangDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // Reads the key from whichever dictionary was just loaded. Convert.ToString turns a
            // null lookup result into an empty string, so a missing key yields "" rather than
            // null.
            return Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
            #endregion
        }

        /// <summary>
        /// Decides whether the host should enable the component. It returns 0 when the registry
        /// lookup of Version under Component\HW Diagnosis gives an empty string, and 1 for any
        /// other value.
        /// </summary>
        public int MainEntry()
        {
            // Resets the ownership flag so that a later Release does nothing unless MapToContent
            // creates the page again through this instance.
            IsInit = false;
            if (C_Registry.GetKeyValue(@"Component\HW Diagnosis", "Version") == "")
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Lazily creates the two shared controls, then attaches the diagnosis control to the grid
        /// the host passes in. Any DisplayName other than the exact literal below leaves the grid
        /// untouched, although the controls are still created.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The diagnosis control is built once and kept in DataCenter. Only the instance that
            // builds it marks itself as owner through IsInit.
            if (DataCenter._HD_Diag == null)
            {
                DataCenter._HD_Diag = new UC_HD_Diag();//My UserControl UI page
                IsInit = true;
            }

            // The touchpad control is created here too, because Transfer_StructData and
            // Transfer_Command only swap its image and language dictionaries when it is not null.
            if (DataCenter._HW_Touchpad == null)
            {
                DataCenter._HW_Touchpad = new UC_HW_Touchpad();
            }


            //Controll My Child UI by Multi Instence
            if (DisplayName == "HW Diagnosis")
            {
                // A WPF element can have only one logical parent, and adding it to a second Panel
                // throws. The control is therefore removed from its previous panel before it moves
                // into the new grid.
                Panel aOldParent = DataCenter._HD_Diag.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._HD_Diag);

                // After the detach above, repeated calls simply move the same control instance
                // between grids instead of stacking copies.
                Grid_Content.Children.Add(DataCenter._HD_Diag);//All plugins has Display Name parameter
            }
        }
        /// <summary>
        /// Shutdown hook. It does anything only for the instance that created the diagnosis control
        /// in MapToContent.
        /// </summary>
        public void Release()
        {
            if (IsInit)
            {
                // Sends command 208 to the client channel with the ASCII text as payload. The
                // existing note says this closes the AC popup.
                C_Client.SendData(208, Encoding.ASCII.GetBytes("Set_DCAdapter_OFF"));//關閉AC POPUP
                // Calls Touchpad_Exit on the touchpad page held by the diagnosis control. That is
                // a member of _HD_Diag, not the DataCenter._HW_Touchpad field checked elsewhere.
                DataCenter._HD_Diag._UC_HW_Touchpad_Page.Touchpad_Exit();
            }
        }

        /// <summary>
        /// Takes the platform info from the host and applies two theme decisions from UI_Platform.
        /// The first picks the application-wide diagnosis style dictionary. The second picks the
        /// touchpad image dictionary. Each search replaces the first merged dictionary whose Source
        /// path matches. Because every replacement file lives under the same path, repeated calls
        /// keep overwriting the same slot rather than adding new ones.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before anything else, because every branch below and the later DisplayName,
            // Transfer_MultiLang and Transfer_Command calls read DataCenter.PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;
            // A single dictionary object is shared by the try and the catch, so the catch can
            // reuse it when it appends instead of replaces.
            ResourceDictionary dict = new ResourceDictionary();
            try
            {
                // Platforms 1, 6 and 21 map to the dark theme. Each later branch only changes the
                // file name. Values not listed anywhere, such as 3 or 4, fall to the final else
                // and get the light theme.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    int ResourceDictionaryIndex = -1;
                    // Finds the existing diagnosis style dictionary among the application's merged
                    // dictionaries. Entries with a null Source are skipped. When nothing matches,
                    // First throws, and control goes to the catch below.
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Dark.xaml", UriKind.RelativeOrAbsolute);
                        // Replaces at the same index instead of appending, so this dictionary
                        // keeps its place in merge order. WPF lets later merged dictionaries win
                        // on key conflicts, so the position matters.
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Light.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_stalker.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9) // And more
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15) // And more
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16) // And more
                {
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
                else
                {
                    // Default theme path for any UI_Platform value that none of the branches above
                    // lists. Example: value 3 ends up with Res_HD_Light.xaml.
                    int ResourceDictionaryIndex = -1;
                    ResourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/")));//TabContrl先前資源ResourceDictionary的Index
                    if (ResourceDictionaryIndex != -1)
                    {
                        dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Light.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                    }
                }
            }
            catch (Exception)
            {
                // Reached when no matching dictionary exists yet, typically on the first call. It
                // repeats the same platform-to-file mapping as the try block.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_stalker.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15) // And more
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16) // And more
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Res_HD_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                // The catch appends the dictionary at the end of the merged list, so a first-time
                // theme takes precedence over every earlier merged dictionary.
                Application.Current.Resources.MergedDictionaries.Add(dict);
            }

            try
            {
                // Second decision: the touchpad image set, looked up in the touchpad control's own
                // Resources rather than in the application's. The groupings differ from the theme
                // groups above. For example, 14 gets GamingImage here although it shares the
                // dark-variant group with 16 above, while 13 gets PrestigeImage.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16) //UI_Platform = Tuning_Color
                {
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        // Unlike the theme search, this lambda does not skip a null Source. Such
                        // an entry, or a missing match, throws. The empty catch at the end then
                        // leaves the touchpad images as they were.
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                            // Replaces the image dictionary in place, keeping its index in the
                            // control's merged list.
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    // Platforms 3 and 4 receive image sets here even though both fell to the
                    // default light theme in the first decision.
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    // Platform 7 is the one value that picks a dedicated file in both decisions:
                    // HighContrast for the theme and HighContrastImage for the touchpad.
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/HighContrastImage.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/Stalker2.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }// And more
                else
                {
                    // Every UI_Platform value not listed above falls back to PrestigeImage.
                    if (DataCenter._HW_Touchpad != null)
                    {
                        int ResourceDictionaryIndex = -1;
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary imgDict = new ResourceDictionary();
                            imgDict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = imgDict;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Handles a command from the host. It may redirect the UI to the device page, and then it
        /// refreshes the touchpad language dictionary on every non-null command. It always returns
        /// an empty array, including for null input, which is ignored.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // Acts only when the comparison against CMD_SendUWP_Version over offset 0 and
                // length 8 returns nonzero and the comparison against
                // CMD_Receive_My_Device_Login_Chrome returns zero.
                if (SourceData.CompareBytes(DataCenter.CMD_SendUWP_Version, 0, 8) != 0 && SourceData.CompareBytes(DataCenter.CMD_Receive_My_Device_Login_Chrome) == 0)
                {
                    if (!DataCenter.Working)
                    {
                        // Sends CMD_GotoMyDevice to "MainUI" through the handler stored by
                        // Transfer_ToUI. That handler must already be set when this runs.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_GotoMyDevice);
                    }
                    else
                    {
                        // While DataCenter.Working is set, the redirect is not sent now. The flag
                        // records the request in shared state instead.
                        DataCenter.GoToMyDevice = true;
                    }
                }

                if (DataCenter._HW_Touchpad != null)
                {
                    int ResourceDictionaryIndex = -1;
                    try
                    {
                        // Finds the touchpad's current language dictionary by its Langs path. If
                        // the search throws because nothing matches, the index stays -1, and the
                        // catch block below then does nothing.
                        ResourceDictionaryIndex = DataCenter._HW_Touchpad.Resources.MergedDictionaries.IndexOf(DataCenter._HW_Touchpad.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs")));//TabContrl先前資源ResourceDictionary的Index
                        if (ResourceDictionaryIndex != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            // Loads the language file named after the display LCID. For example,
                            // 1049 loads Langs/1049.xaml. If that file is missing, the load
                            // throws, and the catch falls back to English.
                            dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/{Convert.ToString(DataCenter.PlatformInfo.DisplayLCID)}.xaml", UriKind.RelativeOrAbsolute);
                            DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                            // Records which language was actually loaded, so the control's
                            // language ID matches the dictionary in place.
                            DataCenter._HW_Touchpad.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                        }
                    }
                    catch
                    {
                        try
                        {
                            // Only falls back when the search itself succeeded. In that case the
                            // 1033 file goes into the same slot and the recorded language becomes
                            // 1033. Errors during the fallback are swallowed.
                            if (ResourceDictionaryIndex != -1)
                            {
                                ResourceDictionary dict = new ResourceDictionary();
                                dict.Source = new Uri($@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                                DataCenter._HW_Touchpad.Resources.MergedDictionaries[ResourceDictionaryIndex] = dict;
                                DataCenter._HW_Touchpad.iSystemDefaultLangID = 1033;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }
            // No data is returned to the caller in any case.
            return new byte[0];
        }

        /// <summary>
        /// Stores the host's callback in DataCenter, where Transfer_Command uses it to send
        /// CMD_GotoMyDevice back to the UI.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler; //To delegate to UI commands processing function(DH_FeedBackData)
        }
    }
}
