/*
 * Turns the platform display LCID into a language resource name, and swaps the Source of a
 * FrameworkElement's merged dictionaries to apply a language or a color theme. The LCID goes
 * through ChangeToSelectedLanguage(UInt32) to a culture tag, and GetCurrentUILanguageResourceName
 * turns that tag into a Resource_ file name. ChangeToSelectedLanguage(string, FrameworkElement)
 * then points the element's first Resource_ dictionary at that file. ChangeUI_Color picks a theme
 * file from DataCenter.PlatformInfo.UI_Platform, records DataCenter.IsDark, and retargets the
 * first LayoutXAML dictionary. GetResoureValue reads a single string from a language file without
 * touching any element, and each swap depends on the element's XAML already merging a dictionary
 * of the matching kind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace UC_Base_Module
{
    public static class C_Localization
    {
        /// <summary>
        /// Returned for en, for a language part not listed in the switch, and for zh with no second
        /// part.
        /// </summary>
        private static string DefaultLanguageResource = "Resource_en-US";

        /// <summary>
        /// Maps a Windows LCID to a culture tag. Only the thirteen listed codes are translated, and
        /// every other value, 0 included, gives en-US. For example, 1031 returns de-DE.
        /// </summary>
        internal static string ChangeToSelectedLanguage(UInt32 LCID)
        {
            string LanguageResourceName = "en-US";

            switch (LCID)
            {
                case 1028:
                    LanguageResourceName = "zh-TW";
                    break;
                case 1031:
                    LanguageResourceName = "de-DE";
                    break;
                case 1036:
                    LanguageResourceName = "fr-FR";
                    break;
                case 1040:
                    LanguageResourceName = "it-IT";
                    break;
                case 1041:
                    LanguageResourceName = "ja-JP";
                    break;
                case 1042:
                    LanguageResourceName = "ko-KR";
                    break;
                case 1043:
                    LanguageResourceName = "nl-NL";
                    break;
                case 1045:
                    LanguageResourceName = "pl-PL";
                    break;
                case 1049:
                    LanguageResourceName = "ru-RU";
                    break;
                case 1055:
                    LanguageResourceName = "tr-TR";
                    break;
                case 2052:
                    LanguageResourceName = "zh-CN";
                    break;
                case 2070:
                    LanguageResourceName = "pt-PT";
                    break;
                case 3082:
                    LanguageResourceName = "es-ES";
                    break;
                default:
                    LanguageResourceName = "en-US";
                    break;
            }

            return LanguageResourceName;
        }

        /// <summary>
        /// Uses the same mapping as GetCurrentUILanguageResourceName, except that zh without a
        /// traditional region gives Resource_zh-CN_15M3 instead of Resource_zh-CN.
        /// </summary>
        public static string GetCurrentUILanguageResourceName_Quite()
        {
            string[] Ary_PlatformLanguage = ChangeToSelectedLanguage(DataCenter.PlatformInfo.DisplayLCID).Split('-');
            string LanguageResourceName = DefaultLanguageResource;

            if (Ary_PlatformLanguage == null || Ary_PlatformLanguage.Length < 1)
                return LanguageResourceName;

            switch (Ary_PlatformLanguage[0])
            {
                case "zh":
                    {
                        if (Ary_PlatformLanguage.Length > 1)
                        {
                            if (Ary_PlatformLanguage[1] == "TW"
                                || Ary_PlatformLanguage[1] == "Hant"
                                || Ary_PlatformLanguage[1] == "HK"
                                || Ary_PlatformLanguage[1] == "MO"
                                || Ary_PlatformLanguage[1] == "CHT")
                                LanguageResourceName = "Resource_zh-TW";
                            else
                                LanguageResourceName = "Resource_zh-CN_15M3";
                        }
                        break;
                    }
                case "en":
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
                    LanguageResourceName = "Resource_" + Ary_PlatformLanguage[0];
                    break;
                default:
                    break;
            }

            return LanguageResourceName;
        }

        /// <summary>
        /// Splits the culture tag at '-' and chooses by the language part. For example, 1031 gives
        /// de-DE, then "de", then Resource_de; 1028 gives Resource_zh-TW and 2052 gives
        /// Resource_zh-CN; en-US and unlisted languages keep Resource_en-US. Only zh keeps a region
        /// in the returned name.
        /// </summary>
        public static string GetCurrentUILanguageResourceName()
        {
            string[] Ary_PlatformLanguage = ChangeToSelectedLanguage(DataCenter.PlatformInfo.DisplayLCID).Split('-');
            string LanguageResourceName = DefaultLanguageResource;

            if (Ary_PlatformLanguage == null || Ary_PlatformLanguage.Length < 1)
                return LanguageResourceName;

            switch (Ary_PlatformLanguage[0])
            {
                case "zh":
                    {
                        if (Ary_PlatformLanguage.Length > 1)
                        {
                            // The tag comes from ChangeToSelectedLanguage(UInt32), so the second
                            // part for zh is TW or CN here; the other traditional-region spellings
                            // are matched as well.
                            if (Ary_PlatformLanguage[1] == "TW"
                                || Ary_PlatformLanguage[1] == "Hant"
                                || Ary_PlatformLanguage[1] == "HK"
                                || Ary_PlatformLanguage[1] == "MO"
                                || Ary_PlatformLanguage[1] == "CHT")
                                LanguageResourceName = "Resource_zh-TW";
                            else
                                LanguageResourceName = "Resource_zh-CN";
                        }
                        break;
                    }
                case "en":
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
                    LanguageResourceName = "Resource_" + Ary_PlatformLanguage[0];
                    break;
                default:
                    break;
            }

            return LanguageResourceName;
        }

        /// <summary>
        /// Each call loads the named file from the Language folder of the UC_NB_Base Module
        /// assembly into a new ResourceDictionary and returns the entry for ResourceName as a
        /// string. If loading throws, the message goes to the console and the initial empty value
        /// is returned. A missing key or a non-string value gives null through the as cast.
        /// </summary>
        public static string GetResoureValue(string LanguageResourceName, object ResourceName)
        {
            string resourceValue = "";
            ResourceDictionary rd = new ResourceDictionary();
            try
            {
                rd.Source = new Uri("pack://application:,,,/UC_NB_Base Module;Component/Language/" + LanguageResourceName + ".xaml", UriKind.RelativeOrAbsolute);
                resourceValue = rd[ResourceName] as string;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Change language failed. " + ex.Message);
            }
            return resourceValue;
        }

        /// <summary>
        /// Retargets only the first merged dictionary whose URI contains Resource_, to
        /// LanguageResourceName plus .xaml. Segments[3] is taken as the file name, which matches a
        /// pack URI laid out as /assembly;component/Language/file.xaml, so Resource_en-US.xaml
        /// becomes Resource_de.xaml for Resource_de.
        /// </summary>
        public static void ChangeToSelectedLanguage(string LanguageResourceName, FrameworkElement frameworkElement)
        {
            try
            {
                // A merged dictionary with no Source throws inside this loop, and the outer catch
                // ends the whole search, so such a dictionary must not come before the language
                // dictionary.
                foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
                {
                    if (rd.Source.AbsoluteUri.Contains("Resource_"))
                    {
                        string oriResouceName = rd.Source.Segments[3];
                        try
                        {
                            rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(oriResouceName, LanguageResourceName + ".xaml"));
                            break;
                        }
                        catch (Exception)
                        {
                            // If the new URI fails to load, the dictionary is pointed back at the
                            // old file name as a relative URI.
                            rd.Source = new Uri(oriResouceName, UriKind.Relative);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Switches only a dictionary whose URI contains Dark.xaml over to NORDEVEX.xaml; isDark is not
        /// used. It returns after the first match, and dictionaries without a Source are skipped by
        /// the catch.
        /// </summary>
        public static void ChangeUI_NORDEVEX_Color(bool isDark, FrameworkElement frameworkElement)
        {
            foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    if (rd.Source.AbsoluteUri.Contains("Dark.xaml"))
                    {
                        string oriUI_ThemeName = rd.Source.AbsoluteUri;
                        try
                        {
                            rd.Source = new Uri(rd.Source.AbsoluteUri.Replace("Dark.xaml", "NORDEVEX.xaml"));
                            return;
                        }
                        catch (Exception)
                        {
                            // A failed load sets the dictionary back to its previous URI, made
                            // relative.
                            rd.Source = new Uri(oriUI_ThemeName, UriKind.Relative);
                        }
                        return;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Chooses a theme file name from DataCenter.PlatformInfo.UI_Platform and sets
        /// DataCenter.IsDark as a side effect; isDark is never read. A platform value not listed
        /// keeps Dark.xaml and leaves IsDark unchanged.
        /// </summary>
        public static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            string stringvar = "Dark.xaml";

            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                    DataCenter.IsDark = true;
                    break;
                case 2:
                    stringvar = "Light.xaml";
                    DataCenter.IsDark = false;
                    break;
                case 21: //Dark RGB-Controlled
                    DataCenter.IsDark = true;
                    break;
                case 22: //Light RGB-Controlled
                    stringvar = "Light.xaml";
                    DataCenter.IsDark = false;
                    break;
                case 5:
                    stringvar = "Light.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0x6:
                    stringvar = "Dark.xaml";
                    DataCenter.IsDark = true;
                    break;
                case (uint)0x7:
                    stringvar = "HighContrastBM.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0x9:
                    stringvar = "Light.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0x8:
                    stringvar = "NORDEVEX.xaml";
                    DataCenter.IsDark = true;
                    break;
                case (uint)0xa:
                    stringvar = "Hunter.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0xb:
                    stringvar = "DarkStalker.xaml";
                    DataCenter.IsDark = true;
                    break;
                case (uint)0xd:
                    stringvar = "LightMLG.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0xe:
                    stringvar = "DarkMLG.xaml";
                    DataCenter.IsDark = true;
                    break;
                case (uint)0xf:
                    stringvar = "LightMLG_L.xaml";
                    DataCenter.IsDark = false;
                    break;
                case (uint)0x10:
                    stringvar = "DarkMLG_D.xaml";
                    DataCenter.IsDark = true;
                    break;
                default:
                    break;
            }

            // Only the first merged dictionary whose URI contains LayoutXAML is considered. If its
            // file name already equals the chosen one, nothing changes; otherwise the file name is
            // replaced, so .../LayoutXAML/Dark.xaml becomes .../LayoutXAML/Light.xaml for platform
            // 2. The method returns there in every case, and the empty catch skips dictionaries
            // with no Source.
            foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    string oriUI_ThemeName = rd.Source.AbsoluteUri;
                    if (oriUI_ThemeName.Contains("LayoutXAML"))
                    {
                        string stringPath = System.IO.Path.GetFileName(oriUI_ThemeName);
                        if (stringPath != stringvar)
                        {
                            try
                            {
                                rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(stringPath, stringvar));
                                return;
                            }
                            catch (Exception)
                            {
                                // If the new theme fails to load, the dictionary falls back to its
                                // previous URI, made relative, and the method then returns.
                                rd.Source = new Uri(oriUI_ThemeName, UriKind.Relative);
                            }
                        }
                        return;
                    }
                }
                catch
                {
                }
            }
        }

    }
}
