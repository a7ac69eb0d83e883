/*
 * Implements the host's IPlugin_UI contract for a WiFi analysis panel and keeps all of its state
 * in DataCenter. Transfer_StructData should set DataCenter.PlatformInfo before MainEntry or
 * DisplayName read it. MainEntry creates one UC_WiFiMainWindow, and only on the UWP platform.
 * MapToContent then moves that instance into whatever Grid the host passes in. Transfer_Command
 * matches eight-byte command prefixes to swap image or language resource dictionaries on the live
 * window. Transfer_MultiLang and Title_Content_MultiLang look up localized strings in a cached
 * language dictionary that is loaded on first use.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        #region _PlugInClass Members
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

        public string[] DisplayName()
        {
            // Maps the current LCID to a localized name and stores it back in
            // DataCenter.DisplayName, so the shared array holds the result of the last call. For
            // example, 1031 gives "WiFi-Analyse", and an LCID not listed here, such as 1036, falls
            // through to the English default.
            switch(DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1033:
                    DataCenter.DisplayName = new string[] { "WiFi Analysis" };
                    break;
                case 1028:
                    DataCenter.DisplayName = new string[] { "WiFi 掃描" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "WiFi-Analyse" };
                    break;
                case 1040:
                    DataCenter.DisplayName = new string[] { "Analisi WiFi" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "WiFi 분석" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Analiza sieci WiFi" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "WiFi Analizi" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "Wi-Fi 扫描" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "WiFi Analysis" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            bool IsGamingHub = false;
            try
            {
                // Returns 1 only on the UWP platform. Any other platform returns 0 without
                // creating the window, and a failure while reading the platform info is logged and
                // also returns 0.
                IsGamingHub = DataCenter.PlatformInfo.PlatformType == Enum_Platform.UWP;
            }
            catch (Exception Ex)
            {
                Log.RecordLogWriter("Registry resource get failed! (1) <" + Ex.Message + ">", true);
                return 0;
            }

            if (IsGamingHub)
            {
                // The window is created once and then reused, so a later MainEntry call with the
                // window already built only returns 1.
                if (DataCenter._WiFiAnalysis == null)
                {
                    try
                    {
                        DataCenter._WiFiAnalysis = new UC_WiFiMainWindow();
                        if (DataCenter._WiFiAnalysis != null)
                        {
                            // Resets the name to English whatever the LCID is, which overwrites
                            // any localized value that DisplayName() stored earlier.
                            DataCenter.DisplayName = new string[] { "WiFi Analysis" };
                            try
                            {
                                string ItemDisplayName = "WiFi Analysis";
                                if (ItemDisplayName != String.Empty && ItemDisplayName != "")
                                {
                                    DataCenter.DisplayName[0] = ItemDisplayName;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                    
                // Also reached when construction threw, because those exceptions are swallowed.
                // _WiFiAnalysis then stays null, and the next call tries to create it again.
                return 1;
            }
            return 0;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // A WPF element can have only one logical parent, so the window is detached from its
            // previous Panel before it is added to the new Grid. This lets the host move the same
            // instance between containers.
            Panel aOldParent = DataCenter._WiFiAnalysis?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._WiFiAnalysis);

            // Expects MainEntry to have created the window already.
            Grid_Content.Children.Add(DataCenter._WiFiAnalysis);
        }

        public void Release()
        {

        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Returns null for every input, including null. Each branch compares the first eight bytes
        /// of SourceData with one signature from DataCenter.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData) //null:需回傳調校輸出資料 byte[]:無須回傳調校輸出資料
        {
            if (SourceData != null)
            {
                byte[] ReturnValue = new byte[0];
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0) //Change To Dark Style
                {
                    try
                    {
                        if (DataCenter._WiFiAnalysis != null)
                        {
                            int idx = -1;
                            // First throws when no merged dictionary matches, or when one has a
                            // null Source, so the not-found case ends in the catch below rather
                            // than in idx being -1.
                            idx = DataCenter._WiFiAnalysis.Resources.MergedDictionaries.IndexOf(DataCenter._WiFiAnalysis.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Img/PrestigeImage.xaml")));
                            if (idx != -1)
                            {
                                ResourceDictionary Imagerd = new ResourceDictionary();
                                Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                                // Replacing the entry at the same index keeps the order of the
                                // merged dictionaries, and that order decides which dictionary
                                // wins when a key is looked up.
                                DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        Console.WriteLine(Ex.Message.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0) //Change To Light Style
                {
                    try
                    {
                        if (DataCenter._WiFiAnalysis != null)
                        {
                            int idx = -1;
                            // Mirrors the dark branch in reverse. If the target dictionary is
                            // already loaded, First finds no match and throws, and the message is
                            // only written to the console.
                            idx = DataCenter._WiFiAnalysis.Resources.MergedDictionaries.IndexOf(DataCenter._WiFiAnalysis.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Img/GamingImage.xaml")));
                            if (idx != -1)
                            {
                                ResourceDictionary Imagerd = new ResourceDictionary();
                                Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                                DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        Console.WriteLine(Ex.Message.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0) // Change Display Language
                {
                    // The bytes after the eight-byte signature hold the LCID as a 32-bit value,
                    // read in machine byte order. For example, on little-endian hardware the bytes
                    // 1F 04 00 00 give 1055. At least four bytes must follow the signature, or
                    // ToUInt32 throws.
                    byte[] LangCodeByte = new byte[(SourceData.Length - 8)];
                    Array.Copy(SourceData, 8, LangCodeByte, 0, LangCodeByte.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(LangCodeByte, 0);
                    // Order matters here. DisplayName() refreshes the shared name for the new
                    // LCID, and clearing the cache before Title_Content_MultiLang makes it reload
                    // strings for the new language instead of keeping the old ones.
                    DisplayName();
                    DataCenter.res_WIFILangDictionary = null;
                    Title_Content_MultiLang();
                    if (DataCenter._WiFiAnalysis != null)
                    {
                        int idx = -1;
                        try
                        {
                            // Finds the language dictionary by its folder prefix and swaps in the
                            // file named after the LCID, for example Langs/1042.xaml.
                            // iSystemDefaultLangID is updated only if that load succeeds.
                            idx = DataCenter._WiFiAnalysis.Resources.MergedDictionaries.IndexOf(DataCenter._WiFiAnalysis.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Langs")));
                            if (idx != -1)
                            {
                                ResourceDictionary Imagerd = new ResourceDictionary();
                                Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Langs/{DataCenter.PlatformInfo.DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                                DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                                DataCenter._WiFiAnalysis.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            // Falls back to English (1033) when the LCID file cannot be loaded. If
                            // First itself failed, idx is still -1 and nothing is replaced.
                            try
                            {
                                if (idx != -1)
                                {
                                    ResourceDictionary Imagerd = new ResourceDictionary();
                                    Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Langs/{((uint)1033).ToString()}.xaml", UriKind.RelativeOrAbsolute);
                                    DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                                    DataCenter._WiFiAnalysis.iSystemDefaultLangID = (uint)1033;
                                }
                            }
                            catch (Exception Inex) { }
                        }

                        // Reset so that a failed Custom lookup cannot reuse the index found in the
                        // Langs step.
                        idx = -1;
                        try
                        {
                            // Does the same swap for the Custom folder with the same English
                            // fallback, but leaves iSystemDefaultLangID unchanged.
                            idx = DataCenter._WiFiAnalysis.Resources.MergedDictionaries.IndexOf(DataCenter._WiFiAnalysis.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Custom")));
                            if (idx != -1)
                            {
                                ResourceDictionary Imagerd = new ResourceDictionary();
                                Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Custom/{DataCenter.PlatformInfo.DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                                DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (idx != -1)
                                {
                                    ResourceDictionary Imagerd = new ResourceDictionary();
                                    Imagerd.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Custom/{((uint)1033).ToString()}.xaml", UriKind.RelativeOrAbsolute);
                                    DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                                    DataCenter._WiFiAnalysis.Resources.MergedDictionaries[idx] = Imagerd;
                                }
                            }
                            catch (Exception Inex) { }

                        }
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0) // Transfer UWP Version
                {
                }
            }
            return null;
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host's callback in DataCenter.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            // Loads the language dictionary first if it is not cached, so the lookups below use
            // the current LCID.
            Title_Content_MultiLang();
            if (String.IsNullOrEmpty(ResourceName) == false)
            {
                if (DataCenter.res_WIFILangDictionary != null)
                {
                    // The title key is looked up under Str_bt_WlanAnalysis in the dictionary.
                    if (ResourceName == "T_WiFi Analysis_Utility_Title")
                    { ResourceName = "Str_bt_WlanAnalysis"; }
                    try
                    {
                        string Res_String = "WiFi Analysis";
                        // A missing key, or one whose value is empty, falls out of this block to
                        // the English default at the end. A value that is not a string throws on
                        // the cast, and the catch returns the default.
                        if (DataCenter.res_WIFILangDictionary.Contains(ResourceName))
                        {
                            Res_String = (string)DataCenter.res_WIFILangDictionary[ResourceName];
                            if (!string.IsNullOrEmpty(Res_String))
                            { return Res_String; }
                        }
                    }
                    catch (Exception)
                    {
                        return "WiFi Analysis";
                    }
                }
                else
                {
                    // Reached only if the dictionary is still null after Title_Content_MultiLang.
                    // The description key is the only one here with its own English text.
                    if (ResourceName == "T_WiFi Analysis_Utility_Title")
                    { return "WiFi Analysis"; }
                    else if (ResourceName == "T_WiFi Analysis_Utility_Desc")
                    { return "WiFi Analysis can help you to detect surrounding WiFi signals. You can choose the best signal based on the analysis."; }
                    else
                    { return "WiFi Analysis"; }
                }
            }
            return "WiFi Analysis";
        }

        public void Title_Content_MultiLang()
        {
            // Loads once per language; the cache is rebuilt only after a language-change command
            // clears it.
            if (DataCenter.res_WIFILangDictionary == null)
            {
                try
                {
                    // The object is assigned before Source is set, so if the LCID file fails to
                    // load, the catch can retry the same object with English (1033). If that also
                    // fails, an empty dictionary stays cached and Transfer_MultiLang finds no
                    // keys.
                    DataCenter.res_WIFILangDictionary = new ResourceDictionary();
                    DataCenter.res_WIFILangDictionary.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Langs/{DataCenter.PlatformInfo.DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                }
                catch 
                {
                    try
                    {
                        DataCenter.res_WIFILangDictionary.Source = new Uri($@"pack://application:,,,/{DataCenter.ComponentName};Component/Resources/Langs/{((uint)1033).ToString()}.xaml", UriKind.RelativeOrAbsolute);
                    }
                    catch { }
                }
            }
        }
        #endregion
    }
}
