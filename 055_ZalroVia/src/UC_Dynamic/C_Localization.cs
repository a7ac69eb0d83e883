using System;
using System.Windows;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// Language and theme of the helper's notice windows, after 093's C_Localization: the language
    /// is the LCID the suite stores (the notebook key; the "M" and "S" editions under their own key),
    /// and a window's "Resource_" and Light/Dark dictionaries are repointed.
    /// </summary>
    public static class C_Localization
    {
        private const string Path_NB = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB";
        private const string Path_M = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center M";
        private const string Path_S = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S";
        private const string DefaultLanguageResource = "Resource_en-US";

        public static string GetCurrentUILanguageResourceName()
        {
            return GetLanguageResourceName(Path_NB);
        }

        /// <summary>
        /// With true, the language of the "M" edition.
        /// </summary>
        public static string GetCurrentUILanguageResourceName(bool EditionM)
        {
            return GetLanguageResourceName(EditionM ? Path_M : Path_NB);
        }

        /// <summary>
        /// The language of the "S" (Lite) edition.
        /// </summary>
        public static string GetCurrentUILanguageResourceNameLite()
        {
            return GetLanguageResourceName(Path_S);
        }

        /// <summary>
        /// "Resource_" plus the language of the LCID stored under the key: "Resource_de" for 1031,
        /// "Resource_zh-TW" / "Resource_zh-CN" for 1028 / 2052; English when it is missing or not
        /// listed.
        /// </summary>
        private static string GetLanguageResourceName(string KeyPath)
        {
            uint lcid;
            if (!uint.TryParse(Convert.ToString(Registry.GetValue(KeyPath, "LCID", null)), out lcid))
            {
                return DefaultLanguageResource;
            }
            switch (lcid)
            {
                case 1028u:
                    return "Resource_zh-TW";
                case 2052u:
                    return "Resource_zh-CN";
                case 1031u:
                    return "Resource_de";
                case 1036u:
                    return "Resource_fr";
                case 1040u:
                    return "Resource_it";
                case 1041u:
                    return "Resource_ja";
                case 1042u:
                    return "Resource_ko";
                case 1043u:
                    return "Resource_nl";
                case 1045u:
                    return "Resource_pl";
                case 1049u:
                    return "Resource_ru";
                case 1055u:
                    return "Resource_tr";
                case 2070u:
                    return "Resource_pt";
                case 3082u:
                    return "Resource_es";
                default:
                    return DefaultLanguageResource;
            }
        }

        /// <summary>
        /// Points the first merged dictionary whose source holds "Resource_" at
        /// Language/&lt;name&gt;.xaml. Errors are swallowed and the current language stays.
        /// </summary>
        public static void ChangeToSelectedLanguage(string LanguageResourceName, FrameworkElement frameworkElement)
        {
            try
            {
                foreach (ResourceDictionary item in frameworkElement.Resources.MergedDictionaries)
                {
                    if (item.Source != null && item.Source.OriginalString.Contains("Resource_"))
                    {
                        item.Source = new Uri("Language/" + LanguageResourceName + ".xaml", UriKind.RelativeOrAbsolute);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Theme 1 is light; 2 (dark) and 3 (the dark look of the Ukiyo-e models) are dark.
        /// </summary>
        public static void ChangeUI_Color(int Theme, FrameworkElement frameworkElement)
        {
            ChangeUI_Color(Theme != 1, frameworkElement);
        }

        /// <summary>
        /// The "S" edition's themes, numbered as ChangeUI_Color's.
        /// </summary>
        public static void ChangeUI_Color_S(int Theme, FrameworkElement frameworkElement)
        {
            ChangeUI_Color(Theme != 1, frameworkElement);
        }

        /// <summary>
        /// Swaps the first Light.xaml dictionary for Dark.xaml (isDark), or the reverse.
        /// </summary>
        private static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            string from = isDark ? "Light.xaml" : "Dark.xaml";
            string to = isDark ? "Dark.xaml" : "Light.xaml";
            foreach (ResourceDictionary item in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    if (item.Source != null && item.Source.OriginalString.Contains(from))
                    {
                        item.Source = new Uri(item.Source.OriginalString.Replace(from, to), UriKind.RelativeOrAbsolute);
                        break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
