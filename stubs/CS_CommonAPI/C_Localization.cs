// Stand-in for the host SDK's C_Localization: picks the language resource for the display LCID and
// swaps a WPF element's language and theme dictionaries (the "Language/Resource_<name>.xaml" and
// "LayoutXAML/<theme>.xaml" files each UI plug-in carries).
using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace CS_CommonAPI
{
    public static class C_Localization
    {
        private const string DefaultLanguageResource = "Resource_en-US";

        /// <summary>
        /// The resource name for the display language: "Resource_zh-TW", "Resource_zh-CN",
        /// "Resource_&lt;two-letter code&gt;" for the other supported languages, else "Resource_en-US".
        /// The LCID is the host's Struct_PlatformInfo.DisplayLCID, else the UI culture's.
        /// </summary>
        public static string GetCurrentUILanguageResourceName()
        {
            uint lcid = DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.DisplayLCID != 0
                ? DataCenter.PlatformInfo.DisplayLCID
                : (uint)CultureInfo.CurrentUICulture.LCID;

            string[] culture = CultureName(lcid).Split('-');
            switch (culture[0])
            {
                case "zh":
                    return culture.Length > 1 && (culture[1] == "TW" || culture[1] == "HK" || culture[1] == "MO" || culture[1] == "Hant")
                        ? "Resource_zh-TW"
                        : "Resource_zh-CN";
                case "de":
                case "es":
                case "fr":
                case "it":
                case "ja":
                case "ko":
                case "nl":
                case "pl":
                case "pt":
                case "ru":
                case "tr":
                    return "Resource_" + culture[0];
                default:
                    return DefaultLanguageResource;
            }
        }

        /// <summary>
        /// Points the element's first merged dictionary whose source holds "Resource_" at
        /// LanguageResourceName.xaml in the same folder.
        /// </summary>
        public static void ChangeToSelectedLanguage(string LanguageResourceName, FrameworkElement frameworkElement)
        {
            if (frameworkElement == null || string.IsNullOrWhiteSpace(LanguageResourceName))
                return;
            foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    if (rd.Source == null || !rd.Source.OriginalString.Contains("Resource_"))
                        continue;
                    string source = rd.Source.OriginalString;
                    string fileName = Path.GetFileName(source.Replace('\\', '/'));
                    string wanted = LanguageResourceName + ".xaml";
                    if (!fileName.Equals(wanted, StringComparison.OrdinalIgnoreCase))
                        rd.Source = new Uri(source.Substring(0, source.Length - fileName.Length) + wanted, rd.Source.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
                    return;
                }
                catch (Exception ex)
                {
                    C_Log.Print("C_Localization: change language: " + ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Points the element's first merged dictionary from a "LayoutXAML" folder at Dark.xaml
        /// (isDark) or Light.xaml.
        /// </summary>
        public static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            if (frameworkElement == null)
                return;
            string wanted = isDark ? "Dark.xaml" : "Light.xaml";
            foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    if (rd.Source == null || !rd.Source.OriginalString.Contains("LayoutXAML"))
                        continue;
                    string source = rd.Source.OriginalString;
                    string fileName = Path.GetFileName(source.Replace('\\', '/'));
                    if (!fileName.Equals(wanted, StringComparison.OrdinalIgnoreCase))
                        rd.Source = new Uri(source.Substring(0, source.Length - fileName.Length) + wanted, rd.Source.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
                    return;
                }
                catch (Exception ex)
                {
                    C_Log.Print("C_Localization: change theme: " + ex.Message);
                    return;
                }
            }
        }

        /// <summary>The culture name of a Windows LCID ("en-US" when it is not known).</summary>
        private static string CultureName(uint LCID)
        {
            try
            {
                return new CultureInfo((int)LCID).Name;
            }
            catch (Exception)
            {
                return "en-US";
            }
        }
    }
}
