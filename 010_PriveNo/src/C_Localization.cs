/*
 * Maps the platform's display LCID to a language resource dictionary, and swaps skin dictionaries
 * on a given element. The language path runs ChangeToSelectedLanguage(uint) to get a culture tag,
 * then GetCurrentUILanguageResourceName to turn that tag into a Resource_ file name.
 * ChangeToSelectedLanguage(string, element) then points the element's language dictionary at that
 * file. ChangeUI_Color reads DataCenter.PlatformInfo.UI_Platform, picks a skin file, sets
 * DataCenter.IsDark and IsHunter, and retargets the element's LayoutXAML dictionary. The swap
 * methods change only the first matching merged dictionary, and they log or swallow errors instead
 * of throwing.
 */
using System;
using System.Linq;
using System.Windows;

namespace PriveNo
{
    public static class C_Localization
    {


        /// <summary>
        /// Any LCID not listed falls to the default "en-US", and several listed codes also map to
        /// "en-US" explicitly. Example: 0x411 gives "ja-JP", while 0x414 gives "en-US".
        /// </summary>
        internal static string ChangeToSelectedLanguage(uint LCID)
        {
            string lang = "en-US";

            switch (LCID)
            {
                case 0x404:
                    lang = "zh-TW";
                    break;
                case 0x407:
                    lang = "de-DE";
                    break;
                case 0x408:
                    lang = "en-US";
                    break;
                case 0x409:
                    lang = "en-US";
                    break;
                case 0x40A:
                    lang = "en-US";
                    break;
                case 0x40B:
                    lang = "en-US";
                    break;
                case 0x40c:
                    lang = "fr-FR";
                    break;
                case 0x40D:
                    lang = "en-US";
                    break;
                case 0x40E:
                    lang = "en-US";
                    break;
                case 0x40F:
                    lang = "en-US";
                    break;
                case 0x410:
                    lang = "it-IT";
                    break;
                case 0x411:
                    lang = "ja-JP";
                    break;
                case 0x412:
                    lang = "ko-KR";
                    break;
                case 0x413:
                    lang = "nl-NL";
                    break;
                case 0x414:
                    lang = "en-US";
                    break;
                case 0x415:
                    lang = "pl-PL";
                    break;
                case 0x419:
                    lang = "ru-RU";
                    break;
                case 0x816:
                    lang = "pt-PT";
                    break;
                case 0x41F:
                    lang = "tr-TR";
                    break;
                case 0x804:
                    lang = "zh-CN";
                    break;
                case 0xC0A:
                    lang = "es-ES";
                    break;
                default:
                    lang = "en-US";
                    break;

            }

            return lang;
        }

        /// <summary>
        /// Splits the tag at '-' and builds the file name from the language part. Example: "ja-JP"
        /// gives ["ja","JP"] and "Resource_ja". English and any language not in the switch keep
        /// "Resource_en-US".
        /// </summary>
        public static string GetCurrentUILanguageResourceName()
        {
            string[] langArray = ChangeToSelectedLanguage(DataCenter.PlatformInfo.DisplayLCID).Split('-');
            string ResourceName = "Resource_en-US";

            if (langArray == null || langArray.Length < 1)
            {
                return ResourceName;
            }

            switch (langArray[0])
            {
                case "en":
                    break;
                case "zh":
                    if (langArray.Length > 1)
                    {
                        // Chinese is the only case that reads the region part. The listed
                        // traditional-script regions and tags select the zh-TW file; any other
                        // second part, such as "CN", selects zh-CN.
                        ResourceName = (langArray[1] == "TW" || langArray[1] == "Hant" || langArray[1] == "HK" || langArray[1] == "MO" || langArray[1] == "CHT")
                            ? "Resource_zh-TW"
                            : "Resource_zh-CN";
                    }
                    break;
                case "de":
                case "es":
                case "fr":
                case "it":
                case "ja":
                case "ko":
                case "nl":
                case "pl":
                case "pt":
                case "tr":
                case "ru":
                    // These languages use a file named by the language part alone, so "pt-PT"
                    // becomes "Resource_pt" and the region is dropped.
                    ResourceName = $"Resource_{langArray[0]}";
                    break;
            }
            return ResourceName;
        }

