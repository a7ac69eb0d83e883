using System;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace NB_Support
{
    // Get resource string file name from current UI language
    internal static class Localization
    {
        /// <summary>
        /// Every language dictionary name starts with this prefix. ReplaceResourcesFile uses it to
        /// find the dictionary to replace.
        /// </summary>
        private const string ResxFileBaseName = "Resx_Lang_";
        /// <summary>
        /// Used when the UI culture has no dedicated resource. It is also the name searched for
        /// when swapping.
        /// </summary>
        private const string DefaultLanguageResource = "Resx_Lang_en-US";

        /// <summary>
        /// Maps CurrentUICulture to a dictionary name using only the language part. For example,
        /// "de-AT" gives "Resx_Lang_de", and "en-GB" or the invariant culture gives the default.
        /// </summary>
        internal static string GetCurrentUILanguageResourceName()
        {
            // Variable Declaration
            string[] Culture = CultureInfo.CurrentUICulture.Name.Split('-');
            string ResourceStrFile = DefaultLanguageResource;

            // First check
            if (Culture == null || Culture.Length < 1)
                return ResourceStrFile;

            // Match case by 2 character
            switch (Culture[0])
            {
                // Chinese needs the second part to choose the script. "zh-Hant-HK" checks "Hant"
                // and picks zh-TW, while "zh-Hans" or "zh-SG" falls to zh-CN.
                case "zh":
                    {
                        /* Traditonal Chinese
                         * -- LCID = 1028   Language = Chinese
                         *    CultureName = zh-TW  Description : Chinese (Traditional, Taiwan)
                         * Simplified Chinese
                         * -- LCID = 2052   Language = Chinese
                         *    CultureName = zh-CN  Description : Chinese (Simplified, PRC)
                         */

                        // Second check
                        if (Culture.Length <= 1)
                            return ResourceStrFile;

                        // Match case by rest character
                        if (new[] { "TW", "Hant", "HK", "MO", "CHT" }.Any(s => s.IgnoreCaseEquals(Culture[1])))
                        {
                            // snippet: Traditional Chinese
                            ResourceStrFile = ResxFileBaseName + "zh-TW";
                        }
                        else
                        {
                            // snippet: Simplified Chinese
                            ResourceStrFile = ResxFileBaseName + "zh-CN";
                        }
                        break;
                    }
                // Every region of these languages shares one file named by the two-letter code
                // alone.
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
                    ResourceStrFile = ResxFileBaseName + Culture[0];
                    break;
                default:
                    break;

            } // end of switch

            return ResourceStrFile;
        }

        /// <summary>
        /// Follows the OS UI culture. A failed load is logged and leaves the current dictionaries
        /// in use.
        /// </summary>
        internal static void ChangeToCurrentUILanguage(FrameworkElement frameworkElement)
        {
            // Get resource string file name
            string newLocalizationResourceFileName = GetCurrentUILanguageResourceName();

            // Replace to new one , if exist
            try
            {
                NB_Support.ReplaceResourcesFile(DefaultLanguageResource, newLocalizationResourceFileName, ResxFileBaseName, frameworkElement);
            }
            catch (Exception e)
            {
                Console.WriteLine("Change language failed. " + e.Message);
            }

            return;
        }

        /// <summary>
        /// Maps a Windows LCID to a dictionary; any unlisted LCID, including English ones, falls
        /// back to en-US. For example, 3082 (es-ES) gives "Resx_Lang_es", but 1034 gives English.
        /// </summary>
        internal static void ChangeToSelectedLanguage(FrameworkElement frameworkElement, uint LCID)
        {
            // Get resource file name of the selected language
            string newLanguageResource = "";
            switch (LCID)
            {
                // snippet: Traditional Chinese
                case 1028:
                    newLanguageResource = "Resx_Lang_zh-TW";
                    break;
                // snippet: Deutsch (Germany)
                case 1031:
                    newLanguageResource = "Resx_Lang_de";
                    break;
                // snippet: French (France)
                case 1036:
                    newLanguageResource = "Resx_Lang_fr";
                    break;
                // snippet: Italian (Italy)
                case 1040:
                    newLanguageResource = "Resx_Lang_it";
                    break;
                // snippet: Japanese (Japan)
                case 1041:
                    newLanguageResource = "Resx_Lang_ja";
                    break;
                // snippet: Korean (Korea)
                case 1042:
                    newLanguageResource = "Resx_Lang_ko";
                    break;
                // snippet: Dutch (Netherlands)
                case 1043:
                    newLanguageResource = "Resx_Lang_nl";
                    break;
                // snippet: Polish (Poland)
                case 1045:
                    newLanguageResource = "Resx_Lang_pl";
                    break;
                // snippet: Russian (Russia)
                case 1049:
                    newLanguageResource = "Resx_Lang_ru";
                    break;
                // snippet: Portuguese (Portugal)
                case 2070:
                    newLanguageResource = "Resx_Lang_pt";
                    break;
                // snippet: Turkish (Turkey)
                case 1055:
                    newLanguageResource = "Resx_Lang_tr";
                    break;
                // snippet: Simplified Chinese
                case 2052:
                    newLanguageResource = "Resx_Lang_zh-CN";
                    break;
                // snippet: Spanish (Spain) - Modern Sort
                case 3082:
                    newLanguageResource = "Resx_Lang_es";
                    break;

                // snippet: English default
                default:
                    newLanguageResource = DefaultLanguageResource;
                    break;
            }

            // Replace to new one , if exist
            try
            {
                NB_Support.ReplaceResourcesFile(DefaultLanguageResource, newLanguageResource, ResxFileBaseName, frameworkElement);
            }
            catch (Exception e)
            {
                Console.WriteLine("Change language failed. " + e.Message);
            }

            return;
        }
    }
}
