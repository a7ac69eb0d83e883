/*
 * Turns the LCID stored in the registry into a XAML resource dictionary name, and swaps a window's
 * merged dictionaries to change its language or light/dark colours.
 * GetCurrentUILanguageResourceName maps the LCID through the uint overload to a culture name and
 * picks a Resource_ name from it. The string overload of ChangeToSelectedLanguage then repoints
 * the first dictionary whose source contains "Resource_". ChangeUI_Color swaps Light.xaml and
 * Dark.xaml the same way, and GetResoureValue reads one entry from a dictionary in another
 * assembly. Most failures are caught and then logged or ignored.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using CalvaRo;

namespace UC_Dynamic
{
    public static class C_Localization
    {
        /// <summary>
        /// Unlisted codes, including 1033, give en-US, and 2052 gives zh-CN.
        /// </summary>
        internal static string ChangeToSelectedLanguage(uint LCID)
        {
            string text = "en-US";

            switch (LCID)
            {
                case 1028u:
                    text = "zh-TW";
                    break;
                case 1031u:
                    text = "de-DE";
                    break;
                case 1036u:
                    text = "fr-FR";
                    break;
                case 1040u:
                    text = "it-IT";
                    break;
                case 1041u:
                    text = "ja-JP";
                    break;
                case 1042u:
                    text = "ko-KR";
                    break;
                case 1043u:
                    text = "nl-NL";
                    break;
                case 1045u:
                    text = "pl-PL";
                    break;
                case 1049u:
                    text = "ru-RU";
                    break;
                case 1055u:
                    text = "tr-TR";
                    break;
                case 2052u:
                    text = "zh-CN";
                    break;
                case 2070u:
                    text = "pt-PT";
                    break;
                case 3082u:
                    text = "es-ES";
                    break;
                default:
                    //Left empty for English(US) 
                    text = "en-US";
                    break;
            }

            return text;
        }

        public static string GetCurrentUILanguageResourceName()
        {
            // A missing value, a missing key (null) or blank text all fall back to 1033, which
            // maps to en-US.
            string currentResoureKey = Registry.GetValue(MainWindow.str__NB_registry, "LCID", "ERROR")?.ToString();

            if (string.IsNullOrWhiteSpace(currentResoureKey) || currentResoureKey == "ERROR")
            {
                currentResoureKey = "1033";
            }

            // For LCID 1028 this gives ["zh", "TW"].
            string[] DetailCultureName = C_Localization.ChangeToSelectedLanguage(uint.Parse(currentResoureKey)).Split('-');

            // English and unrecognised languages keep this default.
            string LanguageResourceName = DefaultLanguageResource;

            if (DetailCultureName == null || DetailCultureName.Length < 1)
            {
                return LanguageResourceName;
            }
            switch (DetailCultureName[0])
            {
                case "en"://English
                    break;

                case "de"://German
                case "es"://Spanish
                case "fr"://French
                case "it"://Italian
                case "ja"://Japanese
                case "ko"://Korean
                case "nl"://Dutch
                case "pl"://Polish
                case "pt"://Portugal
                case "tr"://Turkish
                case "ru"://Russian
                    // Only the language part is used, so 2070 (pt-PT) gives Resource_pt and 1031
                    // gives Resource_de.
                    LanguageResourceName = "Resource_" + DetailCultureName[0];
                    break;

                case "zh":
                    //TW：zh-TW,zh-Hant,zh-HK,zh-MO,zh-CHT
                    //Other:zh-CN(Hans),zh-CHS,zh-SG,zh-MY,
                    if (DetailCultureName.Length > 1)
                    {
                        // Traditional-script regions map to Resource_zh-TW and every other region
                        // maps to Resource_zh-CN; from the uint overload, only TW and CN arrive
                        // here.
                        if (DetailCultureName[1] == "TW" || DetailCultureName[1] == "Hant" || DetailCultureName[1] == "HK" || DetailCultureName[1] == "MO" || DetailCultureName[1] == "CHT")
                        {

                            LanguageResourceName = "Resource_zh-TW";

                        }
                        else
                        {
                            LanguageResourceName = "Resource_zh-CN";
                        }
                    }
                    break;

                default://Set English(US) for default
                    break;
            }

            return LanguageResourceName;
        }

        /// <summary>
        /// Loads the dictionary fresh on each call from the Language folder of the UC_NB_Base
        /// Module assembly. Returns an empty string if loading fails, and null if the key is
        /// missing or its value is not a string.
        /// </summary>
        public static string GetResoureValue(string LanguageResourceName, Object ResourceName)
        {
            string ResourceValue = "";

            ResourceDictionary dict = new ResourceDictionary();
            try
            {
                dict.Source = new Uri("pack://application:,,,/" + "UC_NB_Base" + " Module;Component/" + "Language" + "/" + LanguageResourceName + ".xaml", UriKind.RelativeOrAbsolute);
                ResourceValue = dict[ResourceName] as string;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
            return ResourceValue;
        }

        /// <summary>
        /// Only the first dictionary whose source contains "Resource_" is repointed, and the loop
        /// stops after it even if the new Uri is rejected.
        /// </summary>
        public static void ChangeToSelectedLanguage(string LanguageResourceName, FrameworkElement frameworkElement)
        {
            try
            {
                foreach (var item in frameworkElement.Resources.MergedDictionaries)
                {
                    if (item.Source.OriginalString.Contains("Resource_"))
                    {
                        try
                        {
                            string FilePath = ("Language" + "/" + LanguageResourceName + ".xaml");
                            // For LCID 1028 the source becomes Language/Resource_zh-TW.xaml.
                            item.Source = new Uri(FilePath, UriKind.RelativeOrAbsolute);
                            break;
                        }
                        catch (Exception)
                        {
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
        /// Renames the opposite theme file in the first matching dictionary's URI: Light.xaml
        /// becomes Dark.xaml when isDark is true, and Dark.xaml becomes Light.xaml otherwise. If no
        /// dictionary names the opposite file, nothing changes, so repeating a call does nothing.
        /// </summary>
        public static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            if (isDark)
            {
                foreach (var item in frameworkElement.Resources.MergedDictionaries)

                {
                    // AbsoluteUri throws for a null or relative Source, and the empty catch skips
                    // that dictionary and goes on.
                    try
                    {
                        if (item.Source.AbsoluteUri.Contains("Light.xaml"))
                        {
                            string saveUri = item.Source.AbsoluteUri;
                            try
                            {

                                item.Source = new Uri(item.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));

                            }
                            catch (Exception)
                            {
                                // If the new URI is refused, the previous one is put back.
                                item.Source = new Uri(saveUri, UriKind.Relative);
                            }

                            // Only the first match is switched.
                            break;
                        }

                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                foreach (var item in frameworkElement.Resources.MergedDictionaries)

                {
                    try
                    {
                        // Same steps as the dark branch, in the other direction.
                        if (item.Source.AbsoluteUri.Contains("Dark.xaml"))
                        {
                            string saveUri = item.Source.AbsoluteUri;
                            try
                            {

                                item.Source = new Uri(item.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));

                            }
                            catch (Exception)
                            {
                                item.Source = new Uri(saveUri, UriKind.Relative);
                            }

                            break;
                        }

                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returned for English, for unrecognised languages and for a zh culture with no region
        /// part.
        /// </summary>
        private static string DefaultLanguageResource = "Resource_en-US";
    }
}