        /// <summary>
        /// Loads the named dictionary from the Language folder of the assembly in the pack URI and
        /// returns the entry for ResourceName. The result is "" if loading throws, but null if the
        /// dictionary loads and the key is missing or not a string, because as yields null in those
        /// cases.
        /// </summary>
        public static string GetResoureValue(string LanguageResourceName, object ResourceName)
        {
            string value = "";
            ResourceDictionary resource = new ResourceDictionary();
            try
            {

                // Setting Source is what loads the XAML, so a missing file throws here and is
                // caught below.
                resource.Source = new Uri(@"pack://application:,,,/UC_NB_AI Engine;Component/Language/" + LanguageResourceName + ".xaml", UriKind.RelativeOrAbsolute);
                value = resource[ResourceName] as string;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Retargets the first merged dictionary whose URI contains "Resource_", keeping the rest
        /// of its path and replacing only the file name. Later matches are left alone because of
        /// the break.
        /// </summary>
        public static void ChangeToSelectedLanguage(string LanguageResourceName, FrameworkElement frameworkElement)
        {
            try
            {
                foreach (ResourceDictionary res in frameworkElement.Resources.MergedDictionaries)
                {
                    string path = res.Source.AbsoluteUri;
                    if (res.Source.AbsoluteUri.Contains("Resource_"))
                    {
                        string replaceStr = res.Source.Segments[3];
                        try
                        {
                            // Replace acts on the whole URI string, so every occurrence of the old
                            // file name text in the path is replaced.
                            res.Source = new Uri(path.Replace(replaceStr, $@"{LanguageResourceName}.xaml"));
                            break;
                        }
                        catch (Exception)
                        {
                            // If the rebuilt URI cannot be constructed, the dictionary is pointed
                            // at the old file name as a relative URI. The loop stops either way.
                            res.Source = new Uri(replaceStr, UriKind.Relative);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        /// <summary>
        /// The isDark argument is not read; the first Dark.xaml dictionary found is always replaced
        /// with NORDEVEX.xaml.
        /// </summary>
        public static void ChangeUI_NORDEVEX_Color(bool isDark, FrameworkElement frameworkElement)
        {
            // Each dictionary gets its own try, so one whose Source is null throws on AbsoluteUri
            // and is skipped instead of ending the search.
            foreach (ResourceDictionary res in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    if (res.Source.AbsoluteUri.Contains("Dark.xaml"))
                    {
                        string path = res.Source.AbsoluteUri;
                        try
                        {
                            res.Source = new Uri(path.Replace("Dark.xaml", "NORDEVEX.xaml"));
                        }
                        catch (Exception)
                        {
                            res.Source = new Uri(path, UriKind.Relative);
                        }
                        // Returning after the first match leaves any later Dark.xaml dictionaries
                        // unchanged.
                        return;
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Chooses a skin file from the platform enum, then retargets one dictionary. style starts
        /// as "Dark.xaml", so the Dark, Dark_Special and Hunter_Special cases, and any value not
        /// listed, all keep the dark skin.
        /// </summary>
        public static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            string style = "Dark.xaml";
            // Each case also sets the shared DataCenter.IsDark flag, and most set IsHunter. The
            // four cases that set only IsDark leave IsHunter at whatever an earlier call stored,
            // and unlisted values change neither flag.
            switch ((Core.UI_Platform)DataCenter.PlatformInfo.UI_Platform)
            {
                case Core.UI_Platform.Dark:
                    DataCenter.IsDark = true;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.Light:
                    style = "Light.xaml";
                    DataCenter.IsDark = false;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.Dark_Special:
                    DataCenter.IsDark = true;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.Light_Special:
                    style = "Light.xaml";
                    DataCenter.IsDark = false;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_White:
                    style = "Light.xaml";
                    DataCenter.IsDark = false;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_Black:
                    style = "Dark.xaml";
                    DataCenter.IsDark = true;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_HighContrast:
                    style = "HighContrast.xaml";
                    DataCenter.IsDark = false;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_NORDEVEX:
                    style = "NORDEVEX.xaml";
                    DataCenter.IsDark = true;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_Hunter:
                    // The only case that sets IsHunter to true; Hunter_Special below uses the dark
                    // skin and sets IsHunter to false.
                    style = "Hunter.xaml";
                    DataCenter.IsDark = false;
                    DataCenter.IsHunter = true;
                    break;

                case Core.UI_Platform.Hunter_Special:
                    DataCenter.IsDark = true;
                    DataCenter.IsHunter = false;
                    break;
                case Core.UI_Platform.OEM_MLG:
                    style = "LightMLG.xaml";
                    DataCenter.IsDark = false;
                    break;
                case Core.UI_Platform.OEM_MLG_DARK:
                    style = "DarkMLG.xaml";
                    DataCenter.IsDark = true;
                    break;
                case Core.UI_Platform.OEM_MLG_lite:
                    style = "LightMLG_L.xaml";
                    DataCenter.IsDark = false;
                    break;
                case Core.UI_Platform.OEM_MLG_lite_DARK:
                    style = "DarkMLG_D.xaml";
                    DataCenter.IsDark = true;
                    break;

            }
            // Only the first dictionary whose URI contains "LayoutXAML" is considered. If its file
            // name already equals style, nothing changes; otherwise the file name is swapped.
            // Either way the loop ends.
            foreach (ResourceDictionary res in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    string path = res.Source.AbsoluteUri;
                    if (path.Contains("LayoutXAML"))
                    {
                        // Example: a URI containing LayoutXAML and ending in Dark.xaml, with style
                        // "Light.xaml", gives oldskin "Dark.xaml" and a new URI ending in
                        // Light.xaml.
                        string oldskin = System.IO.Path.GetFileName(path);
                        if (oldskin == style) break;
                        try
                        {
                            res.Source = new Uri(res.Source.AbsoluteUri.Replace(oldskin, style));
                        }
                        catch (Exception)
                        {
                            // If the replaced URI cannot be built, the dictionary is set to the
                            // old path as a relative URI.
                            res.Source = new Uri(path, UriKind.Relative);
                        }
                        break;
                    }
                }
                catch { }

            }
        }
    }
}
